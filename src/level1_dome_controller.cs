/*
 * At Start, shows either the solid or the non-solid variant of a dome piece. Pieces whose name
 * contains "Solid" are shown only in low-spec mode, and all other pieces only outside it.
 */
using UnityEngine;

[System.Serializable]
public class level1_dome_controller : MonoBehaviour {
	
	void Start () {
		
		if (GameManager.opt_lowspec) {
			
			if (this.transform.name.IndexOf("Solid") > -1) {
				this.gameObject.active = true;	
			} else {
				this.gameObject.active = false;	
			}
			
		} else {
			
			if (this.transform.name.IndexOf("Solid") > -1) {
				this.gameObject.active = false;	
			} else {
				this.gameObject.active = true;	
			}
			
		}
	}
}
