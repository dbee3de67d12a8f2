using System;

using UnityEngine;

// The flap switch: each press lowers or raises the flaps.
[Serializable]
public class FlapSwitch : MonoBehaviour
{
	[NonSerialized]
	public static bool flapDown;

	public virtual void Start()
	{
		flapDown = true;
	}

	public virtual void OnMouseDown()
	{
		flapDown = !flapDown;
	}
}
