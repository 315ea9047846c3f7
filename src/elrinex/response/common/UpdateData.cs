/*
 * Bundles the changes a reply reports: lists of added gods, items, titles, gifts, orbs and
 * costumes, plus updated students and user status.
 */
using System;
using System.Collections.Generic;

using elrinex.entity;

namespace elrinex.response.common {
	[Serializable]
	public class UpdateData
	{
		public List<GodData> addGodData;
		public List<ItemData> addItemData;
		public List<TitleData> addTitleData;
		public List<GiftData> addGiftData;
		public List<OrbData> addOrbData;
		public List<StudentData> updateStudentData;
		public List<CostumeData> addCostumeData;
		public UserStatusData updateUserStatusData;
}
}
