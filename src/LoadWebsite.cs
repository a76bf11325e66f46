/*
 * Opens the game website in the browser on click unless GameManager.opt_gameoptions is set.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadWebsite : MonoBehaviour
{
	public void OnMouseDown()
	{
		if (!GameManager.opt_gameoptions)
		{
			Application.OpenURL("http://games.example/");
		}
	}

	public void Main()
	{
	}
}
