/*
 * Serializable deck record with a number and a name, plus three fixed slots each of user student
 * ids and user god ids.
 */
namespace elrinex.entity
{
    /// <summary>
    /// デッキデータ
    /// </summary>
    [System.Serializable]
    public class DeckData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>デッキ番号</summary>
        public int number;
        /// <summary>デッキ名</summary>
        public string name;
        public long userStudentId1;
        public long userStudentId2;
        public long userStudentId3;
        public long userGodId1;
        public long userGodId2;
        public long userGodId3;
    }
}
