/*
 * Marks this object in the Scene view with the Bonus5000p.png icon.
 */
using System;
using UnityEngine;

[Serializable]
public class wp_Bonus_5000p : MonoBehaviour {	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Bonus5000p.png");
	}
}
