/*
 * Links a tips set id to a group id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TipsSetMasterData
	{
		public long id;

		public long groupId;
	}
}
