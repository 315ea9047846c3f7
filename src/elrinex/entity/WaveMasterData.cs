using System;

namespace elrinex.entity {
	/// <summary>
	/// One row of the wave master table, deserialized by field name, so renaming a field silently
	/// leaves it at its default.
	/// </summary>
	[Serializable]
	public class WaveMasterData
	{
		//ID
		public long id;
		//グループID
		public long groupId;
		//表示順
		public int orderNo;
		//ボスフラグ
		public bool bossFlag;
		//最大出現数
		public int appearMax;
		//加算数
		public int addNum;
		//逃げ行動までのターン数
		public int escapeTurnNum;
		/// <summary>
		/// Battle item box group dropped in this wave; 0 is the default when the key is absent.
		/// </summary>
		public long battleItemBoxGroupId;
		// 部位1グループID
		public long parts1GroupId;
		// 部位1出現率
		public int parts1Rate;
		// 部位2グループID
		public long parts2GroupId;
		// 部位2出現率
		public int parts2Rate;
		// 部位3グループID
		public long parts3GroupId;
		// 部位3出現率
		public int parts3Rate;
		// 部位4グループID
		public long parts4GroupId;
		// 部位4出現率
		public int parts4Rate;
		// 部位5グループID
		public long parts5GroupId;
		// 部位5出現率
		public int parts5Rate;
		// 攻撃する敵の人数
		public int attackEnemyNum;
		
	}
}
