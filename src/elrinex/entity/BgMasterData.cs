using System;

namespace elrinex.entity
{
    /// <summary>
    /// BGマスタテーブル
    /// </summary>
    [System.Serializable]
    public class BgMasterData
    {         
        /// <summary>ID</summary>
        public long id;	
        /// <summary>タイプ</summary>
        public int type;	
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>背景BGMリソースID</summary>
        public long bgmResourceId;
        /// <summary>開催開始日</summary>
        public string startDate;
        /// <summary>開催終了日</summary>
        public string endDate;
        /// <summary>開催開始時間</summary>
        public string startTime;
        /// <summary>開催終了時間</summary>
        public string endTime;
        /// <summary>優先度</summary>
        public int priority;
        /// <summary>シナリオ詳細ID</summary>
        public long scenarioDetailId;
        /// <summary>切り替えタイプ(0=無し、1=しかない君イベント、2=不在連絡書評判イベント)</summary>
        public int changeType;	
        /// <summary>有効フラグ</summary>
        public bool enableFlag;	
        /// <summary>生徒ID</summary>
        public long studentId;	
    }
}
