/*
 * At Start, sets shadow casting for an environment renderer from the night-time and shadow
 * options. In low-spec mode it switches every material to the Diffuse shader, and at night without
 * shadow support it tints the materials.
 */
using UnityEngine;

[System.Serializable]
public class envShadowController : MonoBehaviour {

	void Start () {
	
		// When the night-time optimisation applies, receiving shadows is turned off. The other
		// branches never change receiving.
		if (GameManager.opt_nighttimeoptimum && GameManager.opt_nighttime != 0) {
			
			this.renderer.castShadows = false;
			this.renderer.receiveShadows = false;
			
		} else if (GameManager.opt_environmentshadows) {
			
			this.renderer.castShadows = true;
			
		} else {
			
			this.renderer.castShadows = false;
			
		}
		
		if (GameManager.opt_lowspec) {
			
			for (var i = 0; i < this.renderer.materials.Length; i++) {
				
				this.renderer.materials[i].shader = Shader.Find("Diffuse");	
				
			}
			
		}
		
		
		// Only the blue channel is set, to 0.3; red, green and alpha keep their values.
		if (GameManager.opt_nighttime != 0 && !SystemInfo.supportsShadows) {
			
			for (var j = 0; j < this.renderer.materials.Length; j++) {
				
				var mat = this.renderer.materials[j];
				var col = mat.color;
				col.b = 0.3f;
				mat.color = col;	
				
			}
			
		}
		
	}
}
