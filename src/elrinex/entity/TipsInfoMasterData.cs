/*
 * Tip entry in a group: title, content, order, resource ids and enable flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TipsInfoMasterData
	{
		public long id;

		public long groupId;

		public string title;

		public string content;

		public int orderNo;

		public long[] resourceId;

		public bool enableFlag;
	}
}
