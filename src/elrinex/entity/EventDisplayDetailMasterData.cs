using System;

namespace elrinex.entity
{
    /// <summary>
    /// イベント表示詳細マスタ
    /// </summary>
    [System.Serializable]
    public class EventDisplayDetailMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>カレンダー上の表示タイプ</summary>
        public int type;      
        /// <summary>カレンダー上の表示切り替え</summary>
        public int dispType;
        /// <summary>説明文</summary>
        public string description;
        /// <summary>カレンダー上のリソースID</summary>
        public long[] eventTitleResourceId;
        /// <summary>カレンダー上のリソースID</summary>
        public long[] eventBgResourceId;
        /// <summary>カレンダー上のリソースID</summary>
        public long[] eventDetailResourceId;
        /// <summary>エリア遷移した際のsivタイトル欄の左側に表示する用のアイコン</summary>
        public long[] areaIconResourceId;
        /// <summary>シナリオ上に表示するイベントアイコンのリソースID</summary>
        public long[] storyIconResourceId;
        /// <summary>イベントトップ画面のエリアバナー用リソースID</summary>
        public long[] eventBannerResourceId;
        /// <summary>イベントトップ画面のガチャアイコン用リソースID</summary>
        public long[] gachaIconResourceId;
        /// <summary>ガチャID</summary>
        public long gachaId;
        /// <summary>ルール説明URLID</summary>
        public long ruleUrlId;
        /// <summary>イベントトップのバナーURLID</summary>
        public long eventBannerUrlId;
        /// <summary>イベント報酬獲得場所がトップから見れなくなった時に出す文章</summary>
        public string endGachaIcon;
        /// <summary>テロップ表示用の文章群</summary>
        public long[] telopId;
        /// <summary>通貨変換画面で使用するアイテムID</summary>
        public long[] itemId;
    }
}
