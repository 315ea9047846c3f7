/*
 * Named, ordered kind entry with a description and icon file ids.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class KindMasterData
	{
		public long id;

		public string name;

		public string description;

		public int orderNo;

		public long[] iconFileId;
	}
}
