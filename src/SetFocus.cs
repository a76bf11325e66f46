/*
 * On click, gives typing focus to who, clears the linked textbox's placeholder prompt, and marks
 * its own box active and the other inactive.
 */
using UnityEngine;

public class SetFocus : MonoBehaviour {
	
	public string who = "";
	public Transform textbox_mine = null;
	public Transform textbox_other = null;
	public Texture2D text_box_on = null;
	public Texture2D text_box_off = null;
	
	public Transform textbox = null;
	
	void OnMouseDown () {
		
		Typing.GotTypingFocus ( who );
		if ( textbox.guiText.text.IndexOf("Click here to enter ") > -1 ) textbox.guiText.text = "";
		textbox_mine.guiTexture.texture = text_box_on;
		textbox_other.guiTexture.texture = text_box_off;

		
	}
}
