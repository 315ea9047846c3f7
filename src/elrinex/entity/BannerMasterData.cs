namespace elrinex.entity
{
    /// <summary>
    /// バナーマスタテーブル
    /// </summary>
    [System.Serializable]
    public class BannerMasterData
    {         
        /// <summary>ID</summary>
        public long id;
        /// <summary>URLID</summary>
        public long urlId;
        /// <summary>掲載開始日時</summary>
        public string startDate;
        /// <summary>掲載終了日時</summary>
        public string endDate;	
        /// <summary>表示順</summary>
        public int orderNo;	
        /// <summary>有効フラグ</summary>
        public bool enableFlag;	
        /// <summary>リソースID</summary>
        public long[] resourceId;
    }
}
