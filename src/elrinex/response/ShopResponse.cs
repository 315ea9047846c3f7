/*
 * Reply to shop requests. It carries shop entries, update data and shop banner information, beside
 * the common and error blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class ShopResponse
	{
		public Common common;
		public Error error;

		// ショップデータ
		public List<ShopData> shopData;
		// アップデートデータ
		public UpdateData updateData;
		// ショップバナー情報
		public List<ShopBannerData> shopBannerData;
	}
}
