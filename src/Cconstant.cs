/*
 * Game-wide compile-time constants: version and build tags, screen and world size, sentinel IDs,
 * capacity limits for pooled objects, combat tuning multipliers, depth layers and the spawn area.
 * Being const, each value is copied into the code that reads it when that code compiles, so a
 * change takes effect only after the callers are rebuilt as well.
 */
using UnityEngine;

public class Cconstant {
	public const string appVer = "1.0.14";
	public const string limitTime = "2017/07/31";
	public const string multiVer = "1";
	public const int tutorialVer = 1; //バージョンが更新されたらチュートリアル再生
	public const int saveVer = 1; //バージョンが更新されたら初期化
	public const int gameVer = 1; //ゲームバージョン
	//サーバのサフィックス
	public const string serverName = "-PROD";
	
	/// <summary>
	/// At 30 frames per second one frame lasts about 0.033 seconds.
	/// </summary>
	public const float frameRate = 30f;
	/// <summary>
	/// Divisors for scaled values: 250 divided by parmil gives 0.25, divided by parcent gives 2.5.
	/// </summary>
	public const float parcent = 100f;
	public const float parmil = 1000f;
	
	public const float screenWidth = 640f;
	public const float screenHeight = 1136f;
	public const float worldWidth = 640f;
	public const float worldHeight = 1136f;
	/// <summary>
	/// Zero is the "none" marker for unique numbers and IDs, so zero cannot double as a real ID.
	/// </summary>
	public const long invalidUniqueNo = 0;
	public const int invalidID = 0;
	/// <summary>
	/// 255 is the largest byte value and lies above costMax (99), so it cannot collide with a real
	/// cost.
	/// </summary>
	public const byte invalidCost = 255;
	public const float effectScale = 50f;
	
	public const int nameMax = 10;
	public const int deckNameMax = 10;
	public const int levelMax       = 100;			// 等級上限
	public const int comboMax       = 999;			// コンボ数上限
	public const byte costMax       = 99;			// コスト上限
	public const int charaMax		= 3;			// チーム最大キャラクター数
	public const int followMax		= 1;			// フォロワー最大数
	/// <summary>
	/// Total unit slots per team: 3 characters plus 1 follower gives 4. Changing either limit
	/// changes this as well.
	/// </summary>
	public const int unitMax        = (charaMax+followMax);
	public const int deckMax		= 10;			// デッキ最大数
	public const int gemMax         = 10;			// 宝玉最大数
	public const int abilityMax     = 8;			// 聖獣により強化される能力値の最大数
	public const int godMaxHp       = 18750;		// 聖獣最大HP
	public const int godMaxDef      = 187;		// 聖獣最大防御力
	public const int godMaxSpeed    = 5760;		// 聖獣最大移動速度
	public const int godMaxStr      = 7500;		// 聖獣最大攻撃力
	public const int godMaxCoopStr  = 37500;	// 聖獣協力攻撃最大威力
	public const int enemyMax       = 64;			// 敵最大数
	public const int partnerMax     = 3;			// パートナー最大数
	public const int shotMax        = 256;			// 弾の最大表示数
	public const int shotSeqMax     = 128;			// 弾の最大表示数
	public const int canMax         = 512;			// 缶の最大表示数
	public const int markerMax      = 8;			// ロックオンマーカー最大数
	public const int lockMax      = 24;			// ロック枠最大数
	public const int explosionMax      = 32;			// 大爆発数
	public const int gimmickMax        = 32;			// ギミック最大数
	public const int statusMax        = 52;			// ステータス効果数
	public const int battleItemMax    = 32;			// バトルアイテム最大数
	public const int costCountMax     = 32;			// コスト増減の最大表示数
	public const int wallFireMax      = 64;			// 壁エフェクトの最大数
	public const int gionMax      = 64;			// 擬音エフェクトの最大数
	public const int bgObjMax      = 16;			// 背景オブジェクト最大数
	public const int expectMax      = 32;			// 期待度演出の最大数
	public const int useItemMax     = 12;			// アイテム使用演出の最大数

	public const float godRadius  = 50f;			// 聖獣の半径
	public const float battleItemRadius  = 37f;			// バトルアイテムの半径
	public const float gimmickRadius  = 80f;	// ギミックの半径
	public const float moveSmoothSpeed = 1000f;		// 硬直状態からの移動速度

	public const float laserSpeed      = 3000f;		// レーザーの速度
	
	public const float homingDeg       = 360f;		// ロックオンマーカー表示範囲 度
	
	public const float appearTime       = 0.5f; // 弾が出現する時間

	public const float appearDelay       = 0.25f; // 弾が出現する時のディレイ感

	public const float debuffIconInterval = 1f;		// デバフアイコンの表示を止める間隔
	
	public const float dotInterval = 0.25f;			// DOTダメージの間隔
	
	public const float useItemInterval = 0.5f;		// アイテム使用中表示の間隔
	
	public const int gyroSamples      = 30;		// ジャイロの加速度パーセント
	public const float gyroPow        = 0.5f;		// ジャイロの数値が送受信で0.5倍速で入る
	
	/// <summary>
	/// Depth values run gimmicks -10, enemies -100, bosses -200, shots and items -300, god units
	/// -310. Shots and items share one depth, so z alone does not order them.
	/// </summary>
	public const float layerGimmick    = -10f;   	//ギミックの奥行値
	public const float layerEnemy    = -100f;   //敵の奥行値
	public const float layerBoss    = -200f;    //BOSSの奥行値
	public const float layerShot    = -300f;    //弾の奥行値
	public const float layerItem    = -300f;    //アイテムの奥行値
	public const float layerGod    = -310f;    //聖獣の奥行値
	public const float effectOffs = 300f;		//BGからのエフェクト奥行位置オフセット
	
	public const string identityPoolId = "YOUR_IDENTITY_POOL_ID";
	public const string androidPlatformApplicationArn = "YOUR_ANDROID_PLATFORM_APPLICATION_ARN";
	public const string iOSPlatformApplicationArn     = "YOUR_IOS_PLATFORM_APPLICATION_ARN";
	public const string senderID               = "YOUR_SENDER_ID";
	
	public const float catapultTime     = 1f;		// カタパルト射出の終了時間
	
	/// <summary>
	/// Spawn X spans 630 units (-315 to 315), just inside the 640 world width. Y spans -300 to 450,
	/// so the area is not centred vertically.
	/// </summary>
	public const float areaXMin = -315f;	// 出現範囲X最小
	public const float areaXMax = 315f;		// 出現範囲X最大
	public const float areaYMin = -300f;	// 出現範囲Y最小
	public const float areaYMax = 450f;		// 出現範囲Y最大
	
	public const int sectionX = 11;
	public const int sectionY = 12;


	//狙撃砲
	public const float pendulumTime = 0.8f;		// Pendulum表示終了時間
	public const float pendulumDegreeMax = 900f;		// Pendulum角度
	public const float pendulumMultiLength = 200f;		// PendulumLengthMulti
	public const float pendulumLength = 200f;// PendulumLength

	// フリック投擲攻撃
	public const float flickThrowAngle   = 15f;		// 回転角
	
	/// <summary>
	/// Example: a hit worth 100 becomes 150 when critical. A burst shot deals 200 and uses 1.5
	/// times the normal speed and size.
	/// </summary>
	public const float criticalDamageMulti = 1.5f;	// クリティカル被ダメージ倍率
	public const float burstDamageMulti = 2f;		// バースト弾被ダメージ倍率
	public const float burstSpeedMulti = 1.5f;		// バースト弾速度倍率
	public const float burstSizeMulti = 1.5f;		// バースト弾サイズ倍率
	
	public const float hpDangerRate = 0.3f;			// HP危険度判定
	
	public const float stopTime = 0.5f;					// 撃破演出停止時間
	public const float stopDelay = 0.1f;				// 撃破演出停止開始奥遅延
	public const float cancelPower = 0.7f;				// 自動回復初期攻撃力
	public const float powerMaxTime = 0.4f;			// 攻撃力点滅する時間
	
	public const float multiLimit = 20f;				// マルチプレイ限界フレーム(14.8)
}
