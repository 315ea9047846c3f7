using System;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	/// <summary>
	/// Reply with the player's full profile.
	/// </summary>
	[System.Serializable]
	public class PlayerResponse
	{
		/// <summary>
		/// Shared session block.
		/// </summary>
		public Common common;
		/// <summary>
		/// Set when the call fails.
		/// </summary>
		public Error error;

		/// <summary>
		/// Player name as stored by the server.
		/// </summary>
		public string playerName; 			//名前
		/// <summary>
		/// Player rank.
		/// </summary>
		public int rank; 					//ランク
		/// <summary>
		/// Ceiling for currentAp.
		/// </summary>
		public int maxAp; 					//最大スタミナ
		/// <summary>
		/// Stamina at the time of lastConsumeAp-based recovery.
		/// </summary>
		public int currentAp; 				//現在のスタミナ量
		/// <summary>
		/// Experience points.
		/// </summary>
		public int exp; 					//経験値
		/// <summary>
		/// Selected title id.
		/// </summary>
		public long titleId; 				//選択称号
		/// <summary>
		/// Gems are kept in three separate counters.
		/// </summary>
		public int chargedGem; 				//有料ジェム
		/// <summary>
		/// Free gems.
		/// </summary>
		public int freeGem; 				//無料ジェム
		/// <summary>
		/// Bonus gems.
		/// </summary>
		public int bonusGem; 				//ボーナスジェム
		/// <summary>
		/// Capped by maxIngameCurrency.
		/// </summary>
		public int ingameCurrency;			//ゲーム内通貨
		/// <summary>
		/// Capped by maxFriendCount.
		/// </summary>
		public int friendCount; 			//フレンド数
		/// <summary>
		/// Friend limit.
		/// </summary>
		public int maxFriendCount; 			//最大フレンド数
		/// <summary>
		/// Pending friend requests.
		/// </summary>
		public int receivedFriend;			//フレンド受諾してないやつ数
		/// <summary>
		/// Dates arrive as strings and must be parsed.
		/// </summary>
		public string birthday; 			//誕生日
		/// <summary>
		/// Registration time.
		/// </summary>
		public string registDatetime; 		//登録日時
		/// <summary>
		/// Last login time.
		/// </summary>
		public string lastLoginDatetime; 	//最終ログイン時刻
		/// <summary>
		/// Anchor for computing stamina recovery.
		/// </summary>
		public string lastConsumeAp; 		//最後の消費APの時刻
		/// <summary>
		/// Inheritance credentials are secrets; do not log them.
		/// </summary>
		public string inheritCode; 			// 最新の引継ぎコード
		/// <summary>
		/// Paired with inheritCode.
		/// </summary>
		public string inheritPassword; 		// 最新の引継ぎパスワード
		/// <summary>
		/// Code others use to find this player.
		/// </summary>
		public string friendCode; 			// フレンドシップコード
		/// <summary>
		/// Authority is a string code, not an int.
		/// </summary>
		public string authority; 			// 認証ステータス 1:認証OK 0:NG 2:審査中
		/// <summary>
		/// Whether push is enabled.
		/// </summary>
		public bool pushSend; 				// プッシュ送信の有無
		/// <summary>
		/// Friend point balance.
		/// </summary>
		public int friendPoint; 			// 友情ポイント
		/// <summary>
		/// Main story episodes finished.
		/// </summary>
		public int progress; 				// メインストーリーが何話まで見終わったか
		/// <summary>
		/// Server tutorial version.
		/// </summary>
		public int tutorialVer; 			// サーバー側のチュートリアル条件バージョン
		/// <summary>
		/// Default deck.
		/// </summary>
		public int mainDeck; 				// 現在設定されているデフォルトのデッキ
		/// <summary>
		/// One flag per tutorial step; length comes from the server.
		/// </summary>
		public bool[] tutorialFinishFlag; 	// Mobileのチュートリアルが終わったかどうかのフラグ
		/// <summary>
		/// Status message.
		/// </summary>
		public string message;				//動作判定用メッセージ
		/// <summary>
		/// Capped by maxOrbCount.
		/// </summary>
		public int orbCount; 				// オブオブの所持数
		/// <summary>
		/// Orb limit.
		/// </summary>
		public int maxOrbCount; 			// オブオブの所持上限数
		/// <summary>
		/// User id used with AWS.
		/// </summary>
		public long userId; 				//AWS用UserID
		/// <summary>
		/// Status message for multiplayer.
		/// </summary>
		public string multiMessage; 		//マルチ用の動作判定用メッセージ
		/// <summary>
		/// Continue count.
		/// </summary>
		public int continueGemCount; 		//コンティニューフラグ
		/// <summary>
		/// Currency cap.
		/// </summary>
		public int maxIngameCurrency;	 	//ゲーム内通貨上限
		/// <summary>
		/// Friend points by helper kind.
		/// </summary>
		public int friendUserFriendPoint; 	// フレンドユーザーのフレンドポイント
		/// <summary>
		/// For normal users.
		/// </summary>
		public int normalUserFriendPoint; 	// 通常ユーザーのフレンドポイント
		/// <summary>
		/// For NPC help.
		/// </summary>
		public int npcFriendPoint; 			// NPCの協力時に入るフレンドポイント
		/// <summary>
		/// For key item help.
		/// </summary>
		public int useItemNpcFriendPoint; 	// 秘宝の鍵使用時の協力時に入るフレンドポイント
		
		/// <summary>
		/// True when the submitted name was rejected.
		/// </summary>
		public bool ngWord; 					// NGワードかどうかのフラグ
		/// <summary>
		/// Status after the call.
		/// </summary>
		public UserStatusData updateUserStatusData; 	// 送られるステータス
		/// <summary>
		/// Stamina details.
		/// </summary>
		public StaminaData staminaData; 		// スタミナ情報
	}
}
