/*
 * Reply to room requests. It carries the room, the deck data removed from it and the campaign IDs
 * run this time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class RoomResponse
	{
		public Common common;
		public Error error;

		// ルームデータ
		public RoomData roomData;
		// 削除したデッキのデータ
		public List<RoomDeckData> roomDeckData;
		// 今回周回されたキャンペーンIDリスト
		public long[] areaCampaignId;
	}
}
