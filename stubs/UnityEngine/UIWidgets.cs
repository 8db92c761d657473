// Stands in for the engine's UI widgets (UnityEngine.UI): images, texts, sliders, buttons and text
// shadows hold what the game sets on them; nothing is drawn. A slider runs its change handlers.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	/// Its value stays within minValue..maxValue; a change, by the game or a drag, runs the handlers on
	/// onValueChanged (the scene wires them), as the engine's slider does.
	public class Slider : Behaviour
	{
		public class SliderEvent
		{
			System.Action<float> pHandlers;
			public void AddListener(System.Action<float> handler_) { pHandlers += handler_; }
			public void Invoke(float value_) { if (pHandlers != null) { pHandlers(value_); } }
		}

		public float minValue, maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		float fValue;

		public float value
		{
			get { return fValue; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == fValue) { return; }
				fValue = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Button : Behaviour
	{
	}

	public class Shadow : Behaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}
}
