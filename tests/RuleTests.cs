/*
 * Drives the example's Game through text command lines and checks the plane's state afterwards.
 * Each test builds a fresh Game, runs one frame, then sets the transform, throttle or velocity
 * directly before running more frames.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, through the example's scene.
public class RuleTests
{
	// A plane that has touched the ground once, put high in the air with this pitch and throttle.
	static mustang Airborne(Game game, float eulerX, float throttle)
	{
		game.Run("1");
		game.plane.transform.position = new Vector3(0f, 5000f, 0f);
		game.plane.transform.eulerAngles = new Vector3(eulerX, 0f, 0f);
		game.plane.throttle = throttle;
		return game.plane;
	}

	[Theory]
	[InlineData(343f, 0f, 17f, true)]
	[InlineData(10f, 180f, -10f, false)]
	[InlineData(0f, 300f, 0f, true)]
	public void PitchIsNoseUpPositiveAndRollDecidesUpright(float eulerX, float eulerZ, float pitch, bool upright)
	{
		Game game = new Game(new string[0]);
		game.Run("1");
		game.plane.transform.eulerAngles = new Vector3(eulerX, 0f, eulerZ);
		// A second frame is needed so the plane reads the angles just set.
		game.Run("1");
		// Pitch here is 360 minus eulerX, so 343 gives 17 and 10 gives -10. The check is to two
		// decimal places.
		Assert.Equal(pitch, game.plane.pitch, 2);
		Assert.Equal(upright, game.plane.rightsideUp);
	}

	[Theory]
	[InlineData(343f, 0f, true, false)]
	[InlineData(343f, 50f, false, false)]
	[InlineData(40f, 0f, false, true)]
	[InlineData(40f, 50f, false, false)]
	public void RecoveryWantsAFastNoseUpFallAndGlideANoseDownOne(float eulerX, float throttle, bool recovery, bool glide)
	{
		Game game = new Game(new string[0]);
		mustang plane = Airborne(game, eulerX, throttle);
		game.Run("15");
		Assert.True(plane.flying);
		// Only a nose-up 343 at throttle 0 spins the plane, and only a nose-down 40 at throttle 0
		// gets glide force.
		Assert.Equal(recovery, plane.rigidbody.angularVelocity.magnitude > 0f);
		Assert.Equal(glide, plane.glideforce > 0f);
	}

	[Fact]
	public void FlapsDownAddLift()
	{
		float[] climb = new float[2];
		for (int flapsUp = 0; flapsUp < 2; flapsUp++)
		{
			Game game = new Game(new string[0]);
			mustang plane = Airborne(game, 0f, 0f);
			game.Run(flapsUp == 1 ? "1 mouse 100 570" : "1");
			plane.rigidbody.velocity = new Vector3(0f, 0f, 100f);
			game.Run("1");
			climb[flapsUp] = plane.rigidbody.velocity.y;
		}
		// The run without the click climbs 100 × 210 / 1000 × 0.02 = 0.42 more, checked to one
		// decimal.
		Assert.Equal(100f * 210f / 1000f * 0.02f, climb[0] - climb[1], 1);
	}

	[Fact]
	public void ThrustWaitsTwoSeconds()
	{
		Game game = new Game(new[] { "--keys" });
		// After 99 frames holding w, throttle is past 2 but airspeed is still 0. Five more frames
		// start it.
		game.Run("99 w");
		Assert.True(game.plane.throttle > 2f);
		Assert.Equal(0f, game.plane.velAir);
		game.Run("5 w");
		Assert.True(game.plane.velAir > 0f);
	}

	[Fact]
	public void AnUnreadableLineRunsNoFrame()
	{
		Game game = new Game(new string[0]);
		Assert.Null(game.Run("2 zz"));
		Assert.Null(game.Run("x"));
		// Time.time still at 0 shows neither line ran a frame.
		Assert.Equal(0f, Time.time);
		Assert.Throws<System.FormatException>(() => new Game(new[] { "Speed=3" }));
	}
}
