namespace elrinex.entity
{
    /// <summary>
    /// イベントゲートマスタ
    /// </summary>
    [System.Serializable]
    public class EventGateMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>ゲームリソースID</summary>
        public long gameResourceId;
        /// <summary>置き換えタイプ（1:置き換え、2:追加）</summary>
        public int replaceType;
        /// <summary>追加（replaceType=2）のときの追加タイプ（1：名前確定継続戦闘、2：ランダム称号継続戦闘）</summary>
        public int addType;
        /// <summary>追加（replaceType=2）のときの通常ドロップ数の算出用計算式ID</summary>
        public long addDropCalcId;
        /// <summary>追加（replaceType=2）のときの通常ドロップ数</summary>
        public int addDropNum;
        /// <summary>追加（replaceType=2）のときのボスのドロップ数</summary>
        public int addBossDropNum;
        /// <summary>追加（replaceType=2）のときの部位破壊時のドロップ数</summary>
        public int addPartsCrashNum;
        /// <summary>追加（replaceType=2）のときのレア出現神ドロップ数</summary>
        public int addRareEnemyDropNum;
        /// <summary>通常報酬グループID（半数はこれを使用）</summary>
        public long rewardId;
        /// <summary>ボス専用報酬グループID</summary>
        public long bossRewardId;
        /// <summary>レア出現神専用報酬グループID</summary>
        public long rareEnemyRewardId;
        /// <summary>基本のレア出現神レート計算の適用フラグ</summary>
        public bool baseRareEnemyRateFlag;
        /// <summary>基本のレアエネミーレート計算から名前だけを変更した追加バトルを追加する計算式ID</summary>
        public long rareEnemyCalcId;
    }
}
