/*
 * Makes its "Graphic" child copy another wheel's local position, 0.05 further along z, and its
 * world rotation every frame, and fires a 0.4 s wheel particle burst whenever GameManager.Wheelie
 * rises.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wheel_Truck_Middle : MonoBehaviour {
	public Transform wheel_to_match;
	private Transform graphic;
	private int oldWheelie = 0;

	public void Update () {
		graphic.localPosition = wheel_to_match.transform.localPosition;
		Vector3 a = graphic.localPosition;
		a.z = wheel_to_match.transform.localPosition.z + 0.05f;
		graphic.localPosition = a;
		graphic.transform.rotation = wheel_to_match.transform.rotation;
		
		//wheelie timers
		if (oldWheelie < GameManager.Wheelie)
		{
			oldWheelie = GameManager.Wheelie;
			// Unlike WheelTrike, the burst below ignores opt_carfx.
			StartCoroutine_Auto(wheelieParticles());
		}
	}
	
	public IEnumerator wheelieParticles() {
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = true;
		yield return new WaitForSeconds(0.4f);
		graphic.Find("CarPartiles_Wheels").particleEmitter.emit = false;
	}
	
	public void Main () {
		graphic = transform.FindChild("Graphic");
	}
}
