/*
 * Master definition of one gacha: titles and summary, start and end date strings, draw modes set
 * by the once, several, free and retry flags, price fields for several currencies, item costs,
 * reset schedules, linked reward ids and display settings. Flags start false and other fields keep
 * their type defaults until filled.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GachaMasterData
	{
		public long id;

		public int orderNo;

		public string title;

		public string name;

		public int type;

		public string summary;

		public string startDate;

		public string endDate;

		public int boxRound;

		public bool allowOnceFlag = false;

		public bool allowSeveralFlag = false;

		public bool severalXFlag = false;

		public int severalNum;

		public bool severalFlag = false;

		public bool freeFlag = false;

		public string freeResetDate;

		public int freeResetSpan;

		public int selectNum;

		public int selectEnableNum;

		public bool retryFlag = false;

		public bool lineupViewFlag = false;

		public int yen;

		public int yenDiscount;

		public int friendPoint;

		public int priceType;

		public int price;

		public int priceDiscount;

		public int priceRetry;

		/// <summary>
		/// itemId and itemNum are read as a pair, but nothing here ties their lengths together.
		/// </summary>
		public long[] itemId;

		public int[] itemNum;

		/// <summary>
		/// publicity starts as an empty array, so reading Length before any data arrives gives zero
		/// rather than a null reference.
		/// </summary>
		public int[] publicity = new int[0];

		public int limitSereralNum;

		public string resetDate;

		public int resetSpan;

		public bool itemEnableFlag = false;

		public int reqStoryNo;

		public long rewardId;

		public long sereralRewardId;

		public int priceMax;

		public long priceMaxRewardId;

		public bool discountFlag = false;

		public bool enableFlag = false;

		public long linkId;

		public long groupId;

		public long[] resourceId;

		public long urlId;

		public int bonusNum;

		public int dispType;

		public int portalType;
	}
}
