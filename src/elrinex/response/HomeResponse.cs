/*
 * Reply for the home screen. It carries main user data, login bonuses for now and for the new
 * season, update data, banners, telops and background changes. It also holds the master data
 * version number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class HomeResponse
	{
		public Common common;
		public Error error;

		// ユーザーデータ
		public MainData mainData;
		// ログインボーナス
		public List<LoginBonusData> loginBonusData;
		// アップデートデータ
		public UpdateData updateData;
		// 新シーズン用データ
		public List<LoginBonusData> allLoginBonusData;
		// バナーデータ
		public List<BannerData> bannerData;
		// テロップデータ
		public List<TelopData> telopData;
		// マスターデータバージョン
		public int version;
		
		public List<BgData> bgData; // Change background data
	}
}
