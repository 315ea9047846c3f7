/*
 * Places an item id in a group with an order number.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class PreBattleItemMasterData
	{
		public long id;

		public long itemId;

		public long groupId;

		public int orderNo;
	}
}
