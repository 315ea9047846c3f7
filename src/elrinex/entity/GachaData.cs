/*
 * Per-gacha state keyed by gachaId: availability flags, round counts, a gold limit, a next-time
 * value and box remaining counts.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GachaData
	{
		public long gachaId;

		public bool possibleFlag;

		public bool freePossibleFlag;

		public int round;

		public int limitGold;

		public int nextTime;

		public int boxRound;

		public int boxRemainNum;

		public int boxRemainNumDeno;
	}
}
