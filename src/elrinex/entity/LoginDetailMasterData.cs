/*
 * Login bonus step: type, group id, count and a reward id array.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class LoginDetailMasterData
	{
		public long id;

		public int type;

		public long groupId;

		public int count;

		public long[] rewardId;
	}
}
