/*
 * Telop content: type, update type, text, order, start and end date strings and enable flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TelopContentMasterData
	{
		public long id;

		public int type;

		public int updateType;

		public string content;

		public int orderNo;

		public string startDate;

		public string endDate;

		public bool enableFlag;
	}
}
