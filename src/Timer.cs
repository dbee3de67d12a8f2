/*
 * Sets the static iterate flag true on frames where Time.time has passed the next 0.2-second tick,
 * and false on other frames.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer : MonoBehaviour {

		public float executeTime;
		public float period;
    [NonSerialized]
    public static  bool iterate;

    public void Start() {
        period = 0.2f;
        executeTime = Time.time;
    }

		public void Update() {
			if (Time.time > executeTime) {
				iterate = true;
				// Stepping from the old executeTime keeps the ticks on a fixed grid, so after a
				// long frame the flag stays true on following frames until it catches up.
				executeTime += period;
			} else {
        iterate = false;
      }
		}
}
