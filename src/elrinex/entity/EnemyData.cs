namespace elrinex.entity
{
    /// <summary>
    /// 敵データ
    /// </summary>
    [System.Serializable]
    public class EnemyData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>敵ID</summary>
        public long enemyId;
        /// <summary>HP</summary>
        public int hp;
        /// <summary>部位のHP</summary>
        public int[] partsHp;
        /// <summary>DEF</summary>
        public int def;
        /// <summary>当たり判定の半径</summary>
        public int[] radius;
        /// <summary>攻撃力</summary>
        public int[] shotStr;
        /// <summary>体力吸収</summary>
        public int bodyStr;
        /// <summary>特殊ゲージの通常増加量</summary>
        public int normalCan;
        /// <summary>特殊ゲージの通常増加量</summary>
        public int specialCan;
        /// <summary>図鑑表示フラグ</summary>
        public bool dictionaryFlag;
        /// <summary>神の大きさ</summary>
        public float length;
        /// <summary>記録表示用の神の大きさ</summary>
        public float recordLength;
        /// <summary>戦闘回数</summary>
        public int battleCount;
        /// <summary>討伐回数（記録済み）</summary>
        public int downCount;
    }
}
