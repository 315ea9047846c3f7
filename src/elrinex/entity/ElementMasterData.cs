namespace elrinex.entity
{
    /// <summary>
    /// 属性マスタテーブル
    /// </summary>
    [System.Serializable]
    public class ElementMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>属性番号</summary>
        public int[] elementNo;
        /// <summary>リソースID</summary>
        public long[] resourceId;
    }
}
