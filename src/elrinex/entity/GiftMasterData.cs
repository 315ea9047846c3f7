/*
 * Master record for a gift: text, icons, linked gift effect id, int arrays for trust, motivation
 * and reaction, stack limit, order, enable flag and texture offsets.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GiftMasterData
	{
		public long id;

		public string name;

		public string description;

		public long[] iconFileId;

		public long giftEffectId;

		public int[] trustUp;

		public int[] motivationUp;

		public int[] reactionType;

		public int maxStack;

		public int orderNo;

		public bool enableFlag;

		public float texOffsX;

		public float texOffsY;
	}
}
