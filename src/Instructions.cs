/*
 * Clicking this object fades the screen out through the versionGUI object's doFader routine and
 * then loads the _Instructions scene, unless GameManager.opt_gameoptions is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Instructions : MonoBehaviour
{
	private GameObject versionG;

	public void Start()
	{
		versionG = GameObject.Find("versionGUI");
	}

	public IEnumerator OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			yield return UnityRuntimeServices.Invoke(versionG.GetComponent("versionGUI"), "doFader", new object[1] { "OUT" }, typeof(MonoBehaviour));
			Application.LoadLevel("_Instructions");
		}
	}

	public void Main()
	{
	}
}
