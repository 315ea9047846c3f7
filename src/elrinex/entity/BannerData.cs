namespace elrinex.entity
{
    /// <summary>
    /// バナーデータ情報
    /// </summary>
    [System.Serializable]
    public class BannerData
    {
        /// <summary>バナーデータ情報</summary>
        public long bannerId;
    }
}
