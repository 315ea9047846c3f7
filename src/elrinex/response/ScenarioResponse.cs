/*
 * Reply to scenario requests. It carries the scenario list with the matching total count held on
 * the server, rewards and update data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class ScenarioResponse
	{
		public Common common;
		public Error error;

		//シナリオデータ
		public List<ScenarioData> data;
		// DB上に保持されている該当件数数
		public int allScenarioDataNum;
		// 報酬リスト
		public List<RewardData> reward;
		// アップデート情報
		public UpdateData updateData;
	}
}
