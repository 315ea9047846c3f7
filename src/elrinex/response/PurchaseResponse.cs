/*
 * Reply to purchase requests. It carries purchase entries, the monthly charge value, updated user
 * status, an added count and the purchase history.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class PurchaseResponse
	{
		public Common common;
		public Error error;

		//購入データ
		public List<PurchaseMasterData> purchaseData;
		//月額課金情報
		public int monthlyCharge;
		// アップデートデータ
		public UserStatusData updateUserStatusData;
		//addNum
		public int addNum;
		//購入履歴データ
		public List<HistoryPurchaseData> historyPurchaseData;

	}
}
