/*
 * At Start, shows this object and its children only when real shadows and low-spec mode are both
 * off and render textures are supported.
 */
using UnityEngine;

[System.Serializable]
public class fakeShadowController : MonoBehaviour {

	void Start () {
		
		if (GameManager.opt_realshadows) {
			
			this.gameObject.SetActiveRecursively(false);	
			
		} else if (GameManager.opt_lowspec) {
			
			this.gameObject.SetActiveRecursively(false);
				
		} else {
				
			// Without render texture support, the object keeps whatever active state it has in the
			// scene.
			if (SystemInfo.supportsRenderTextures) {
				this.gameObject.SetActiveRecursively(true);
			}
			
			
		}
	}
}
