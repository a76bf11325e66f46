/*
 * On Awake, starts the AudioSource if sound effects are allowed, otherwise stops it; without an
 * AudioSource it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class audio_sfx_checker : MonoBehaviour {

	public audio_sfx_checker () {
	}
	
	public void Awake () {
		if(audio && GameManager.instance.can_sfx()) {
			if(!audio.isPlaying) audio.Play();
		}
		else if(audio && audio.isPlaying) audio.Stop();
	}
	
	public void Main () {
	}
}
