using System;

namespace elrinex.entity
{
    /// <summary>
    /// エリアキャンペーンマスタ
    /// </summary>
    [System.Serializable]
    public class AreaCampaignMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>キャンペーン区分ID</summary>
        public long campaignTypeId;
        /// <summary>開始日時</summary>
        public string startTime;
        /// <summary>終了日時</summary>
        public string endTime;
        /// <summary>効果タイプ</summary>
        public int type;
        /// <summary>効果値1</summary>
        public double value1;
        /// <summary>効果値2</summary>
        public double value2;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
    }
}
