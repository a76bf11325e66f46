/*
 * Lowers the SmoothFollow camera's height to 1 while the object named "Car" stays in this trigger
 * with camera mode 1, then restores it on exit.
 */
using UnityEngine;

[System.Serializable]
public class camera_trigger : MonoBehaviour {
	public SmoothFollow cm;
	private float old_height = 0;
	
	public camera_trigger () {
	}
	
	public void OnTriggerStay (Collider other) {
		if(other.transform.root.name == "Car" && cm.cam == 1) {
			// Saves old_height only while height is not yet 1, so later frames don't overwrite it
			// with 1.
			if(cm.height != 1) {
				old_height = cm.height;
				cm.height = 1;
				cm.cam_trigger = true;
			}
		}
	}
	
	public void OnTriggerExit (Collider other) {
		if(other.transform.root.name == "Car" && cm.cam == 1) {
			cm.height = old_height;
			cm.cam_trigger = false;
		}
	}
	
	public void Main () {
	}
}
