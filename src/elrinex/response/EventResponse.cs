/*
 * Reply to event requests. It carries the event list, one event's detail, its reward and ranking
 * lists, and the user's overall event data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class EventResponse
	{
		public Common common;
		public Error error;
		//イベントデータ
		public List<EventData> eventData;
		//イベント情報データ
		public EventDetailData eventDetailData;
		//イベント報酬データ
		public List<EventRewardData> eventRewardData;
		//イベントランキングデータ
		public List<EventRankingData> eventRankingData;
		//イベント全体データ
		public EventUserDetailData eventUserDetailData;

	}
}
