using System;

using UnityEngine;

// The right touch stick, mustang.rightControl. Its Y is the throttle in mode 1.
[Serializable]
public class DragControlRight : DragControl
{
	[NonSerialized]
	public static float controlRightX;

	[NonSerialized]
	public static float controlRightY;

	public override void Start()
	{
		throttleMode = 1;
		base.Start();
	}

	public override void Publish()
	{
		controlRightX = stickX;
		controlRightY = stickY;
	}
}
