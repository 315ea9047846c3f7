namespace elrinex.entity
{
    /// <summary>
    /// エリア遷移条件マスタデータ
    /// </summary>
    [System.Serializable]
    public class AreaConditionMasterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;
        /// <summary>
        /// エリア遷移条件グループID
        /// </summary>
        public long groupId;
        /// <summary>
        /// 条件種別
        /// </summary>
        public int type;
        /// <summary>
        /// 条件値
        /// </summary>
        public long value;
        /// <summary>
        /// 条件値2
        /// </summary>
        public long value2;
        /// <summary>
        /// 説明文
        /// </summary>
        public string description;
    }
}
