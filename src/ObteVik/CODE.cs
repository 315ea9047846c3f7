/*
 * Holds string result codes in which "0" marks success and every error is a short code string.
 * Codes beginning with U and A form two families that can share a numeric suffix: for example,
 * U0400 and A0400 are both marked undefined. The U9000 range covers client-side checks such as
 * JSON parsing, UUID saving, empty session ids, missing parameters, no network and an
 * uninitialized SDK. U9999 is the catch-all.
 */
namespace ObteVik
{
    /// <summary>
    /// Every value is a const string, so results must be compared with string equality, not as
    /// numbers. Const values are compiled into each caller, so changing one here also needs those
    /// callers rebuilt.
    /// </summary>
    public static class CODE
    {
        /// <summary>成功</summary>
        public const string SUCCESS = "0";
        /// <summary>ネットワークタイムアウト エラー</summary>
        public const string ERROR_TIMEOUT = "U408";
        /// <summary>未定義 エラー</summary>
        public const string ERROR_U0400 = "U0400";
        /// <summary>未定義 エラー</summary>
        public const string ERROR_A0400 = "A0400";
        /// <summary>認証なしエラー</summary>
        public const string ERROR_U0401 = "U0401";
        /// <summary>あばたちゃんID不一致 エラー</summary>
        public const string ERROR_A0404 = "A0404";
        /// <summary>あばたちゃん未登録 エラー</summary>
        public const string ERROR_A1404 = "A1404";
        /// <summary>商標IDが見つからない エラー</summary>
        public const string ERROR_A2404 = "A2404";
        /// <summary>引き継ぎ認証　認証情報なし エラー</summary>
        public const string ERROR_A3404 = "A3404";
        /// <summary>課金でのエラー</summary>
        public const string ERROR_U0422 = "U0422";
        /// <summary>あばたちゃん極 エラー</summary>
        public const string ERROR_A0422 = "A0422";
        /// <summary>データ改ざん(クラサバ)　エラー</summary>
        public const string ERROR_U0500 = "U0500";
        /// <summary>データ改ざん(あばたちゃん)　エラー</summary>
        public const string ERROR_A0500 = "A0500";

        /// <summary>JSONパースエラー</summary>
        public const string ERROR_JSON_PARSE = "U9000";
        /// <summary>UUID保存エラー</summary>
        public const string ERROR_SAVE_ID = "U9001";
        /// <summary>UUID暗号化エラー</summary>
        public const string ERROR_DECRYOTION_UUID = "U9002";
        /// <summary>セッションID空エラー[セッションID]必須のAPIを呼び出す際に、sessionIdがnullまたは空です</summary>
        public const string ERROR_EMPTY_SESSIONID = "U9006";
        /// <summary>リクエストに必要なパラメータが存在しませんエラー[タイトル画面定義情報]必須のパラメーターが設定されていません</summary>
        public const string ERROR_EMPTY_PARAMS = "U9007";
        /// <summary>ネットワーク未接続エラー[アセット/マスターデータダウンロード][新規]～</summary>
        public const string ERROR_NOT_CONNECTED_NETWORK = "U9008";
        /// <summary>SDK未初期化エラー[初期化]～</summary>
        public const string ERROR_NOT_INITIALIZED_DORLATRA_SDK = "U9009";

        /// <summary>エラー</summary>
        public const string ERROR_UNKNOWN = "U9999";
    }
}
