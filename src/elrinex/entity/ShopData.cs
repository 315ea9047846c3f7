/*
 * Per-user shop entry: shop id, count and buy state.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ShopData
	{
		public long id;

		public long shopId;

		public int count;

		public int buyState;
	}
}
