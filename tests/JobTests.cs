/*
 * Drives the example's Game with Run lines and checks the mustang's state after them, one test for
 * each behaviour from keyboard flight to the timer. Each new Game resets the engine's static scene
 * through Engine.NewScene, and the scripts keep their state in statics, so parallel tests are
 * switched off. A line with mouse presses on its first frame and drags after that, and the next
 * line without mouse releases, so a press line is followed by one without mouse before the next
 * press.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, each through the scene that the example builds.
public class JobTests
{
	// Screen pixels of the controls: the sticks' centres and a point on each button.
	const string LeftStick = "160 160", RightStick = "800 160", Flaps = "1 mouse 100 570", Pause = "1 mouse 480 570", Gear = "1 mouse 860 570";

	[Fact]
	public void KeysFlyThePlane()
	{
		Game game = new Game(new[] { "--keys" });
		mustang plane = game.plane;
		// 250 frames of w are expected to raise the throttle target to 200 and hide the touch
		// sticks.
		game.Run("250 w");
		Assert.Equal(200f, plane.throttleLag);
		Assert.False(plane.leftControl.active);
		float throttle = plane.throttle;
		game.Run("1");
		// The asserted rule: each frame the throttle closes one eightieth of the gap to the
		// target, e.g. from 120 one frame moves it to 121.
		Assert.Equal(throttle + (200f - throttle) / 80f, plane.throttle, 3);
		// q for ten frames, then 100 plain frames, should leave the target at 190 and the plane
		// airborne.
		game.Run("10 q");
		game.Run("100");
		Assert.Equal(190f, plane.throttleLag);
		Assert.True(plane.flying);
		Assert.True(plane.transform.position.y > 0f);
		// Holding left, a and up together for 60 frames turns the three surfaces and changes roll,
		// pitch and heading; the two plain frames after return the ailerons and rudder to 0.
		game.Run("60 left a up");
		Assert.Equal(-0.5f, plane.aileronR.transform.localRotation.x, 3);
		Assert.Equal(-0.25f, plane.elevators.transform.localRotation.x, 3);
		Assert.Equal(0.25f, plane.rudder.transform.localRotation.y, 3);
		Assert.NotEqual(0f, plane.transform.eulerAngles.z, 1);
		Assert.NotEqual(17f, plane.pitch, 1);
		Assert.NotEqual(0f, plane.transform.eulerAngles.y, 1);
		game.Run("2");
		Assert.Equal(0f, plane.aileronR.transform.localRotation.x);
		Assert.Equal(0f, plane.rudder.transform.localRotation.y);
	}

	[Theory]
	[InlineData(1, LeftStick, RightStick)]
	[InlineData(2, RightStick, LeftStick)]
	public void TouchSticksSteerAndTheThrottleStays(int mode, string rollStick, string throttleStick)
	{
		// ModeNumber picks which stick's Y is the throttle: mode 1 uses the right stick, mode 2
		// the left.
		Game game = new Game(new[] { "ModeNumber=" + mode });
		mustang plane = game.plane;
		game.Run("2");
		Assert.True(float.IsFinite(plane.tailwheel.steerAngle));
		Assert.Equal(0f, plane.throttleLag);
		Assert.Equal(-100f, mode == 1 ? plane.controlRightY : plane.controlLeftY);
		// The first frame of a mouse line only sends OnMouseDown, so the stick is grabbed at its
		// centre here and dragged by the next line.
		game.Run("1 mouse " + rollStick);
		// In mode 1, offset -300,60 from the left stick's centre is -140,220. X =
		// (-140-40)/240*200-100 = -250, clamped to -100, and Y = 180/240*200-100 = 50: full roll
		// and half pitch.
		game.Run("2 mouse " + Offset(rollStick, -300, 60));
		Assert.Equal(-0.5f, plane.aileronR.transform.localRotation.x, 3);
		Assert.Equal(0.5f, plane.aileronL.transform.localRotation.x, 3);
		Assert.Equal(-0.125f, plane.elevators.transform.localRotation.x, 3);
		// Releasing sends OnMouseUp, which zeroes both axes of a stick that is not the throttle.
		game.Run("1");
		Assert.Equal(0f, plane.aileronR.transform.localRotation.x);
		Assert.Equal(0f, plane.elevators.transform.localRotation.x);
		game.Run("1 mouse " + throttleStick);
		// In mode 1 this is 860,460 on the right stick: X = 180/240*200-100 = 50, and Y =
		// 420/240*200-100 = 250, clamped to 100, the throttle's top.
		game.Run("2 mouse " + Offset(throttleStick, 60, 300));
		Assert.Equal(-0.125f, plane.rudder.transform.localRotation.y, 3);
		game.Run("2");
		Assert.Equal(0f, plane.rudder.transform.localRotation.y);
		// The throttle Y stays at 100 after release, so the target stays at 200 while the rudder
		// returns to 0.
		Assert.Equal(200f, plane.throttleLag);
	}

	static string Offset(string point, int dx, int dy)
	{
		string[] xy = point.Split(' ');
		return (int.Parse(xy[0]) + dx) + " " + (int.Parse(xy[1]) + dy);
	}

	[Fact]
	public void FlapSwitchAndFFlipTheFlaps()
	{
		Game game = new Game(new string[0]);
		game.Run("1");
		// FlapSwitch.Start runs on the first frame and sets flapDown, so the flaps begin lowered
		// at -0.2.
		Assert.True(game.plane.flapDown);
		Assert.Equal(-0.2f, game.plane.flapL.transform.localRotation.x);
		game.Run(Flaps);
		Assert.False(game.plane.flapDown);
		Assert.Equal(0f, game.plane.flapL.transform.localRotation.x);
		// Releases the mouse, so the next Flaps line is a new press rather than a drag.
		game.Run("1");
		game.Run(Flaps);
		Assert.Equal(-0.2f, game.plane.flapL.transform.localRotation.x);
		Game keys = new Game(new[] { "--keys" });
		// f held for one frame flips the flaps through GetKeyDown; the plain frame after releases
		// the key.
		keys.Run("1 f");
		keys.Run("1");
		Assert.False(keys.plane.flapDown);
	}

	[Fact]
	public void GearSwitchAndGMoveTheGear()
	{
		Game game = new Game(new string[0]);
		// On the first frame Start runs before the mouse events, so gearDown starts false and the
		// press makes it true.
		game.Run(Gear);
		Assert.True(game.plane.gearDown);
		// 200 frames, 4 s of game time, let the gear and door rotations settle within the asserted
		// ranges.
		game.Run("200");
		Assert.InRange(game.plane.tailwheelGroup.transform.localRotation.x, 0.7f, 0.711f);
		Assert.InRange(game.plane.leftwheelDoor.transform.localRotation.z, -0.554f, -0.55f);
		game.Run("1");
		game.Run(Gear);
		game.Run("100");
		Assert.False(game.plane.gearDown);
		Assert.InRange(game.plane.tailwheelGroup.transform.localRotation.x, -0.01f, 0f);
		Assert.True(game.plane.leftwheelDoor.transform.localRotation.z >= 0f);
		Game keys = new Game(new[] { "--keys" });
		keys.Run("1 g");
		keys.Run("1");
		Assert.True(keys.plane.gearDown);
	}

	[Fact]
	public void PauseStopsTimeMutesAndFreezes()
	{
		Game game = new Game(new string[0]);
		game.Run("10");
		game.Run(Pause);
		// Engine.Frame advances the clock by frameTime times timeScale, so Time.time unchanged
		// over the next lines means the scale is 0 while paused.
		float time = Time.time, throttle = game.plane.throttle;
		game.Run("1");
		game.Run("1 mouse " + RightStick);
		// A drag to 900,160 on the right stick, X about 83, must leave the aileron at 0 while
		// paused.
		game.Run("10 mouse 900 160");
		Assert.True(game.plane.paused);
		Assert.Equal(time, Time.time);
		Assert.Equal(throttle, game.plane.throttle);
		Assert.True(game.plane.audio1.mute && game.plane.audio2.mute && game.plane.audioIdle1.mute && game.plane.audioIdle2.mute);
		Assert.Equal(0f, game.plane.aileronR.transform.localRotation.x);
		game.Run("1");
		// The second press resumes the game; it needs the plain frame above to end the drag first.
		game.Run(Pause);
		game.Run("1");
		Assert.False(game.plane.paused || game.plane.audio1.mute);
		Assert.True(Time.time > time);
	}

	[Fact]
	public void EscapeLeavesToTheMenuEvenPaused()
	{
		Game game = new Game(new string[0]);
		game.Run(Pause);
		// Run stops its five frames once a script loads level 0, and Status then ends with
		// level=0.
		Assert.EndsWith("level=0", game.Run("5 escape"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SavedSettingsScaleTheControls()
	{
		Game game = new Game(new[] { "PhysicsSpeed=160" });
		// 50 frames of 0.02 s give 1 s at time scale 1, so a clock at 2 s means PhysicsSpeed 160
		// doubled the scale reached with the default 80.
		game.Run("50");
		Assert.Equal(2f, Time.time, 3);
		Assert.Equal(1f, game.plane.rollSens);
		// With Roll=0 the aileron still moves, but the body's roll angle stays at 0.
		Game noRoll = new Game(new[] { "--keys", "Roll=0" });
		noRoll.Run("250 w");
		noRoll.Run("100");
		noRoll.Run("60 left");
		Assert.Equal(-0.5f, noRoll.plane.aileronR.transform.localRotation.x, 3);
		Assert.Equal(0f, noRoll.plane.transform.eulerAngles.z, 2);
		// ModeNumber 3 matches neither stick's throttleMode, so neither stick's Y is a throttle.
		Game noMode = new Game(new[] { "ModeNumber=3" });
		noMode.Run("1 mouse " + RightStick);
		// X = (1000-680)/240*200-100, about 166.7, clamped to 100; yet no aileron or throttle
		// target follows.
		noMode.Run("5 mouse 1000 200");
		Assert.Equal(100f, noMode.plane.controlRightX);
		Assert.Equal(0f, noMode.plane.aileronR.transform.localRotation.x);
		Assert.Equal(0f, noMode.plane.throttleLag);
	}

	[Fact]
	public void EngineSoundAndPropellerFollowTheThrottle()
	{
		Game game = new Game(new[] { "--keys" });
		mustang plane = game.plane;
		// After 70 frames, 1.4 s, the engine loop is not yet playing; after 80 frames it is.
		game.Run("70");
		Assert.False(plane.audio1.isPlaying);
		Assert.Equal((40f - plane.throttle) * 0.1f, plane.prop.renderer.material.color.a, 3);
		Assert.Equal(plane.throttle / 170f, plane.propblur.renderer.material.color.a, 3);
		game.Run("10");
		Assert.True(plane.audio1.isPlaying && plane.audioIdle2.isPlaying);
		Assert.False(plane.audio2.isPlaying);
		game.Run("130 w");
		Assert.True(plane.audio2.isPlaying);
		Assert.Equal(0.6f + plane.throttleLag / 120f, plane.audio1.pitch, 3);
		Assert.Equal(0.1f + plane.throttleLag / 200f, plane.audio2.volume, 3);
		Assert.Equal(1f + plane.throttleLag / 80f, plane.audioIdle2.pitch, 3);
		game.Run("300 w");
		Assert.Equal(0.035f, plane.prop.renderer.material.color.a);
		Assert.Equal(0.35f, plane.propblur.renderer.material.color.a);
	}

	[Fact]
	public void GroundRollTurnsTyresAndLiftsTheTail()
	{
		Game game = new Game(new[] { "--keys" });
		mustang plane = game.plane;
		game.Run("100 w");
		game.Run("150");
		Assert.False(plane.flying);
		Assert.True(plane.velAir > 20f && plane.throttle > 50f);
		Assert.NotEqual(Quaternion.identity, plane.lefttyre.transform.localRotation);
		float tailwheel = plane.tailwheel.transform.localPosition.y;
		// Five frames of the down arrow raise the tailwheel object above its height during the
		// ground roll.
		game.Run("5 down");
		Assert.True(plane.tailwheel.transform.localPosition.y > tailwheel);
		game.Run("300 w");
		Assert.True(plane.flying);
	}

	[Fact]
	public void CameraRigSitsThirtyShortOfThePlaneAndLooksAtIt()
	{
		Game game = new Game(new string[0]);
		game.Run("1");
		// toPlane runs from the rig to the plane and bearing from the camera to the plane; a zero
		// y component of their cross product, checked below, means the rig stands on the camera's
		// line of sight seen from above.
		Vector3 toPlane = game.plane.transform.position - game.rig.position;
		Vector3 bearing = game.plane.transform.position - game.plane.mainCamera.transform.position;
		Assert.Equal(30f, Mathf.Sqrt(toPlane.x * toPlane.x + toPlane.z * toPlane.z), 3);
		Assert.Equal(0f, toPlane.x * bearing.z - toPlane.z * bearing.x, 3);
		Vector3 look = game.rig.rotation * Vector3.forward - toPlane / toPlane.magnitude;
		Assert.Equal(0f, look.magnitude, 3);
		// With the camera at height 0 the whole 30 lies along the line to the plane, so the full
		// distance is 30.
		game.plane.mainCamera.transform.position = new Vector3(30f, 0f, -40f);
		game.Run("1");
		Assert.Equal(30f, (game.plane.transform.position - game.rig.position).magnitude, 3);
		game.plane.mainCamera.transform.position = game.plane.transform.position + new Vector3(-100f, -10f, 0f);
		game.Run("1");
		// With the camera 100 behind and 10 below, the rig sits 30 along that line: 30 * 10 /
		// sqrt(10100), about 2.985, below the plane.
		Assert.Equal(30f * 10f / Mathf.Sqrt(10100f), game.plane.transform.position.y - game.rig.position.y, 3);
	}

	[Fact]
	public void TimerIsRaisedEveryFifthOfASecond()
	{
		Game game = new Game(new string[0]);
		game.Run("100");
		// 100 frames are 2 s, so ten ticks mean one every 0.2 s.
		Assert.Equal(10, game.ticks);
		game.Run("100");
		Assert.Equal(20, game.ticks);
		// A Timer that starts with the game clock at 4 s, as in a scene loaded later.
		Engine.objects.Find(o => o.name == "timer").active = false;
		// The old timer's object is inactive, so Engine's Live list skips it. The new timer starts
		// on the next frame, with Time.time at 4 s after 200 frames.
		new GameObject("lateTimer").AddComponent<Timer>();
		game.Run("95");
		// 95 frames, 1.9 s, are expected to add ten more ticks, all from the late timer.
		Assert.Equal(30, game.ticks);
	}
}
