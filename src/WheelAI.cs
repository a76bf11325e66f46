/*
 * Logs the name of each collider this object touches, with the time.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelAI : MonoBehaviour {	
	public void OnCollisionEnter(Collision collision) {
		Debug.Log("wheel hit: " + collision.collider.name  + "   " + Time.time);
	}
}
