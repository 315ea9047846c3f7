/*
 * Master record for an item: type and category, text, icon, two double values, limit and
 * add-period date strings, stack limit, listing and use flags, enable flag, texture offsets and
 * resource ids.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ItemMasterData
	{
		public long id;

		public int type;

		public string name;

		public string description;

		public long iconFileId;

		public int category;

		public double value1;

		public double value2;

		public string limitDate;

		public int maxStack;

		public int orderNo;

		public bool listupFlag;

		public bool allowUseFlag;

		public bool enableFlag;

		public string startAddDate;

		public string endAddDate;

		public float texOffsX;

		public float texOffsY;

		public long[] resourceId;
	}
}
