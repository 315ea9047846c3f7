/*
 * Master record for a gimmick: type and appearance rules, grade-up turns, three sizes, ranges and
 * radius offsets, min and max for three values and HP, appear and revival turns, and a resource
 * id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GimmickMasterData
	{
		public long id;

		public int type;

		public int appearType;

		public int gradeUpTurn2;

		public int gradeUpTurn3;

		public float size1;

		public float size2;

		public float size3;

		public float range;

		/// <summary>
		/// These three arrays start empty rather than null, so Length reads as zero before any data
		/// is assigned.
		/// </summary>
		public float[] range2 = new float[0];

		public int[] radiusOffsetX = new int[0];

		public int[] radiusOffsetY = new int[0];

		public int value1Min;

		public int value1Max;

		public int value2Min;

		public int value2Max;

		public int value3Min;

		public int value3Max;

		public int hpMin;

		public int hpMax;

		public int initAppearTurn;

		public int revivalTurn;

		public long gameResourceId;
	}
}
