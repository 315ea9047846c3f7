// Stand-in for the engine's UnityEngine.UI components used here: they hold their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour { }

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public class SubmitEvent
		{
			readonly List<Action<string>> listeners = new List<Action<string>>();
			public void AddListener(Action<string> call) { listeners.Add(call); }
			public void Invoke(string value) { foreach (var l in listeners.ToArray()) l(value); }
		}

		public string text = "";
		public ContentType contentType;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public void ActivateInputField() { }
	}
}
