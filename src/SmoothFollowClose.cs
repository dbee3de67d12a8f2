/*
 * Each frame, places this object 30 units back from the target along the direction from
 * mainCamera's position to the target, then turns it to face the target. Nothing happens while
 * target is unset.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowClose : MonoBehaviour {

    public Transform mainCamera;
		public double diffX;
		public double diffY;
		public double diffZ;
		public double angleH;
		public double angleV;
		public double distX;
		public double distY;
		public double distZ;
    public GUIText myGui;
    public Transform target;

    public void Update()
    {
        if (!target) return;

        diffX = target.position.x - mainCamera.transform.position.x;
        diffY = target.position.y - mainCamera.transform.position.y;
        diffZ = target.position.z - mainCamera.transform.position.z;

        // Horizontal bearing from mainCamera to the target. For diffX 3 and diffZ 4, sin is 0.6
        // and cos is 0.8, so distX is 18 and distZ is 24, keeping the horizontal offset at 30.
        angleH = Mathf.Atan2((float)diffX, (float)diffZ);
    	distZ = Mathf.Cos((float)angleH) * 30;
    	distX = Mathf.Sin((float)angleH) * 30;

        // Measured against the horizontal distance, so the total offset is exactly 30 only when
        // diffY is zero.
        angleV = Mathf.Atan2((float)diffY, Mathf.Sqrt((float)(diffX * diffX + diffZ * diffZ)));
    	distY = Mathf.Sin((float)angleV) * 30;

  		// Vector3 is a struct, so each axis is set on a copy that is then written back to
  		// transform.position.
  		Vector3 position = transform.position;
  		position.x = (float)(target.position.x - distX);
  		transform.position = position;
		  position = transform.position;
		  position.y = (float)(target.position.y - distY);
		  transform.position = position;
  		position = transform.position;
  		position.z = (float)(target.position.z - distZ);
  		transform.position = position;
      transform.LookAt(target);
    }
}
