/*
 * Reply to item requests. It carries item lists before and after an update, a quantity and the
 * battle item ID array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class ItemResponse
	{
		public Common common;
		public Error error;

		// 消耗品データ
		public List<ItemData> data;
		// 消耗品更新データ
		public List<ItemData> updateItemData;
		// 消耗品の数量
		public int quantity;
		public long[] battleItemId;
	}
}
