using System;

namespace elrinex.entity {
	/// <summary>
	/// Master row for a work; value1 to value4 are read according to achievementType.
	/// </summary>
	[Serializable]
	public class WorkMasterData
	{
		//ID
		public long id;
		//グループID
		public long groupId;
		//仕事
		public string title;
		//説明
		public string content;
		//報酬名
		public string rewardName;
		// 表示順
		public int orderNo;
		//種類
		public int type;
		//生徒
		public long studentId;
		// 仕事一覧アイコンのリソースKEY
		public long iconResourceId;
		// 達成条件種類
		public int achievementType;
		// 閾値カウント
		public int thresholdCount;
		// エリアID
		public long value1;
		// 難度
		public long value2;
		// 値3
		public long value3;
		// 値4
		public long value4;
		// リワードID
		public long rewardId;
		// スキルID
		public long abilityId;
		// 衣装ID
		public long costumeId;
		// 称号ID
		public long titleId;
		//掲載開始日
		public string startDate;
		//掲載終了日
		public string endDate;
	    //有効フラグ
	    public bool enableFlag;
	    //報酬説明
		public string rewardContent;
	}
}
