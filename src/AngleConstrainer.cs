/*
 * Each frame, clamps the object's X and Z Euler angles into the configured degree ranges and
 * leaves Y untouched.
 */
using UnityEngine;

public class AngleConstrainer : MonoBehaviour {
	
	public Vector2 xConstraint = new Vector2 (-45,45);
	public Vector2 zConstraint = new Vector2 (-45,45);

	// Update is called once per frame
	void Update () {
		Vector3 currentRotation = transform.eulerAngles;
		currentRotation.x = ClampAngle (currentRotation.x, xConstraint.x, xConstraint.y);
		currentRotation.z = ClampAngle (currentRotation.z, zConstraint.x, zConstraint.y);
		transform.eulerAngles = currentRotation;
	}

	float ClampAngle (float angle, float min, float max) {
		// Only angles within 90 of zero shift into signed form: 350 becomes -10, clamps within
		// -45..45 unchanged, and returns as 350.
		if (angle < 90 || angle > 270) {
			if (angle > 180) angle -= 360;
			if (max > 180) max -= 360;
			if (min > 180) min -= 360;
		}
		angle =  Mathf.Clamp(angle, min, max);
		if (angle < 0) angle += 360;
		return angle;
	}
}
