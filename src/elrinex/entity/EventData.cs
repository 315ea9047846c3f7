namespace elrinex.entity
{
    /// <summary>
    /// イベント情報
    /// </summary>
    [System.Serializable]
    public class EventData
    {
        /// <summary>イベントID</summary>
        public long eventId;
        /// <summary>イベント開始日時</summary>
        public long startTime;
        /// <summary>イベント終了日時</summary>
        public long endTime;
    }
}
