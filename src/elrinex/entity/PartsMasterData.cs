/*
 * Placement entry in a group: enemy or gimmick id, enemy level, type and level range, position
 * arrays, turn and scale Min and Max pairs, gimmick appear positions and banned attack numbers.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class PartsMasterData
	{
		public long id;

		public long groupId;

		public int orderNo;

		public long enemyId;

		public long gimmickId;

		public int enemyLevel;

		public int stateChangeLevel;

		public int enemyType;

		/// <summary>
		/// posX and posY are separate arrays read by position; nothing here checks that their
		/// lengths match.
		/// </summary>
		public float[] posX;

		public float[] posY;

		public int type;

		public int turnMin;

		public int turnMax;

		public float scaleMin;

		public float scaleMax;

		public int[] gimmickAppearPos;

		public int[] banAttackNo;

		public int enemyLevelRange;
	}
}
