/*
 * Serializable master row for an area schedule: its types, period, area and banner ids, reward and
 * permitted god ids, and display texts.
 */
using System;

namespace elrinex.entity
{
    /// <summary>
    /// Unity's JsonUtility fills serializable classes by exact field name, so names such as
    /// discription and dateilStartDate must match the data keys.
    /// </summary>
    [System.Serializable]
    public class AreaScheduleMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>種別</summary>
        public int[] type;
        /// <summary>開始日時</summary>
        public string startDate;
        /// <summary>終了日時</summary>
        public string endDate;
        /// <summary>説明文</summary>
        public string discription;
        /// <summary>詳細表示開始日時</summary>
        public string[] dateilStartDate;
        /// <summary>詳細表示終了日時</summary>
        public string[] dateilEndDate;
        /// <summary>エリアID</summary>
        public long areaId;
        /// <summary>エリアバナーID</summary>
        public long areaBannerId;
        /// <summary>全ゲートクリア報酬グループID</summary>
        public long[] itemId;
        /// <summary>許可神ID</summary>
        public long[] godId;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>小窓表示形式（このIDのバナースケジュールが２つ以上あった場合）</summary>
        public string telopText;
        /// <summary>ダイアログ表示形式への表示文字列</summary>
        public string[] dispSchedule;
    }
}
