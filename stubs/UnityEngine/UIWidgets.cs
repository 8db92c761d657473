// Stands in for the engine's UI widgets (UnityEngine.UI): images, texts, sliders, buttons and text
// shadows hold what the game sets on them; nothing is drawn.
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

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1f, value;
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
