namespace elrinex.entity
{
    /// <summary>
    /// イベントマスタ
    /// </summary>
    [System.Serializable]
    public class EventMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>イベントタイプ</summary>
        public int type;
        /// <summary>イベントタイトル</summary>
        public string title;
        /// <summary>略称タイトル</summary>
        public string shortTitle;
		/// <summary>特別報酬タイプ</summary>
		public int[] rewardType;
		/// <summary>中間報酬のタブ名</summary>
		public string[] rewardTypeName;
        /// <summary>報酬グループID</summary>
        public long[] eventRewardGroupId;
        /// <summary>対象エリアID</summary>
        public long[] areaTypeId;
        /// <summary>生徒→神の置き換え対象グループID</summary>
        public long replacePartsGroupId;
        /// <summary>追加ゲートのグループID</summary>
        public long eventGateAddId;
        /// <summary>詳細画面のID</summary>
        public long eventDetailId;
        /// <summary>所持BP上限値</summary>
        public int bpMax;
        /// <summary>BP回復時間→役BPは下がる</summary>
        public int bpTime;
        /// <summary>最大スコア</summary>
        public int eventPointMax;
        /// <summary>ランキング集計開始日時</summary>
        public string[] rankingStartDate;
        /// <summary>ランキング集計終了日時</summary>
        public string[] rankingEndDate;
        /// <summary>ランキング報酬</summary>
        public long[] rankingRewardGroupId;
        /// <summary>獲得ポイント値から外用ポイントを算出する計算式ID</summary>
        public long pointItemCalcId;
        /// <summary>増加時に増えるポイント番号</summary>
        public int[] pointItemIndex;
        /// <summary>獲得したポイント番号が持っているポイントのID</summary>
        public long[] pointItemId;
        /// <summary>開催開始日時</summary>
        public string startDate;
        /// <summary>開催終了日時</summary>
        public string endDate;
        /// <summary>シナリオ上に表示するイベントアイコン表示開始日時</summary>
        public string dispStartDate;
        /// <summary>シナリオ上に表示するイベントアイコン表示終了日時</summary>
        public string dispEndDate;
        /// <summary>エリアトップID</summary>
        public long areaTopId;
        /// <summary>新規プレゼントタイトルテキストID</summary>
        public long[] presentTitleTextId;
        /// <summary>新規プレゼントの説明文テキストID</summary>
        public long[] presentDescriptionTextId;
        /// <summary>コンボが続いている限り、連続で通常ボスレア部位破壊が出現し続ける</summary>
        public bool multiFlag;
        /// <summary>配置位置補正値</summary>
        public int[] offset;
        /// <summary>個数上限</summary>
        public int[] count;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
		/// <summary>総合大ランキングのタブ</summary>
		public string totalRankingTab;
		/// <summary>小ランキングの下のタブの名称</summary>
		public string[] subRankingTab;
		/// <summary>小ランキングの下のタブの表示開始日時</summary>
		public string subRankingDispStartDate;
		/// <summary>小ランキングの下のタブの表示終了日時</summary>
		public string subRankingDispEndDate;
		/// <summary>小ランキング報酬のタブの名称</summary>
		public string[] subRankingRewardTab;
		/// <summary>ゲート出現確定アイテムのリスト</summary>
		public long[] sonarItemId;
		/// <summary>ゲート出現確定アイテムの有効回数</summary>
		public int sonarItemUseLimit;
		/// <summary>ソナー予報のグループID</summary>
		public long sonarWaveGroupId;
		/// <summary>シナリオ上に表示するイベントアイコンのリソースID</summary>
		public long[] resourceId;
    }
}
