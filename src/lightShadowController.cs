/*
 * At Start, gives this light soft shadows or none, following the real-shadows option. It forces
 * per-vertex lighting when forced lights or low-spec mode is on.
 */
using UnityEngine;

[System.Serializable]
public class lightShadowController : MonoBehaviour {

	void Start () {
		
		if (GameManager.opt_realshadows) {
			this.light.shadows = LightShadows.Soft;
		} else {
			this.light.shadows = LightShadows.None;	
		}
		
		if (GameManager.opt_forcelights || GameManager.opt_lowspec) {
			this.light.renderMode = LightRenderMode.ForceVertex;	
		}

	}
	
}
