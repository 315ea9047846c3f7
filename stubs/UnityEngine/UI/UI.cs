// Stand-in for the engine's UnityEngine.UI components used here: they hold their values and draw nothing.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
		public enum ContentType { Standard, IntegerNumber = 2, DecimalNumber, Alphanumeric, EmailAddress = 6, Password, Pin }

		// Editing never ends here, so no listener is called.
		public class SubmitEvent
		{
			public void AddListener(Action<string> call) { }
		}

		public string text = "";
		public ContentType contentType;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public void ActivateInputField() { }
	}
}
