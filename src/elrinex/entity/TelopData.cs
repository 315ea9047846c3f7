/*
 * Telop message with its start and end times held as long values.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TelopData
	{
		public long telopId;

		public string message;

		public long startTime;

		public long endTime;
	}
}
