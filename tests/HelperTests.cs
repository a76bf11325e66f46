/*
 * Checks small helper scripts one at a time: waypoint gizmo icons, wheel collider setup with wheel
 * hit logging, the sound toggle, sound settings for effects, and effects that remove themselves.
 * Each test builds its objects in Host.Build, runs frames, and then inspects what the host
 * recorded, such as gizmo icons, console lines or audio state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests : Game
{
	[Fact]
	public void WaypointsDrawTheirIconsAtTheirPositions()
	{
		Host.Build(() =>
		{
			Add<wp_1to41>("wp").transform.position = new Vector3(1, 2, 3);
			Add<wp_Bonus_100p>("wp");
			Add<wp_Bonus_500p>("wp");
			Add<wp_Bonus_5000p>("wp");
		});
		Host.Run();
		Host.DrawGizmos();
		// Icons are expected in the order the waypoints were added, with the first one at its
		// object's position.
		Assert.Equal(new[] { "add.png", "Bonus100p.png", "Bonus500p.png", "Bonus5000p.png" }, Gizmos.icons.ConvertAll(i => i.name));
		Assert.Equal(new Vector3(1, 2, 3), Gizmos.icons[0].position);
	}

	[Theory]
	[InlineData(typeof(CarWheelColliderSetup), "w_FL w_FR w_BL w_BR")]
	[InlineData(typeof(CarWheelColliderSetupTrike), "w_FL w_FR w_M")]
	public void WheelCollidersIgnoreTheBodyAndTheWheelLogsWhatItHits(Type setup, string wheels)
	{
		// Console output is captured so the wheel hit lines can be counted, and the finally block
		// restores the console even when the build throws.
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Host.Build(() =>
			{
				var ground = new GameObject("Level_ground");
				ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
				var body = new GameObject("body");
				body.AddComponent<BoxCollider>().size = new Vector3(100, 2, 2);
				Component script = body.AddComponent(setup);
				foreach (string field in wheels.Split(' '))
				{
					var wheel = new GameObject(field);
					// Each wheel's x is three times its offset in the names string: in "w_FL w_FR
					// w_BL w_BR" the offsets 0, 5, 10 and 15 give x = 0, 15, 30 and 45.
					wheel.transform.position = new Vector3(3 * wheels.IndexOf(field), 0.5f, 0);
					wheel.AddComponent<Rigidbody>().isKinematic = true;
					wheel.AddComponent<WheelAI>();
					// Reflection stores each sphere collider in the setup script's public field
					// that has the wheel's name.
					setup.GetField(field).SetValue(script, wheel.AddComponent<SphereCollider>());
				}
			});
			Host.Run(3);
		}
		finally { Console.SetOut(console); }
		// There must be exactly one hit line per wheel, each naming Level_ground, so no wheel
		// reports the body box that overlaps it.
		string[] hits = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(wheels.Split(' ').Length, hits.Length);
		Assert.All(hits, hit => Assert.StartsWith("wheel hit: Level_ground   0.02", hit));
	}

	[Fact]
	public void ToggleSoundMutesAndRestoresAfterItsPause()
	{
		Host.Build(() => Add<audioAdjuster>("audio"));
		Host.Run();
		// A tap right after start leaves the volume at 1; taps after two-second waits then mute it
		// and restore it in turn.
		Tap("ToggleSound");
		Assert.Equal(1, AudioListener.volume);
		Host.RunFor(2);
		Tap("ToggleSound");
		Assert.Equal(0, AudioListener.volume);
		Host.RunFor(2);
		Tap("ToggleSound");
		Assert.Equal(1, AudioListener.volume);
	}

	[Theory]
	[InlineData(1, "spinner", true)]
	[InlineData(2, "silence", false)]
	public void SoundEffectsFollowTheSoundSetting(int sound, string clip, bool playing)
	{
		// Sound option 1 should pick the spinner clip and keep the five-second effect playing; 2
		// should pick the silence clip and stop the effect, and both are checked right after the
		// build.
		PlayerPrefs.SetInt("opt_sound", sound);
		StartGame();
		audioSpinnerSetup spinner = null;
		AudioSource effect = null;
		Host.Build(() =>
		{
			spinner = Add<AudioSource>("spinner").gameObject.AddComponent<audioSpinnerSetup>();
			spinner.spinner = new AudioClip { name = "spinner" };
			spinner.silence = new AudioClip { name = "silence" };
			effect = Add<AudioSource>("effect");
			effect.clip = new AudioClip { length = 5 };
			effect.Play();
			effect.gameObject.AddComponent<audio_sfx_checker>();
		});
		Assert.Equal(clip, spinner.audio.clip.name);
		Assert.Equal(playing, effect.isPlaying);
	}

	[Fact]
	public void EffectsCleanUpWhenTheirParticlesAreSpent()
	{
		ParticleEmitter bonus = null, teleport = null;
		GameObject follower = null;
		Host.Build(() =>
		{
			bonus = Add<ParticleEmitter>("bonus");
			bonus.gameObject.AddComponent<bonus_particles>();
			teleport = Add<ParticleEmitter>("teleport");
			teleport.gameObject.AddComponent<bonus_particles_teleport>();
			follower = Add<carFollow>("follow").gameObject;
		});
		// carFollow removes its object within the first frame.
		Assert.True(follower);
		Host.Run();
		Assert.False(follower);
		// Both effects rise to 200 particles and drop to 5. The teleport effect is then gone, but
		// the bonus effect stays until it has risen to 500 and dropped again.
		bonus.particleCount = teleport.particleCount = 200;
		Host.Run();
		bonus.particleCount = teleport.particleCount = 5;
		Host.Run();
		Assert.True(bonus);
		Assert.False(teleport);
		bonus.particleCount = 500;
		Host.Run();
		bonus.particleCount = 5;
		Host.Run();
		Assert.False(bonus);
	}
}
