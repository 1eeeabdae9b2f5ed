// Stand-in for the engine's UI components (Text, Image, InputField, Toggle, Scrollbar): they keep what is set;
// the host plays the event system, setting values and calling the handlers a click would call.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }

	public class Selectable : Behaviour
	{
		internal static Selectable selected;
		public void Select() { selected = this; }
	}

	public class InputField : Selectable
	{
		public string text = "";
		public bool isFocused { get { return selected == this; } }
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Scrollbar : Selectable
	{
		public float value;
	}
}
