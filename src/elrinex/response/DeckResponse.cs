/*
 * Reply to deck requests. It carries the deck list, an NG-word flag and the updated user status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class DeckResponse
	{
		public Common common;
		public Error error;
		//エリアデータ
		public List<DeckData> data;
		//NGワードフラグ
		public bool ngWord;
		//更新情報
		public UserStatusData updateUserStatusData;
	}
}
