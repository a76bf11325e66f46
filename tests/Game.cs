// Test helpers: a fresh start of the game for each test, and the objects that its scenes hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	readonly string prefs = Path.GetTempFileName();

	protected Game()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		Host.Reset();
		// The scripts' static fields start again from their first values, as in a new run.
		foreach (var field in initial) field.Key.SetValue(null, field.Value);
	}

	static readonly Dictionary<FieldInfo, object> initial = typeof(GameManager).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	public virtual void Dispose()
	{
		Assert.Empty(Host.Errors);
		File.Delete(prefs);
	}

	/// <summary>The first scene's GameManager with its music, as the example builds it.</summary>
	protected static GameManager StartGame()
	{
		GameManager manager = null;
		Host.Build(() =>
		{
			var music = new GameObject("music");
			music.AddComponent<AudioSource>().clip = new AudioClip { name = "music", length = 180 };
			manager = new GameObject("GameManager").AddComponent<GameManager>();
			manager.audioclip = music.transform;
		});
		Host.Run();
		return manager;
	}

	/// <summary>Presses and lets go of a key or button, a frame each.</summary>
	protected static void Tap(string keyOrButton)
	{
		Host.Hold(keyOrButton);
		Host.Run();
		Host.Release(keyOrButton);
		Host.Run();
	}

	/// <summary>Runs frames until done, as the game waits for the network; fails after ten seconds.</summary>
	protected static void RunUntil(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Host.Run();
			System.Threading.Thread.Sleep(2);
		}
	}

	/// <summary>Whether the last GUI pass drew this text, or a text whose first line it is.</summary>
	protected static bool Drew(string text) { return Host.Drawn.Exists(d => d.text.Trim() == text || d.text.StartsWith(text + "\n")); }

	protected static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>A title button: a GUITexture showing picture, with the script.</summary>
	protected static T Button<T>(string name, string picture = null) where T : Component
	{
		var go = new GameObject(name);
		go.AddComponent<GUITexture>().texture = Picture(picture);
		return go.AddComponent<T>();
	}

	protected static Texture2D Picture(string name) { return name == null ? null : new Texture2D { name = name }; }

	protected static string Shown(GUITexture gui) { return gui.texture ? gui.texture.name : null; }
}
