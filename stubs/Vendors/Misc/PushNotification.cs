// Stand-in for the device's push notification service: registers this device and gives the endpoint that its notifications go to. No notification arrives.
using System;
using UnityEngine;

public static class PushNotification
{
	// Registers this device and calls back with its endpoint, the same one each time on this device.
	public static void RegisterDevice(Action<string> registered)
	{
		registered("push/" + Application.identifier + "/" + SystemInfo.deviceModel);
	}
}
