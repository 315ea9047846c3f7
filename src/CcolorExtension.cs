/// <summary>
/// Colour helpers that the GUI code calls as extensions.
/// </summary>
public static class CcolorExtension
{
	/// A 0-255 channel value as a 0-1 colour component, e.g. 63f.ToFloatColor() for 0x3F.
	public static float ToFloatColor(this float value)
	{
		return value / 255f;
	}
}
