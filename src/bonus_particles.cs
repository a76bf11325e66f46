/*
 * Destroys its GameObject once the emitter has gone above 400 live particles and later fallen
 * below 10.
 */
using UnityEngine;

[System.Serializable]
public class bonus_particles : MonoBehaviour {
	private bool done = false;

	public bonus_particles () {
	}
	
	public void Update () {
		// The done latch stops destruction before the burst has built up.
		if(particleEmitter.particleCount > 400)
			done = true;
		if(particleEmitter.particleCount < 10 && done)
			Destroy(transform.gameObject);		
	}
	
	public void Main () {
	}
}
