/*
 * At Start, activates this object and its children only when night time is non-zero. It forces
 * vertex lighting on its light when forced lights is on.
 */
using UnityEngine;

[System.Serializable]
public class nighttimeController : MonoBehaviour {
	
	void Start () {
		
		if (GameManager.opt_nighttime != 0) {
			this.transform.gameObject.SetActiveRecursively(true);
		} else {
			this.transform.gameObject.SetActiveRecursively(false);
		}
		
		if (GameManager.opt_forcelights) {
			this.light.renderMode = LightRenderMode.ForceVertex;	
		}
	}

}
