using System;

namespace elrinex.entity
{
    /// <summary>
    /// エリアトップ画面マスタ
    /// </summary>
    [System.Serializable]
    public class AreaTopMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>タイプ</summary>
        public int type;
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>表示順</summary>
        public int orderNo;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>バナータイプ(スマートフォン or PC )</summary>
        public int[] bannerType;
    }
}
