namespace elrinex.entity
{
    /// <summary>
    /// 戦闘補助アイテムマスタデータ
    /// </summary>
    [System.Serializable]
    public class BattleItemMasterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;
        /// <summary>
        /// 効果種別
        /// </summary>
        public int type;
        /// <summary>
        /// 消滅まで残りターン数
        /// </summary>
        public int disappearTurn;
        /// <summary>
        /// 初期のターン数
        /// </summary>
        public int gradeUpTurn2;
        /// <summary>
        /// ２回目のターン数
        /// </summary>
        public int gradeUpTurn3;
        /// <summary>
        /// 1回目サイズ
        /// </summary>
        public float size1;
        /// <summary>
        /// ２回目サイズ
        /// </summary>
        public float size2;
        /// <summary>
        /// ３回目サイズ
        /// </summary>
        public float size3;
        /// <summary>
        /// １回目効果値
        /// </summary>
        public int value1;
        /// <summary>
        /// ２回目効果値
        /// </summary>
        public int value2;
        /// <summary>
        /// ３回目効果値
        /// </summary>
        public int value3;
        /// <summary>
        /// ゲームリソースID
        /// </summary>
        public long gameResourceId;
    }
}
