/*
 * Starts a race from the menu. Each frame it shows a loading image until the chosen track's level
 * has streamed, and only a click after that begins the game. The click resets the shared
 * GameManager counters and flags, restores normal gravity and picks the game mode from this
 * button's object name. It then fades out through versionGUI and loads the track scene chosen by
 * GameManager.env_choice.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Start_Button : MonoBehaviour
{
	public Texture2D loadingTexture;

	private Texture2D currentTexture;

	private bool loaded;

	private GameObject versionG;

	public Start_Button()
	{
		loaded = false;
	}

	public void Start()
	{
		versionG = GameObject.Find("versionGUI");
		// Keeps the button's own texture so Update can put it back once streaming ends.
		currentTexture = (Texture2D)gameObject.guiTexture.texture;
	}

	public void Update()
	{
		// The streamed build index is env_choice plus 4, so track 1 checks index 5 and track 5
		// checks index 9.
		if (!Application.CanStreamedLevelBeLoaded(GameManager.env_choice + 4))
		{
			guiTexture.texture = loadingTexture;
			loaded = false;
		}
		else
		{
			guiTexture.texture = currentTexture;
			loaded = true;
		}
	}

	public IEnumerator OnMouseUp()
	{
		// Ignored while the level is still streaming or while GameManager.opt_gameoptions is set.
		if (!loaded || GameManager.opt_gameoptions)
		{
			yield break;
		}
		GameManager.rotScore = 0;
		GameManager.bonScore = 0;
		GameManager.bon100 = 0;
		GameManager.bon500 = 0;
		GameManager.bon5000 = 0;
		GameManager.bubbleScore = 0;
		GameManager.bubbleCount = 0;
		GameManager.hangTime = 0;
		GameManager.hangTimeA = 0;
		GameManager.hangTimeI = 0;
		GameManager.oneWheel = 0;
		GameManager.twoWheel = 0;
		GameManager.Wheelie = 0;
		GameManager.gameTimer = 0;
		GameManager.superSpin = 0;
		GameManager.speedScore = 0;
		GameManager.pausing = false;
		GameManager.colliding = false;
		GameManager.jumping = false;
		GameManager.resetting = false;
		GameManager.teleporting = false;
		GameManager.teleportingCam = false;
		GameManager.mirroring = false;
		GameManager.wheelsoff = 0;
		GameManager.countdowntogo = 3f;
		GameManager.gameRunning = false;
		GameManager.speedoRPM = 0f;
		GameManager.camcolliding = 0;
		GameManager.nitro = 1f;
		GameManager.nitroTime = 50f;
		GameManager.nitroEnabled = false;
		GameManager.mirrorEnabled = false;
		GameManager.superjumpEnabled = false;
		GameManager.gravityEnabled = false;
		GameManager.teleportEnabled = false;
		GameManager.sliderEnabled = false;
		GameManager.can_start = false;
		GameManager.flying = false;
		GameManager.hardtoreach = false;
		GameManager.hardtoreach_num = 0;
		GameManager.num_bonuses = 0;
		GameManager.scores_saved = false;
		// Only the y component is reset; the x and z of the current gravity are kept.
		Vector3 gravity = Physics.gravity;
		gravity.y = -9.81f;
		Physics.gravity = gravity;
		GameManager.camcolliding = 0;
		// A button whose name matches none of these leaves GameManager.gameMode as it was.
		if (name == "menu_crazy")
		{
			GameManager.gameMode = "crazy";
			GameManager.gameTimer = 0f;
		}
		if (name == "menu_challenge_bubblebonus")
		{
			GameManager.gameMode = "1to21";
			GameManager.gameTimer = 0f;
		}
		if (name == "menu_challenge_trick")
		{
			GameManager.gameMode = "Trick";
			GameManager.gameTimer = 0f;
		}
		if (name == "menu_challenge_speed")
		{
			GameManager.gameMode = "speed";
			GameManager.gameTimer = 0f;
		}
		if (name == "menu_challenge_bonus")
		{
			GameManager.gameMode = "bonus";
			GameManager.gameTimer = 0f;
		}
		GameManager.gameRunning = true;
		// The scene load below only runs when this coroutine resumes after the fade call.
		yield return UnityRuntimeServices.Invoke(versionG.GetComponent("versionGUI"), "doFader", new object[1] { "OUT" }, typeof(MonoBehaviour));
		// An env_choice outside 1 to 5 loads nothing, leaving gameRunning set while still on the
		// menu.
		switch (GameManager.env_choice)
		{
		case 1:
			Application.LoadLevel("_Level1");
			break;
		case 2:
			Application.LoadLevel("_Level7");
			break;
		case 3:
			Application.LoadLevel("_Level6");
			break;
		case 4:
			Application.LoadLevel("_Level8");
			break;
		case 5:
			Application.LoadLevel("_Level10");
			break;
		}
	}

	public void Main()
	{
	}
}
