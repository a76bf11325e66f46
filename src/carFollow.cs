/*
 * Removes its own GameObject as soon as it wakes.
 */
using UnityEngine;

[System.Serializable]
public class carFollow : MonoBehaviour {
	public carFollow () {
	}
	
	public void Awake () {
		Destroy(gameObject);
	}
	
	public void Main () {
	}
}
