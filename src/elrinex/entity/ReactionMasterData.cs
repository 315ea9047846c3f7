/*
 * Reaction entry: type and text for a student id, with resources, a date window, two values,
 * enable flag and costume ids.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ReactionMasterData
	{
		public long id;

		public int type;

		public string text;

		public long studentId;

		public long[] resourceId;

		public string startDate;

		public string endDate;

		public long value1;

		public long value2;

		public bool enableFlag;

		public long[] costumeId;
	}
}
