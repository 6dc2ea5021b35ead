// Stand-in for the CShake camera shake plug-in: Shake gives the camera a short offset that decays to nothing.
using UnityEngine;

namespace Thinksquirrel.CShake
{
	public class CameraShake : MonoBehaviour
	{
		public float shakeAmount = 0.5f;
		public float shakeTime = 0.5f;
		float m_timeLeft;
		Vector3 m_offset;

		public bool isShaking { get { return m_timeLeft > 0f; } }

		public void Shake() { m_timeLeft = shakeTime; }

		void LateUpdate()
		{
			transform.position = transform.position - m_offset;
			m_offset = Vector3.zero;
			if (m_timeLeft > 0f)
			{
				m_timeLeft -= Time.deltaTime;
				m_offset = Random.insideUnitSphere * shakeAmount * Mathf.Max(0f, m_timeLeft / shakeTime);
				transform.position = transform.position + m_offset;
			}
		}
	}
}
