/*
 * Each physics step, smooths the camera toward an offset in the target's local space, so it stays
 * behind as the target turns, then faces the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    public Vector3 followOffset = new Vector3(0f, 2f, -5f);
    public float smoothTime = 1f;

    private Vector3 velocity;

    void FixedUpdate ()
	{
		var worldPos = target.TransformPoint(followOffset);
		var pos = transform.position;

		pos = Vector3.SmoothDamp(pos, worldPos, ref velocity, smoothTime);
		transform.position = pos;

		transform.LookAt(target.position);

	}


}
