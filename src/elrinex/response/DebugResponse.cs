/*
 * Reply to debug requests. It returns the changed currency status, one item, one title and a list
 * of god records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class DebugResponse
	{
		public Common common;
		public Error error;

		// ゲーム内通貨
		public UserStatusData updateUserStatusData;
		// アイテム
		public ItemData updateItemData;
		// 称号
		public TitleData updateTitleData;
		// 加護
		public List<GodData> updateGodData;
	}
}
