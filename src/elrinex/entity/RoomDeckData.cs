/*
 * A user id paired with one GodData and one StudentData.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class RoomDeckData
	{
		public long userId;

		public GodData godData;

		public StudentData studentData;
	}
}
