namespace elrinex.entity
{
    /// <summary>
    /// 戦闘コンフィグマスタデータ
    /// </summary>
	[System.Serializable]
	public class BattleConfigMasterData {
        /// <summary>ID</summary>
        public long id;
        /// <summary>部位分割最大値</summary>
        public int[] bunRate;
        /// <summary>神サイズ</summary>
        public float[] godSize;
        /// <summary>威力計算式</summary>
        public float[] powerRatio;
        /// <summary>命中率</summary>
        public int[] attackRate;
        /// <summary>基礎攻撃力計算：秀でる</summary>
        public int[] resultRateExcellent;
        /// <summary>基礎攻撃力計算：良い</summary>
        public int[] resultRateGood;
        /// <summary>基礎攻撃力計算：普通</summary>
        public int[] resultRateAverage;
        /// <summary>基礎攻撃力計算：やや悪い</summary>
        public int[] resultRatePoor;
        /// <summary>基礎攻撃力計算：悪い</summary>
        public int[] resultRateBad;
	}
}
