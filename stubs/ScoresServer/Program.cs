// A stand-in for the game's scores server: it keeps the runs posted to it while it runs and
// answers the game's score, rank and version requests from them. It binds 127.0.0.1 on the port
// given as --port (5080 by default) and answers for any host name, since the game reaches it
// through the http_proxy setting; --version sets the current version (3.0 by default).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

public static class ScoresServer
{
	public static void Main(string[] args) { Build(args).Run(); }

	public static WebApplication Build(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(args);
		WebApplication app = builder.Build();
		app.Urls.Add("http://127.0.0.1:" + (app.Configuration["port"] ?? "5080"));
		string version = app.Configuration["version"] ?? "3.0";
		var runs = new List<Dictionary<string, string>>();

		app.Run(async context =>
		{
			HttpRequest request = context.Request;
			string answer = "ERROR";
			lock (runs)
			{
				if (request.Path.Value.EndsWith("/checkversion.asp")) answer = version;
				else if (request.Path.Value.EndsWith("/post_score_300.asp") && request.HasFormContentType)
				{
					Dictionary<string, string> run = request.Form.ToDictionary(f => f.Key, f => (string)f.Value);
					int score;
					string gameMode;
					if (run.TryGetValue("score", out string posted) && int.TryParse(posted, out score) && run.TryGetValue("gameMode", out gameMode))
					{
						int split = gameMode.IndexOf('_');
						run["mode"] = split < 0 ? gameMode : gameMode.Substring(0, split);
						run["userid"] = split < 0 ? "" : gameMode.Substring(split + 1);
						runs.Add(run);
						answer = "ok";
					}
				}
				else if (request.Path.Value.EndsWith("/get_score_300.asp")) answer = Uri.EscapeDataString(Scores(runs, request.Query));
				else if (request.Path.Value.EndsWith("/get_rank_300.asp")) answer = Uri.EscapeDataString(Rank(runs, request.Query));
			}
			await context.Response.WriteAsync(answer);
		});
		return app;
	}

	static int Number(IQueryCollection query, string name) { int n; return int.TryParse(query[name], out n) ? n : 0; }
	static int Number(Dictionary<string, string> run, string name) { int n; return run.TryGetValue(name, out string v) && int.TryParse(v, out n) ? n : 0; }

	/// <summary>Whether a run is of the game filter gm: 1 crazy, 2 any timed, 3 to 6 timed 60, 120, 180 or 360 s, 7 1to21, 8 Trick, 9 speed, 10 bonus.</summary>
	static bool OfGame(Dictionary<string, string> run, int gm)
	{
		string mode = run["mode"];
		int[] times = { 60, 120, 180, 360 };
		if (gm == 1) return mode == "crazy";
		if (gm == 2) return mode == "timed";
		if (gm >= 3 && gm <= 6) return mode == "timed" && Number(run, "gameTime") == times[gm - 3];
		return mode == new[] { "1to21", "Trick", "speed", "bonus" }.ElementAtOrDefault(gm - 7);
	}

	static List<Dictionary<string, string>> Best(IEnumerable<Dictionary<string, string>> runs)
	{
		return runs.OrderByDescending(r => Number(r, "score")).ToList();
	}

	/// <summary>Twenty of the runs that match the filters, best first, from position num, as list@cur@recs.</summary>
	static string Scores(List<Dictionary<string, string>> runs, IQueryCollection query)
	{
		int car = Number(query, "car"), level = Number(query, "level"), num = Number(query, "num"), tim = Number(query, "tim");
		string userid = query["userid"];
		List<Dictionary<string, string>> matched = Best(runs.Where(r => OfGame(r, Number(query, "gm"))
			&& (car == 0 || Number(r, "car") == car)
			&& (level == 0 || Number(r, "env") == level)
			&& (userid == null || r["userid"] == userid)
			&& (tim == 0 || (tim == 1) == (Number(r, "nighttime") == 0))));
		List<Dictionary<string, string>> page = matched.Skip(num).Take(20).ToList();
		string list = string.Concat(page.Select((r, i) => string.Format("{0,4}. {1,-20} {2,10}  car {3}  level {4}\n", num + i + 1, r["name"], r["score"], r["car"], r["env"])));
		return list + "@" + (num + page.Count) + "@" + matched.Count;
	}

	/// <summary>The player's best place among the runs of the game filter gm.</summary>
	static string Rank(List<Dictionary<string, string>> runs, IQueryCollection query)
	{
		List<Dictionary<string, string>> matched = Best(runs.Where(r => OfGame(r, Number(query, "gm"))));
		int place = matched.FindIndex(r => r["userid"] == query["userid"]) + 1;
		if (place == 0) return "You have no scores in this game type yet";
		return "Your best place in this game type is " + place + " of " + matched.Count;
	}
}
