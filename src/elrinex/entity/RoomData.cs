/*
 * Room record: state, area and gate ids, continue, play and creator user ids, join and leave user
 * id arrays and continue counts.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class RoomData
	{
		public long id;

		public int state;

		public long areaId;

		public long gateId;

		public long continueUserId;

		public long[] joinUserId;

		public long[] leaveUserId;

		public long userPlayId;

		public long createUserId;

		public int[] continueCount;
	}
}
