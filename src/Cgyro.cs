using UnityEngine;

/// <summary>
/// Device motion sensor: the engine's gyroscope, sampled every interval seconds while enabled,
/// reports the acceleration that the user gives the device (gravity left out).
/// </summary>
public static class Cgyro
{
	public static void SetEnabled(bool enabled)
	{
		Input.gyro.enabled = enabled;
	}

	public static void SetInterval(float interval)
	{
		Input.gyro.updateInterval = interval;
	}

	public static Vector3 GetAcceleration()
	{
		return Input.gyro.userAcceleration;
	}
}
