/*
 * Hover swapping like buttonHover, but only while the "_Instructions" level has fully streamed and
 * opt_gameoptions is off.
 */
using UnityEngine;
using System.Runtime;

[System.Serializable]
public class buttonHoverInst : MonoBehaviour {
	public Texture hover;
	private Texture norm;
	private bool loaded = false;
	
	public buttonHoverInst () {
	}
	
	public void Start () {
		norm = guiTexture.texture;
	}
	
	public void Update () {
		// Rechecked every frame, so hover turns on as soon as streaming reaches 1.
		if(Application.GetStreamProgressForLevel("_Instructions") < 1)
			loaded = false;
		else
			loaded = true;
	}
	
	public void OnMouseOver () {
		if(loaded && !GameManager.opt_gameoptions)
			guiTexture.texture = hover;
	}
	
	public void OnMouseExit () {
		if(loaded && !GameManager.opt_gameoptions)
			guiTexture.texture = norm;
	}
	
	public void Main () {
	}
}
