/*
 * Shop item definition: type, name, discription text, price type and price, two values, order,
 * enable flag, times, store type, date window, resources and yen.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ShopMasterData
	{
		public long id;

		public int type;

		public string name;

		public string discription;

		public int priceType;

		public int price;

		public long value1;

		public long value2;

		public int orderNo;

		public bool enableFlag;

		public int times;

		public int storeType;

		public string startDate;

		public string endDate;

		public long[] resourceId;

		public int yen;
	}
}
