/*
 * Serializable record holding a row id, a costume id and a haveType value.
 */
namespace elrinex.entity
{
    /// <summary>
    /// 衣装データ
    /// </summary>
    [System.Serializable]
    public class CostumeData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>衣装ID</summary>
        public long costumeId;
        public int haveType;
    }
}
