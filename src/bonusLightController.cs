/*
 * Runs once at Start and leaves this object active only when low-spec mode is off and bonus lights
 * are enabled.
 */
using UnityEngine;

[System.Serializable]
public class bonusLightController : MonoBehaviour {

	void Start () {
		
		
		if (GameManager.opt_lowspec) {
			
			this.gameObject.active = false;	
			
		} else {
			
			if (GameManager.opt_bonuslights) {
				
				this.gameObject.active = true;	
				
			} else {
				
				this.gameObject.active = false;	
			}
		}
	}
}
