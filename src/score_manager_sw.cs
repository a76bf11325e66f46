/*
 * Builds the end-of-game statistics screen. Start clears GameManager.gameRunning and computes the
 * final total into GameManager.genScore from the current mode's formula plus power-up bonuses;
 * because the flag is cleared first, this runs once per game. Start then maps the car, level and
 * mode codes to names and starts a fade-in. OnGUI draws the panel, and its button fades out and
 * loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class score_manager_sw : MonoBehaviour {
	
	public GUISkin mySkin;
	/// <summary>
	/// Car portraits; OnGUI shows the one matching car_choice 1, 2 or 3, and none otherwise.
	/// </summary>
	public Texture2D sRazor;
	public Texture2D sBuzz;
	public Texture2D sTrike;
	
	string myStat = "";
	float tm = 0.0f;
	
	/// <summary>
	/// Opacity of the black overlay: 1 covers the screen, 0 or less draws nothing.
	/// </summary>
	float fader = 1.0f;

    /// <summary>
    /// Display names set by Start; blank when a code has no match, except gmode.
    /// </summary>
    public string carname = "";
    public string lvlname = "";
    public string gmode = "";
	
	int wdth = 120;

    // Only use to setup the stuff here one time!
	
	void Start () {
		// is game running still?
		if ( GameManager.gameRunning ) { GameManager.gameRunning = false;
			// generate score
			if ( GameManager.gameMode == "timed" ) {
				// Timed mode multiplies spin and bonus scores by the minutes left from 420. A
				// gameTime of 180 gives (420 - 180) / 60 = 4, and the multiplier reaches zero at
				// 420.
				var minutesLeft = ( 420 - GameManager.gameTime ) / 60;
				// Every mode adds the same trick terms, for example 2 hang times, 1 awesome and 1
				// wheelie give 200 + 500 + 250 = 950.
				GameManager.genScore = (( GameManager.rotScore * minutesLeft ) + ( GameManager.bonScore * minutesLeft )
							+ ( GameManager.hangTime * 100 ) + ( GameManager.hangTimeA * 500 ) + ( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTime;
			}
			else if ( GameManager.gameMode == "crazy" ) {
				// Crazy mode counts spin and bonus scores once, with no time factor.
				GameManager.genScore = (( GameManager.rotScore ) + ( GameManager.bonScore ) 
							+ ( GameManager.hangTime * 100 ) + ( GameManager.hangTimeA * 500 ) + ( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTimer;
			}
			else if ( GameManager.gameMode == "1to21" ) {
				// Bubble term is bubbleScore * 10 / gameTimer, truncated by the int cast: 30
				// bubbles with a gameTimer of 60 give 5.
				GameManager.genScore = 
							((int) ( GameManager.bubbleScore * 10 / GameManager.gameTimer )) +
							(( GameManager.rotScore ) + ( GameManager.bonScore ) + ( GameManager.hangTime * 100 ) + 
							( GameManager.hangTimeA * 500 ) + ( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTimer;
			}
			else if ( GameManager.gameMode == "Trick" ) {
				// Trick mode rewards a short time: a gameTimer of 100 gives 50000 and 200 gives
				// 25000.
				GameManager.genScore = ((int) ( 5000000 / GameManager.gameTimer )) +
							(( GameManager.rotScore ) + ( GameManager.bonScore ) + ( GameManager.hangTime * 100 ) + 
							( GameManager.hangTimeA * 500 ) + ( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTimer;
			}
			else if ( GameManager.gameMode == "speed" ) {
				// Speed mode adds a fixed 1000000 regardless of time, then the usual terms.
				GameManager.genScore = ( 1000000 ) +
							(( GameManager.rotScore ) + ( GameManager.bonScore ) + ( GameManager.hangTime * 100 ) + 
							( GameManager.hangTimeA * 500 ) + ( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTimer;
			}
			else if ( GameManager.gameMode == "bonus" ) {
				// Bonus mode swaps raw bonScore for bonScore * 10 / gameTimer: 400 over 80 gives
				// 50.
				GameManager.genScore = 
							((int) ( GameManager.bonScore * 10 / GameManager.gameTimer )) +
							(( GameManager.rotScore ) + ( GameManager.hangTime * 100 ) + ( GameManager.hangTimeA * 500 ) + 
							( GameManager.hangTimeI * 2500 )
							+ ( GameManager.superSpin * 250 ) + ( GameManager.Wheelie * 250 ) );
				tm = GameManager.gameTimer;
			}
			
			// new power up check
			if ( GameManager.nitroEnabled ) GameManager.genScore += 2000;
			// Each enabled power-up, nitro included, adds 2000, so all five add 10000. If gameMode
			// matched no case, genScore keeps its earlier value and still gets these.
			if ( GameManager.teleportEnabled ) GameManager.genScore += 2000;
			if ( GameManager.mirrorEnabled ) GameManager.genScore += 2000;
			if ( GameManager.superjumpEnabled ) GameManager.genScore += 2000;
			if ( GameManager.gravityEnabled ) GameManager.genScore += 2000;
			
		} // game running
		
		// Reset first so a car_choice outside 1 to 3 shows an empty name.
		carname = "";
		switch ( GameManager.car_choice ) {
			case 1: carname = "RAZOR"; break;
			case 2: carname = "BUZZ"; break;
			case 3: carname = "TRIKE"; break;
		}
		
		// Same for levels: env_choice 1 to 5 has a name, anything else stays blank.
		lvlname = "";
		switch ( GameManager.env_choice ) {
			case 1: lvlname = "TRIXTER PARK"; break;
			case 2: lvlname = "CASTLE KEEP"; break;
			case 3: lvlname = "CLEAN YOUR ROOM"; break;
			case 4: lvlname = "EGYPTIAN SANDS"; break;
			case 5: lvlname = "LUNAR BASE"; break;
		}
		
		// ToUpper makes the match case-insensitive, so "Trick" hits TRICK. Timed has no case and
		// gmode is not reset, so it keeps its current value.
		switch ( GameManager.gameMode.ToUpper() ) {
			case "CRAZY": gmode = "GO CRAZY"; break;
			case "1TO21": gmode = "BUBBLE BONUS"; break;
			case "TRICK": gmode = "TRICK MASTER"; break;
			case "SPEED": gmode = "SPEED FREAK"; break;
			case "BONUS": gmode = "BONUS ROUNDUP"; break;
		}
		
		// do fader in
		StartCoroutine(doFader("IN"));
	}
	
	
	/// <summary>
	/// Moves fader 2 units per second, about half a second each way. IN runs it from 1 to 0 or just
	/// below; OUT from 0 to 1 or just above, then loads _title. Any other dir does nothing.
	/// </summary>
	public IEnumerator doFader( string dir ) {
		if ( dir == "IN" ) {
			fader = 1.0f;
			while ( fader > 0 ) {
				fader = fader - Time.deltaTime * 2;
				yield return null;
			}
		} else if ( dir == "OUT" ) {
			fader = 0;
			while ( fader < 1 ) {
				fader = fader + Time.deltaTime * 2;
				yield return null;
			}
			
			Application.LoadLevel ( "_title" );
		}
	}

	
	void OnGUI () {
		GUI.skin = mySkin;
		
		// main back
		GUI.Box (new Rect (0,0,Screen.width,Screen.height),"","opt_background");
		
		// title and message box
		GUI.BeginGroup (new Rect (Screen.width/2-320,Screen.height/2-400/2,640,400));
		    // The group is 640 by 400 and centred: on a 1024 by 768 screen it starts at (192,
		    // 184).
		    GUILayout.BeginArea (new Rect (0,0,640,400),"","SM_BOX");
		
			GUILayout.BeginVertical();
				GUILayout.Label("Final Game Statistics",GUI.skin.GetStyle("labeloptions"));
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical("SM_BOX_SMALL_Y",GUILayout.Width(500),GUILayout.Height(300));
					GUILayout.BeginHorizontal();
						GUILayout.Space(10);
						GUILayout.BeginVertical();
						GUILayout.Space(20);
						
						GUILayout.BeginHorizontal();
							GUILayout.Label("Car",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(carname,GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.BeginHorizontal();
							GUILayout.Label("Level",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(lvlname,GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.BeginHorizontal();
							GUILayout.Label("Game Type",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(gmode,GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
							GUILayout.Label("Spin Score",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.rotScore.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Bonuses Score",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.bonScore.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Misc Score",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							// Shows the total minus the raw spin and bonus scores. In timed mode
							// with a multiplier of 4, a spin score of 1000 adds 4000, so 3000
							// appears here.
							GUILayout.Label( ( GameManager.genScore - GameManager.bonScore - GameManager.rotScore ).ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Total Score",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.genScore.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
							GUILayout.Label("HangTimes",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.hangTime.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Awesome HT's",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.hangTimeA.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Insane HT's",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.hangTimeI.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Super Spins",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.superSpin.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
							GUILayout.Label("Wheelies",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.Wheelie.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
							GUILayout.Label("Hard To Reach",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.hardtoreach_num.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.BeginHorizontal();
							GUILayout.Label("Out Of Arena",GUI.skin.GetStyle("scoresfontb"),GUILayout.Width(wdth));
							GUILayout.Label(GameManager.outofarena_num.ToString(),GUI.skin.GetStyle("scoresfont"),GUILayout.Width(wdth));
						GUILayout.EndHorizontal();
						
						GUILayout.EndVertical();
						
						GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
							switch ( GameManager.car_choice ) {
								case 1: GUILayout.Label(sRazor); break;
								case 2: GUILayout.Label(sBuzz); break;
								case 3: GUILayout.Label(sTrike); break;
							}
						GUILayout.FlexibleSpace();
						GUILayout.EndVertical();
						
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			
				GUILayout.Space(20);

				// play game
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
					// Starts the fade-out; the title scene loads only when that coroutine ends.
					if (GUILayout.Button("Back To Menu",GUILayout.Width(100),GUILayout.Height(26))) StartCoroutine(doFader("OUT"));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();

		    GUILayout.EndArea ();
		GUI.EndGroup ();
		
		// fader
		if ( fader > 0 ) {
			// Drawn last so the black box covers the panel, with alpha taken from fader.
			Color fadeColor = GUI.color;
			fadeColor.a = fader;
			GUI.color = fadeColor;
			GUI.Box ( new Rect ( 0, 0, Screen.width, Screen.height ), "", "black" );
		}
	}
}
