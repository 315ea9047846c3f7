/*
 * Profile flags: thirteen named booleans, one per StudentProfileMasterData value field, plus a
 * profileFlag array that starts null. The array and the named flags are separate storage with
 * nothing syncing them.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentProfileData
	{
		public long id;

		public long profileId;

		public bool heightFlag;

		public bool weightFlag;

		public bool bustFlag;

		public bool waistFlag;

		public bool hipFlag;

		public bool bloodTypeFlag;

		public bool constellationFlag;

		public bool birthdayFlag;

		public bool oldFlag;

		public bool sexFlag;

		public bool birthplaceFlag;

		public bool hobbyFlag;

		public bool favoriteFoodsFlag;

		public bool[] profileFlag = null;
	}
}
