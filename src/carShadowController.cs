/*
 * At Start, sets whether this renderer casts and receives shadows. The night-time optimisation
 * turns both off; otherwise casting follows the real-shadows option, and receiving also needs
 * environment shadows.
 */
using UnityEngine;

[System.Serializable]
public class carShadowController : MonoBehaviour {
	
	void Start () {
		
		// This check comes first, so when night time is active with the optimisation on, it
		// overrides every shadow option.
		if (GameManager.opt_nighttimeoptimum && GameManager.opt_nighttime != 0) {
			
			this.renderer.receiveShadows = false;
			this.renderer.castShadows = false;
			
		} else if (GameManager.opt_realshadows) {
			
			this.renderer.castShadows = true;
			
			
			if (GameManager.opt_environmentshadows) {
				
				this.renderer.receiveShadows = true;
				
			} else {
				
				this.renderer.receiveShadows = false;	
				
			}
			
		} else {
			
			this.renderer.castShadows = false;
			this.renderer.receiveShadows = false;	
			
		}
	}
}
