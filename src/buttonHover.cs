/*
 * Swaps the GUITexture to hover while the mouse is over it and back to the texture captured in
 * Start, but not while GameManager.opt_gameoptions is set.
 */
using UnityEngine;
using System.Runtime;

[System.Serializable]
public class buttonHover : MonoBehaviour {
	public Texture hover;
	private Texture norm;
	
	public buttonHover () {
	}
	
	public void Start () {
		norm = guiTexture.texture;
	}
	
	public void OnMouseOver () {
		if(!GameManager.opt_gameoptions)
			guiTexture.texture = hover;
	}
	
	public void OnMouseExit () {
		if(!GameManager.opt_gameoptions)
			guiTexture.texture = norm;
	}
	
	public void Main () {
	}
}
