/*
 * Master record for an orb: type, text, icons, linked ability id, effect stage, stack limit,
 * order, enable flag, sell price and texture offsets.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class OrbMasterData
	{
		public long id;

		public int type;

		public string name;

		public string description;

		public long[] iconFileId;

		public long abilityId;

		public int effectStage;

		public int maxStack;

		public int orderNo;

		public bool enableFlag;

		public int sellPrice;

		public float texOffsX;

		public float texOffsY;
	}
}
