using UnityEngine;

/// <summary>
/// Clicking this object opens the Game Options panel that GameManager draws; its SAVE &amp; CLOSE
/// closes it again.
/// </summary>
public class options : MonoBehaviour {
	
	void OnMouseUp () {
		if ( !GameManager.opt_gameoptions ) {
			GameManager.opt_gameoptions = true;
			GameManager.pausing = true;
		}
	}
}
