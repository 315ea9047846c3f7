namespace elrinex.entity
{
    /// <summary>
    /// 背景データ情報
    /// </summary>
    [System.Serializable]
    public class BgData
    {
        /// <summary>
        /// 背景ID
        /// </summary>
        public long bgId;
    }
}
