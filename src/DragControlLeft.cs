using System;

using UnityEngine;

// The left touch stick, mustang.leftControl. Its Y is the throttle in mode 2.
[Serializable]
public class DragControlLeft : DragControl
{
	[NonSerialized]
	public static float controlLeftX;

	[NonSerialized]
	public static float controlLeftY;

	public override void Start()
	{
		throttleMode = 2;
		base.Start();
	}

	public override void Publish()
	{
		controlLeftX = stickX;
		controlLeftY = stickY;
	}
}
