using UnityEngine;
using System.Runtime;

[System.Serializable]
public class buttonHoverSW : MonoBehaviour {
	public Texture hover;
	private Texture norm;
	
	public buttonHoverSW () {
	}
	
	public void Awake () {
		norm = guiTexture.texture;
	}
	
	public void OnMouseOver () {
		// Level index is env_choice + 4; hover turns on only once that level can load.
		if(Application.CanStreamedLevelBeLoaded(GameManager.env_choice + 4) && !GameManager.opt_gameoptions)
			guiTexture.texture = hover;
	}
	
	public void OnMouseExit () {
		if(Application.CanStreamedLevelBeLoaded(GameManager.env_choice + 4) && !GameManager.opt_gameoptions)
			guiTexture.texture = norm;
	}
	
	public void Main () {
	}
}
