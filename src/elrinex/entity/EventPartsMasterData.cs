namespace elrinex.entity
{
    /// <summary>
    /// イベント追加パーツマスタ
    /// </summary>
    [System.Serializable]
    public class EventPartsMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>グループID</summary>
        public long groupId;
        /// <summary>部位の配置タイプ</summary>
        public int type;
        /// <summary>置き換え対象の神のタイプ</summary>
        public int enemyType;
        /// <summary>置き換え対象生徒ID</summary>
        public long sourceEnemyId;
        /// <summary>置き換え対象生徒生徒ID</summary>
        public long destEnemyId;
        /// <summary>置き換え後の生徒のスケール範囲</summary>
        public float scaleMin;
        /// <summary>置き換え後の生徒のスケール範囲</summary>
        public float scaleMax;
        /// <summary>置き換え後の生徒の禁止属性IDリスト</summary>
        public long[] banAttackNo;
        /// <summary>置き換え後の通常時BGM</summary>
        public long battleBgm;
        /// <summary>置き換え後のレア時BGM</summary>
        public long rareEnemyBgm;
        /// <summary>置き換え後のボス時BGM</summary>
        public long bossEnemyBgm;
    } 
}
