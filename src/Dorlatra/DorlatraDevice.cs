using UnityEngine;

namespace Dorlatra
{
	public class DorlatraDevice : MonoBehaviour
	{
		private static DorlatraDevice instance;

		private DorlatraDevice() {}

		private static DorlatraDevice Instance
		{
			get
			{
				if (instance == null)
				{
					var obj = new GameObject("DorlatraDeviceSingleton");
					instance = obj.AddComponent<DorlatraDevice>();
				}
				return instance;
			}
		}

		public static string GetOsType()
		{
            string platform = "Other";
#if UNITY_ANDROID && !UNITY_EDITOR
            Debug.Log("UNITY_ANDROID");
            platform = "Android";
#elif UNITY_IOS
            Debug.Log("UNITY_IOS");
            platform = "iOS";
#endif

            return platform;
		}

		public static int GetOsTypeCode()
        {
			int osTypeCode = 0;
#if UNITY_ANDROID && !UNITY_EDITOR
			Debug.Log("UNITY_ANDROID");
			osTypeCode = 2;
#elif UNITY_IOS
            Debug.Log("UNITY_IOS");
            osTypeCode = 1;
#endif
            return osTypeCode;
        }

		public static string GetOsVersion()
		{
            string OsVersion = string.Empty;

			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:

                    // 不要文字列を削除
                    string sVersion = SystemInfo.operatingSystem.Replace("iPhone OS", string.Empty);
                    // 空文字列を削除
                    OsVersion = sVersion.Trim().Split(' ')[0];

					break;
				case RuntimePlatform.Android:

                    string aVersion = SystemInfo.operatingSystem.Replace("Android OS", string.Empty);
                    OsVersion = aVersion.Trim().Split(' ')[0];

					break;
			}

            return OsVersion;
		}

		public static string GetOperationgSystem()
		{
			return SystemInfo.operatingSystem;
		}

		public static string GetDeviceName()
		{
			return SystemInfo.deviceModel;
		}

		public static string GetAppVersion()
		{
			return Application.version;
		}
	}
}
