/*
 * Reply to friend requests. It carries search results, accepted offers, one friend's detail and
 * the current user status, beside the common and error blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class FriendResponse
	{
		public Common common;
		public Error error;

		// フレンド検索結果
		public List<FriendData> friendData;
		// フレンド申請受諾結果
		public List<FriendData> offerFriendData;
		// 現在のゲームステータス
		public UserStatusData updateUserStatusData;
		// フレンド詳細取得結果
		public FriendDetailData detailFriendData;
	}
}
