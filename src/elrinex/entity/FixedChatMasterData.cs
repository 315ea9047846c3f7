/*
 * Master record for fixed chat text, placed by type, page and order, with resource ids and an
 * enable flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class FixedChatMasterData
	{
		public long id;

		public int type;

		public string content;

		public int pageNo;

		public int orderNo;

		public long[] resourceId;

		public bool enableFlag;
	}
}
