using UnityEngine;

/// <summary>
/// Car-select camera: eases to its target's position and rotation.
/// </summary>
public class SmoothFollow2 : MonoBehaviour
{
	public Transform target;
	public float damping = 3.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		transform.position = Vector3.Lerp(transform.position, target.position, damping * Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, rotationDamping * Time.deltaTime);
	}
}
