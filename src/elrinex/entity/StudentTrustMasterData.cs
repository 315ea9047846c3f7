/*
 * Trust group row mapping a trust value to an accessory slot count.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentTrustMasterData
	{
		public long id;

		public long trustGroupId;

		public int trust;

		public int accessorySlot;
	}
}
