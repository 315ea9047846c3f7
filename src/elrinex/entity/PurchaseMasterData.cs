/*
 * Product definition: name, free and paid piece counts, a double price with a priceCurrency int,
 * pfType and productId string, purchase times, date window, resource ids, enable flag, order,
 * description and adjustToken strings.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class PurchaseMasterData
	{
		public long id;

		public string name;

		public int pieces;

		public double price;

		public int priceCurrency;

		public int pfType;

		public string productId;

		public int times;

		public string startDate;

		public string endDate;

		public long resourceId;

		public bool enableFlag;

		public int orderNo;

		public long[] resourceId2;

		public int freePieces;

		public string description;

		public string[] adjustToken;
	}
}
