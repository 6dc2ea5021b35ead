using UnityEngine;

/// <summary>
/// Drives the car's body from Thrust and Steering, which its controller sets each frame.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class KartController : MonoBehaviour
{
	public float Thrust;
	public float Steering;

	public float topSpeed = 20.0f;
	public float acceleration = 2.0f;
	public float turnSpeed = 90.0f;
	public float boostSpeed = 20.0f;
	// How far below the car's body the ground still counts.
	public float groundDistance = 0.1f;

	private Rigidbody m_body;
	private Collider m_collider;

	void Awake()
	{
		m_body = GetComponent<Rigidbody>();
		m_collider = GetComponent<Collider>();
	}

	public bool IsGrounded
	{
		get { return findGround() != null; }
	}

	public bool IsOverturned
	{
		get { return transform.up.y < 0f; }
	}

	public bool IsOffRoad
	{
		get
		{
			Collider ground = findGround();
			return ground == null || !ground.CompareTag("Road");
		}
	}

	public float MPH
	{
		// Along the car's heading: negative when reversing.
		get { return Vector3.Dot(m_body.velocity, transform.forward) * 2.237f; }
	}

	public void Jump(float power)
	{
		m_body.AddForce(Vector3.up * power, ForceMode.Impulse);
	}

	public void SpeedBoost()
	{
		m_body.AddForce(transform.forward * boostSpeed, ForceMode.VelocityChange);
	}

	void FixedUpdate()
	{
		if (m_body.isKinematic || !IsGrounded)
		{
			return;
		}

		// Eases the ground velocity toward Thrust * topSpeed along the car's heading; falling is left alone.
		Vector3 velocity = m_body.velocity;
		Vector3 wanted = transform.forward * (Thrust * topSpeed);
		wanted.y = velocity.y;
		m_body.velocity = Vector3.Lerp(velocity, wanted, acceleration * Time.fixedDeltaTime);

		transform.rotation *= Quaternion.AngleAxis(Steering * turnSpeed * Time.fixedDeltaTime, Vector3.up);
	}

	/// <summary>
	/// The nearest collider below the car that is neither a trigger nor part of this car, or null.
	/// </summary>
	private Collider findGround()
	{
		Bounds body = m_collider.bounds;
		RaycastHit[] hits = Physics.RaycastAll(body.center, Vector3.down, body.extents.y + groundDistance);
		Collider ground = null;
		float nearest = float.MaxValue;
		for (int i = 0; i < hits.Length; i++)
		{
			Collider col = hits[i].collider;
			if (hits[i].distance < nearest && !col.isTrigger && col.GetComponentInParent<KartController>() != this)
			{
				nearest = hits[i].distance;
				ground = col;
			}
		}
		return ground;
	}
}
