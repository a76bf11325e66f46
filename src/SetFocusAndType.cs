/*
 * On click, passes who to Typing, clears this object's own text if it holds the prompt, and marks
 * its own box active and the other inactive.
 */
using UnityEngine;

public class SetFocusAndType : MonoBehaviour {
	
	public string who = "";
	public string message = "";
	public Transform textbox_mine = null;
	public Transform textbox_other = null;
	public Texture2D text_box_on = null;
	public Texture2D text_box_off = null;
	
	private bool startTyping = false;
	
	void OnMouseDown () {
		
		Typing.GotTypingFocus ( who );
		if ( guiText.text.IndexOf("Click here to enter ") > -1 ) guiText.text = "";
		textbox_mine.guiTexture.texture = text_box_on;
		textbox_other.guiTexture.texture = text_box_off;
	
	}
}
