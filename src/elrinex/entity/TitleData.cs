/*
 * Owned title record: title id and have type.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TitleData
	{
		public long id;

		public long titleId;

		public int haveType;
	}
}
