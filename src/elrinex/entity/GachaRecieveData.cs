using System;

namespace elrinex.entity
{
	/// <summary>
	/// Pairs per-player gacha state with its master row.
	/// </summary>
	[Serializable]
	public class GachaRecieveData
	{
		public GachaData gachaData;

		public GachaMasterData gachaMasterData;
	}
}
