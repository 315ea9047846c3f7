namespace elrinex.entity
{
    /// <summary>
    /// エリアマスタテーブル(0-2に変更)
    /// </summary>
    [System.Serializable]
    public class AreaMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>タイプ</summary>
        public int type;
        /// <summary>プレイスタイル</summary>
        public int playStyleType;
        /// <summary>name</summary>
        public string name;
        /// <summary>title</summary>
        public string title;
        /// <summary>ゲートID</summary>
        public long[] gateId;
        /// <summary>敵ID</summary>
        public long enemyId;
        /// <summary>表示オープンエリアID</summary>
        public long[] dispClearAreaId;
        /// <summary>開放オープンエリアID</summary>
        public long[] openClearAreaId;
        /// <summary>表示条件グループID</summary>
        public long dispTermsGroupId;
        /// <summary>開放条件グループID</summary>
        public long openTermsGroupId;
        /// <summary>表示順</summary>
        public int orderNo;
        /// <summary>開催日時</summary>
        public string[] startDate;
        /// <summary>開始時間</summary>
        public int[] span;
        /// <summary>開始曜日日時</summary>
        public int[] startDayOfWeek;
        /// <summary>キャンペーン区分ID</summary>
        public long[] campaignTypeId;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>報酬グループID</summary>
        public long rewardId;
        /// <summary>使用アイテムID</summary>
        public long useItemId;
        /// <summary>使用アイテム数</summary>
        public int useItemQuantity;
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>略名</summary>
        public string shortName;
        /// <summary>オープン時アニメ再生するかどうか</summary>
        public bool animePlayFlag;
        /// <summary>オープン日時</summary>
        public string openDate;
    }
}
