/*
 * Has no behaviour: the constructor and Main are empty.
 */
using UnityEngine;

[System.Serializable]
public class carSphereCollider : MonoBehaviour {
	public carSphereCollider () {
	}
	
	public void Main () {
	}
}
