/*
 * On Awake, gives the AudioSource the spinner clip when sound effects are allowed, otherwise the
 * silence clip.
 */
using UnityEngine;

[System.Serializable]
public class audioSpinnerSetup : MonoBehaviour {
	public AudioClip spinner;
	public AudioClip silence;

	public audioSpinnerSetup () {
	}
	
	public void Awake () {
		if(GameManager.instance.can_sfx())
			audio.clip = spinner;
		else
			audio.clip = silence;
	}
	
	public void Main () {
	}
}
