namespace elrinex.entity
{
    /// <summary>
    /// ポイント計算マスタ
    /// </summary>
    [System.Serializable]
    public class EventCalcPointMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>共有計算タイプ</summary>
        public int updateType;
        /// <summary>計算ポイントタイプ</summary>
        public int type;
        /// <summary>役</summary>
        public double value1;
        /// <summary>オーブタイプ</summary>
        public double value2;
        /// <summary>開放された生徒名</summary>
        public double value3;
        /// <summary>予備</summary>
        public double value4;
    }
}
