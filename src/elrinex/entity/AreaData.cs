using System.Collections.Generic;

namespace elrinex.entity
{
    /// <summary>
    /// エリアデータ
    /// </summary>
	[System.Serializable] 
	public class AreaData {
        /// <summary>ユーザID</summary>
        public long id;
        /// <summary>エリア区分ID</summary>
        public long areaId;
        /// <summary>NEWフラグ</summary>
        public bool newFlag;
        /// <summary>ゲートデータ</summary>
		public List<GateData> gateData;
        /// <summary>シルエット状態</summary>
        public int silhouetteState;
        /// <summary>遊べる状態かを返却する。表示天の状態ではない。</summary>
        public bool playPossibleFlag;
        /// <summary>期間限定、あるいはなぞの祭殿0で関係なくエリアの閲覧が可能なとき最初の状態が入っている</summary>
        public bool initPlayPossibleFlag;
        /// <summary>終了日時（期間限定あるいはなぞの祭殿0が開いているときのみ）</summary>
        public string endDate;
	}
}
