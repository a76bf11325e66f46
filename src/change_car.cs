/*
 * Cycles the selected car between three choices on click, showing the matching preview image and
 * car object, and stores the pick in PlayerPrefs under car_choice.
 */
using System;
using UnityEngine;

[Serializable]
public class change_car : MonoBehaviour
{
	public Texture2D car1;

	public Texture2D car2;

	public Texture2D car3;

	public GameObject carGO1;

	public GameObject carGO2;

	public GameObject carGO3;

	public GUITexture car_gui;

	public void Start()
	{
		// Only the car matching GameManager.car_choice stays active; a value outside 1 to 3 leaves
		// all three hidden and the image unchanged.
		carGO1.SetActiveRecursively(false);
		carGO2.SetActiveRecursively(false);
		carGO3.SetActiveRecursively(false);
		switch (GameManager.car_choice)
		{
		case 1:
			car_gui.texture = car1;
			carGO1.SetActiveRecursively(true);
			break;
		case 2:
			car_gui.texture = car2;
			carGO2.SetActiveRecursively(true);
			break;
		case 3:
			car_gui.texture = car3;
			carGO3.SetActiveRecursively(true);
			break;
		}
	}

	public void OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			if (guiTexture.name == "car_left")
			{
				GameManager.car_choice--;
			}
			if (guiTexture.name == "car_right")
			{
				GameManager.car_choice++;
			}
			// Wraps around: 3 stepped right becomes 4 and returns to 1, and 1 stepped left becomes
			// 0 and returns to 3.
			if (GameManager.car_choice < 1)
			{
				GameManager.car_choice = 3;
			}
			if (GameManager.car_choice > 3)
			{
				GameManager.car_choice = 1;
			}
			carGO1.SetActiveRecursively(false);
			carGO2.SetActiveRecursively(false);
			carGO3.SetActiveRecursively(false);
			switch (GameManager.car_choice)
			{
			case 1:
				car_gui.texture = car1;
				carGO1.SetActiveRecursively(true);
				// The swap message goes only to the newly shown car's hierarchy; Start sends none.
				carGO1.BroadcastMessage("swap");
				break;
			case 2:
				car_gui.texture = car2;
				carGO2.SetActiveRecursively(true);
				carGO2.BroadcastMessage("swap");
				break;
			case 3:
				car_gui.texture = car3;
				carGO3.SetActiveRecursively(true);
				carGO3.BroadcastMessage("swap");
				break;
			}
			PlayerPrefs.SetInt("car_choice", GameManager.car_choice);
		}
	}

	public void Main()
	{
	}
}
