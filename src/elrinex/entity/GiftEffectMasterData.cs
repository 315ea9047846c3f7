/*
 * Master record for a gift effect: name, description, icon file ids, type, two values, effect time
 * and icon size.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GiftEffectMasterData
	{
		public long id;

		public string name;

		public string description;

		public long[] iconFileId;

		public int type;

		public long value1;

		public long value2;

		public int effectTime;

		public int iconSize;
	}
}
