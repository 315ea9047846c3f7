namespace elrinex.entity
{
    /// <summary>
    /// 攻撃ターンマスタデータ
    /// </summary>
    [System.Serializable]
    public class AttackMasterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;
        /// <summary>
        /// 名前
        /// </summary>
        public string name;
        /// <summary>
        /// 説明文
        /// </summary>
        public string description;
        /// <summary>
        /// ゲームリソースID
        /// </summary>
        public long gameResourceId;
        /// <summary>
        /// ヒット回数
        /// </summary>
        public int hitNum;
        /// <summary>
        /// 攻撃種別
        /// </summary>
        public int shotType;
        /// <summary>
        /// 通常攻撃時の攻撃種別
        /// </summary>
        public int shotBaseType;
    }
}
