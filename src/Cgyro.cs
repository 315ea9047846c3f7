using UnityEngine;

/// <summary>
/// Device motion sensor. While enabled it reports the acceleration; with no sensor the device
/// reads as held still and upright (gravity only), whatever the sampling interval.
/// </summary>
public static class Cgyro
{
	private static bool		_enabled;

	public static void SetEnabled(bool enabled)
	{
		_enabled = enabled;
	}

	public static void SetInterval(float interval)
	{
	}

	public static Vector3 GetAcceleration()
	{
		return _enabled ? new Vector3(0.0f, -1.0f, 0.0f) : Vector3.zero;
	}
}
