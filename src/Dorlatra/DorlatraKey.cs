/*
 * Supplies the key string for save-data encryption, which is the Wi-Fi adapter's MAC address read
 * through Android's WifiManager.
 */
using UnityEngine;

namespace Dorlatra
{
	public class DorlatraKey
	{
		/// <summary>
		/// Cached after the first lookup, so later calls skip the activity query.
		/// </summary>
		static private AndroidJavaObject m_wifiManager;

		public DorlatraKey(){
		}

		public static string GetEncryptKey()
		{
			return getMacAddress();
		}

        private static string getMacAddress()
        {
            string macAddress = string.Empty;
            // Get WifiManager
            if (m_wifiManager == null)
            {
                // The activity reference is disposed right after getSystemService, and only the
                // WifiManager is kept.
                using (AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    m_wifiManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "wifi");
                }
            }
            // Get MacAddress
            macAddress = m_wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
            return macAddress;
        }

	}
}
