using System;

namespace elrinex.entity
{
    /// <summary>
    /// エリアバナーマスタ情報
    /// </summary>
    [System.Serializable]
    public class AreaBannerMasterData
    {
        /// <summary>エリアバナーID</summary>
        public long id;
        /// <summary>エリアバナータイプ</summary>
        public int type;
        /// <summary>URL_ID1</summary>
        public long urlId1;
        /// <summary>URL_ID2</summary>
        public long urlId2;
        /// <summary>掲載開始日時</summary>
        public string startDate;
        /// <summary>掲載終了日時</summary>
        public string endDate;
        /// <summary>オープン日時</summary>
        public string openStartDate;
        /// <summary>オープン終了日時</summary>
        public string openEndDate;
        /// <summary>開放フラグ</summary>
        public bool openFlag;
        /// <summary>表示順</summary>
        public int orderNo;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>バナータイプ(スマートフォン or PC )</summary>
        public int bannerType;
    }
}
