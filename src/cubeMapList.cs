using UnityEngine;

[System.Serializable]
public class cubeMapList : MonoBehaviour {
	/// <summary>
	/// Cubemaps set in the inspector; nothing here reads them.
	/// </summary>
	public Cubemap[] cubeMaps;
	
	public cubeMapList () {
	}
	
	public void Main () {
	}
}
