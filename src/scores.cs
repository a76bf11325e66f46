/*
 * On mouse release, unless game options are open, waits for the versionGUI object's fade-out
 * coroutine to finish and then loads the scores scene.
 */
using UnityEngine;
using System.Collections;

public class scores : MonoBehaviour {
	
	GameObject versionG;
	
	void Start () {
		versionG = GameObject.Find("versionGUI");
	}
	
	public IEnumerator OnMouseUp () {
		
		if ( !GameManager.opt_gameoptions ) {
			// send fader comman
			MonoBehaviour versionComp = versionG.GetComponent("versionGUI") as MonoBehaviour;
			yield return versionComp.StartCoroutine ( "doFader", "OUT" );
			
			Application.LoadLevel ( "_Scores" );
		}
	}
}
