/*
 * Level table row giving a yen value for one level.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class LevelupMasterData
	{
		public long id;

		public int level;

		public int yen;
	}
}
