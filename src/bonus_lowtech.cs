/*
 * At Start, chooses which variant of a bonus object to show by matching substrings of its name
 * against the low-spec setting. Icon and box variants also get an environment cubemap that matches
 * the current environment choice.
 */
using UnityEngine;

[System.Serializable]
public class bonus_lowtech : MonoBehaviour {
	
	/// <summary>
	/// Cubemaps cube1 to cube10 are picked by GameManager.env_choice values 1 to 10. Any other
	/// value leaves the material's cubemap as it was.
	/// </summary>
	public Cubemap cube1;
	public Cubemap cube2;
	public Cubemap cube3;
	public Cubemap cube4;
	public Cubemap cube5;
	public Cubemap cube6;
	public Cubemap cube7;
	public Cubemap cube8;
	public Cubemap cube9;
	public Cubemap cube10;

	void Start () {
		
		if (GameManager.opt_lowspec) {
			
			// The three name checks are independent substring tests run in order, so the last
			// match wins. For example, a low-spec object named "LOWbox" is switched on and then
			// off again. A name with none of the substrings keeps its scene state.
			if (this.transform.name.IndexOf("icon") > -1) {
				this.gameObject.active = false;	
			}
			
			if (this.transform.name.IndexOf("LOW") > -1) {
				this.gameObject.active = true;	
			}
			
			if (this.transform.name.IndexOf("box") > -1) {
				this.gameObject.active = false;	
			}
			
		} else {

			if (this.transform.name.IndexOf("icon") > -1) {
				this.gameObject.active = true;	
				
				// The cubemap goes into the "_Cube" property of this renderer's material. For
				// example, env_choice 3 assigns cube3.
				var c = GameManager.env_choice;
				if (c == 1) {
					this.renderer.material.SetTexture("_Cube", cube1);
				} else if (c == 2) {
					this.renderer.material.SetTexture("_Cube", cube2);
				} else if (c == 3) {
					this.renderer.material.SetTexture("_Cube", cube3);
				} else if (c == 4) {
					this.renderer.material.SetTexture("_Cube", cube4);
				} else if (c == 5) {
					this.renderer.material.SetTexture("_Cube", cube5);
				} else if (c == 6) {
					this.renderer.material.SetTexture("_Cube", cube6);
				} else if (c == 7) {
					this.renderer.material.SetTexture("_Cube", cube7);
				} else if (c == 8) {
					this.renderer.material.SetTexture("_Cube", cube8);
				} else if (c == 9) {
					this.renderer.material.SetTexture("_Cube", cube9);
				} else if (c == 10) {
					this.renderer.material.SetTexture("_Cube", cube10);
				}
				
				
			}
			
			// Outside low-spec mode, the LOW variant is hidden and the icon and box variants are
			// shown.
			if (this.transform.name.IndexOf("LOW") > -1) {
				this.gameObject.active = false;	
			}
			
			if (this.transform.name.IndexOf("box") > -1) {
				this.gameObject.active = true;	
				
				// This repeats the icon's cubemap selection for the box variant, so both show the
				// same environment.
				var d = GameManager.env_choice;
				if (d == 1) {
					this.renderer.material.SetTexture("_Cube", cube1);
				} else if (d == 2) {
					this.renderer.material.SetTexture("_Cube", cube2);
				} else if (d == 3) {
					this.renderer.material.SetTexture("_Cube", cube3);
				} else if (d == 4) {
					this.renderer.material.SetTexture("_Cube", cube4);
				} else if (d == 5) {
					this.renderer.material.SetTexture("_Cube", cube5);
				} else if (d == 6) {
					this.renderer.material.SetTexture("_Cube", cube6);
				} else if (d == 7) {
					this.renderer.material.SetTexture("_Cube", cube7);
				} else if (d == 8) {
					this.renderer.material.SetTexture("_Cube", cube8);
				} else if (d == 9) {
					this.renderer.material.SetTexture("_Cube", cube9);
				} else if (d == 10) {
					this.renderer.material.SetTexture("_Cube", cube10);
				}
			}
		}
	}
}
