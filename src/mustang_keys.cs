/*
 * Turns held keys into stick values from -100 to 100 in static fields, plus static flap and gear
 * toggles, which mustang copies each frame when keyControl is set. Update first records key
 * presses and releases as flags, then ramps the stick values from those flags.
 */
using System;

using UnityEngine;

[Serializable]
public class mustang_keys : MonoBehaviour
{
	[NonSerialized]
	public static float keyLeftX;

	[NonSerialized]
	public static float keyLeftY;

	[NonSerialized]
	public static float keyRightX;

	[NonSerialized]
	public static float keyRightY;

	public bool rollLeft;

	public bool rollRight;

	public bool pitchUp;

	public bool pitchDown;

	public bool yawLeft;

	public bool yawRight;

	public bool throttleUp;

	public bool throttleDown;

	[NonSerialized]
	public static bool gearDown = true;

	[NonSerialized]
	public static bool flapDown = true;

	/// <summary>
	/// The throttle axis starts at -100, which mustang turns into a throttle target of 0; the
	/// static gearDown initializer is overridden to false here.
	/// </summary>
	public virtual void Start()
	{
		keyLeftY = -100f;
		gearDown = false;
		flapDown = true;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown("w"))
		{
			throttleUp = true;
		}
		if (Input.GetKeyUp("w"))
		{
			throttleUp = false;
		}
		if (Input.GetKeyDown("q"))
		{
			throttleDown = true;
		}
		if (Input.GetKeyUp("q"))
		{
			throttleDown = false;
		}
		if (Input.GetKeyDown("f"))
		{
			flapDown = !flapDown;
		}
		if (Input.GetKeyDown("g"))
		{
			gearDown = !gearDown;
		}
		if (Input.GetKeyDown("a"))
		{
			yawLeft = true;
		}
		if (Input.GetKeyUp("a"))
		{
			yawLeft = false;
		}
		if (Input.GetKeyDown("s"))
		{
			yawRight = true;
		}
		if (Input.GetKeyUp("s"))
		{
			yawRight = false;
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			rollLeft = true;
		}
		if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			rollLeft = false;
		}
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			rollRight = true;
		}
		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			rollRight = false;
		}
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			pitchUp = true;
		}
		if (Input.GetKeyUp(KeyCode.UpArrow))
		{
			pitchUp = false;
		}
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			pitchDown = true;
		}
		if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			pitchDown = false;
		}
		// Roll, pitch and yaw move 2 per frame while held and snap to 0 when neither key is held,
		// so a full deflection from 0 to 100 takes 50 frames; holding both directions cancels out.
		if (rollRight && !(keyRightX >= 100f))
		{
			keyRightX += 2f;
		}
		if (rollLeft && !(keyRightX <= -100f))
		{
			keyRightX -= 2f;
		}
		if (!rollLeft && !rollRight)
		{
			keyRightX = 0f;
		}
		if (pitchUp && !(keyRightY >= 100f))
		{
			keyRightY += 2f;
		}
		if (pitchDown && !(keyRightY <= -100f))
		{
			keyRightY -= 2f;
		}
		if (!pitchUp && !pitchDown)
		{
			keyRightY = 0f;
		}
		if (yawRight && !(keyLeftX >= 100f))
		{
			keyLeftX += 2f;
		}
		if (yawLeft && !(keyLeftX <= -100f))
		{
			keyLeftX -= 2f;
		}
		if (!yawLeft && !yawRight)
		{
			keyLeftX = 0f;
		}
		// Throttle moves 1 per frame and keeps its value when released, so going from idle to full
		// takes 200 frames.
		if (throttleUp && !(keyLeftY >= 100f))
		{
			keyLeftY += 1f;
		}
		if (throttleDown && !(keyLeftY <= -100f))
		{
			keyLeftY -= 1f;
		}
	}

	public virtual void Main()
	{
	}
}
