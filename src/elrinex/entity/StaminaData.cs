/*
 * AP snapshot: max and current AP and two recovery times in seconds.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StaminaData
	{
		public int maxAP;

		public int currentAP;

		public int nextRecoverAPSec;

		public int allRecoverAPSec;
	}
}
