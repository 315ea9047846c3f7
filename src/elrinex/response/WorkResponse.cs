/*
 * Reply to work requests. It carries work entries as WorkData records, updated students, update
 * data and the event reward settings obtained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class WorkResponse
	{
		public Common common;
		public Error error;

		// 仕事リスト
		public List<WorkData> workData;
		// 更新された生徒のデータ
		public List<StudentData> updateStudentData;
		// アップデートデータ
		public UpdateData updateData;
		// イベント加護報酬設定マスタデータ 入手
		public List<EventResultRewardData> eventResultRewardData;
	}
}
