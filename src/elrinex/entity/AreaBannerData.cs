namespace elrinex.entity
{
    /// <summary>
    /// エリアバナーデータ情報
    /// </summary>
    [System.Serializable]
    public class AreaBannerData
    {
        /// <summary>エリアバナーデータ情報</summary>
        public long areaBannerId;
    }
}
