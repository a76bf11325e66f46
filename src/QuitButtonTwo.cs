/*
 * Quits the application when the mouse is pressed on this object.
 */
using UnityEngine;

public class QuitButtonTwo : MonoBehaviour {

	public void OnMouseDown() {
		Application.Quit();
	}
}
