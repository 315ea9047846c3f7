/*
 * Reply to gacha requests. It carries draw results, the appearance list and update data, along
 * with bonus and chain-rate reward lists. It also holds the priority rewards used when a duplicate
 * is drawn at the ceiling, and detail entries for display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class GachaResponse
	{
		public Common common;
		public Error error;
	
		//ガチャデータ
		public List<GachaRecieveData> data;
		// お迎えリスト
		public List<GachaAppearData> gachaAppearData;
		// アップデートデータ
		public UpdateData updateData;
		// ボーナスデータ
		public List<RewardData> bonusRewardData;
		// 連鎖率変更のリターンデータが戻る
		public List<RewardData> bonusSereralRewardData;
		// 天井到達時に、重複した時の優先リワードデータ
		public List<RewardData> priceMaxRewardData;
		// ガチャの詳細表示
		public List<GachaDetailData> detailData;

	}
}
