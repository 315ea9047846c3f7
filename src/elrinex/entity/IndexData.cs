/*
 * Index entry naming a path with an integer version.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class IndexData
	{
		public string name;

		public string path;

		public int version;
	}
}
