/*
 * State change definition: text, type, and Min and Max pairs for turns, value and rate, plus a
 * resource id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StateChangeMasterData
	{
		public long id;

		public string name;

		public string description;

		public int type;

		public int turnMin;

		public int turnMax;

		public int valueMin;

		public int valueMax;

		public int rateMin;

		public int rateMax;

		public long gameResourceId;
	}
}
