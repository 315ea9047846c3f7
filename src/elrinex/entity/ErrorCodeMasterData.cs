namespace elrinex.entity
{
    /// <summary>
    /// エラーコードマスタ
    /// </summary>
    [System.Serializable]
    public class ErrorCodeMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>種別</summary>
        public int type;
        /// <summary>エラーメッセージ</summary>
        public string message;
        /// <summary>エラーコード</summary>
        public string code;
        /// <summary>エラー内容</summary>
        public string content;
        /// <summary>エラー対処</summary>
        public string handling;
    }
    
}
