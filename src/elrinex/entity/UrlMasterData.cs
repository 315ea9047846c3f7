/*
 * Url entry: type, path, version, a relative flag and a relative type.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class UrlMasterData
	{
		public long id;

		public int type;

		public string path;

		public int version;

		public bool relativeFlag;

		public int relativeType;
	}
}
