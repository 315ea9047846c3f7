namespace elrinex.entity
{
    /// <summary>
    /// 初心者クエストデータ
    /// </summary>
    [System.Serializable]
    public class AchievementData
    {
        /// <summary>初心者クエストのタイプ</summary>
        public int achievementType;
        /// <summary>閾値別のカウント数</summary>
        public int thresholdCount;
        /// <summary>選択した閾値</summary>
        public long value;
    }
}
