/*
 * Shows a splash screen that waits for two streamed levels, then loads level_1. The fade-in
 * coroutine, after two more seconds, moves loadingStatus off -1, which starts polling in Update.
 * Once both levels have finished streaming and can be loaded, a fade-out runs and then the load
 * happens. OnGUI draws the logos, the percentage and the black overlay, whose alpha is fader.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class StreamLevelStart : MonoBehaviour {
	public GUISkin mySkin;
	
	public Texture2D s3Logo;
	public Texture2D swLogo;
	
	public string level_1 = string.Empty;
	public string level_2 = string.Empty;
	/// <summary>
	/// -1 means not yet polling; otherwise the sum of both levels' progress, from 0 to 2.
	/// </summary>
	float loadingStatus = -1f;
	float fader = 1f;
	/// <summary>
	/// Keeps the fade-out from starting twice.
	/// </summary>
	bool loading = false;
	
	void Start () {
		StartCoroutine_Auto(doFader ("IN"));
	}

	void Update () {
		if (loadingStatus != -1f) { 
			// A sum of 2 means both levels are fully streamed; OnGUI shows half the sum as a
			// percent, so 1.5 shows 75%.
			loadingStatus = Application.GetStreamProgressForLevel(level_1) + Application.GetStreamProgressForLevel(level_2);
			if (!loading && loadingStatus == 2 && Application.CanStreamedLevelBeLoaded(level_1) && Application.CanStreamedLevelBeLoaded(level_2)) {
				loading = true;
				StartCoroutine_Auto(doFader ("OUT"));
			}
		}
	}
	

	void OnGUI () {
		GUI.skin = mySkin;
		
		//splash screens
		GUI.DrawTexture(new Rect(10, Screen.height - 82 - 10, 136, 82),s3Logo);
		GUI.DrawTexture(new Rect(Screen.width - 136 - 10, Screen.height - 82 - 10, 136,82),swLogo);

		//loading procentage
		if (loadingStatus < 2 && loadingStatus != -1f) GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height - 50, 300, 50), "Loading " + (int)(loadingStatus/2 * 100) + "%", "labeloptions");
		
		//fader
		if (fader > 0) { Color tempCol = GUI.color;tempCol.a = fader;GUI.color = tempCol;GUI.Box(new Rect(0, 0, Screen.width, Screen.height),"","black"); }
	}
	
	IEnumerator doFader (string dir) {
		if (dir == "IN") {
			fader = 1;
			// Drops by twice deltaTime per frame, so the fade takes about half a second, then is
			// clamped to exactly 0.
			while (fader > 0) { fader -= Time.deltaTime * 2; yield return null; }
			fader = 0f;
			yield return new WaitForSeconds(2);
				//show what needs to be shown
			loadingStatus = 0.0f;
		}
		else if (dir == "OUT") {
			fader = 0;
			while (fader < 1) { fader += Time.deltaTime * 2; yield return null; }
			fader = 1;
			Application.LoadLevel(level_1);
		}
	}
}
