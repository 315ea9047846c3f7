// Stand-in for the Adjust SDK (com.adjust.sdk): start and tracked events are only logged.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public class Adjust : MonoBehaviour
	{
		public static void start(AdjustConfig adjustConfig)
		{
			Debug.Log("Adjust start: " + adjustConfig.appToken + " (" + adjustConfig.environment + ")");
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			string s = "Adjust event: " + adjustEvent.eventToken;
			if (adjustEvent.currency != null)
				s += " revenue " + adjustEvent.revenue + " " + adjustEvent.currency;
			foreach (KeyValuePair<string, string> p in adjustEvent.callbackParameters)
				s += " " + p.Key + "=" + p.Value;
			Debug.Log(s);
		}
	}

	public class AdjustConfig
	{
		internal string appToken;
		internal System.Enum environment;

		// environment is an AdjustEnvironment (that enum lives in the game's assembly).
		public AdjustConfig(string appToken, System.Enum environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}
	}

	public class AdjustEvent
	{
		internal string eventToken;
		internal double? revenue;
		internal string currency;
		internal List<KeyValuePair<string, string>> callbackParameters = new List<KeyValuePair<string, string>>();

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			this.revenue = amount;
			this.currency = currency;
		}

		public void addCallbackParameter(string key, string value)
		{
			callbackParameters.Add(new KeyValuePair<string, string>(key, value));
		}
	}
}
