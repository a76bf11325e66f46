/*
 * Does nothing: the constructor and Main are empty.
 */
using UnityEngine;

[System.Serializable]
public class WheelTrike_267 : MonoBehaviour {

	public WheelTrike_267 () {
	}
	
	public void Main () {
	}
}
