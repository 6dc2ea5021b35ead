// Stand-in for the Unity engine's navigation on a flat world: the agent drives straight at its destination
// and keeps its radius clear of the other agents.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public sealed class NavMeshPath
	{
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Every point of the flat world is on the mesh.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		Vector3 m_destination;
		bool m_hasDestination;
		float m_speed;
		Vector3 m_velocity;

		public Vector3 velocity { get { return m_velocity; } }
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }

		public Vector3 destination
		{
			get { return m_destination; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			m_hasDestination = true;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		void Update()
		{
			if (!m_hasDestination)
			{
				return;
			}
			Vector3 to = m_destination - transform.position;
			to.y = 0;
			float dist = to.magnitude - stoppingDistance;
			if (dist <= 0.01f)
			{
				m_speed = 0;
				m_velocity = Vector3.zero;
				return;
			}
			Vector3 dir = to.normalized;
			m_speed = Mathf.Min(speed, m_speed + acceleration * Time.deltaTime);
			float step = Mathf.Min(m_speed * Time.deltaTime, dist);
			transform.position = transform.position + dir * step;
			keepApart(dir);
			transform.rotation = Quaternion.LookRotation(dir);
			m_velocity = dist - step <= 0.01f ? Vector3.zero : dir * m_speed;
		}

		// Steps out of every other agent's radius, sideways when they stand on the same point.
		void keepApart(Vector3 dir)
		{
			foreach (NavMeshAgent other in (NavMeshAgent[])FindObjectsOfType(typeof(NavMeshAgent)))
			{
				Vector3 away = transform.position - other.transform.position;
				away.y = 0;
				float gap = radius + other.radius - away.magnitude;
				if (other != this && other.enabled && gap > 0)
				{
					transform.position = transform.position + (away.magnitude > 0.01f ? away.normalized : Vector3.Cross(Vector3.up, dir)) * gap;
				}
			}
		}
	}
}
