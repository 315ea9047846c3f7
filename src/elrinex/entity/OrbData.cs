/*
 * Owned orb stack: record id, orb master id and quantity.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class OrbData
	{
		public long id;

		public long orbId;

		public int quantity;
	}
}
