// Stand-in for Unity's UI components (UnityEngine.UI): they hold their values; nothing is drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
	}

	public class Scrollbar : Selectable
	{
		public float size;
		public float value;
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Dropdown : Selectable
	{
		public int value;
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
		bool m_focused;

		public bool isFocused { get { return m_focused; } }
		/// <summary>
		/// Focus is set at once here, whereas Unity's InputField takes focus only on its next
		/// update.
		/// </summary>
		public void ActivateInputField() { m_focused = true; }
		public void DeactivateInputField() { m_focused = false; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class CanvasScaler : MonoBehaviour
	{
	}
}

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		// A root canvas takes the screen's size.
		void Awake()
		{
			if (transform.parent == null)
			{
				((RectTransform)transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			}
		}
	}
}
