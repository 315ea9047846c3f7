/*
 * Title definition: flag and frame resources, name, terms text, a display limit time string,
 * enable flag, order and category.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TitleMasterData
	{
		public long id;

		public long flagResourceId;

		public long frameResourceId;

		public string name;

		public string termsText;

		public string dispLimitTime;

		public bool enableFlag;

		public int orderNo;

		public int category;
	}
}
