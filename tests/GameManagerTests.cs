/*
 * Starts the game manager through StartGame and checks the welcome screen, the saved preferences
 * it loads and the music it plays. Tests set the static GameManager options directly and then call
 * the instance methods that act on them.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests : Game
{
	[Fact]
	public void StartPlayingHidesTheWelcomeScreenAndLoadsTheTitle()
	{
		Host.Scene("_title", () => Add<versionGUI>("versionGUI"));
		StartGame();
		Assert.True(Drew("START PLAYING!"));
		Host.Press("START PLAYING!");
		Host.Run(2);
		Assert.True(Drew("Version 3.0"));
		Assert.False(GameManager.showControls);
		Assert.False(Drew("START PLAYING!"));
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.True(GameManager.instance);
		Assert.True(GameManager.instance.audioclip.audio.isPlaying);
	}

	[Fact]
	public void StartReadsSavedPreferencesBack()
	{
		// Sound option 0 should leave the music silent, and all four filters should come back as 1
		// when none were saved.
		PlayerPrefs.SetInt("opt_sound", 0);
		PlayerPrefs.SetInt("car_choice", 3);
		PlayerPrefs.SetInt("env_choice", 4);
		GameManager manager = StartGame();
		Assert.Equal(3, GameManager.car_choice);
		Assert.Equal(4, GameManager.env_choice);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { GameManager.filterHS, GameManager.filterGS, GameManager.filterC, GameManager.filterL });
		Assert.False(manager.audioclip.audio.isPlaying);
	}

	[Fact]
	public void MusicVolumeIsCappedAtThePlayersSetting()
	{
		GameManager manager = StartGame();
		// music_volume keeps the lower of its argument and opt_volume: 0.9 gives 0.6, while 0.3
		// stays 0.3.
		GameManager.opt_volume = 0.6f;
		manager.music_volume(0.9f);
		Assert.Equal(0.6f, manager.audioclip.audio.volume);
		manager.music_volume(0.3f);
		Assert.Equal(0.3f, manager.audioclip.audio.volume);
	}

	[Fact]
	public void SetSoundStartsAndStopsTheMusic()
	{
		GameManager manager = StartGame();
		Assert.True(manager.audioclip.audio.isPlaying);
		// setSound stops the music for opt_sound 1 and starts it again for 2.
		GameManager.opt_sound = 1;
		manager.setSound();
		Assert.False(manager.audioclip.audio.isPlaying);
		GameManager.opt_sound = 2;
		manager.setSound();
		Assert.True(manager.audioclip.audio.isPlaying);
	}
}
