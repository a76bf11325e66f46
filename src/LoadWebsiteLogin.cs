/*
 * Shows an update notice in its text when the server's version string differs from
 * GameManager.version, and opens the login page on click.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LoadWebsiteLogin : MonoBehaviour
{
	public IEnumerator Start()
	{
		WWW www = new WWW("http://games.example/checkversion.asp?game=2");
		yield return www;
		// A network error and an "N/A" reply both leave the text empty, so no notice appears.
		if (www.error != null)
		{
			guiText.text = string.Empty;
		}
		else if (www.data == GameManager.version || www.data == "N/A")
		{
			guiText.text = string.Empty;
		}
		else
		{
			guiText.text = "New version available - Click here to download";
		}
	}

	public void OnMouseDown()
	{
		if (!GameManager.opt_gameoptions)
		{
			Application.OpenURL("http://games.example/login.aspx");
		}
	}

	public void Main()
	{
	}
}
