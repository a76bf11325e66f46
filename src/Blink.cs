/*
 * Makes this object's text blink between two colours until any key is pressed, and restarts the
 * blinking with a cursor glyph whenever the watched text becomes empty.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour {
	
	public GUIText textToWatch;
	public Color color1;
	public Color color2;
	public float speed = 1.0f;
	public bool useOther = false;
	
	private bool direction = false;
	private float timer = 0.0f;
	private bool stopBlinking = false;
	
	void Start () {
		if ( textToWatch.text != "" ) stopBlinking = true;
	}
	
	void Update () {
		if ( stopBlinking == false ) {
			if ( Input.anyKey == true ) {
				stopBlinking = true;
			} else {
				FadeInFadeOut();
			}
		} else {
			if ( textToWatch.text == "" ) {
				if ( useOther == true ) {
					guiText.text = "i";
					stopBlinking = false;
				} else {
					guiText.text = "|";
					stopBlinking = false;
				}
			}
		}
	}
	
	public IEnumerator doFlash ( object t ) {
		guiText.material.color = Color.red;
		yield return new WaitForSeconds ( System.Convert.ToSingle ( t ) );
		guiText.material.color = Color.white;
	}
	
	public void FadeInFadeOut() {
		// Timer climbs from 0 to 1 and back at speed per second, so at speed 1 a full cycle takes
		// about two seconds; Lerp clamps any overshoot past 0 or 1.
		if ( direction == false) timer += Time.deltaTime * speed;
		else timer -= Time.deltaTime * speed;
		
		if( timer >= 1 ) direction = true;
		if( timer <= 0 ) direction = false;
		
		guiText.material.color = Color.Lerp( color1, color2, timer );
	}

}
