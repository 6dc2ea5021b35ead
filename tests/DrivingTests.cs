/*
 * Drives player karts with simulated keyboard axes, pad axes and buttons, stepping the engine
 * frame by frame through Host and Harness. The tests check movement, thrust input, weapons, boost,
 * jumping, righting, chat blocking, engine sound, the camera and network sync. Each test calls
 * race first, which starts a match and caches player 0's car, rigidbody and controller in the
 * static fields the rest of the test reads.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class DrivingTests
{
	static GameObject car;
	static Rigidbody body;
	static ExamplePlayerController controller;

	/// <summary>
	/// The statics are overwritten on each call, so they always hold the latest race's player 0.
	/// </summary>
	static void race(int mode = 0, int humans = 1)
	{
		Harness.race(mode, humans);
		car = Harness.car("Player0");
		body = car.GetComponent<Rigidbody>();
		controller = car.GetComponent<ExamplePlayerController>();
	}

	// The keyboard drives player 0's kart, each player's pad drives its own.
	[Fact]
	public void keyboardAndPadsDriveTheirPlayersKarts()
	{
		race(0, 2);
		Vector3 start0 = car.transform.position, start1 = Harness.car("Player1").transform.position;
		Host.setAxis("VerticalPlayer", 1f);
		Host.setAxis("HorizontalPlayer", 0.5f);
		Host.setPadAxis(1, "DriveCar", -1f);
		Harness.run(1f);
		// One second at full keyboard throttle carries player 0 more than 3 m along z, and
		// steering at 0.5 turns it by 30 to 60 degrees. Player 1's pad at -1 backs it more than 3
		// m.
		Assert.True(car.transform.position.z - start0.z > 3f);
		Assert.InRange(car.transform.eulerAngles.y, 30f, 60f);
		Assert.True(Harness.car("Player1").transform.position.z - start1.z < -3f);
	}

	// The keyboard wins when it gives anything; the pad's thrust has a 0.1 dead zone and is scaled by 3,
	// clamped to 1; only player 0 reads the keyboard.
	[Theory]
	[InlineData(0, 0f, 0.05f, 0f)]
	[InlineData(0, 0f, 0.2f, 0.6f)]
	[InlineData(0, 0f, -0.5f, -1f)]
	[InlineData(0, 0.5f, 1f, 0.5f)]
	[InlineData(1, 1f, 0.2f, 0.6f)]
	public void thrustComesFromKeyboardOrScaledPad(int player, float keyboard, float pad, float thrust)
	{
		// Row two: pad 0.2 is past the 0.1 dead zone, and 0.2 * 3 gives 0.6. Row three: -0.5 * 3 =
		// -1.5, clamped to -1. Row five: player 1 ignores the keyboard's 1 and takes 0.6 from its
		// pad.
		race(0, 2);
		Host.setAxis("VerticalPlayer", keyboard);
		Host.setPadAxis(player, "DriveCar", pad);
		Host.step(Match.FRAME);
		// Compared to 4 decimals, since 0.2f * 3 is not exactly 0.6 in floats.
		Assert.Equal(thrust, Harness.car("Player" + player).GetComponent<ExamplePlayerController>().thrust, 4);
	}

	[Fact]
	public void altFireNeedsAPowerWeaponAndTheFlagCarrierCannotFire()
	{
		// Flag mode with two humans. Holding AltFire alone launches no rocket within 0.2 s.
		race(2, 2);
		Host.holdPadButton(0, "AltFire", true);
		Harness.run(0.2f);
		Assert.Empty(Harness.all<Rocket>());
		Host.setAxis("FirePlayer", 1f);
		Harness.run(0.2f);
		Assert.NotEmpty(Harness.all<Rocket>());
		GameObject carrier = Harness.car("Player1");
		// Puts the car 6 below the flag, which waits 6 up, so it stands on the ground under the
		// flag and picks it up within 0.1 s.
		carrier.transform.position = Harness.find<Flag>().transform.position - new Vector3(0, 6, 0);
		Harness.run(0.1f);
		Assert.NotNull(carrier.GetComponent<Player>().getFlag());
		foreach (Player p in Harness.all<Player>())
		{
			// Weapon 1 is switched on for every player, so both karts hold a Gun1 with 10 rounds.
			p.activateWeapon(1);
		}
		Host.holdPadButton(1, "AltFire", true);
		Host.holdPadButton(1, "FireGun", true);
		Harness.run(0.2f);
		// The keyboard fire axis is still at 1, so player 0's gun spends ammo. The carrier's pad
		// fire leaves its 10 rounds and makes no rocket.
		Assert.True(car.transform.Find("Weapons/Gun1").GetComponent<Gun>().getAmmoCount() < 10);
		Assert.Equal(10, carrier.transform.Find("Weapons/Gun1").GetComponent<Gun>().getAmmoCount());
		Assert.DoesNotContain(Harness.all<Rocket>(), r => r.ownerName == "Player1");
	}

	[Fact]
	public void boostNeedsAFullMeterAndShowsItsEffectForTwoSeconds()
	{
		race();
		PlayerHealth health = car.GetComponent<PlayerHealth>();
		Host.pressPadButton(0, "Boost");
		Harness.run(0.1f);
		// With an empty meter, the press gives no speed.
		Assert.True(body.velocity.magnitude < 1f);
		health.m_boost = health.maxBoost;
		Host.pressKey("BoostPlayer");
		Host.step(Match.FRAME);
		Assert.True(body.velocity.z > 15f);
		// A boost spends the whole meter.
		Assert.Equal(0f, health.getBoostScalar(), 1);
		Assert.True(controller.BoostEffect.activeSelf);
		Harness.run(2.1f);
		Assert.False(controller.BoostEffect.activeSelf);
	}

	[Fact]
	public void jumpOnlyFromTheGround()
	{
		race();
		Host.pressKey("JumpPlayer");
		Host.step(Match.FRAME);
		Assert.Equal(5f, body.velocity.y, 1);
		Assert.Contains(controller.jumpAC, car.GetComponent<AudioSource>().playedClips);
		// 0.2 s into the jump the car is off the ground: a second jump adds no lift.
		Harness.run(0.2f);
		float rising = body.velocity.y;
		Host.pressPadButton(0, "Jump");
		Host.step(Match.FRAME);
		Assert.True(body.velocity.y < rising);
	}

	[Fact]
	public void standingStillTheCarTurnsOnTheSpot()
	{
		race();
		Host.setPadAxis(0, "TurnCar", 1f);
		Harness.run(0.5f);
		// 100 degrees a second on the spot on top of the kart's own 90.
		Assert.InRange(car.transform.eulerAngles.y, 85f, 100f);
		Assert.True(body.velocity.magnitude < 1f);
	}

	[Theory]
	[InlineData("Road", 1f)]
	[InlineData("Untagged", -1f)]
	public void anOverturnedCarIsRightedOnlyOnTheRoad(string groundTag, float upY)
	{
		race();
		// The ground's tag decides the result: on "Road" the car ends upright (up.y 1); otherwise
		// it stays on its roof (up.y -1).
		GameObject.Find("Ground").tag = groundTag;
		car.transform.position += Vector3.up;
		car.transform.rotation = Quaternion.Euler(0, 0, 180);
		// Righting restarts each frame while the roof touches the road.
		Harness.run(2.5f);
		Assert.Equal(upY, car.transform.up.y, 2);
	}

	[Fact]
	public void chatFocusBlocksInputAndStopCarHoldsTheCar()
	{
		race();
		Host.setAxis("VerticalPlayer", 1f);
		// Return focuses the chat, so the held throttle is ignored and the car stays put.
		Host.pressKey("Return");
		Harness.run(0.5f);
		Assert.Equal(0f, controller.thrust);
		Assert.True(body.velocity.magnitude < 1f);
		// A second Return releases the focus, and the throttle of 1 reaches the controller within
		// one frame.
		Host.pressKey("Return");
		Host.step(Match.FRAME);
		Assert.Equal(1f, controller.thrust);
		// Holding StopCar zeroes thrust even though the axis is still at 1.
		Host.holdPadButton(0, "StopCar", true);
		Host.step(Match.FRAME);
		Assert.Equal(0f, controller.thrust);
		// Focusing the chat while driving and steering lets go of both.
		Host.holdPadButton(0, "StopCar", false);
		Host.setAxis("HorizontalPlayer", 1f);
		Host.step(Match.FRAME);
		Host.pressKey("Return");
		Host.step(Match.FRAME);
		// Both the KartController's thrust and its steering are read, not only the controller's
		// thrust.
		Assert.Equal(new[] { 0f, 0f }, new[] { car.GetComponent<KartController>().Thrust, car.GetComponent<KartController>().Steering });
	}

	[Fact]
	public void enginePitchFollowsSpeedAndTheCameraBacksOffWhenFlying()
	{
		race();
		SmoothFollow cam = Harness.find<SmoothFollow>();
		float distance = cam.distance;
		// 50 m up, the car stays airborne through all 60 frames.
		car.transform.position += new Vector3(0, 50, 0);
		for (int i = 0; i < 60; i++)
		{
			// Velocity is reset every frame, so the speed stays near 70.
			body.velocity = new Vector3(0, 0, 70);
			Host.step(Match.FRAME);
		}
		// Pitch is 1 + speed / 100, about 1.7 at 70 m/s.
		Assert.Equal(1f + body.velocity.magnitude * 0.01f, car.GetComponent<AudioSource>().pitch, 2);
		// Flying pushes the camera back at least 5 m but no further than twice its distance, and
		// motion blur comes on.
		Assert.InRange(cam.distance, distance + 5f, distance * 2);
		Assert.True(cam.GetComponent<MotionBlur>().enabled);
	}

	[Fact]
	public void networkKartSendsTheStateAndARemoteCopyExtrapolatesIt()
	{
		race();
		Host.setAxis("VerticalPlayer", 1f);
		Harness.run(1f);
		// After 1 s at full throttle, player 0's view writes its state into a sending stream.
		PhotonStream sent = new PhotonStream(true, null);
		car.GetComponent<PhotonView>().SerializeView(sent, new PhotonMessageInfo());
		GameObject remote = Host.spawnAs(Host.addRemotePlayer("Remote"), "CarPrefab", new Vector3(50, 0, 0), Quaternion.identity);
		// A copy owned by a remote player is kinematic, so only received state moves it.
		Assert.True(remote.GetComponent<Rigidbody>().isKinematic);
		remote.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, sent.ToArray()), new PhotonMessageInfo());
		Assert.Equal(1f, remote.GetComponent<ExamplePlayerController>().thrust);
		// This is where the local car will be after 2 s at its current velocity.
		Vector3 predicted = car.transform.position + body.velocity * 2f;
		Harness.run(2f);
		// The easing trails the moving prediction by about speed / 4 (16 m/s here); without extrapolation it would be 32 m short.
		Assert.True((remote.transform.position - predicted).magnitude < 5f);
	}
}
