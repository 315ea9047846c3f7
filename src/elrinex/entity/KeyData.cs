/*
 * Student id with scenario detail ids and startIndex and endIndex arrays, matched by position.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class KeyData
	{
		public long studentId;

		public long[] scenarioDetailId;

		public int[] startIndex;

		public int[] endIndex;
	}
}
