/*
 * Lets the player cycle between five tracks on click, showing each track's image and background
 * and storing the choice in PlayerPrefs under env_choice. Each frame, Update swaps the track image
 * for a loading texture until that track's level has fully streamed. A click also broadcasts swap
 * to each car object that is active at the time.
 */
using System;
using UnityEngine;

[Serializable]
public class change_env : MonoBehaviour
{
	public Texture2D env1;

	public Texture2D env2;

	public Texture2D env3;

	public Texture2D env4;

	public Texture2D env5;

	public GUITexture env_gui;

	public Texture2D back1;

	public Texture2D back2;

	public Texture2D back3;

	public Texture2D back4;

	public Texture2D back5;

	private bool e1_loaded;

	private bool e2_loaded;

	private bool e3_loaded;

	private bool e4_loaded;

	private bool e5_loaded;

	public GUITexture back_gui;

	public GameObject carGO1;

	public GameObject carGO2;

	public GameObject carGO3;

	public Texture2D loading;

	public change_env()
	{
		e1_loaded = false;
		e2_loaded = false;
		e3_loaded = false;
		e4_loaded = false;
		e5_loaded = false;
	}

	public void Start()
	{
		// For tracks 1 to 5, Start shows the loading image first; Update replaces it on the first
		// frame the level reports full progress.
		switch (GameManager.env_choice)
		{
		case 1:
			env_gui.texture = loading;
			back_gui.texture = back1;
			break;
		case 2:
			env_gui.texture = loading;
			back_gui.texture = back2;
			break;
		case 3:
			env_gui.texture = loading;
			back_gui.texture = back3;
			break;
		case 4:
			env_gui.texture = loading;
			back_gui.texture = back4;
			break;
		case 5:
			env_gui.texture = loading;
			back_gui.texture = back5;
			break;
		}
	}

	public void Update()
	{
		switch (GameManager.env_choice)
		{
		case 1:
			// The build index is env_choice plus 4, so track 1 checks index 5; progress below 1
			// means it is still streaming.
			if (Application.GetStreamProgressForLevel(GameManager.env_choice + 4) < 1)
			{
				env_gui.texture = loading;
			}
			else
			{
				env_gui.texture = env1;
			}
			// The background is set every frame whether or not the track has streamed.
			back_gui.texture = back1;
			break;
		case 2:
			if (Application.GetStreamProgressForLevel(GameManager.env_choice + 4) < 1)
			{
				env_gui.texture = loading;
			}
			else
			{
				env_gui.texture = env2;
			}
			back_gui.texture = back2;
			break;
		case 3:
			if (Application.GetStreamProgressForLevel(GameManager.env_choice + 4) < 1)
			{
				env_gui.texture = loading;
			}
			else
			{
				env_gui.texture = env3;
			}
			back_gui.texture = back3;
			break;
		case 4:
			if (Application.GetStreamProgressForLevel(GameManager.env_choice + 4) < 1)
			{
				env_gui.texture = loading;
			}
			else
			{
				env_gui.texture = env4;
			}
			back_gui.texture = back4;
			break;
		case 5:
			if (Application.GetStreamProgressForLevel(GameManager.env_choice + 4) < 1)
			{
				env_gui.texture = loading;
			}
			else
			{
				env_gui.texture = env5;
			}
			back_gui.texture = back5;
			break;
		}
	}

	public void OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			if (guiTexture.name == "env_left")
			{
				GameManager.env_choice--;
			}
			if (guiTexture.name == "env_right")
			{
				GameManager.env_choice++;
			}
			// Wraps around: 5 stepped right becomes 6 and returns to 1, and 1 stepped left becomes
			// 0 and returns to 5.
			if (GameManager.env_choice < 1)
			{
				GameManager.env_choice = 5;
			}
			if (GameManager.env_choice > 5)
			{
				GameManager.env_choice = 1;
			}
			// The track image is set right away on click; Update then shows the loading texture
			// until the track has streamed.
			switch (GameManager.env_choice)
			{
			case 1:
				env_gui.texture = env1;
				back_gui.texture = back1;
				break;
			case 2:
				env_gui.texture = env2;
				back_gui.texture = back2;
				break;
			case 3:
				env_gui.texture = env3;
				back_gui.texture = back3;
				break;
			case 4:
				env_gui.texture = env4;
				back_gui.texture = back4;
				break;
			case 5:
				env_gui.texture = env5;
				back_gui.texture = back5;
				break;
			}
			// Inactive car objects are skipped; only active ones receive the swap message.
			if (carGO1.active)
			{
				carGO1.BroadcastMessage("swap");
			}
			if (carGO2.active)
			{
				carGO2.BroadcastMessage("swap");
			}
			if (carGO3.active)
			{
				carGO3.BroadcastMessage("swap");
			}
			// Saved on every click, even when the chosen track has not finished streaming.
			PlayerPrefs.SetInt("env_choice", GameManager.env_choice);
		}
	}

	public void Main()
	{
	}
}
