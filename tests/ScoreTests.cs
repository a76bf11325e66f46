/*
 * Drives the scores screens against a ScoresServer built fresh for each test on one free port,
 * which the game reaches through http_proxy. Tests post seed runs over HTTP, set GameManager's run
 * state, build score_manager and poll the drawn GUI with RunUntil until the expected ranking or
 * list shows. Press waits out the loading text between pages and filters. Other tests cover the
 * offline totals of score_manager_sw, the error panel with no server, and LoadWebsiteLogin's
 * version check. Dispose stops any started server before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class ScoreTests : Game
{
	// The game's requests go through the proxy setting, read once a process: to the scores
	// server stand-in, which each test starts anew on this port.
	static readonly int port = FreePort();
	WebApplication server;

	static int FreePort()
	{
		// Binding port 0 makes the OS pick an unused port; the listener stops at once so the
		// server can bind that port itself.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + free);
		return free;
	}

	void StartServer(string version = "3.0")
	{
		// --version is what the login check reads; only the version test passes anything but 3.0.
		server = ScoresServer.Build(new[] { "--port", port.ToString(), "--version", version, "--Logging:LogLevel:Default=Warning" });
		// Blocking until the server has started means the first request of the test finds it
		// listening.
		server.StartAsync().Wait();
	}

	public override void Dispose()
	{
		// The server stays null in tests that never start one, such as the offline and
		// null-version cases.
		if (server != null) server.DisposeAsync().AsTask().Wait();
		base.Dispose();
	}

	static void Post(string name, int score, string mode, int car, int env, int night = 0, int gameTime = 30)
	{
		// gameMode joins mode and name, e.g. ("rival3", "crazy") gives "crazy_rival3". Every seed
		// post must be answered "ok" or the test fails at once.
		var fields = new Dictionary<string, string> {
			{ "score", score.ToString() }, { "name", name }, { "car", car.ToString() }, { "env", env.ToString() },
			{ "gameMode", mode + "_" + name }, { "nighttime", night.ToString() }, { "gameTime", gameTime.ToString() } };
		using (var client = new HttpClient())
			Assert.Equal("ok", client.PostAsync("http://scores.example/post_score_300.asp", new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result);
	}

	static score_manager ScoresScreen()
	{
		score_manager screen = null;
		Host.Build(() => screen = Add<score_manager>("scores"));
		return screen;
	}

	static string Shown(string label) { return Host.Drawn.Find(d => d.text.StartsWith(label)).text; }

	/// <summary>The lines of the high score list.</summary>
	static string[] Listed() { return Host.Drawn[Host.Drawn.FindIndex(d => d.text == "High Scores") + 1].text.Split('\n', StringSplitOptions.RemoveEmptyEntries); }

	/// <summary>Presses a button of the list and waits for the list it asks for.</summary>
	static void Press(string button)
	{
		// The two Run steps let the request start and the loading text appear, so RunUntil waits
		// for the new list rather than passing on the old one.
		Host.Press(button);
		Host.Run(2);
		RunUntil(() => !Drew("Loading scores, please wait..."));
	}

	[Fact]
	public void AFinishedRunIsTotalledPostedRankedAndListed()
	{
		StartServer();
		// Rivals score 1000 to 25000 with cars alternating 1 and 2 and night set when i is a
		// multiple of 3. The extra bonus-mode run is posted in another mode.
		for (int i = 0; i < 25; i++) Post("rival" + i, 1000 * (i + 1), "crazy", 1 + i % 2, 1, i % 3 == 0 ? 1 : 0);
		Post("rival", 99999, "bonus", 1, 1);
		PlayerPrefs.SetString("userid", "me");
		StartGame();
		GameManager.uname = "Me";
		GameManager.gameRunning = true;
		GameManager.gameMode = "crazy";
		GameManager.rotScore = 3000;
		GameManager.bonScore = 500;
		GameManager.hangTime = 2;
		GameManager.nitroEnabled = true;
		ScoresScreen();
		// With a total of 5700, the 20 rivals scoring 6000 to 25000 rank above it, giving place 21
		// of 26 (25 crazy rivals plus this run).
		RunUntil(() => Drew("Your best place in this game type is 21 of 26") && Listed().Length == 1 && !Drew("Loading scores, please wait..."));
		Assert.Equal(5700, GameManager.genScore);
		Assert.True(GameManager.scores_saved);
		Assert.False(GameManager.gameRunning);
		Assert.StartsWith("   1. Me", Listed()[0]);

		Press("My Scores");
		Assert.True(Drew("All Scores"));
		// Pages hold 20 lines, so the 26 runs split into 20 and 6, with this run first on page
		// two.
		Assert.Equal(20, Listed().Length);
		Assert.StartsWith("   1. rival24", Listed()[0]);
		Press("Next");
		Assert.Equal(6, Listed().Length);
		Assert.StartsWith("  21. Me", Listed()[0]);
		Press("Previous");
		Assert.StartsWith("   1. rival24", Listed()[0]);

		Press("All Cars");
		Assert.True(Drew("Razor"));
		Assert.Equal(14, Listed().Length);
		Press("All Levels");
		Assert.True(Drew("Trixter Park"));
		Assert.Equal(14, Listed().Length);
		Press("All Times");
		Assert.True(Drew("Day Time"));
		Assert.Equal(9, Listed().Length);
		Press("Crazy Games");
		Assert.True(Drew("All Timed Games"));
		Assert.Empty(Listed());

		// Pressed once the screen's fade-in, which starts after the post, has finished.
		Host.RunFor(0.6f);
		Host.Press("Back To Menu");
		Host.RunFor(0.6f);
		Assert.Equal("_title", Application.loadedLevelName);
	}

	[Fact]
	public void WithSavingOffSaveScorePostsTheRunOnDemand()
	{
		StartServer();
		// With saving off, opening the screen posts nothing, so the list stays empty until Save
		// Score is pressed. The button is no longer drawn once the run is saved.
		GameManager.opt_saving = false;
		GameManager.scores_saved = false;
		GameManager.gameRunning = true;
		GameManager.uname = "Me";
		GameManager.bonScore = 500;
		ScoresScreen();
		RunUntil(() => Drew("You have no scores in this game type yet") && Listed().Length == 0);
		Assert.Empty(Listed());
		Host.Press("Save Score");
		RunUntil(() => Listed().Length == 1 && !Drew("Loading scores, please wait..."));
		Assert.StartsWith("   1. Me", Listed()[0]);
		Assert.True(GameManager.scores_saved);
		Assert.False(Drew("Save Score"));
	}

	[Fact]
	public void WithoutTheServerTheScreenSaysSoAndAFailedPostShowsTheErrorPanel()
	{
		// No server is started, so requests through the proxy port find no listener and the post
		// fails.
		GameManager.scores_saved = false;
		GameManager.gameRunning = true;
		GameManager.bonScore = 500;
		ScoresScreen();
		RunUntil(() => Drew("Continue"));
		Assert.True(Drew("There was an error saving your score."));
		Assert.False(GameManager.scores_saved);
		Host.Press("Continue");
		// After Continue, the connection message is expected exactly twice before the test ends.
		RunUntil(() => Host.Drawn.FindAll(d => d.text == "Unable to connect to the scores server").Count == 2);
		Assert.False(Drew("Continue"));
	}

	[Theory]
	[InlineData("timed", 10700, "")]
	[InlineData("crazy", 5200, "GO CRAZY")]
	[InlineData("1to21", 5600, "BUBBLE BONUS")]
	[InlineData("Trick", 105200, "TRICK MASTER")]
	[InlineData("speed", 1005200, "SPEED FREAK")]
	[InlineData("bonus", 4400, "BONUS ROUNDUP")]
	public void TheOfflineScreenTotalsARunByMode(string mode, int total, string modeName)
	{
		// Every row gives the same run and changes only the mode, so the totals differ by mode
		// alone. car_choice 3 and env_choice 4 are expected to show TRIKE and EGYPTIAN SANDS.
		GameManager.gameMode = mode;
		GameManager.gameRunning = true;
		GameManager.rotScore = 100;
		GameManager.bonScore = 1000;
		GameManager.hangTime = 1;
		GameManager.gameTimer = 50;
		GameManager.bubbleScore = 2000;
		GameManager.nitroEnabled = GameManager.mirrorEnabled = true;
		GameManager.car_choice = 3;
		GameManager.env_choice = 4;
		Host.Build(() => Add<score_manager_sw>("stats"));
		Host.RunFor(0.6f);
		Assert.Equal(total, GameManager.genScore);
		// The stats group is a 640 by 400 rectangle centred on the screen.
		Assert.Equal(new Rect(Screen.width / 2 - 320, Screen.height / 2 - 200, 640, 400), Host.Drawn.Find(d => d.kind == "group").value);
		Assert.True(Drew("TRIKE") && Drew("EGYPTIAN SANDS") && Host.Drawn.Exists(d => d.text == modeName && d.style == "scoresfont"));
		Host.Press("Back To Menu");
		Host.RunFor(0.6f);
		Assert.Equal("_title", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("3.1", "New version available - Click here to download")]
	[InlineData("3.0", "")]
	[InlineData("N/A", "")]
	[InlineData(null, "")]
	public void TheLoginButtonSaysWhenANewerVersionIsOut(string version, string text)
	{
		// The null row starts no server, so the version request fails. Like the equal version and
		// "N/A", it must still replace the text with an empty string, or RunUntil never ends.
		if (version != null) StartServer(version);
		GUIText login = null;
		Host.Build(() =>
		{
			login = Add<GUIText>("login");
			login.text = "before";
			login.gameObject.AddComponent<LoadWebsiteLogin>();
		});
		RunUntil(() => login.text != "before");
		Assert.Equal(text, login.text);
	}
}
