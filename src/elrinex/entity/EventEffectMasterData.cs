namespace elrinex.entity
{
    /// <summary>
    /// イベント効果マスタデータ
    /// </summary>
    [System.Serializable]
    public class EventEffectMasterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;
        /// <summary>
        /// イベント効果マスターグループ
        /// </summary>
        public long groupId;
        /// <summary>
        /// 効果値種別
        /// </summary>
        public int valueType;
        /// <summary>
        /// 値
        /// </summary>
        public long value;
        /// <summary>
        /// 効果タイプ
        /// </summary>
        public int targetType;
        /// <summary>
        /// 効果対象ID
        /// </summary>
        public long targetId;
    }
}
