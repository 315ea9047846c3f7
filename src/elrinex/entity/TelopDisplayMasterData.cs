/*
 * Maps an id to an int array of telop types.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TelopDisplayMasterData
	{
		public long id;

		public int[] dispTelopType;
	}
}
