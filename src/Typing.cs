using UnityEngine;

/// <summary>
/// Typing on the registration screen: the text box that the player clicked last takes what is
/// typed.
/// </summary>
public class Typing : MonoBehaviour {
	
	static GUIText typingTo = null;
	
	public static void GotTypingFocus ( string who ) {
		typingTo = GameObject.Find ( who ).guiText;
	}
	
	void Update () {
		if ( typingTo ) {
			foreach ( char c in Input.inputString ) {
				// a backspace takes off the last character
				if ( c == '\b' ) {
					if ( typingTo.text.Length > 0 ) typingTo.text = typingTo.text.Substring ( 0, typingTo.text.Length - 1 );
				} else {
					typingTo.text += c;
				}
			}
		}
	}
}
