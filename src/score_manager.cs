/*
 * Builds the post-game score screen: it scores the finished run, may send it to an online scores
 * server, and then pages through high-score lists fetched with filters the player cycles through.
 * Awake picks the game-type filter from the mode just played, and Start scores the run once and
 * posts it when automatic saving is on. Start then requests the rank text and the first score page
 * as separate coroutines. OnGUI draws the stats, rank and score text that those coroutines fill
 * in, and each filter or paging button refetches through GetScores. The readyPage flag is the
 * shared state that disables buttons while a request is pending, and doFader drives the black
 * overlay drawn last in OnGUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class score_manager : MonoBehaviour
{
	public GUISkin mySkin;
	/// <summary>
	/// Text filled in by the server coroutines (rank and score page) and by Start (last-game
	/// summary), then drawn as labels each OnGUI call.
	/// </summary>
	string myRank = String.Empty;
	string myScore = String.Empty;
	string myStat = String.Empty;
	/// <summary>
	/// When true, OnGUI replaces the whole screen with the error panel until Continue resets it.
	/// </summary>
	bool scorePostError = false;
	string scores_txt = "My Scores";
	string game_txt = "Crazy Games";
	int cars = 0;
	string cars_txt = "All Cars";
	int env = 1;
	string env_txt = "All Levels";
	int tim = 0;
	string tim_txt = "All Times";
	/// <summary>
	/// Paging values parsed from the server reply; Next is enabled only while cur is below recs.
	/// </summary>
	int cur = 0;
	int recs = 0;
	/// <summary>
	/// Goes false when GetScores starts a request and back to true when it ends, gating the filter
	/// and paging buttons.
	/// </summary>
	bool readyPage = false; // not ready
	/// <summary>
	/// Game time sent with a posted score: gameTime in timed mode, gameTimer in every other mode.
	/// </summary>
	float tm = 0f;
	/// <summary>
	/// Opacity of the full-screen black overlay; it starts at 1 so the first frames are covered
	/// until the fade-in coroutine lowers it.
	/// </summary>
	float fader = 1f;

	
	/// <summary>
	/// Maps the mode just played to the game-type filter code: crazy 1, timed 60/120/180/360 to 3
	/// to 6, 1to21 7, Trick 8, speed 9, bonus 10. Code 2 is only reachable through the game-type
	/// button, and a timed game of any other length leaves the filter as it was.
	/// </summary>
	public void Awake()
	{
		if (GameManager.gameMode == "crazy")
		{
			GameManager.filterGS = 1;
			PlayerPrefs.SetInt("filterGS", 1);
		}
		else if (GameManager.gameMode == "timed")
		{
			float gt = GameManager.gameTime;
			if (gt == 60)
			{
				GameManager.filterGS = 3;
				PlayerPrefs.SetInt("filterGS", 3);
			}
			else if (gt == 120)
			{
				GameManager.filterGS = 4;
				PlayerPrefs.SetInt("filterGS", 4);
			}
			else if (gt == 180)
			{
				GameManager.filterGS = 5;
				PlayerPrefs.SetInt("filterGS", 5);
			}
			else if (gt == 360)
			{
				GameManager.filterGS = 6;
				PlayerPrefs.SetInt("filterGS", 6);
			}
		}
		else if (GameManager.gameMode == "1to21")
		{
			GameManager.filterGS = 7;
			PlayerPrefs.SetInt("filterGS", 7);
		}
		else if (GameManager.gameMode == "Trick")
		{
			GameManager.filterGS = 8;
			PlayerPrefs.SetInt("filterGS", 8);
		}
		else if (GameManager.gameMode == "speed")
		{
			GameManager.filterGS = 9;
			PlayerPrefs.SetInt("filterGS", 9);
		}
		else if (GameManager.gameMode == "bonus")
		{
			GameManager.filterGS = 10;
			PlayerPrefs.SetInt("filterGS", 10);
		}
		
		// Level and car filters start at 0, which the button labels treat as all levels and all
		// cars.
		GameManager.filterL = 0;
		GameManager.filterC = 0;
	}

	/// <summary>
	/// Runs as a coroutine so that a score post can finish before ranks and scores are requested,
	/// letting the new score appear in them.
	/// </summary>
	public IEnumerator Start()
	{
		if (GameManager.gameRunning)
		{
			// Cleared first so the run is scored and posted only once, even if this scene is
			// loaded again.
			GameManager.gameRunning = false;
		
			if (GameManager.gameMode == "timed")
			{
				// Timed games get a multiplier from the remaining minutes out of 420: 60s gives
				// 360/60 = 6, 120s gives 5, 180s gives 4 and 360s gives 1, so shorter games scale
				// spin and bonus points more.
				float minutesLeft = (420 - GameManager.gameTime) / 60;

		// Only spin and bonus scores are multiplied; trick counts use fixed weights of 100, 500,
		// 2500 and 250. Example: a 60s game with rotScore 1000 and bonScore 500 and no tricks
		// gives 6000 + 3000 = 9000.
		GameManager.genScore = (GameManager.rotScore * minutesLeft) + (GameManager.bonScore * minutesLeft) + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250) + (GameManager.Wheelie * 250);
				tm = GameManager.gameTime;
			}
			else if (GameManager.gameMode == "crazy")
			{
				
				GameManager.genScore = GameManager.rotScore + GameManager.bonScore + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250)+ (GameManager.Wheelie * 250);
				tm = GameManager.gameTimer;
			}
			else if (GameManager.gameMode == "1to21")
			{
				// Bubble points are scaled by elapsed time, so faster play scores more:
				// bubbleScore 30 over a gameTimer of 60 adds 30*10/60 = 5.
				GameManager.genScore = UnityBuiltins.parseInt(GameManager.bubbleScore * 10 / GameManager.gameTimer) + (GameManager.rotScore + GameManager.bonScore + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250)+ (GameManager.Wheelie * 250));
				tm = GameManager.gameTimer;
			}
			else if (GameManager.gameMode == "Trick")
			{
				// The fixed 5000000 is divided by elapsed time, so a 100 second finish adds 50000
				// on top of the trick total.
				GameManager.genScore = UnityBuiltins.parseInt(5000000 / GameManager.gameTimer) + (GameManager.rotScore + GameManager.bonScore + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250)+ (GameManager.Wheelie * 250));
				tm = GameManager.gameTimer;
			}
			else if (GameManager.gameMode == "speed")
			{
				// Speed mode adds a flat 1000000 regardless of time.
				GameManager.genScore = 1000000 + (GameManager.rotScore + GameManager.bonScore + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250)+ (GameManager.Wheelie * 250));
				tm = GameManager.gameTimer;
			}
			else if (GameManager.gameMode == "bonus")
			{
				// Here bonScore is used only in the time-scaled term and is left out of the plain
				// sum, unlike the other modes.
				GameManager.genScore = UnityBuiltins.parseInt(GameManager.bonScore * 10 / GameManager.gameTimer) + (GameManager.rotScore + (GameManager.hangTime * 100) + (GameManager.hangTimeA * 500) + (GameManager.hangTimeI * 2500) + (GameManager.superSpin * 250)+ (GameManager.Wheelie * 250));
				tm = GameManager.gameTimer;
			}
			// add secret bonus points
			if (GameManager.nitroEnabled) GameManager.genScore += 2000;
			if (GameManager.teleportEnabled) GameManager.genScore += 2000;
			if (GameManager.mirrorEnabled) GameManager.genScore += 2000;
			if (GameManager.superjumpEnabled) GameManager.genScore += 2000;
			if (GameManager.gravityEnabled) GameManager.genScore += 2000;

			// A bubble game is posted even with a zero score; any other mode needs a positive
			// score.
			if (GameManager.genScore > 0 || GameManager.gameMode == "1to21") 
			{
				if (GameManager.opt_saving) {
					// Waiting here means a posting error is set before the ranks and scores
					// requests start.
					yield return StartCoroutine(PostScores());
				}
			}
		}
		// automatically update on which scores
		if (GameManager.filterHS == 1) scores_txt = "My Scores";
		else if (GameManager.filterHS == 0) scores_txt = "All Scores";
		
		// automatically update on filter select car
		int fc = GameManager.filterC;
	 	if (fc == 0) cars_txt = "All Cars";
	 	else if (fc == 1) cars_txt = "Razor";
		else if (fc == 2) cars_txt = "Buzz";
		else if (fc == 3) cars_txt = "Flame";
		else if (fc == 4) cars_txt = "Truk";
		else if (fc == 5) cars_txt = "Trike";
		else if (fc == 6) cars_txt = "The General";
		else if (fc == 7) cars_txt = "Hummer";
		else if (fc == 8) cars_txt = "Zorg";
		else if (fc == 9) cars_txt = "Striker";
	 
		// The two requests run in parallel; each writes its own text field when it returns.
		StartCoroutine(GetRanks());
		StartCoroutine(GetScores());
		
		// show last game stats
		if (GameManager.genScore < 1)
		{
			// A total below 1 means no run was scored, so the stats block is replaced by this
			// message.
			myStat = "You dont have any last game stats yet";
		}
		else
		{
			string cname = string.Empty;
			int cc = GameManager.car_choice;
	 		if (cc == 1) cname = "RAZOR";
			else if (cc == 2) cname = "BUZZ";
			else if (cc == 3) cname = "FLAME";
			else if (cc == 4) cname = "TRUK";
			else if (cc == 5) cname = "TRIKE";
			else if (cc == 6) cname = "THE GENERAL";
			else if (cc == 7) cname = "HUMMER";
			else if (cc == 8) cname = "ZORG";
			else if (cc == 9) cname = "STRIKER";
			
			string ename = string.Empty;
			int ec = GameManager.env_choice;
	 		if (ec == 1) ename = "TRIXTER PARK";
			else if (ec == 2) ename = "DIRT ZONE";
			else if (ec == 3) ename = "CONSTRUCTION CITY";
			else if (ec == 4) ename = "PINBALL HEAVEN";
			else if (ec == 5) ename = "BOXED IN";
			else if (ec == 6) ename = "CLEAN YOUR ROOM";
			else if (ec == 7) ename = "CASTLE KEEP";
			else if (ec == 8) ename = "EGYPTIAN SANDS";
			else if (ec == 9) ename = "ORIENTAL EXPRESS";
			else if (ec == 10) ename = "LUNAR BASE";
			else if (ec == 11) ename = "SAND BOX";
			
			
			// Mode names are upper-cased before matching, so "1to21" becomes "1TO21" and "Trick"
			// becomes "TRICK".
			string gm = GameManager.gameMode.ToUpper();
			if (gm == "CRAZY") gm = "GO CRAZY";
			else if (gm == "TIMED") gm = "TIMED " + GameManager.gameTime;
			else if (gm == "1TO21") gm = "BUBBLE BONUS (" + GameManager.gameTimer + "secs)";
			else if (gm == "TRICK") gm = "TRICK MASTER (" + GameManager.gameTimer + "secs)";
			else if (gm == "SPEED") gm = "SPEED FREAK (" + GameManager.gameTimer + "secs)";
			else if (gm == "BONUS") gm = "BONUS ROUNDUP (" + GameManager.gameTimer + "secs)";
		
			
			// Everything beyond raw spin and bonus points counts as misc, including the timed
			// multiplier surplus: the 9000 example with rotScore 1000 and bonScore 500 gives 7500.
			// It is clamped at 0.
			float miscScore = GameManager.genScore - GameManager.bonScore - GameManager.rotScore;
			if (miscScore < 0) miscScore = 0;
		
			// Right padding keeps the values lined up, and left zero padding gives fixed-width
			// numbers such as 9000 shown as 0009000.
			myStat = "Car:           " + cname.PadRight(10,' ') + "\n";
			myStat += "Level:         " + ename.PadRight(22,' ') + "\n";
			myStat += "Game Type:     " + gm.PadRight(10,' ') + "\n";
			myStat += "Spin Score:    " + GameManager.rotScore.ToString().PadLeft(7,'0') + "\n";
			myStat += "Bonuses Score: " + GameManager.bonScore.ToString().PadLeft(7,'0') + "\n";
			myStat += "Misc Score:    " + miscScore.ToString().PadLeft(7,'0') + "\n";
			myStat += "TOTAL Score:   " + GameManager.genScore.ToString().PadLeft(7,'0') + "\n\n";
			myStat += "HangTimes:     " + GameManager.hangTime.ToString().PadLeft(3,'0') + "   SuperSpins:    " + GameManager.superSpin.ToString().PadLeft(3,'0') + "\n";
			myStat += "Awesome HT:    " + GameManager.hangTimeA.ToString().PadLeft(3,'0') + "   Wheelies:      " + GameManager.Wheelie.ToString().PadLeft(3,'0') + "\n";
			myStat += "Insane HT:     " + GameManager.hangTimeI.ToString().PadLeft(3,'0') + "   Hard To Reach: " + GameManager.hardtoreach_num.ToString().PadLeft(3,'0') + "\n";
			
		}
		StartCoroutine(doFader("IN"));
	}


	
	/// <summary>
	/// Fades the overlay at twice the frame time per frame, so a full fade takes about half a
	/// second. "IN" clears it, and "OUT" covers the screen and then loads the title scene; any
	/// other argument does nothing.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if (dir == "IN")
		{
			fader = 1;
			while(fader > 0)
			{
				// The loop stops once fader drops to 0 or below; OnGUI draws the overlay only
				// while fader is above 0.
				fader -= Time.deltaTime * 2;
				yield return null;
			}
		}
		else if (dir == "OUT")
		{
			
			fader = 0;
			while(fader < 1)
			{
				fader += Time.deltaTime * 2;
				yield return null;
			}
			// The scene changes only after the overlay is fully opaque.
			Application.LoadLevel("_title");
		}
	}
	

	public void OnGUI()
	{
		// Kept so the fade overlay can be drawn with the unscaled matrix after the layout is done.
		Matrix4x4 tmpMat = GUI.matrix;
		if (scorePostError == false)
		{
			GUI.skin = mySkin;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, "opt_background");
			
			int baseResWidth = 800;
			int baseResHeight = 600;
			float scaleWidth = 1;
			float scaleHeight = 1;
				
			// On screens smaller than 800x600 the whole 800x600 layout is scaled down, for example
			// to 640/800 = 0.8 on a narrow axis, rather than being rearranged.
			if (Screen.width < 800 || Screen.height < 600) 
			{
				if (Screen.width < 800) 
				{
					baseResWidth = 640;
					scaleWidth = 640f / 800f;
				}
			
				if (Screen.height < 600) 
				{
					baseResHeight = 480;
					scaleHeight = 480f / 600f;
				}
			
				Vector3 _Translation = new Vector3(0,0,0);
				Quaternion _Rotation = Quaternion.Euler(0,0,0);
				Vector3 _Scale = new Vector3(scaleWidth, scaleHeight, 1);
				Matrix4x4 _Result = Matrix4x4.TRS(_Translation, _Rotation, _Scale);
				GUI.matrix = _Result;
			}
			// On large screens the 800x600 layout is centred: 1024x768 puts the group at (112,84).
			// The matching EndGroup checks the same condition so the calls stay balanced.
			if ((Screen.width > 799) && (Screen.height > 599)) GUI.BeginGroup(new Rect(Screen.width/2 - 400,Screen.height/2 - 300,800,600));
	
			GUILayout.BeginVertical(GUILayout.Width(800), GUILayout.Height(600));
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginVertical("SM_BOX",GUILayout.Width(790), GUILayout.Height(590));
	
			GUILayout.Label("Personal Game Stats","labeloptions");
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Width(320), GUILayout.Height(150));
			GUILayout.Label(myRank, "scoresfont");
			GUILayout.EndVertical();
			GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Width(320), GUILayout.Height(150));
			GUILayout.Label(myStat, "scoresfont");
			GUILayout.EndVertical();
			GUILayout.BeginVertical(GUILayout.Width(120), GUILayout.Height(150));
			
			GUILayout.Space(10);
			// Filter buttons are disabled while a score request is in flight, so requests cannot
			// pile up.
			if (readyPage) GUI.enabled = true;
			else GUI.enabled = false;
			if (GUILayout.Button(scores_txt, GUILayout.Height(24)))
			{
				// Toggles between 0 (all players' scores) and 1 (only this player's). Each filter
				// change goes back to the first page, refetches and stores the choice in
				// PlayerPrefs.
				GameManager.filterHS++;
				if (GameManager.filterHS > 1) GameManager.filterHS = 0;
				if (GameManager.filterHS == 0) scores_txt = "All Scores";
				else if (GameManager.filterHS == 1) scores_txt = "My Scores";
				GameManager.filterNumber = 0;
				StartCoroutine(GetScores());
				PlayerPrefs.SetInt("filterHS",GameManager.filterHS);
			}
	
			if (GUILayout.Button(game_txt, GUILayout.Height(24)))
			{
				GameManager.filterGS++;
				// The game-type filter wraps from 10 back to 1 and never returns to 0.
				if (GameManager.filterGS > 10) GameManager.filterGS= 1;
				int fgs = GameManager.filterGS;
				if (fgs == 1) game_txt = "Crazy Games";
				else if (fgs == 2) game_txt = "All Timed Games";
				else if (fgs == 3) game_txt = "Timed - 60sec";
				else if (fgs == 4) game_txt = "Timed - 120sec";
				else if (fgs == 5) game_txt = "Timed - 180sec";
				else if (fgs == 6) game_txt = "Timed - 360sec";
				else if (fgs == 7) game_txt = "Bubble Bonus";
				else if (fgs == 8) game_txt = "Trick Master";
				else if (fgs == 9) game_txt = "Speed Freak";
				else if (fgs == 10) game_txt = "Bonus Roundup";


				GameManager.filterNumber = 0;
				StartCoroutine(GetScores());
				PlayerPrefs.SetInt("filterGS",GameManager.filterGS);
			}
			
			if (GUILayout.Button(cars_txt, GUILayout.Height(24)))
			{
				GameManager.filterC++;
				// The car filter cycles through 0 to 9 and the level filter through 0 to 11; 0
				// means no filter in both.
				if (GameManager.filterC > 9) GameManager.filterC = 0;
				int fc = GameManager.filterC;
				if (fc == 0) cars_txt = "All Cars";
				else if (fc == 1) cars_txt = "Razor";
				else if (fc == 2) cars_txt = "Buzz";
				else if (fc == 3) cars_txt = "Flame";
				else if (fc == 4) cars_txt = "Truk";
				else if (fc == 5) cars_txt = "Trike";
				else if (fc == 6) cars_txt = "The General";
				else if (fc == 7) cars_txt = "Hummer";
				else if (fc == 8) cars_txt = "Zorg";
				else if (fc == 9) cars_txt = "Striker";
				GameManager.filterNumber = 0;
				StartCoroutine(GetScores());
				PlayerPrefs.SetInt("filterC",GameManager.filterC);
			}
	
			
			if (GUILayout.Button(env_txt, GUILayout.Height(24)))
			{
				GameManager.filterL++;
				if (GameManager.filterL > 11) GameManager.filterL = 0;
				int fl = GameManager.filterL;
				if (fl == 0) env_txt = "All Levels";
				else if (fl == 1) env_txt = "Trixter Park";
				else if (fl == 2) env_txt = "Dirt Zone";
				else if (fl == 3) env_txt = "Construction City";
				else if (fl == 4) env_txt = "Pinball Heaven";
				else if (fl == 5) env_txt = "Boxed In";
				else if (fl == 6) env_txt = "Clean Your Room";
				else if (fl == 7) env_txt = "Castle Keep";
				else if (fl == 8) env_txt = "Egyptian Sands";
				else if (fl == 9) env_txt = "Oriental Express";
				else if (fl == 10) env_txt = "Luna Base";
				else if (fl == 11) env_txt = "Sand Box";

				GameManager.filterNumber = 0;
				StartCoroutine(GetScores());
				PlayerPrefs.SetInt("filterL",GameManager.filterL);
			}
			
			
			if (GUILayout.Button(tim_txt, GUILayout.Height(24)))
			{
				tim++;
				// The day/night filter cycles through 0 to 2 and is only sent in the request;
				// unlike the others it is not stored in PlayerPrefs.
				if (tim > 2) tim = 0;
				if ( tim == 0) tim_txt = "All Times";
				else if ( tim == 1) tim_txt = "Day Time";
				else if ( tim == 2) tim_txt = "Night Time";
				GameManager.filterNumber = 0;
				StartCoroutine(GetScores());
			}

			
			GUI.enabled = true;
			
		
			GUILayout.EndVertical();
			GUILayout.Space(5);
			GUILayout.EndHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginVertical("SM_BOX",GUILayout.Width(780), GUILayout.Height(385));
			GUILayout.Label("High Scores","labeloptions");
			GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Height(330));
			GUILayout.Label(myScore, "scoresfont");
			GUILayout.EndVertical();
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			if (readyPage) GUI.enabled = true;
			else GUI.enabled = false;
			// Previous needs an offset above 0, so the first page cannot go back.
			if (readyPage && GameManager.filterNumber > 0) GUI.enabled = true;
			else GUI.enabled = false;
			
			if (GUILayout.Button("Previous", GUILayout.Width(100), GUILayout.Height(24))) 
			{
				// Pages are 20 records long, and filterNumber is the offset sent to the server.
				GameManager.filterNumber -= 20;
				StartCoroutine(GetScores());
			}
			
			
			
			// Next stays enabled only while the server reports cur below recs.
			if (readyPage && cur < recs) GUI.enabled = true;
			else GUI.enabled = false;
			if (GUILayout.Button("Next", GUILayout.Width(100), GUILayout.Height(24))) 
			{
				GameManager.filterNumber += 20;
				StartCoroutine(GetScores());
			}
			GUILayout.FlexibleSpace();
			GUI.enabled = true;
			
			// Manual saving is offered only when automatic posting is off, nothing has been saved
			// yet and the run scored above 0.
			if (!GameManager.opt_saving && !GameManager.scores_saved && (GameManager.genScore > 0))
			{
				if (GUILayout.Button("Save Score", GUILayout.Width(100), GUILayout.Height(24))) StartCoroutine(saveScore());
			}
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Back To Menu", GUILayout.Width(100), GUILayout.Height(24))) 
			{
				// Marking the score as saved hides the Save Score button for the rest of this
				// visit before the fade-out starts.
				GameManager.scores_saved = true;
				StartCoroutine(doFader("OUT"));
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();

		
			GUILayout.EndVertical();
			GUILayout.EndVertical();
			
			GUILayout.Space(5);
			GUILayout.EndHorizontal();
			GUILayout.Space(5);
			GUILayout.EndVertical();
			
			if ((Screen.width > 799) && (Screen.height > 599)) GUI.EndGroup();
		}
		else
		{
			// saving score error
			GUI.skin = mySkin;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, "opt_background");
			GUI.BeginGroup(new Rect(Screen.width/2 - 150,Screen.height/2 - 100,300,200));
			GUILayout.BeginVertical("Box",GUILayout.Width(300), GUILayout.Height(200));
			GUILayout.Space(10);
			GUILayout.Label("There was an error saving your score.\n\nThere is a problem connecting to the\nQuamelin scores server.\n\nPlease check your internet connection.","labelc");
			GUILayout.Space(10);
			GUILayout.BeginHorizontal();
			GUILayout.Space(90);
			// Only the error panel is cleared; the score is not sent again unless the player uses
			// Save Score.
			if (GUILayout.Button("Continue", GUILayout.Width(100), GUILayout.Height(24))) scorePostError = false;
			GUILayout.Space(90);
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUI.EndGroup();
		
		}
		
		if (fader > 0) 
		{
			// Restoring the saved matrix makes the black box cover the real screen even when the
			// layout was scaled.
			GUI.matrix = tmpMat;
			Color fadeColor = GUI.color;
			fadeColor.a = fader;
			GUI.color = fadeColor;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, "black");
		}
		
	}
	
	
	/// <summary>
	/// Waits for the post to finish, then reloads the current page so a saved score can show up.
	/// </summary>
	public IEnumerator saveScore()
	{
		yield return StartCoroutine(PostScores());
		StartCoroutine(GetScores());
	}



	/// <summary>
	/// Sends the last game as a form post. The request counts as a success only when the reply body
	/// is exactly "ok"; any other reply sets the error flag that switches OnGUI to the error panel.
	/// </summary>
	public IEnumerator PostScores()
	{	
		string post_url = "http://games.quamelin.example/stuntmania/post_score_300.asp"; 
	    WWWForm form = new WWWForm(); // here you create a new form connection 
	    // The total is cast to int for the form, so any fraction is dropped.
	    form.AddField("score", (int)GameManager.genScore); // add score score to the field score
	    form.AddField("rscore", GameManager.rotScore);
		form.AddField("bscore", GameManager.bonScore);
		form.AddField("car", GameManager.car_choice);
		form.AddField("env", GameManager.env_choice);
		form.AddField("ht", GameManager.hangTime);
		form.AddField("htA", GameManager.hangTimeA);
		form.AddField("htI", GameManager.hangTimeI);
		form.AddField("wheelies", GameManager.Wheelie);
		form.AddField("outofarena", GameManager.outofarena_num);
		form.AddField("hardtoreach", GameManager.hardtoreach_num);
		form.AddField("b100", GameManager.bon100);
		form.AddField("b500", GameManager.bon500);
		form.AddField("b5000", GameManager.bon5000);
		form.AddField("ss", GameManager.superSpin);
		// Boolean options below go out as 1 or 0.
		form.AddField("gameTime", (int)tm); // gametime
		
		if (GameManager.uname.Length > 0) form.AddField("name", GameManager.uname); // uname
		else form.AddField("name", "No Name Set");
		// The mode and the user id are joined into one field with an underscore.
		form.AddField("gameMode", WWW.EscapeURL(GameManager.gameMode) + "_" + GameManager.userid); // gameMode.
		form.AddField("bubbles", GameManager.bubbleCount); // bubbles
		form.AddField("nighttime", GameManager.opt_nighttime); // nighttime
		if (GameManager.nitroEnabled) form.AddField("bNitro",1);
		else form.AddField("bNitro",0);
		if (GameManager.teleportEnabled) form.AddField("bTeleport",1);
		else form.AddField("bTeleport",0);
		if (GameManager.superjumpEnabled) form.AddField("bSuperjump",1);
		else form.AddField("bSuperjump",0);
		if (GameManager.mirrorEnabled) form.AddField("bMirror",1);
		else form.AddField("bMirror",0);
		if (GameManager.gravityEnabled) form.AddField("bGravity",1);
		else form.AddField("bGravity",0);
		

		
	
		WWW post = new WWW(post_url, form);
	
		yield return post;
	
		// A failed connection or any reply text other than "ok" leaves scores_saved unchanged.
		if (post.data != "ok")

		{
			scorePostError = true;
		}
		else
		{
			scorePostError = false;
			GameManager.scores_saved = true; 
		}
	}
	
	/// <summary>
	/// Fetches this player's rank for the current game-type filter; a request error or any reply
	/// containing "ERROR" shows a connection message instead.
	/// </summary>
	public IEnumerator GetRanks()
	{
		WWW getRank = new WWW("http://games.quamelin.example/stuntmania/get_rank_300.asp?gm=" + GameManager.filterGS + "&userid=" + WWW.EscapeURL(PlayerPrefs.GetString("userid"))); 
	
		yield return getRank;
	
		// The same failure check is used by GetScores.
		if (getRank.error != null || getRank.data.IndexOf("ERROR") > -1)
		{
			myRank = "Unable to connect to the scores server";
		}
		else
		{
			myRank = WWW.UnEscapeURL(getRank.data);
		}
	}
	
	/// <summary>
	/// Fetches one page of scores for the current filters and offset. It shows a loading message
	/// and blocks the buttons until the reply arrives.
	/// </summary>
	public IEnumerator GetScores()
	{
		myScore = "Loading scores, please wait...\n";
		readyPage = false;
		
		WWW getStats = new WWW(WhichScores()); 
		yield return getStats;
	
		if (getStats.error != null || getStats.data.IndexOf("ERROR") > -1)
		{
			myScore = "Unable to connect to the scores server";
		}
		else
		{
			string _resDRaw = WWW.UnEscapeURL(getStats.data);
			// A good reply must hold at least three '@'-separated parts: the page text, then cur
			// and recs as integers. int.Parse throws on anything else, which ends the coroutine
			// before readyPage is set again.
			string[] resultsD = _resDRaw.Split(new char[] {'@'});
			myScore = resultsD[0];
			cur = int.Parse(resultsD[1]);
			recs = int.Parse(resultsD[2]);

		}
		// Buttons are enabled again even after a connection failure, so the player can retry.
		readyPage = true;
	}
	
	
	/// <summary>
	/// Builds the score query from every current filter and the page offset. When filterHS is not
	/// 0, the escaped user id is added so the server returns only this player's scores; otherwise
	/// it is left out.
	/// </summary>
	public string WhichScores()
	{
		if (GameManager.filterHS != 0)
		{	
			return "http://games.quamelin.example/stuntmania/get_score_300.asp?gm=" + GameManager.filterGS + "&car=" + GameManager.filterC + "&level=" + GameManager.filterL + "&num=" + GameManager.filterNumber + "&userid=" + WWW.EscapeURL(PlayerPrefs.GetString("userid")) + "&tim="+tim;
		}
		else
		{
			return "http://games.quamelin.example/stuntmania/get_score_300.asp?gm=" + GameManager.filterGS + "&car=" + GameManager.filterC + "&level=" + GameManager.filterL + "&num=" + GameManager.filterNumber + "&tim="+tim;
		}
	}

	public void Main() {}
}
