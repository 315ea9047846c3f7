/*
 * Material table for a rarity and element number: five pairs of material id and count arrays,
 * matched by their numeric suffix, with no length check between them.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GodOverMasterData
	{
		public long id;

		public long rarityId;

		public int elementNo;

		public long[] materialId1;

		public int[] materialNum1;

		public long[] materialId2;

		public int[] materialNum2;

		public long[] materialId3;

		public int[] materialNum3;

		public long[] materialId4;

		public int[] materialNum4;

		public long[] materialId5;

		public int[] materialNum5;
	}
}
