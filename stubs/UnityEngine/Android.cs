// Stand-in for the engine's Java bridge (AndroidJavaClass/AndroidJavaObject): a device's answers to the calls that read its Wi-Fi MAC address (this machine's own); other calls return default.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The device's objects on the way to its MAC address (activity → Wi-Fi service → connection info), by the field or method that gives them.
		static readonly string[] deviceObjects = { "currentActivity", "getSystemService", "getConnectionInfo" };

		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public void Dispose() { }

		static T Answer<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && deviceObjects.Contains(name)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(string) && name == "getMacAddress") return (T)(object)MacAddress();
			return default(T);
		}

		// This machine's first hardware address, as a device prints it ("aa:bb:cc:dd:ee:ff").
		static string MacAddress()
		{
			byte[] mac = NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select(n => n.GetPhysicalAddress().GetAddressBytes())
				.FirstOrDefault(b => b.Length == 6 && b.Any(x => x != 0));
			return mac == null ? "02:00:00:00:00:00" : string.Join(":", mac.Select(x => x.ToString("x2")));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
