/*
 * Shows the over texture while the mouse is on this object and the normal one after it leaves.
 */
using UnityEngine;

public class ButtonStates : MonoBehaviour {
	
	public Texture normal = null; 
	public Texture over = null; 
		
	public void OnMouseEnter () {
	     guiTexture.texture = over;
	}
	
	public void OnMouseExit () {
	     guiTexture.texture = normal;
	}
}
