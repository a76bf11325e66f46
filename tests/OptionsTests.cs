/*
 * Opens the options panel through its menu button and drives its controls with Host.Set and
 * Host.Press. The tests check which choices reach GameManager and PlayerPrefs at once and which
 * wait for SAVE & CLOSE. Each test calls StartGame before OpenOptions and relies on the started
 * manager's music.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : Game
{
	static void OpenOptions()
	{
		GameObject opener = null;
		Host.Build(() => opener = Button<options>("menu_options").gameObject);
		GameManager.showControls = false;
		Host.Mouse(opener, "OnMouseUp");
		Host.Run();
	}

	[Fact]
	public void SaveAndCloseSavesTheChangesAndClosesThePanelAfterTheFade()
	{
		StartGame();
		OpenOptions();
		Assert.True(GameManager.opt_gameoptions);
		Assert.True(GameManager.pausing);
		Assert.True(Drew("Steering Controls"));
		// The sensitivity change reaches GameManager on the next frame, but PlayerPrefs still has
		// nothing saved until the panel is saved.
		Host.Set("", 5f);
		Host.Set("FPS Counter", true);
		Host.Run();
		Assert.Equal(5f, GameManager.opt_sensitivity);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("opt_sensitivity", 0.2f));
		// SAVE & CLOSE writes the values at once, but the panel stays open and paused until the
		// one-second fade ends.
		Host.Press("SAVE & CLOSE");
		Host.Run();
		Assert.Equal(5f, PlayerPrefs.GetFloat("opt_sensitivity", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("opt_fps", 0));
		Assert.True(GameManager.opt_gameoptions);
		Host.RunFor(1);
		Assert.False(GameManager.opt_gameoptions);
		Assert.False(GameManager.pausing);
		Assert.False(Drew("Steering Controls"));
	}

	[Fact]
	public void SoundArrowsCycleAndSaveAtOnceAndCameraArrowsCycle()
	{
		GameManager manager = StartGame();
		OpenOptions();
		// Sound arrow 1 steps from 3 down to 0, which is saved at once and stops the music; arrow
		// 0 then wraps from 0 back to 3 and restarts the music.
		Host.Press(" ", 1);
		Host.Run();
		Assert.Equal(0, GameManager.opt_sound);
		Assert.Equal(0, PlayerPrefs.GetInt("opt_sound", 3));
		Assert.False(manager.audioclip.audio.isPlaying);
		Host.Run();
		Assert.True(Drew("Sound Off"));
		Host.Press(" ", 0);
		Host.Run();
		Assert.Equal(3, GameManager.opt_sound);
		Assert.True(manager.audioclip.audio.isPlaying);

		// An out-of-range camera choice of 9 is set back to 1 on the next frame.
		GameManager.opt_def_camera = 9;
		Host.Run();
		Assert.Equal(1, GameManager.opt_def_camera);
		Assert.True(Drew("Normal Dynamic"));
		Assert.False(Drew("Locked Behind Car"));
		// Camera arrow 2 wraps from 1 down to 4 and arrow 3 wraps from 4 up to 1, which is then
		// saved.
		Host.Press(" ", 2);
		Host.Run();
		Assert.Equal(4, GameManager.opt_def_camera);
		Host.Run();
		Assert.True(Drew("Locked Behind Car"));
		Host.Press(" ", 3);
		Host.Run();
		Assert.Equal(1, GameManager.opt_def_camera);
		Assert.Equal(1, PlayerPrefs.GetInt("opt_def_camera", 0));
	}
}
