/*
 * Plays scripted moments on a built track: bonus and bubble pickups, teleport pads, camera
 * following and views, the run clock, and the rules that end each game mode. Tests usually wait
 * four seconds for the countdown, put a trigger where the car is and run a couple of frames, then
 * read the static GameManager scores and flags.
 */
using UnityEngine;
using Xunit;

public class PlayTests : Track
{
	/// <summary>
	/// Moves an object onto the car, so its trigger fires on the next physics frames.
	/// </summary>
	void Put(GameObject thing) { thing.transform.position = car.transform.position; }

	[Fact]
	public void BonusesScoreAndGoAndPowerUpsAreEnabled()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		Host.RunFor(4);
		GameObject bonus = null;
		Host.Build(() => bonus = Trigger("bonus_500p", car.transform.position));
		Host.Run(2);
		// The 500 bonus adds 500, counts one bon500, takes num_bonuses from 0 to -1, removes
		// itself and plays the car's bonus sound.
		Assert.Equal(new[] { 500, 1, -1 }, new[] { GameManager.bonScore, GameManager.bon500, GameManager.num_bonuses });
		Assert.False(bonus);
		Assert.True(car.transform.Find("audioBonus").audio.isPlaying);
		// The slider bonus turns the slider on and brings the score to 3000.
		Host.Build(() => Trigger("bonus_slider", car.transform.position));
		Host.Run(2);
		Assert.True(GameManager.sliderEnabled);
		Assert.Equal(3000, GameManager.bonScore);
	}

	[Fact]
	public void BubblesScoreInOrderAndAWrongOneCosts500()
	{
		GameManager.gameMode = "1to21";
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		GameObject[] bubbles = new GameObject[3];
		Host.Build(() =>
		{
			for (int i = 0; i < 3; i++)
			{
				bubbles[i] = new GameObject((i + 1).ToString());
				// Bubbles named 1, 2 and 3 are placed at z = 20, 40 and 60, so driving ahead would
				// reach them in order.
				bubbles[i].transform.position = new Vector3(0, 1, 20 * (i + 1));
				Trigger("sphere_bubble", bubbles[i].transform.position).transform.parent = bubbles[i].transform;
			}
		});
		Host.RunFor(4);
		// Touching bubble 2 first costs 500, shows collectedError and leaves the bubble in place.
		Put(bubbles[1]);
		Host.Run(2);
		Assert.Equal(-500, GameManager.bubbleScore);
		Assert.True(GameObject.Find("collectedError").guiTexture.enabled);
		Assert.True(bubbles[1]);
		bubbles[1].transform.position = new Vector3(0, 1, 40);
		// Each next pickup waits 0.6 seconds, just past the half second after which last_trig is
		// expected to clear.
		Host.RunFor(0.6f);
		Put(bubbles[0]);
		Host.Run(2);
		// Bubble 1 scores 500 and bubble 2 then adds 1000, and each is counted and moves
		// nextBubble on.
		Assert.Equal(new[] { 500, 1, 2 }, new[] { GameManager.bubbleScore, GameManager.bubbleCount, GameManager.nextBubble });
		Assert.False(bubbles[0]);
		Host.RunFor(0.6f);
		Put(bubbles[1]);
		Host.Run(2);
		Assert.Equal(new[] { 1500, 2, 3 }, new[] { GameManager.bubbleScore, GameManager.bubbleCount, GameManager.nextBubble });
	}

	[Fact]
	public void ATeleportBonusSpawnsThePadsAndAPadSendsTheCarAndCameraToAnother()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		Host.RunFor(4);
		// No pad exists until the teleport bonus is collected, which then sets up two pads.
		Assert.Null(GameObject.Find("myTeleport_0"));
		Host.Build(() => Trigger("bonus_teleport", car.transform.position));
		Host.Run(2);
		Assert.True(GameManager.teleportEnabled);
		Assert.Equal(2, GameManager.numTeleports);
		GameObject pad = GameObject.Find("myTeleport_0");
		Host.RunFor(0.6f);
		// Pad 0 should send the car to about x = 100, bring the camera to within 2 to 8 of it,
		// clear both teleport flags and keep the pad.
		car.transform.position = pad.transform.position;
		Host.Run(2);
		Assert.InRange(car.transform.position.x, 99, 101);
		Assert.InRange((car.transform.position - cam.transform.position).magnitude, 2, 8);
		Assert.False(GameManager.teleporting || GameManager.teleportingCam);
		Assert.True(pad);
	}

	[Fact]
	public void TheCameraFollowsTheCarSwitchesViewsAndATriggerLowersIt()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		camera_trigger lower = null;
		Host.Build(() =>
		{
			lower = Trigger("camera_low", new Vector3(0, 1, 200)).AddComponent<camera_trigger>();
			lower.cm = cam;
		});
		Host.RunFor(4);
		Host.SetAxis("Vertical", 1);
		Host.RunFor(3);
		// A positive z difference means the camera trails behind the car as it drives along z.
		Vector3 behind = car.transform.position - cam.transform.position;
		Assert.InRange(behind.magnitude, 2, 8);
		Assert.True(behind.z > 1);
		Vector3 lookedAt = ((Car)car).camTARGET.position + new Vector3(0, cam.targetHeight, 0);
		// A dot product near 1 means the camera faces straight at camTARGET raised by
		// targetHeight.
		Assert.InRange(Vector3.Dot(cam.transform.forward, (lookedAt - cam.transform.position).normalized), 0.9999f, 1.0001f);

		// Inside the trigger the camera height drops to 1; once the trigger is moved away it
		// returns to 1.5.
		Put(lower.gameObject);
		Host.Run(3);
		Assert.Equal(1, cam.height);
		Assert.True(cam.cam_trigger);
		lower.transform.position = new Vector3(0, 1, 500);
		Host.Run(2);
		Assert.Equal(1.5f, cam.height);
		Assert.False(cam.cam_trigger);

		// Key 3 puts the camera at camPOV, and key 2 switches to view 2 at height 8.
		Tap("3");
		Assert.Equal(3, cam.cam);
		Assert.Equal(((Car)car).camPOV.position, cam.transform.position);
		Tap("2");
		Assert.Equal(2, cam.cam);
		Assert.Equal(8, cam.height);
		// With a frame time of 0.05, joystick button 4 steps the view from 2 to 3.
		Host.frameTime = 0.05f;
		Tap("joystick button 4");
		Assert.Equal(3, cam.cam);
	}

	[Fact]
	public void TheClockCountsDownThenTimesTheRunAndATimedRunEndsAtGameTime()
	{
		GameManager.gameMode = "timed";
		GameManager.gameTime = 5;
		Host.Build(() => Add<gameTimer>("GameStatus"));
		// The countdown ends between 2.9 and 3.1 seconds.
		Host.RunFor(2.9f);
		Assert.False(GameManager.can_start);
		Host.RunFor(0.2f);
		Assert.True(GameManager.can_start);
		// The run clock has about 0.1 seconds on it when the pause starts, and it must not grow
		// while paused.
		GameManager.pausing = true;
		Host.RunFor(1);
		Assert.InRange(GameManager.gameTimer, 0, 0.1f);
		GameManager.pausing = false;
		// The clock reaches about 4.9 and then 5.1, so the switch to _Scores happens once it
		// passes the five-second gameTime.
		Host.RunFor(4.8f);
		Assert.Equal("", Application.loadedLevelName);
		Host.RunFor(0.2f);
		Assert.Equal("_Scores", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("1to21")]
	[InlineData("bonus")]
	[InlineData("crazy")]
	public void OtherRunsEndByTheirModesRuleOrEscape(string mode)
	{
		GameManager.gameMode = mode;
		Host.Build(() =>
		{
			Add<gameTimer>("GameStatus");
			Trigger("bonus_100p", Vector3.zero);
			Trigger("bonus_5000p", Vector3.zero);
			Trigger("bonus_nitro", Vector3.zero);
		});
		Host.RunFor(5);
		// Three bonus triggers are placed but num_bonuses is 2, so the nitro trigger is left out
		// of the count.
		Assert.Equal(2, GameManager.num_bonuses);
		Assert.Equal("", Application.loadedLevelName);
		// Each mode ends on its own condition: nextBubble 22 for 1to21, no bonuses left for bonus,
		// and Escape for crazy.
		if (mode == "1to21") GameManager.nextBubble = 22;
		if (mode == "bonus") GameManager.num_bonuses = 0;
		if (mode == "crazy") Tap("Escape");
		Host.Run();
		Assert.Equal("_Scores", Application.loadedLevelName);
	}
}
