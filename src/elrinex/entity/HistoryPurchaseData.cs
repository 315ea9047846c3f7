/*
 * Purchase history row: type, content text, free and charged gem amounts and a date string.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class HistoryPurchaseData
	{
		public int type;

		public string content;

		public int freeGem;

		public int chargedGem;

		public string historyDate;
	}
}
