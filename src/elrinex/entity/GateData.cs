/*
 * Per-user gate record: gate id, new and init flags, and a missionFlag array that starts null.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GateData
	{
		public long id;

		public long gateId;

		public bool newFlag = false;

		public bool initFlag = false;

		public bool[] missionFlag = null;
	}
}
