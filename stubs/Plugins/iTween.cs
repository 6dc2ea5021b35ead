// Stand-in for the iTween animation plug-in: MoveTo and RotateTo ease an object to its goal over the time given.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	bool m_move;
	Vector3 m_from;
	Vector3 m_to;
	Quaternion m_fromRotation;
	Quaternion m_toRotation;
	float m_time;
	float m_elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_move = true;
		tween.m_from = target.transform.position;
		tween.m_to = (Vector3)args["position"];
		tween.m_time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_fromRotation = target.transform.rotation;
		tween.m_toRotation = Quaternion.Euler(rotation);
		tween.m_time = time;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = m_time > 0 ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		if (m_move)
		{
			transform.position = Vector3.Lerp(m_from, m_to, t);
		}
		else
		{
			transform.rotation = Quaternion.Slerp(m_fromRotation, m_toRotation, t);
		}
		if (t >= 1f)
		{
			Destroy(this);
		}
	}
}
