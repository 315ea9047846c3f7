/*
 * Login bonus header: type, count type, group id, title and short title, start and end date
 * strings, resources, order and enable flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class LoginMainMasterData
	{
		public long id;

		public int type;

		public int countType;

		public long groupId;

		public string title;

		public string startDate;

		public string endDate;

		public long[] resourceId;

		public int orderNo;

		public bool enableFlag;

		public string shortTitle;
	}
}
