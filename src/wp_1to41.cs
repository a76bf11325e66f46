/*
 * Marks this object in the Scene view with the add.png icon.
 */
using System;
using UnityEngine;

[Serializable]
public class wp_1to41 : MonoBehaviour {	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "add.png");
	}
}
