/*
 * Has no behaviour: the constructor and Main are empty.
 */
using UnityEngine;

[System.Serializable]
public class carSphereColliderTrike : MonoBehaviour {
	public carSphereColliderTrike () {
	}
	
	public void Main () {
	}
}
