namespace elrinex.entity
{
    /// <summary>
    /// 戦闘補助アイテム・ボックスマスタデータ
    /// </summary>
    [System.Serializable]
    public class BattleItemBoxMasterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;
        /// <summary>
        /// 戦闘補助アイテムグループID
        /// </summary>
        public long groupId;
        /// <summary>
        /// 戦闘補助アイテムID
        /// </summary>
        public long battleItemId;
        /// <summary>
        /// 数量
        /// </summary>
        public int quantity;
    }
}
