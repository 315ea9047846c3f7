/*
 * Serializable master row for one costume, linking it to a student id, ability ids and resource
 * ids, with display and dictionary ordering and texture offsets.
 */
namespace elrinex.entity
{
    /// <summary>
    /// 衣装マスタ
    /// </summary>
    [System.Serializable]
    public class CostumeMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>生徒ID</summary>
        public long studentId;
        /// <summary>名前</summary>
        public string name;
        /// <summary>説明文</summary>
        public string description;
        public int useType;
        /// <summary>アビリティID</summary>
        public long[] abilityId;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>ゲームリソースID</summary>
        public long gameResourceId;
        /// <summary>表示順</summary>
        public int orderNo;
        /// <summary>図鑑表示順</summary>
        public int dictionaryNo;
        /// <summary>
        /// trustUp and motivationUp are plain ints; nothing here limits their range or shows how
        /// they are applied.
        /// </summary>
        public int trustUp;
        public int motivationUp;
        public int reactionType;
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>X座標補正</summary>
        public float texOffsX;
        /// <summary>Y座標補正</summary>
        public float texOffsY;
    }
}
