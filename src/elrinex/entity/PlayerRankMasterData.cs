/*
 * Rank table row: rank, next exp, max AP and max friend size.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class PlayerRankMasterData
	{
		public long id;

		public long rank;

		public int nextExp;

		public int maxAp;

		public int maxFriendSize;
	}
}
