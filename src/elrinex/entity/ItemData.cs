/*
 * Owned item record: item id, quantity, use flag and remaining time.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ItemData
	{
		public long id;

		public long itemId;

		public int quantity;

		public bool useFlag;

		public int remainTime;
	}
}
