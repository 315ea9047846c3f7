/*
 * Owned gift stack: record id, gift master id and quantity.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GiftData
	{
		public long id;

		public long giftId;

		public int quantity;
	}
}
