/*
 * Destroys its GameObject once the emitter has gone above 150 live particles and later fallen
 * below 10, so it waits for the burst.
 */
using UnityEngine;

[System.Serializable]
public class bonus_particles_teleport : MonoBehaviour {
	private bool done  = false;

	public bonus_particles_teleport () {
	}
	
	public void Update () {
		if(particleEmitter.particleCount > 150)
			done = true;
		if(particleEmitter.particleCount < 10 && done)
			Destroy(transform.gameObject);		
	}
	
	public void Main () {
	}
}
