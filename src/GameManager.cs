/*
 * Holds the game's global state in static fields and runs one persistent object that loads saved
 * settings, draws a welcome screen and an options panel, and controls the background music. Awake
 * registers the instance and keeps it and the music transform alive across scene loads. Start then
 * copies PlayerPrefs values over the static defaults and applies the sound mode. OnGUI draws the
 * welcome panel while showControls is set and the options panel while opt_gameoptions is set,
 * writing every edit straight into the statics. SAVE & CLOSE stores them in PlayerPrefs and runs
 * doFader, which fades to black, unpauses and fades back, while opt_sound (0 to 3) decides through
 * setSound, can_music and can_sfx what plays.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned to GUI.skin at the top of every OnGUI call, so the named styles used below, such as
    /// "labelC", "SM_BOX_SMALL" and "SM_TOGGLE", are looked up in this skin.
    /// </summary>
    public  GUISkin mySkin;
    /// <summary>
    /// Set in Awake; setSound calls music_stop and music_start through this reference rather than
    /// through this, so it must not run before Awake has assigned it.
    /// </summary>
    static public GameManager instance;
    /// <summary>
    /// Button captions for the mirror toolbar in the options panel; opt_mirror stores the chosen
    /// index, 0 for "Off" through 3 for "Right".
    /// </summary>
    private string[] revmirror_pos = {"Off", "Left", "Mid", "Right"};
    /// <summary>
    /// Starts true, so the welcome panel is drawn as soon as OnGUI runs; only the START PLAYING
    /// button in the shown code clears it.
    /// </summary>
    static public bool showControls = true;
    /// <summary>
    /// Picture drawn at 550 by 300 in the middle of the welcome panel.
    /// </summary>
    public  Texture2D gOptions;
    /// <summary>
    /// Lowercased graphics device name and vendor from SystemInfo, read once when the component is
    /// created.
    /// </summary>
    private string gfxCard = SystemInfo.graphicsDeviceName.ToLower();
    private string gfxVendor = SystemInfo.graphicsDeviceVendor.ToLower();
    /// <summary>
    /// While true, OnGUI draws a centred "Checking for Cookies" label on top of whatever else is
    /// shown.
    /// </summary>
    private bool checkingCookies = false;

    static public bool credits = false;
    static public bool amDebug = false;
    static public String version = "3.0";
    /// <summary>
    /// Its AudioSource, reached through .audio, plays the music; every music method here assumes
    /// the component is present. Awake keeps it alive with DontDestroyOnLoad so the track continues
    /// across scene changes.
    /// </summary>
    public  Transform audioclip;
    // tutorial stuffs
    static public bool firstCrazy = true;
    static public bool firstTimed = true;
    static public bool firstBubble = true;
    static public bool firstTrick = true;
    static public bool firstAir = true;
    static public bool firstBonus = true;
    static public bool firstNitro = true;
    static public bool firstGravity = true;
    static public bool firstMirror = true;
    static public bool firstSuperjump = true;
    static public bool firstTeleport = true;
    static public bool firstSlider = true;
    static public bool firstHints = true;
    static public bool showNitro = false;
    static public bool showGravity = false;
    static public bool showMirror = false;
    static public bool showSuperjump = false;
    static public bool showTeleport = false;
    static public bool showSlider = false;
    static public bool showMessages = true;

    // misc
    static public float fader = 0;
    static public String fps = "FPS: 200";
    static public bool hardtoreach = false;
    static public int hardtoreach_num;
    static public int outofarena_num;
    static public bool pausing = false;
    static public int highscore;
    static public int rotScore;
    static public int bonScore;
    static public int bubbleScore;
    static public int bubbleCount;
    static public int nextBubble;
    static public int num_bonuses;
    static public float genScore;

    // speedscore stuffs
    static public int speedScore;

    static public bool colliding = false;
    static public bool jumping = false;
    static public bool resetting = false;
    static public bool mirroring = false;
    static public bool teleporting = false;
    static public bool teleportingCam = false;
    static public String gameMode = "crazy";
    static public String uname = "";
    static public String userid = "";
    static public String iWoz = "";
    static public float  gameTime = 60f;
    static public float gameTimer = 0;
    static public float countdowntogo = 3f;
    static public bool isAdvertising = true;
    static public bool gameRunning = false;

    static public float speedoRPM;
    static public int camcolliding = 0;

    /// <summary>
    /// Option defaults; Start replaces many of them from PlayerPrefs and the options panel edits
    /// them in place.
    /// </summary>
    static public float opt_sensitivity = 3.0f;
    static public float opt_gravity = 5.0f;
    static public bool opt_fps = false;
    static public bool opt_saving = true;
    static public int opt_music = 1;
    /// <summary>
    /// Sound mode: 0 none, 1 effects only, 2 music only, 3 both, as read by can_sfx and can_music.
    /// </summary>
    static public int opt_sound = 3;
    /// <summary>
    /// Music volume from 0 to 1, also the ceiling that music_volume will not exceed.
    /// </summary>
    static public float opt_volume = 1.0f;
    static public int opt_mirror = 0;
    static public bool opt_speedo = true;
    static public bool opt_realshadows = false;
    static public bool opt_environmentshadows = false;
    static public bool opt_motionblur = false;
    static public bool opt_motionblurscale = false;
    static public bool opt_bloom = false;
    static public bool opt_gameadd = true;
    static public bool opt_bumpsound = true;
    static public bool opt_breaksound = true;
    static public bool opt_enginesound = true;
    static public bool opt_gamebonus = true;
    static public bool opt_gamepowerups = true;
    static public bool opt_forcelights = false;
    static public bool opt_lowspec = true;
    static public bool opt_bonuslights = false;
    static public bool opt_nighttimeoptimum = true;
    static public bool opt_caroptions = false;
    static public bool opt_gameoptions = false;
    static public int opt_nighttime = 0;
    /// <summary>
    /// Default camera index, kept in the range 1 to 4 by the options panel.
    /// </summary>
    static public int opt_def_camera = 1;
    static public bool opt_camerarotdampening = true;
    static public bool opt_carfx = true;
    static public bool opt_carfxexhaust = false;

    static public float  turnSense = 3f;
    static public float  turnRestore = 3f;
    static public float  nitro = 1.0f;
    static public float  nitroTime = 50f;
    static public bool nitroEnabled = false;
    static public bool mirrorEnabled = false;
    static public bool superjumpEnabled = false;
    static public bool teleportEnabled = false;
    static public bool gravityEnabled = false;
    static public bool sliderEnabled = false;
    static public int numTeleports = 0;
    static public int wheelsoff = 0;
    static public int hangTime = 0;
    static public int hangTimeA = 0;
    static public int hangTimeI = 0;
    static public int twoWheel = 0;
    static public int oneWheel = 0;
    static public int Wheelie = 0;
    static public int filterHS = 1;
    static public int filterGS = 1;
    static public int filterC = 1;
    static public int filterL = 1;
    static public int filterNumber = 0;
    static public int car_choice = 1;
    static public int env_choice = 1;
    static public Quaternion car_spin = Quaternion.identity;
    static public int bon100 = 0;
    static public int bon500 = 0;
    static public int bon5000 = 0;
    static public int superSpin = 0;
    static public String last_trig = "";
    static public bool can_start   = false;
    static public bool flying   = false;
    static public bool scores_saved   = true;
    
    /// <summary>
    /// Runs before Start, so instance is ready before Start calls setSound. Both this object and
    /// the music transform are marked to survive scene loads, which keeps the statics' owner and
    /// the music alive after the welcome panel loads "_Title".
    /// </summary>
    public void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
		DontDestroyOnLoad(audioclip);
	}
	
	/// <summary>
	/// Each PlayerPrefs getter returns the passed fallback when its key is absent, so on a first
	/// run most values keep the field defaults.
	/// </summary>
	public void Start() {
	    // use saved preferences
        gameMode = PlayerPrefs.GetString("gameMode", gameMode);
        userid = PlayerPrefs.GetString("userid", userid);
        filterHS = PlayerPrefs.GetInt("filterHS", filterHS);
        filterGS = PlayerPrefs.GetInt("filterGS", filterGS);
        filterC = PlayerPrefs.GetInt("filterC", filterC);
        filterL = PlayerPrefs.GetInt("filterL", filterL);
        // Flags are stored as ints and read as true for anything but 0; a fallback of 1 makes a
        // missing key read as true, matching the save code, which writes 1 or 0.
        firstCrazy = 0 != PlayerPrefs.GetInt("firstCrazy", 1);
        firstBubble = 0 != PlayerPrefs.GetInt("firstBubble", 1);
        firstTrick = 0 != PlayerPrefs.GetInt("firstTrick", 1);
        firstAir = 0 != PlayerPrefs.GetInt("firstAir", 1);
        firstBubble = 0 != PlayerPrefs.GetInt("firstBubble", 1);
        firstGravity = 0 != PlayerPrefs.GetInt("firstGravity", 1);
        firstMirror = 0 != PlayerPrefs.GetInt("firstMirror", 1);
        firstNitro = 0 != PlayerPrefs.GetInt("firstNitro", 1);
        firstSuperjump = 0 != PlayerPrefs.GetInt("firstSuperjump", 1);
        firstTeleport = 0 != PlayerPrefs.GetInt("firstTeleport", 1);
        showMessages = 0 != PlayerPrefs.GetInt("showMessages", 1);

        // game options redux
        car_choice = PlayerPrefs.GetInt("car_choice", car_choice);
        env_choice = PlayerPrefs.GetInt("env_choice", env_choice);
        opt_sensitivity = PlayerPrefs.GetFloat("opt_sensitivity", opt_sensitivity);
        opt_gravity = PlayerPrefs.GetFloat("opt_gravity", opt_gravity);
        opt_def_camera = PlayerPrefs.GetInt("opt_def_camera", opt_def_camera);
        // Here the literal fallback, not the field initializer, decides the first-run value:
        // opt_fps comes out true and opt_lowspec false, although their fields start as false and
        // true.
        opt_fps = 0 != PlayerPrefs.GetInt("opt_fps", 1);
        opt_sound = PlayerPrefs.GetInt("opt_sound", opt_sound);
        opt_volume = PlayerPrefs.GetFloat("opt_volume", opt_volume);
        opt_bumpsound = 0 != PlayerPrefs.GetInt("opt_bumpsound", 1);
        opt_mirror = PlayerPrefs.GetInt("opt_mirror", 0);
        opt_speedo = 0 != PlayerPrefs.GetInt("opt_speedo", 1);
        opt_bloom = 0 != PlayerPrefs.GetInt("opt_bloom", 0);
        opt_gameadd = 0 != PlayerPrefs.GetInt("opt_gameadd", 1);
        opt_lowspec = 0 != PlayerPrefs.GetInt("opt_lowspec", 0);
        opt_motionblur = 0 != PlayerPrefs.GetInt("opt_motionblur", 0);
        opt_camerarotdampening = 0 != PlayerPrefs.GetInt("opt_camerarotdampening", 1);
        opt_carfx = 0 != PlayerPrefs.GetInt("opt_carfx", 1);

        // start and set music stuff
        audioclip.audio.volume = opt_volume;
        setSound();
        music_start();
    }
    
    /// <summary>
    /// Unity calls this several times a frame, for layout, repaint and input events, and these
    /// immediate-mode calls both draw and read input. Each control's return value is therefore
    /// written back into the static it shows, and every Begin call must be matched by its End call
    /// within the same event.
    /// </summary>
    public void OnGUI() {
	    GUI.skin = mySkin;

        // In the editor only, shows the current screen resolution in the bottom-right corner.
        if (Application.isEditor) GUI.Label(new Rect(Screen.width-60, Screen.height-48,60,24), Screen.width + "x" + Screen.height);
        if (checkingCookies) GUI.Label(new Rect(Screen.width/2-100, Screen.height/2-15, 200,30), "Checking for Cookies", "labelc");
        
        // Full-screen backdrop, then a 600 by 460 group centred by subtracting half its size from
        // the screen centre: on a 1024 by 768 screen it starts at (212, 154).
        if (showControls) {
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "", "opt_background");
            GUI.BeginGroup(new Rect(Screen.width/2-300,Screen.height/2-230,600,460));
            GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Width(600));
                GUILayout.Label("Welcome To StuntMANIAonline", "labeloptions");
                GUILayout.Label("Before you play StuntMANIAonline, please go into the Game Options screen from the Main Menu and look over the settings and options available for tweaking your game.", "labelC", GUILayout.Width(590));
                GUILayout.Label("Please use the Steering Controls to adjust how your cars drive and respond to your controls.", "labelC", GUILayout.Width(590));
                GUILayout.Label("If you are using older hardware, please turn on the Force Low Quality setting to improve game performance.", "labelC", GUILayout.Width(590));

                GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(gOptions, GUILayout.Width(550), GUILayout.Height(300));
                    GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    // Clearing showControls stops the panel being drawn on later calls, and
                    // loading "_Title" switches scene; this object survives that load because of
                    // Awake.
                    if (GUILayout.Button(" START PLAYING!  ", GUILayout.Width(150), GUILayout.Height(28))) {
                        showControls = false;
                        Application.LoadLevel("_Title");
                    }
                    GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUI.EndGroup();
        }

        // A 700 by 480 group centred the same way, holding three 192-wide columns side by side
        // inside one horizontal layout.
        if (opt_gameoptions == true) {
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "", "opt_background");
            GUI.BeginGroup(new Rect(Screen.width/2-350,Screen.height/2-240,700,480));
            GUILayout.BeginVertical("SM_BOX", GUILayout.Width(640), GUILayout.Height(470));
                GUILayout.Label("StuntMANIA Game Options", "labeloptions");
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical(GUILayout.Width(192));
                GUILayout.BeginVertical("SM_BOX_SMALL");
                    GUILayout.Label("Steering Controls", "labeloptions");
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Steering Sensitivity", "labelC");
                        GUILayout.BeginHorizontal();
                            GUILayout.Label("Low");
                            // The slider clamps the value to 0.2 through 6. Like most values in
                            // this panel, it lives only in the static until SAVE & CLOSE writes it
                            // to PlayerPrefs.
                            opt_sensitivity = GUILayout.HorizontalSlider(opt_sensitivity, 0.2f, 6f, GUILayout.Width(100));
                            GUILayout.Label("High", "labelR");
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Steering Return", "labelC");
                        GUILayout.BeginHorizontal();
                            GUILayout.Label("Slow");
                            // Clamped to 0.1 through 8 and stored in opt_gravity, which Start
                            // loads under the same key.
                            opt_gravity = GUILayout.HorizontalSlider(opt_gravity, 0.1f, 8f, GUILayout.Width(100));
                            GUILayout.Label("Fast", "labelR");
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.BeginVertical("SM_BOX_SMALL");
                    GUILayout.Label("Music & Sound Controls", "labeloptions");
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Sound Settings", "labelC");
                        GUILayout.BeginHorizontal();
                            // The arrows cycle opt_sound through 0 to 3 with wraparound: left from
                            // 0 gives 3, right from 3 gives 0. Unlike most options, the choice is
                            // saved and applied through setSound at once, so music stops or starts
                            // immediately.
                            if (GUILayout.Button(" ", "Left_Arrow", GUILayout.Width(12), GUILayout.Height(20))) {
                                opt_sound -= 1;
                                if (opt_sound < 0) opt_sound = 3;
                                PlayerPrefs.SetInt("opt_sound", opt_sound);
                                setSound();
                            }
                            // Labels follow the same meaning as can_sfx (1 and 3) and can_music (2
                            // and 3); a value outside 0 to 3 matches no case and draws no label.
                            switch (opt_sound) {
                                case 0:
                                    GUILayout.Label("Sound Off", "labelC");
                                    break;
                                case 1:
                                    GUILayout.Label("Just SFX", "labelC");
                                    break;
                                case 2:
                                    GUILayout.Label("Just Music", "labelC");
                                    break;
                                case 3:
                                    GUILayout.Label("Music & SFX", "labelC");
                                    break;
                            }
                            if (GUILayout.Button(" ", "Right_Arrow", GUILayout.Width(12), GUILayout.Height(20))) {
                                opt_sound += 1;
                                if (opt_sound > 3) opt_sound = 0;
                                PlayerPrefs.SetInt("opt_sound", opt_sound);
                                setSound();
                            }
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Music Volume", "labelC");
                        GUILayout.BeginHorizontal();
                            GUILayout.Label("Low");
                            opt_volume = GUILayout.HorizontalSlider(opt_volume, 0.0f, 1.0f, GUILayout.Width(100));
                            // Applied to the AudioSource on every OnGUI call, so moving the slider
                            // changes the music volume straight away.
                            audioclip.audio.volume = opt_volume;
                            GUILayout.Label("High", "labelR");
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Height(30));
                        GUILayout.BeginHorizontal();
                            opt_bumpsound = GUILayout.Toggle(opt_bumpsound, "Turn Off Car Bump Sound", "SM_TOGGLE", GUILayout.Width(170));
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.BeginVertical(GUILayout.Width(192));
                GUILayout.BeginVertical("SM_BOX_SMALL");
                    GUILayout.Label("Game Display Options", "labeloptions");
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Interface Options", "labelC");
                        GUILayout.BeginHorizontal();
                            GUILayout.Label("Mirror");
                            // Toolbar returns the index of the selected caption in revmirror_pos,
                            // so opt_mirror stays between 0 and 3.
                            opt_mirror = GUILayout.Toolbar(opt_mirror, revmirror_pos, GUILayout.Width(190));
                        GUILayout.EndHorizontal();
                        opt_speedo = GUILayout.Toggle(opt_speedo, "Speedometer", "SM_TOGGLE", GUILayout.Width(170));
                        opt_fps = GUILayout.Toggle(opt_fps, "FPS Counter", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Car Visuals", "labelC");
                        opt_carfx = GUILayout.Toggle(opt_carfx, "Car Visual FX", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("General Stuff", "labelC");
                        opt_gameadd = GUILayout.Toggle(opt_gameadd, "Include Driving Obstacles", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Default Camera View", "labelC");
                        GUILayout.BeginHorizontal();
                            // The arrows cycle opt_def_camera through 1 to 4 with wraparound: left
                            // from 1 gives 4, right from 4 gives 1. Each click also saves the new
                            // value at once.
                            if (GUILayout.Button(" ", "Left_Arrow", GUILayout.Width(12), GUILayout.Height(20))) {
                                opt_def_camera -= 1;
                                if (opt_def_camera < 1) opt_def_camera = 4;
                                PlayerPrefs.SetInt("opt_def_camera", opt_def_camera);
                                setSound();
                            }
                            switch (opt_def_camera) {
                                case 1:
                                    GUILayout.Label("Normal Dynamic", "labelC");
                                    break;
                                case 2:
                                    GUILayout.Label("Top Dynamic", "labelC");
                                    break;
                                case 3:
                                    GUILayout.Label("Car Point Of View (POV)", "labelC");
                                    break;
                                case 4:
                                    GUILayout.Label("Locked Behind Car", "labelC");
                                    break;
                                // A value outside 1 to 4, for example a stored 0 or 7, shows
                                // "Normal Dynamic" and resets the static to 1. The reset reaches
                                // PlayerPrefs only on the next arrow click or on SAVE & CLOSE.
                                default:
                                    GUILayout.Label("Normal Dynamic", "labelC");
                                    opt_def_camera = 1;
                                    break;
                            }
                            if (GUILayout.Button(" ", "Right_Arrow", GUILayout.Width(12), GUILayout.Height(20))) {
                                opt_def_camera += 1;
                                if (opt_def_camera > 4) opt_def_camera = 1;
                                PlayerPrefs.SetInt("opt_def_camera", opt_def_camera);
                                setSound();
                            }
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Turning Dampening off will make the camera snappier but may jitter.", "labelC");
                        GUILayout.BeginHorizontal();
                            opt_camerarotdampening = GUILayout.Toggle(opt_camerarotdampening, "Use Camera Rotation Dampening", "SM_TOGGLE", GUILayout.Width(190));
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.BeginVertical(GUILayout.Width(192));
                GUILayout.BeginVertical("SM_BOX_SMALL");
                    GUILayout.Label("Game Visual Quality", "labeloptions");
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Camera Motionblur may greatly reduce performance", "labelC");
                        opt_motionblur = GUILayout.Toggle(opt_motionblur, "Camera Motionblur", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Camera glow may greatly reduce performance", "labelC");
                        opt_bloom = GUILayout.Toggle(opt_bloom, "Camera Glow", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical("SM_BOX_SMALL");
                        GUILayout.Label("Turn this on if you are running older hardware (eMac/P4)", "labelC");
                        opt_lowspec = GUILayout.Toggle(opt_lowspec, "Force Low Quality", "SM_TOGGLE", GUILayout.Width(170));
                    GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.BeginVertical("SM_BOX_SMALL");
                    GUILayout.Label("Help System", "labeloptions");
                    GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Height(30));
                        GUILayout.BeginHorizontal();
                            showMessages = GUILayout.Toggle(showMessages, "Show In-Game help windows", "SM_TOGGLE", GUILayout.Width(170));
                        GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();


            GUILayout.EndVertical();

            // The position is in the group's coordinates, so the button sits from x 490 to 630 and
            // y 422 to 460 in the lower right of the 700 by 480 group. Bools are written as 1 or 0
            // so that the 0 != GetInt reads in Start load them back correctly.
            if (GUI.Button(new Rect(490, 422, 140, 38), "SAVE & CLOSE", "SM_BUTTON")) {
                PlayerPrefs.SetFloat("opt_sensitivity", opt_sensitivity);
                PlayerPrefs.SetFloat("opt_gravity", opt_gravity);
                PlayerPrefs.SetFloat("opt_volume", opt_volume);
                PlayerPrefs.SetInt("opt_def_camera", opt_def_camera);

                PlayerPrefs.SetInt("opt_motionblur", (opt_motionblur == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_bloom", (opt_bloom == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_fps", (opt_fps == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_gameadd", (opt_gameadd == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_lowspec", (opt_lowspec == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_speedo", (opt_speedo == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_mirror", opt_mirror);
                PlayerPrefs.SetInt("opt_bumpsound", (opt_bumpsound == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_camerarotdampening", (opt_camerarotdampening == true) ? 1 : 0);
                PlayerPrefs.SetInt("opt_carfx", (opt_carfx == true) ? 1 : 0);
                PlayerPrefs.SetInt("showMessages", (showMessages == true) ? 1 : 0);

                // The panel stays up during the fade-out, because doFader clears opt_gameoptions
                // only once the screen is black.
                StartCoroutine(doFader("OUT"));
            }
            
            GUI.EndGroup();
        }
        
        
    
        // Drawn after all panels, so the black box covers them, with its alpha applied through
        // GUI.color.
        if (fader > 0) {
            Color tempColor = GUI.color;
            tempColor.a = fader;
            GUI.color = tempColor;
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "", "black");
        }
    }

    /// <summary>
    /// "IN" fades from black to clear; "OUT" fades to black, closes the options panel and unpauses,
    /// then fades back; any other string does nothing. Each frame moves fader by twice the frame
    /// time, so a fade lasts about half a second: at 60 fps, steps of about 0.033 reach 1 after 30
    /// frames.
    /// </summary>
    public IEnumerator doFader(string dir) {
        if (dir == "IN") {
            fader = 1;
            // The loop ends once fader reaches 0 or below, possibly slightly negative, for example
            // 0.02 - 0.033 = -0.013, which OnGUI treats as nothing to draw.
            while (fader > 0) {
                fader -= Time.deltaTime*2;
                yield return null;
            }
        } else if (dir == "OUT") {
            fader = 0;
            // Time.deltaTime scales with Time.timeScale, so this loop only advances while
            // timeScale is above zero.
            while (fader < 1) {
                fader += Time.deltaTime*2;
                yield return null;
            }
            // Done while the screen is fully black, so the panel disappears unseen; timeScale 1
            // restores normal game speed and pausing is cleared with it.
            opt_gameoptions = false;
            Time.timeScale = 1;
            pausing = false;
            fader = 1;
            while (fader > 0) {
                fader -= Time.deltaTime*2;
                yield return null;
            }
            // Set exactly to 0 so the fade ends on a clean value instead of a small negative one.
            fader = 0;
        }
    }
    
    /// <summary>
    /// Accepts any value Convert.ToSingle can handle, with null giving 0, and sets the music volume
    /// to it, but never above opt_volume: with opt_volume 0.6, a v of 0.3 gives 0.3 and a v of 0.8
    /// gives 0.6.
    /// </summary>
    public void music_volume(object v) {
        if (Convert.ToSingle(v) <= opt_volume) audioclip.audio.volume = Convert.ToSingle(v);
        else audioclip.audio.volume = opt_volume;
    }
    
    public void music_stop() {
        // Stops only a playing source, so calling it repeatedly is harmless.
        if (audioclip.audio.isPlaying) {
            audioclip.audio.Stop();
        }
    }

    public void music_start() {
        // Plays only when the sound mode allows music and the source is idle, so repeated calls do
        // not restart the track from the beginning.
        if (can_music() && !audioclip.audio.isPlaying) {
            audioclip.audio.Play();
        }
    }
    
    public void OnApplicationQuit() {
        // Stops the music without checking, as the application is shutting down.
        audioclip.audio.Stop();
    }
    
    public void setSound() {
        // Modes 0 and 1 stop the music and modes 2 and 3 start it. Both calls go through the
        // static instance, so they act on the registered object.
        if (opt_sound < 2) instance.music_stop();
        else instance.music_start();
    }
    
    public bool can_sfx() {
        // Effects are allowed in modes 1 and 3 only.
        if (opt_sound == 1 || opt_sound == 3) return true;
        else return false;
    }
    
    public bool can_music() {
        // Music is allowed for any mode above 1, which within the 0 to 3 range means modes 2 and
        // 3.
        if (opt_sound > 1) return true;
        else return false;
    }
}
