/*
 * Reply to present requests. It carries the present list with its total count, rewards, update
 * data, an already-received flag and item IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class PresentResponse
	{
		public Common common;
		public Error error;

		// プレゼントデータ
		public List<PresentData> data;
		// プレゼント全件数
		public int allPresentDataNum;
		// 報酬データ
		public List<RewardData> rewardData;
		// アップデートデータ
		public UpdateData updateData;
		// もう受け取っていたプレゼントか
		public bool notOpenFlag;
		public long[] itemId;
	}
}
