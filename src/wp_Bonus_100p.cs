/*
 * Marks this object in the Scene view with the Bonus100p.png icon.
 */
using System;
using UnityEngine;

[Serializable]
public class wp_Bonus_100p : MonoBehaviour {	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Bonus100p.png");
	}
}
