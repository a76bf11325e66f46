/*
 * Checks the graphics controllers, which show, hide or restyle their objects according to the
 * low-spec, shadow, light and night options. Options are set before the build, so each controller
 * acts on them in its first frame. Host.Reset clears the scene between two set-ups inside one
 * test.
 */
using UnityEngine;
using Xunit;

public class QualityTests : Game
{
	/// <summary>
	/// Adds T with a Renderer and a Light, so any controller finds what it changes, and runs one
	/// frame before returning it.
	/// </summary>
	static T Started<T>(string name) where T : Component
	{
		T script = null;
		Host.Build(() =>
		{
			script = Add<T>(name);
			script.gameObject.AddComponent<Renderer>();
			script.gameObject.AddComponent<Light>();
		});
		Host.Run();
		return script;
	}

	[Theory]
	[InlineData(true, true, false)]
	[InlineData(false, true, true)]
	[InlineData(false, false, false)]
	public void BonusLightsShowOnlyWhenAskedForAndNotInLowSpec(bool lowspec, bool bonuslights, bool shown)
	{
		// Bonus lights show only when they are turned on and low spec is off.
		GameManager.opt_lowspec = lowspec;
		GameManager.opt_bonuslights = bonuslights;
		Assert.Equal(shown, Started<bonusLightController>("light").gameObject.active);
	}

	[Fact]
	public void LowTechBonusesSwapModelsAndTakeTheTracksCubemap()
	{
		// Track 3 should give the icon model cube3. Without low spec the icon shows and the LOW
		// model hides; with low spec they swap.
		GameManager.env_choice = 3;
		var cube = new Cubemap { name = "cube3" };
		bonus_lowtech icon = null, low = null;
		Host.Build(() =>
		{
			icon = Add<bonus_lowtech>("bonus_icon");
			icon.gameObject.AddComponent<Renderer>();
			icon.cube3 = cube;
			low = Add<bonus_lowtech>("bonus_LOW");
		});
		GameManager.opt_lowspec = false;
		Host.Run();
		Assert.Equal(new[] { true, false }, new[] { icon.gameObject.active, low.gameObject.active });
		Assert.Same(cube, icon.renderer.material.textures["_Cube"]);

		Host.Reset();
		Host.Build(() => { icon = Add<bonus_lowtech>("bonus_icon"); low = Add<bonus_lowtech>("bonus_LOW"); });
		GameManager.opt_lowspec = true;
		Host.Run();
		Assert.Equal(new[] { false, true }, new[] { icon.gameObject.active, low.gameObject.active });
	}

	[Theory]
	[InlineData(1, false, false, false, false)]
	[InlineData(0, true, false, true, false)]
	[InlineData(0, true, true, true, true)]
	[InlineData(0, false, true, false, false)]
	public void CarShadowsFollowTheShadowAndNightOptions(int night, bool real, bool environment, bool cast, bool receive)
	{
		// At night both shadow flags are off. By day, casting follows real shadows, and receiving
		// needs both real and environment shadows.
		GameManager.opt_nighttime = night;
		GameManager.opt_realshadows = real;
		GameManager.opt_environmentshadows = environment;
		Renderer renderer = Started<carShadowController>("car").renderer;
		Assert.Equal(new[] { cast, receive }, new[] { renderer.castShadows, renderer.receiveShadows });
	}

	[Fact]
	public void EnvironmentShadowsLowSpecShadersAndNightColours()
	{
		// Low spec should keep the level casting shadows but switch its shader to Diffuse.
		GameManager.opt_environmentshadows = true;
		GameManager.opt_lowspec = true;
		Renderer renderer = Started<envShadowController>("level").renderer;
		Assert.True(renderer.castShadows);
		Assert.Equal("Diffuse", renderer.material.shader.name);

		Host.Reset();
		GameManager.opt_lowspec = false;
		GameManager.opt_nighttime = 1;
		// Shadow support is turned off only for this build and then restored, because SystemInfo
		// is static and shared by later tests.
		SystemInfo.supportsShadows = false;
		renderer = Started<envShadowController>("level").renderer;
		SystemInfo.supportsShadows = true;
		Assert.False(renderer.castShadows);
		Assert.False(renderer.receiveShadows);
		// At night without low spec, the colour's blue falls to 0.3 and the shader becomes null.
		Assert.Equal(0.3f, renderer.material.color.b);
		Assert.Null(renderer.material.shader);
	}

	[Theory]
	[InlineData(true, false, false)]
	[InlineData(false, true, false)]
	[InlineData(false, false, true)]
	public void FakeShadowsShowOnlyWithoutRealShadowsOrLowSpec(bool real, bool lowspec, bool shown)
	{
		// Fake shadows show only when both real shadows and low spec are off.
		GameManager.opt_realshadows = real;
		GameManager.opt_lowspec = lowspec;
		Assert.Equal(shown, Started<fakeShadowController>("shadow").gameObject.active);
	}

	[Theory]
	[InlineData(true, false, LightShadows.Soft, LightRenderMode.Auto)]
	[InlineData(false, true, LightShadows.None, LightRenderMode.ForceVertex)]
	public void LightShadowsAndVertexLightingInLowSpec(bool real, bool lowspec, LightShadows shadows, LightRenderMode mode)
	{
		// Real shadows give soft light shadows with automatic rendering, while low spec gives no
		// shadows and vertex lighting.
		GameManager.opt_realshadows = real;
		GameManager.opt_lowspec = lowspec;
		Light light = Started<lightShadowController>("sun").light;
		Assert.Equal(shadows, light.shadows);
		Assert.Equal(mode, light.renderMode);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	public void NightLightsShowOnlyAtNight(int night, bool shown)
	{
		// The lamp shows only at night, but opt_forcelights forces vertex rendering in both cases.
		GameManager.opt_nighttime = night;
		GameManager.opt_forcelights = true;
		nighttimeController lamp = Started<nighttimeController>("lamp");
		Assert.Equal(shown, lamp.gameObject.active);
		Assert.Equal(LightRenderMode.ForceVertex, lamp.light.renderMode);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheSolidDomeShowsOnlyInLowSpec(bool lowspec)
	{
		// Exactly one dome shows: the solid one in low spec, the glass one otherwise.
		GameManager.opt_lowspec = lowspec;
		level1_dome_controller solid = null, glass = null;
		Host.Build(() => { solid = Add<level1_dome_controller>("dome_Solid"); glass = Add<level1_dome_controller>("dome_glass"); });
		Host.Run();
		Assert.Equal(new[] { lowspec, !lowspec }, new[] { solid.gameObject.active, glass.gameObject.active });
	}
}
