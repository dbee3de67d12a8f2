using System;

using UnityEngine;

// The gear switch: each press lowers or raises the landing gear.
[Serializable]
public class GearSwitch : MonoBehaviour
{
	[NonSerialized]
	public static bool gearDown;

	public virtual void Start()
	{
		gearDown = false;
	}

	public virtual void OnMouseDown()
	{
		gearDown = !gearDown;
	}
}
