using System.Collections.Generic;

namespace elrinex.entity
{
    /// <summary>
    /// イベント詳細情報
    /// </summary>
    [System.Serializable]
    public class EventDetailData
    {
        /// <summary>所持ポイント</summary>
        public int point;
        /// <summary>ランキング上位X%の対象</summary>
        public int ranking;
        /// <summary>次の報酬条件データリスト</summary>
        public List<EventRewardData> nextPointRewardData;
    }
}
