using System.Collections.Generic;

namespace elrinex.entity
{
    /// <summary>
    /// エリアスケジュール情報
    /// </summary>
	[System.Serializable] 
	public class AreaScheduleData {
        /// <summary>エリアスケジュールID</summary>
        public long areaScheduleId;
        /// <summary>掲載中を参照するカウンター</summary>
        public int enableIndex;
        /// <summary>全ゲートクリア報酬リスト</summary>
        public List<RewardData> allGateClearRewardData;
	}
}
