/*
 * Small master record: a long id plus type, extend and max integers.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ExtendMasterData
	{
		public long id;

		public int type;

		public int extend;

		public int max;
	}
}
