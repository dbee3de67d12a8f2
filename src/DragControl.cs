using System;

using UnityEngine;

// What the two touch sticks share. While dragged, X and Y are the pointer's offset from the
// texture's centre, 100 at its edge and clamped to ±100. The throttle axis starts at -100, which
// gives mustang a throttle target of 0, and stays where it is left; every other axis returns to 0
// on release.
[Serializable]
public class DragControl : MonoBehaviour
{
	public float stickX;

	public float stickY;

	// The mode number in which this stick's Y is the throttle.
	public int throttleMode;

	public bool throttleStick;

	public virtual void Start()
	{
		throttleStick = PlayerPrefs.GetInt("ModeNumber") == throttleMode;
		stickX = 0f;
		stickY = throttleStick ? -100f : 0f;
		Publish();
	}

	public virtual void OnMouseDrag()
	{
		Rect inset = guiTexture.pixelInset;
		stickX = Mathf.Clamp((Input.mousePosition.x - inset.x) / inset.width * 200f - 100f, -100f, 100f);
		stickY = Mathf.Clamp((Input.mousePosition.y - inset.y) / inset.height * 200f - 100f, -100f, 100f);
		Publish();
	}

	public virtual void OnMouseUp()
	{
		stickX = 0f;
		if (!throttleStick)
		{
			stickY = 0f;
		}
		Publish();
	}

	// Hands the stick's values on to the statics that mustang reads.
	public virtual void Publish()
	{
	}
}
