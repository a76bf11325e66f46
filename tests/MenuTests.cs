/*
 * Drives the menu scripts by sending mouse messages to their buttons, then checks the picture each
 * GUITexture shows, the choice stored in GameManager and PlayerPrefs, and the scene loaded
 * afterwards. Shown results are compared with the names passed to Picture. Streaming progress set
 * on the host decides whether a track's picture or the loading picture appears. With
 * opt_gameoptions set, the tests expect clicks to do nothing. Scene loads follow a fade, so tests
 * run a fixed number of frames before reading Application.loadedLevelName.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void CarArrowsStepThroughTheCarsAndSaveTheChoice()
	{
		GUITexture preview = null;
		GameObject[] cars = new GameObject[3];
		change_car left = null, right = null;
		Host.Build(() =>
		{
			preview = Add<GUITexture>("car_gui");
			// Three car objects are shared by both arrows, so either arrow can switch which one is
			// active.
			for (int i = 0; i < 3; i++) cars[i] = new GameObject("car" + (i + 1));
			foreach (string side in new[] { "car_left", "car_right" })
			{
				change_car arrow = Button<change_car>(side);
				arrow.car1 = Picture("car1"); arrow.car2 = Picture("car2"); arrow.car3 = Picture("car3");
				arrow.carGO1 = cars[0]; arrow.carGO2 = cars[1]; arrow.carGO3 = cars[2];
				arrow.car_gui = preview;
				if (side == "car_left") left = arrow; else right = arrow;
			}
		});
		Host.Run();
		Assert.Equal("car1", Shown(preview));
		// The right arrow steps 1 to 2 to 3 and wraps back to 1, each time showing that car's
		// picture and leaving only that car active.
		foreach (int expected in new[] { 2, 3, 1 })
		{
			Host.Mouse(right.gameObject, "OnMouseUp");
			Assert.Equal(expected, GameManager.car_choice);
			Assert.Equal("car" + expected, Shown(preview));
			Assert.Equal(new[] { expected == 1, expected == 2, expected == 3 }, Array.ConvertAll(cars, c => c.active));
		}
		// From car 1 the left arrow wraps to 3, and the choice is saved to PlayerPrefs as well.
		Host.Mouse(left.gameObject, "OnMouseUp");
		Assert.Equal(3, GameManager.car_choice);
		Assert.Equal(3, PlayerPrefs.GetInt("car_choice", 0));
	}

	[Fact]
	public void TrackArrowsWrapAndShowLoadingUntilTheTrackHasStreamed()
	{
		GUITexture preview = null, background = null;
		change_env left = null, right = null;
		Host.Build(() =>
		{
			preview = Add<GUITexture>("env_gui");
			background = Add<GUITexture>("back_gui");
			GameObject car = new GameObject("car1");
			foreach (string side in new[] { "env_left", "env_right" })
			{
				change_env arrow = Button<change_env>(side);
				arrow.env1 = Picture("env1"); arrow.env2 = Picture("env2"); arrow.env3 = Picture("env3"); arrow.env4 = Picture("env4"); arrow.env5 = Picture("env5");
				arrow.back1 = Picture("back1"); arrow.back2 = Picture("back2"); arrow.back3 = Picture("back3"); arrow.back4 = Picture("back4"); arrow.back5 = Picture("back5");
				arrow.loading = Picture("loading");
				arrow.env_gui = preview; arrow.back_gui = background;
				arrow.carGO1 = arrow.carGO2 = arrow.carGO3 = car;
				if (side == "env_left") left = arrow; else right = arrow;
			}
		});
		Host.Run();
		Assert.Equal("env1", Shown(preview));
		// Level 9 is half streamed before the left arrow wraps from track 1 to track 5, which is
		// saved at once.
		Host.SetStreamProgress(9, 0.5f);
		Host.Mouse(left.gameObject, "OnMouseUp");
		Assert.Equal(5, GameManager.env_choice);
		Assert.Equal(5, PlayerPrefs.GetInt("env_choice", 0));
		// On the next frame track 5's preview shows loading, while the background already shows
		// back5.
		Host.Run();
		Assert.Equal("loading", Shown(preview));
		Assert.Equal("back5", Shown(background));
		// Two right clicks go from 5 back to 1 and then to 2, whose preview and background show
		// normally.
		Host.Mouse(right.gameObject, "OnMouseUp");
		Host.Mouse(right.gameObject, "OnMouseUp");
		Host.Run();
		Assert.Equal(2, GameManager.env_choice);
		Assert.Equal("env2", Shown(preview));
		Assert.Equal("back2", Shown(background));
		// Half streaming level 6 turns track 2's preview back to loading on the next frame.
		Host.SetStreamProgress(6, 0.5f);
		Host.Run();
		Assert.Equal("loading", Shown(preview));
	}

	[Fact]
	public void ChoosingATrackAndACarGivesTheShownCarThatTracksCubemap()
	{
		GameObject[] cars = new GameObject[3];
		// Every car shares the same three cubemaps, so the test can tell which one gets applied.
		Cubemap[] cubes = { new Cubemap { name = "cube1" }, new Cubemap { name = "cube2" }, new Cubemap { name = "cube3" } };
		change_car car = null;
		change_env env = null;
		Host.Build(() =>
		{
			for (int i = 0; i < 3; i++)
			{
				cars[i] = new GameObject("car" + (i + 1));
				cars[i].AddComponent<Renderer>();
				cars[i].AddComponent<cubeMapList>().cubeMaps = cubes;
			}
			car = Button<change_car>("car_right");
			car.car_gui = Add<GUITexture>("car_gui");
			env = Button<change_env>("env_right");
			env.env_gui = Add<GUITexture>("env_gui");
			env.back_gui = Add<GUITexture>("back_gui");
			car.carGO1 = env.carGO1 = cars[0]; car.carGO2 = env.carGO2 = cars[1]; car.carGO3 = env.carGO3 = cars[2];
		});
		Host.Run();
		// Two track steps reach track 3, and a car step then shows car 2 with cube3 in its _Cube
		// slot.
		Host.Mouse(env.gameObject, "OnMouseUp");
		Host.Mouse(env.gameObject, "OnMouseUp");
		Host.Mouse(car.gameObject, "OnMouseUp");
		Assert.Equal("cube3", cars[1].renderer.material.textures["_Cube"].name);
		// A further track step leaves car 2's cubemap at cube3.
		Host.Mouse(env.gameObject, "OnMouseUp");
		Assert.Equal("cube3", cars[1].renderer.material.textures["_Cube"].name);
	}

	[Fact]
	public void StartButtonWaitsForTheTrackThenClearsTheRunAndLoadsIt()
	{
		// A score and the slider are set beforehand, so the test can see them cleared when a run
		// starts.
		GameManager.env_choice = 2;
		GameManager.bonScore = 500;
		GameManager.sliderEnabled = true;
		Host.SetStreamProgress(6, 0.5f);
		Start_Button start = null;
		Host.Build(() =>
		{
			Add<versionGUI>("versionGUI");
			start = Button<Start_Button>("menu_challenge_trick", "trick");
			start.loadingTexture = Picture("loading");
		});
		// While level 6 is half streamed, the start button shows the loading picture.
		Host.Run();
		Assert.Equal("loading", Shown(start.guiTexture));
		// A click while loading, and another with the options panel open, should both do nothing
		// even after 40 frames: no scene loads and the score stays 500.
		Host.Mouse(start.gameObject, "OnMouseUp");
		Host.SetStreamProgress(6, 1);
		GameManager.opt_gameoptions = true;
		Host.Run();
		Assert.Equal("trick", Shown(start.guiTexture));
		Host.Mouse(start.gameObject, "OnMouseUp");
		Host.Run(40);
		Assert.Equal(500, GameManager.bonScore);
		Assert.Equal("", Application.loadedLevelName);

		GameManager.opt_gameoptions = false;
		// With the panel closed, the click clears the score and slider, sets the Trick mode and
		// marks the game running.
		Host.Mouse(start.gameObject, "OnMouseUp");
		Assert.Equal(0, GameManager.bonScore);
		Assert.False(GameManager.sliderEnabled);
		Assert.Equal("Trick", GameManager.gameMode);
		Assert.True(GameManager.gameRunning);
		// A black fade is drawn within 10 frames, but the level loads only between 10 and 40
		// frames after the click.
		Host.Run(10);
		Assert.True(Host.Drawn.Exists(d => d.style == "black"));
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(30);
		Assert.Equal("_Level7", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(typeof(scores), "_Scores")]
	[InlineData(typeof(Instructions), "_Instructions")]
	public void ScoresAndInstructionsFadeOutThenLoadTheirScene(Type script, string level)
	{
		GameObject button = null;
		Host.Build(() =>
		{
			Add<versionGUI>("versionGUI");
			button = new GameObject("button");
			button.AddComponent(script);
		});
		Host.Run();
		Assert.True(Drew("Version 3.0"));
		// With the options panel open, a click loads nothing within 40 frames. With it closed, the
		// scene loads between 10 and 40 frames after the click.
		GameManager.opt_gameoptions = true;
		Host.Mouse(button, "OnMouseUp");
		Host.Run(40);
		Assert.Equal("", Application.loadedLevelName);
		GameManager.opt_gameoptions = false;
		Host.Mouse(button, "OnMouseUp");
		Host.Run(10);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(30);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void WebsiteLoginAndQuitButtons()
	{
		GameObject website = Add<LoadWebsite>("website").gameObject;
		GameObject login = Add<LoadWebsiteLogin>("login").gameObject;
		GameObject quit = Add<QuitButtonTwo>("quit").gameObject;
		// While the options panel is open, neither link button opens anything. Once it is closed,
		// each opens one address, in click order, and the quit button calls quit.
		GameManager.opt_gameoptions = true;
		Host.Mouse(website, "OnMouseDown");
		Host.Mouse(login, "OnMouseDown");
		Assert.Empty(Host.OpenedURLs);
		GameManager.opt_gameoptions = false;
		Host.Mouse(website, "OnMouseDown");
		Host.Mouse(login, "OnMouseDown");
		Assert.Equal(new[] { "http://games.example/", "http://games.example/login.aspx" }, Host.OpenedURLs);
		Host.Mouse(quit, "OnMouseDown");
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void HoverPicturesSwapUnderEachScriptsCondition()
	{
		GUITexture plain = null, instructions = null, track = null, states = null;
		Host.Build(() =>
		{
			buttonHover hover = Button<buttonHover>("scores", "norm");
			hover.hover = Picture("hover");
			plain = hover.guiTexture;
			buttonHoverInst hoverInst = Button<buttonHoverInst>("instructions", "norm");
			hoverInst.hover = Picture("hover");
			instructions = hoverInst.guiTexture;
			buttonHoverSW hoverSW = Button<buttonHoverSW>("start", "norm");
			hoverSW.hover = Picture("hover");
			track = hoverSW.guiTexture;
			ButtonStates buttonStates = Button<ButtonStates>("register", "normal");
			buttonStates.normal = Picture("normal");
			buttonStates.over = Picture("over");
			states = buttonStates.guiTexture;
		});
		// With _Instructions and level 5 half streamed, only the plain scores button takes its
		// hover picture; the instructions and start buttons keep norm, and ButtonStates shows over
		// after OnMouseEnter.
		Host.SetStreamProgress("_Instructions", 0.5f);
		Host.SetStreamProgress(5, 0.5f);
		Host.Run();
		foreach (GUITexture gui in new[] { plain, instructions, track, states }) Host.Mouse(gui.gameObject, "OnMouseOver");
		Host.Mouse(states.gameObject, "OnMouseEnter");
		Assert.Equal(new[] { "hover", "norm", "norm", "over" }, Array.ConvertAll(new[] { plain, instructions, track, states }, Shown));

		// Once both are streamed, OnMouseExit sets every button back to its normal picture, and
		// hovering now works on the instructions and start buttons.
		Host.SetStreamProgress("_Instructions", 1);
		Host.SetStreamProgress(5, 1);
		Host.Run();
		foreach (GUITexture gui in new[] { plain, instructions, track, states }) Host.Mouse(gui.gameObject, "OnMouseExit");
		Assert.Equal(new[] { "norm", "norm", "norm", "normal" }, Array.ConvertAll(new[] { plain, instructions, track, states }, Shown));
		foreach (GUITexture gui in new[] { instructions, track }) Host.Mouse(gui.gameObject, "OnMouseOver");
		Assert.Equal("hover", Shown(instructions));
		Assert.Equal("hover", Shown(track));

		// With the options panel open, OnMouseExit leaves the hover pictures in place.
		GameManager.opt_gameoptions = true;
		foreach (GUITexture gui in new[] { plain, instructions, track }) Host.Mouse(gui.gameObject, "OnMouseExit");
		Assert.Equal("hover", Shown(instructions));
		Assert.Equal("hover", Shown(track));
	}

	[Fact]
	public void LoadingScreenShowsProgressAfterTheLogosAndLoadsWhenBothLevelsHaveStreamed()
	{
		// _Title is fully streamed and _Level1 half.
		Host.SetStreamProgress("_Title", 1);
		Host.SetStreamProgress("_Level1", 0.5f);
		Host.Build(() =>
		{
			StreamLevelStart loader = Add<StreamLevelStart>("loader");
			loader.level_1 = "_Title";
			loader.level_2 = "_Level1";
		});
		// The first frame draws a black screen. After two seconds it is gone and no loading text
		// shows yet.
		Host.Run();
		Assert.True(Host.Drawn.Exists(d => d.style == "black"));
		Host.RunFor(2);
		Assert.False(Host.Drawn.Exists(d => d.style == "black"));
		Assert.False(Host.Drawn.Exists(d => d.text.StartsWith("Loading")));
		Host.RunFor(1);
		// 75% matches the mean of the two progress values 1 and 0.5, and the title loads once
		// _Level1 is also at 1.
		Assert.True(Drew("Loading 75%"));
		Host.SetStreamProgress("_Level1", 1);
		Host.RunFor(1);
		Assert.Equal("_Title", Application.loadedLevelName);
	}
}
