/*
 * Drives a car or trike on a test track built by BuildTrack, using a fake host clock and fake
 * input, and checks the countdown hold, settling on the wheels, driving and steering, jumping,
 * mirroring, resetting, air-time and spin scoring, the mirror option and trike teleport cleanup.
 * BuildTrack takes the car and wheel script types and the wheel names and must run first. Time
 * then advances through Host.RunFor or Host.Run, and the tests read the static GameManager fields.
 * Axis values stay as set until a test sets them again, so the order of SetAxis calls and runs
 * decides each result.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : Track
{
	[Fact]
	public void TheCarIsHeldUntilTheCountdownThenRestsOnItsWheelsAndDrives()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		// Full throttle held through the first 2.5 seconds must neither start the run nor move the
		// car off its exact spawn height of 0.6.
		Host.SetAxis("Vertical", 1);
		Host.RunFor(2.5f);
		Assert.False(GameManager.can_start);
		Assert.Equal(new Vector3(0, 0.6f, 0), car.transform.position);
		// The throttle is dropped before the countdown ends, so the car then settles from 0.6 to
		// between 0.3 and 0.5 on its wheels with almost no speed.
		Host.SetAxis("Vertical", 0);
		Host.RunFor(3);
		Assert.True(GameManager.can_start);
		Assert.InRange(car.transform.position.y, 0.3f, 0.5f);
		Assert.InRange(body.velocity.magnitude, 0, 0.1f);
		// Three seconds of full throttle should carry the car 10 to 40 units along z while it
		// stays within half a unit of x = 0.
		Host.SetAxis("Vertical", 1);
		Host.RunFor(3);
		Assert.InRange(car.transform.position.z, 10, 40);
		Assert.InRange(car.transform.position.x, -0.5f, 0.5f);
		// Steering right while still on the throttle should swing the yaw to between 10 and 90
		// degrees within one second.
		Host.SetAxis("Horizontal", 1);
		Host.RunFor(1);
		Assert.InRange(car.transform.eulerAngles.y, 10, 90);
	}

	[Fact]
	public void JumpOnlyFromTheGroundResetAndMirror()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		// Five seconds pass the countdown and let the car settle, so the jump starts from the
		// ground.
		Host.RunFor(5);
		// One frame of jump is enough to give an upward speed of 2 to 3.
		Host.Hold("jump");
		Host.Run();
		Host.Release("jump");
		Assert.InRange(body.velocity.y, 2, 3);
		Host.RunFor(2);

		Vector3 before = car.transform.position;
		// With mirrorEnabled still false, the tap keeps the 30 degree yaw; once it is set, the
		// same tap turns the car half round to 210.
		car.transform.eulerAngles = new Vector3(0, 30, 0);
		Tap("mirror");
		Assert.InRange(car.transform.eulerAngles.y, 29, 31);
		GameManager.mirrorEnabled = true;
		Tap("mirror");
		Assert.InRange(car.transform.eulerAngles.y, 209, 211);
		Host.RunFor(2);

		before = car.transform.position;
		// Reset from a tilted pose keeps only the 90 degree yaw and is expected to lift the car
		// 0.65 and move it 0.5 along world z, within 0.05.
		car.transform.eulerAngles = new Vector3(10, 90, 20);
		Tap("reset");
		Assert.True(GameManager.resetting);
		Assert.True(car.transform.rotation == Quaternion.Euler(0, 90, 0));
		Assert.InRange((car.transform.position - before - new Vector3(0, 0.65f, 0.5f)).magnitude, 0, 0.05f);

		// The car is dropped from height 30 so it is in the air when jump is held.
		car.transform.position = new Vector3(0, 30, 0);
		body.velocity = new Vector3(0, -1, 0);
		Host.RunFor(0.5f);
		// jumping is cleared first, so the asserts see only what a jump held in the air does:
		// jumping stays false and the car keeps falling.
		GameManager.jumping = false;
		Host.Hold("jump");
		Host.Run();
		Assert.False(GameManager.jumping);
		Assert.True(body.velocity.y < 0);
	}

	[Fact]
	public void TheTrikeDrivesOnItsThreeWheels()
	{
		BuildTrack<CarTrike, WheelTrike>("FL", "FR", "M");
		Transform truck = null;
		// Builds a middle truck under the trike, with a Graphic child and a wheel particle
		// emitter, and points its Wheel_Truck_Middle at the middle wheel's Graphic.
		Host.Build(() =>
		{
			var middle = new GameObject("truck_middle");
			middle.transform.parent = car.transform;
			truck = new GameObject("Graphic").transform;
			truck.parent = middle.transform;
			new GameObject("CarPartiles_Wheels").AddComponent<ParticleEmitter>().transform.parent = truck;
			middle.AddComponent<Wheel_Truck_Middle>().wheel_to_match = ((CarTrike)car).wheelM.FindChild("Graphic");
		});
		Host.RunFor(5);
		Assert.InRange(car.transform.position.y, 0.2f, 0.5f);
		Host.SetAxis("Vertical", 1);
		Host.RunFor(3);
		Assert.InRange(car.transform.position.z, 10, 40);
		Transform wheel = ((CarTrike)car).wheelM.FindChild("Graphic");
		// After driving, the truck graphic must sit 0.05 ahead of the wheel graphic in local z, to
		// four decimal places, and share its rotation.
		Assert.Equal(wheel.localPosition.z + 0.05f, truck.localPosition.z, 4);
		Assert.Equal(wheel.rotation, truck.rotation);
		Assert.True(((WheelTrike)((CarTrike)car).wheelM.GetComponent(typeof(WheelTrike))).driven);
	}

	[Fact]
	public void AirTimeScoresOncePerFlightAndASpinScoresInTheAir()
	{
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		Host.RunFor(5);
		// A launch of 30 up and 10 forward keeps the car in the air through the whole test.
		body.velocity = new Vector3(0, 30, 10);
		Host.RunFor(1.9f);
		// At 1.9 seconds only hangTime has scored. By 4.2 seconds hangTimeA and hangTimeI have
		// each scored once, and none of the three rises again later in the same flight.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { GameManager.hangTime, GameManager.hangTimeA, GameManager.hangTimeI });
		Host.RunFor(2.3f);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { GameManager.hangTime, GameManager.hangTimeA, GameManager.hangTimeI });
		Assert.Equal(0, GameManager.rotScore);
		// A yaw spin of 8 while airborne should add more than 100 to rotScore and count one
		// superSpin.
		body.angularVelocity = new Vector3(0, 8, 0);
		Host.RunFor(1);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { GameManager.hangTime, GameManager.hangTimeA, GameManager.hangTimeI });
		Assert.True(GameManager.rotScore > 100);
		Assert.Equal(1, GameManager.superSpin);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	public void TheRearViewMirrorFollowsTheOption(int mirror, bool shown)
	{
		// opt_mirror 0 should hide the car's Mirror child after the first frame, and 2 should show
		// it.
		PlayerPrefs.SetInt("opt_mirror", mirror);
		BuildTrack<Car, Wheel>("FL", "FR", "BL", "BR");
		Host.Run();
		Assert.Equal(shown, car.transform.Find("Mirror").gameObject.active);
	}

	[Fact]
	public void ATrikesTeleportClearsTheLastTriggerAfterHalfASecond()
	{
		BuildTrack<CarTrike, WheelTrike>("FL", "FR", "M");
		Host.RunFor(4);
		// Teleports are switched on with two pads, and every pad under status is activated.
		GameManager.teleportEnabled = true;
		GameManager.numTeleports = 2;
		foreach (Transform pad in status.transform) pad.gameObject.active = true;
		// The far pad sends nothing, so only the near pad's own pickup can clear last_trig.
		GameObject.Find("myTeleport_1").collider.enabled = false;
		// The car is placed at x = 50 and should arrive near x = 100 within two frames.
		car.transform.position = new Vector3(50, 0.8f, 0);
		Host.Run(2);
		Assert.InRange(car.transform.position.x, 99, 101);
		// 0.6 seconds is just past the half second after which last_trig should be empty.
		Host.RunFor(0.6f);
		Assert.Equal("", GameManager.last_trig);
	}
}
