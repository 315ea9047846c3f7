namespace elrinex.entity
{
    /// <summary>
    /// アビリティマスタテーブル
    /// </summary>
    [System.Serializable]
    public class AbilityMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>名前</summary>
        public string name;
        /// <summary>解説文</summary>
        public string description;
        /// <summary>開放レベル</summary>
        public int level;
        /// <summary>アビリティタイプ</summary>
        public int type;
        /// <summary>効果値１</summary>
        public int value1;
        /// <summary>効果値２</summary>
        public int value2;
        /// <summary>素材ID</summary>
        public long[] materialId;
        /// <summary>素材数</summary>
        public int[] materialNum;
        /// <summary>リソースID</summary>
        public long[] resourceId;
    }
}
