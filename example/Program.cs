// The start: plays the host's part for the game's first scene. It creates the object holding
// GameManager with its music, runs a few frames and prints what the GUI drew, then presses each
// button named on the command line and prints what follows and the level then loaded.
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] buttons)
	{
		Host.Build(() =>
		{
			var music = new GameObject("music");
			music.AddComponent<AudioSource>().clip = new AudioClip { name = "music", length = 180 };
			new GameObject("GameManager").AddComponent<GameManager>().audioclip = music.transform;
		});
		Host.Run(3);
		Print();
		foreach (string button in buttons)
		{
			Console.WriteLine("> press \"" + button + "\"");
			Host.Press(button);
			Host.Run(3);
			Print();
		}
	}

	static void Print()
	{
		foreach (GUI.Drawn drawn in Host.Drawn) Console.WriteLine("  " + drawn);
		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
	}
}
