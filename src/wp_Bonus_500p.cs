/*
 * Marks this object in the Scene view with the Bonus500p.png icon.
 */
using System;
using UnityEngine;

[Serializable]
public class wp_Bonus_500p : MonoBehaviour {	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Bonus500p.png");
	}
}
