using UnityEngine;
using System.Collections;

/// <summary>
/// The title scene's version label and its fader: the title's buttons wait for doFader("OUT")
/// before they load the next scene.
/// </summary>
public class versionGUI : MonoBehaviour {
	
	public GUISkin mySkin;
	
	float fader = 0.0f;
	
	/// <summary>
	/// "OUT", the only direction the title's buttons ask for, fades the black overlay in at 2 per
	/// second, so it takes about half a second.
	/// </summary>
	public IEnumerator doFader( string dir ) {
		if ( dir == "OUT" ) {
			fader = 0;
			while ( fader < 1 ) {
				fader = fader + Time.deltaTime * 2;
				yield return null;
			}
		}
	}
	
	void OnGUI () {
		GUI.skin = mySkin;
		
		// version
		GUI.Label ( new Rect ( Screen.width - 110, Screen.height - 24, 100, 24 ), "Version " + GameManager.version, "labelR" );
		
		// fader
		if ( fader > 0 ) {
			Color fadeColor = GUI.color;
			fadeColor.a = fader;
			GUI.color = fadeColor;
			GUI.Box ( new Rect ( 0, 0, Screen.width, Screen.height ), "", "black" );
		}
	}
}
