using UnityEngine;

[System.Serializable]
public class cubeMapList : MonoBehaviour {
	/// <summary>
	/// Cubemaps set in the inspector, one per track; swap reads them.
	/// </summary>
	public Cubemap[] cubeMaps;
	
	public cubeMapList () {
	}
	
	public void Main () {
	}
	
	/// <summary>
	/// Sent by change_car and change_env after a choice: gives this object the chosen track's
	/// cubemap, and leaves "_Cube" as it was when the list has none for that track.
	/// </summary>
	public void swap () {
		int i = GameManager.env_choice - 1;
		if (i >= 0 && i < cubeMaps.Length) {
			this.renderer.material.SetTexture("_Cube", cubeMaps[i]);
		}
	}
}
