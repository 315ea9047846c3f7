/*
 * Holds only the id of a shop banner.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ShopBannerData
	{
		public long shopBannerId;
	}
}
