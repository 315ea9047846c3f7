/*
 * Reply to god requests, where data holds different contents depending on the request. Alongside
 * it come orb lists, the updated god and item state, the enhancement success type, the remaining
 * orb count, currency and broadcast data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class GodResponse
	{
		public Common common;
		public Error error;

		// 用途によって中身が違う
		public List<GodData> data;
		public List<OrbData> orbData;
		// 更新された加護のデータ
		public GodData updateGodData;
		public UserStatusData updateUserStatusData;
		// アイテムデータ
		public List<ItemData> updateItemData;
		// 強化の時成功タイプを返す
		public int successType;
		// 残りのオブオブ
		public int orbCount;
		// ゲーム内通貨
		public int ingameCurrency;
		//ブロードキャスト用
		public CompTopData compTopData;
	}
}
