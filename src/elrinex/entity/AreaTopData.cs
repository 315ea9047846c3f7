namespace elrinex.entity
{
    /// <summary>
    /// エリアトップ画面マスタ
    /// </summary>
    [System.Serializable]
    public class AreaTopData
    {
        /// <summary>エリアトップID</summary>
        public long areaTopId;
        /// <summary>遊べる状態かを返却する。表示天の状態ではない。</summary>
        public bool playPossibleFlag;
    }
}
