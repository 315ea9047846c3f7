/*
 * Virtue level row: a rate and material id and count arrays matched by position.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class VirtueMasterData
	{
		public long id;

		public int level;

		public int rate;

		public long[] materialId;

		public int[] materialNum;
	}
}
