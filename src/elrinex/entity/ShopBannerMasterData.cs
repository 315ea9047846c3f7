/*
 * Shop banner definition: type, two url ids, display and open date windows, open flag, order,
 * enable flag and resource ids.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ShopBannerMasterData
	{
		public long id;

		public int type;

		public long urlId1;

		public long urlId2;

		public string startDate;

		public string endDate;

		public string openStartDate;

		public string openEndDate;

		public bool openFlag;

		public int orderNo;

		public bool enableFlag;

		public long[] resourceId;
	}
}
