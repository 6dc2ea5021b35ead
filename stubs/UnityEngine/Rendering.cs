// Stand-in for the Unity engine's cameras, immediate-mode GUI (recorded, not drawn), renderers, materials,
// textures, particles, lights, terrain and animation. Nothing is drawn; the state is kept for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera cam in (Camera[])FindObjectsOfType(typeof(Camera)))
				{
					if (cam.enabled && cam.CompareTag("MainCamera"))
					{
						return cam;
					}
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get
			{
				if (targetTexture != null)
				{
					return new Rect(0, 0, targetTexture.width, targetTexture.height);
				}
				return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		// Perspective projection; z is the distance in front of the camera (negative behind it).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = pixelRect.width / pixelRect.height;
			float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(0.5f + local.x / (z * tan * aspect) * 0.5f, 0.5f + local.y / (z * tan) * 0.5f, local.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
	}

	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1,
		ScaleToFit = 2
	}

	public static class GUI
	{
		internal static List<Host.GuiCall> s_calls = new List<Host.GuiCall>();
		internal static float s_rotation;

		static void record(Rect position, Texture image, string text)
		{
			Host.GuiCall call = new Host.GuiCall();
			call.rect = position;
			call.texture = image;
			call.text = text;
			call.rotation = s_rotation;
			s_calls.Add(call);
		}

		public static void DrawTexture(Rect position, Texture image) { record(position, image, null); }
		/// <summary>
		/// The scale mode, alpha blending and aspect are ignored. Unity uses them to fit the image
		/// into the rectangle.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { record(position, image, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { record(position, image, null); }
		public static void Label(Rect position, string text) { record(position, null, text); }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Only the angle is summed and the pivot is ignored. Unity rotates GUI.matrix around the
		/// pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.s_rotation += angle; }
	}

	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
	}

	public class Shader : Object
	{
		/// <summary>
		/// A new shader is returned for any name. Unity gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value) { m_colors[name] = value; }

		public Color GetColor(string name)
		{
			Color c;
			return m_colors.TryGetValue(name, out c) ? c : Color.white;
		}

		public void SetTextureOffset(string name, Vector2 offset) { m_offsets[name] = offset; }

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return m_offsets.TryGetValue(name, out v) ? v : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material m_material;

		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
					sharedMaterial = m_material;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				sharedMaterial = value;
			}
		}

		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public Color startColor;
		public Color endColor;
		public float startWidth;
		public float endWidth;
		Vector3[] m_positions = new Vector3[0];

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}

	// Plays from Awake for its duration.
	public class ParticleSystem : Behaviour
	{
		public float duration = 1f;
		public bool enableEmission = true;
		float m_startTime;

		void Awake() { m_startTime = Time.time; }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this })
			{
				ps.m_startTime = Time.time;
			}
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this })
			{
				// Only the elapsed time counts. Unity's IsAlive also stays true while particles
				// live or the system loops.
				if (Time.time - ps.m_startTime < ps.duration)
				{
					return true;
				}
			}
			return false;
		}
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.Soft;
	}

	public class Terrain : Behaviour
	{
		public float detailObjectDistance = 80f;
	}

	public class Animation : Behaviour
	{
		public string playing;

		/// <summary>
		/// This always returns true. Unity returns false when the clip is not on the component.
		/// </summary>
		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
	}
}
