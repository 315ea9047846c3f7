/*
 * Serializable ranking row: a rank, a point total and the HelpUserData of that entry.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class EventRankingData
	{
		public int rank;

		public int point;

		public HelpUserData userData;
	}
}
