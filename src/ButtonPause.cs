using System;

using UnityEngine;

// The pause button: each press pauses or resumes the game.
[Serializable]
public class ButtonPause : MonoBehaviour
{
	[NonSerialized]
	public static bool paused;

	public virtual void Start()
	{
		paused = false;
	}

	public virtual void OnMouseDown()
	{
		paused = !paused;
	}
}
