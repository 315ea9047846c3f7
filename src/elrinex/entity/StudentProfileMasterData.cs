/*
 * Profile values: height and weight as floats, three int measurements, an int old, string fields
 * for blood type, constellation, birthday, sex, birthplace, hobby and favorite foods, and a
 * profileTextGroupId.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentProfileMasterData
	{
		public long id;

		public float height;

		public float weight;

		public int bust;

		public int waist;

		public int hip;

		public string bloodType;

		public string constellation;

		public string birthday;

		public int old;

		public string sex;

		public string birthplace;

		public string hobby;

		public string favoriteFoods;

		public long profileTextGroupId;
	}
}
