// Stand-in for the engine's UnityEngine.UI components used here: they hold their values and draw nothing.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// Whether a UI element takes the alpha of the groups above it.
	public class CanvasGroup : Behaviour
	{
		public bool ignoreParentGroups;
	}
}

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
		public int fontSize = 14;
		public TextAnchor alignment;
		public float lineSpacing = 1f;
		public bool supportRichText = true;
		public bool alignByGeometry;
	}

	// A text's shadow and outline effects.
	public class Shadow : Behaviour
	{
		public bool enabled = true;
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}

	public class Outline : Shadow { }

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
