/*
 * Lookup row: an id and its name.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GodTypeMasterData
	{
		public long id;

		public string name;
	}
}
