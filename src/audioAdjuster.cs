/*
 * Toggles global audio volume between 0 and 1 on each release of the "ToggleSound" button,
 * ignoring presses for 2 s after start and after each toggle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class audioAdjuster : MonoBehaviour {
	public audioAdjuster () {
	}
	
	public void Start () {
		StartCoroutine_Auto(VolToggle());
	}
	
	public IEnumerator VolToggle () {
		while(true) {
			yield return new WaitForSeconds(2.0f);
			while (!Input.GetButtonUp("ToggleSound")) {
				yield return null;
			}

			// Nonzero volume, even partial, goes to 0; only exactly 0 goes back to 1.
			if (Input.GetButtonUp("ToggleSound"))
			if(AudioListener.volume > 0)
				AudioListener.volume = 0;
			else
				AudioListener.volume = 1;			
		}
	}
	
	public void Main () {
	}
}
