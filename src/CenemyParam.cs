/*
 * Holds one enemy's master data in private fields behind plain get and set properties, with no
 * logic of its own. CenemyBox keeps these records in a single CsortBox instance keyed by a long
 * ID. Initialize creates that instance once and Terminate destroys it, so Instance is null outside
 * that span. CheckEnemy looks up a stored key by enemy ID, and CompareSort orders records by
 * unique ID.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class CenemyParam
{
	private long _uniqueID; //< 一意ID

	private int _enemyID;	//< id

	// レベル
	private int _lv;

	private string _name;
	private string _kana;

	// タイプ
	private int _type; // ボス、ザコ

	private bool[] _weakPoint; // 弱属性(6属性)
	// HP
	private int _hp;

	// パーツHP
	private int[] _partsHp;

	// DEF
	private int _def;

	// 判定用の当たり判定(小、中、大、超大)
	private int[] _radius;

	private Vector3[] _radiusOffs;

	// ショット攻撃
	private int[] _shotStr;

	// 体当たり攻撃
	private int _bodyStr;

	// ターン座礁攻撃力
	private int[] _initTurnStr;
	// ターン反復攻撃力
	private int[] _repeatTurnStr;

	// 砂とび
	private int[] _normalCan;	// 0:色つきの数, 1:色ランダム, 2:玉の落ちる数上限

	// 砂とび
	private int[] _specialCan;
	// 砂とび確率(色指定)
	private int _specialCanRate;
	/// <summary>
	/// Paired with _specialCanRate, kept as a separate number.
	/// </summary>
	private int _specialCanRateDeno;
	// 砂とび確率(玉ランダム)
	private int _rainbowCanRate;
	/// <summary>
	/// Paired with _rainbowCanRate, kept as a separate number.
	/// </summary>
	private int _rainbowCanRateDeno;

	// パーツ破壊時
	private int[] _partsCrashNormalCan;
	private int[] _partsCrashSpecialCan;
	private int _partsCrashSpecialCanRate;
	/// <summary>
	/// Paired with _partsCrashSpecialCanRate, kept as a separate number.
	/// </summary>
	private int _partsCrashSpecialCanRateDeno;

	// リソース
	private long _res_game;	//< ゲーム本編で使うリソース
	private long _res_menu;	//< 色々使うリソース
	private long _res_ikesu_icon;	//< マルチで出す気絶アイコン
	
	private int _dictionaryNo;

	// 当たり判定(小、中、大、超大)
	private float[] _length;

	// キタ印
	private float _kingmarkLength;

	private float _recordLength;
	
	private int _downCount;

	private bool _dictionaryFlag;
	
	private int[] _shotNum;

	private int[] _abilityID;	//< 特性 abilityID

	public long uniqueID
	{
		set{ _uniqueID = value; }
		get{ return _uniqueID; }
	}
	public int enemyID
	{
		set{ _enemyID = value; }
		get{ return _enemyID; }
	}
	public int lv
	{
		set{ _lv = value; }
		get{ return _lv; }
	}	
	public int type
	{
		set{ _type = value; }
		get{ return _type; }
	}
	public bool[] weakPoint
	{
		set{ _weakPoint = value; }
		get{ return _weakPoint; }
	}
	
	public string name
	{
		set{ _name = value; }
		get{ return _name; }
	}
	public string kana
	{
		set{ _kana = value; }
		get{ return _kana; }
	}
	public int hp
	{
		set{ _hp = value; }
		get{ return _hp; }
	}
	public int[] partsHp
	{
		set{ _partsHp = value; }
		get{ return _partsHp; }
	}
	public int def
	{
		set{ _def = value; }
		get{ return _def; }
	}
	public int[] radius
	{
		set{ _radius = value; }
		get{ return _radius; }
	}
	public Vector3[] radiusOffs
	{
		set{ _radiusOffs = value; }
		get{ return _radiusOffs; }
	}
	public int[] shotStr
	{
		set{ _shotStr = value; }
		get{ return _shotStr; }
	}
	public int bodyStr
	{
		set{ _bodyStr = value; }
		get{ return _bodyStr; }
	}
	public int[] initTurnStr
	{
		set{ _initTurnStr = value; }
		get{ return _initTurnStr; }
	}

	public int[] repeatTurnStr
	{
		set{ _repeatTurnStr = value; }
		get{ return _repeatTurnStr; }
	}
	public int[] normalCan
	{
		set { _normalCan = value; }
		get { return _normalCan; }
	}
	public int[] specialCan
	{
		set { _specialCan = value; }
		get { return _specialCan; }
	}
	public int specialCanRate
	{
		set { _specialCanRate= value; }
		get{ return _specialCanRate; }
	}
	public int specialCanRateDeno
	{
		set { _specialCanRateDeno = value; }
		get{ return _specialCanRateDeno; }
	}
	public int rainbowCanRate
	{
		set { _rainbowCanRate= value; }
		get{ return _rainbowCanRate; }
	}
	public int rainbowCanRateDeno
	{
		set { _rainbowCanRateDeno = value; }
		get{ return _rainbowCanRateDeno; }
	}
	public int[] partsCrashNormalCan
	{
		set { _partsCrashNormalCan = value; }
		get{ return _partsCrashNormalCan; }
	}
	public int[] partsCrashSpecialCan
	{
		set { _partsCrashSpecialCan = value; }
		get{ return _partsCrashSpecialCan; }
	}
	public int partsCrashSpecialCanRate
	{
		set { _partsCrashSpecialCanRate= value; }
		get{ return _partsCrashSpecialCanRate; }
	}
	public int partsCrashSpecialCanRateDeno
	{
		set { _partsCrashSpecialCanRateDeno = value; }
		get{ return _partsCrashSpecialCanRateDeno; }
	}
	public long res_game
	{
		get { return _res_game; }
		set { _res_game = value; }
	}	
	public long res_menu
	{
		get { return _res_menu; }
		set { _res_menu = value; }
	}	
	public long res_ikesu_icon
	{
		get { return _res_ikesu_icon; }
		set { _res_ikesu_icon = value; }
	}	
	public int dictionaryNo
	{
		set { _dictionaryNo = value; }
		get{ return _dictionaryNo; }
	}

	public float[] length
	{
		set { _length = value; }
		get { return _length; }
	}
	public float kingmarkLength
	{
		set { _kingmarkLength = value; }
		get { return _kingmarkLength; }
	}

	public float recordLength
	{
		set { _recordLength = value; }
		get { return _recordLength; }
	}
	
	public int downCount
	{
		set { _downCount = value; }
		get { return _downCount; }
	}

	public int[] abilityID
	{
		set { _abilityID = value; }
		get { return _abilityID; }
	}

	public int[] shotNum
	{
		set { _shotNum = value; }
		get { return _shotNum; }
	}
	
	public bool dictionaryFlag
	{
		set { _dictionaryFlag = value; }
		get { return _dictionaryFlag; }
	}

}

/// <summary>
/// Specialises the sorted box for enemy records; the dictionary _dic and GetParam come from
/// CsortBox.
/// </summary>
public class CenemyBox : CsortBox<CenemyParam>
{
	public enum eSort
	{
		non = -1, //< ソートなし
		id //< id差分
	}

	/// <summary>
	/// The shared instance; null until Initialize and again after Terminate.
	/// </summary>
	static CenemyBox _enemyBox;
    
	public static CenemyBox Instance
	{
		get { return _enemyBox; }
	}
	
	/// <summary>
	/// Calls made while an instance exists do nothing, so Create runs once per Initialize–Terminate
	/// cycle.
	/// </summary>
	public static void Initialize()
	{
		if( _enemyBox == null ) {
			_enemyBox = new CenemyBox();
			_enemyBox.Create();
		}
	}
	
	/// <summary>
	/// Destroys and clears the instance; a later Initialize builds a new, empty box.
	/// </summary>
	public static void Terminate()
	{
		if( _enemyBox != null ) {
			_enemyBox.Destroy();
			_enemyBox = null;
		}
	}
	public override void Create()
	{
		base.Create();
	}
	
	
	/// <summary>
	/// Passes the record straight to the base box, using enemyId as its key.
	/// </summary>
	public override void AddParam( CenemyParam param, long enemyId )
	{
		base.AddParam((CenemyParam)param, enemyId);
	}
	
	/// <summary>
	/// Scans every stored key and returns the first one whose record has the given enemyID, or 0
	/// when none matches. With duplicates, which key wins depends on the order in which the keys
	/// are enumerated.
	/// </summary>
	public long CheckEnemy( int enemyID ) {
		long uniqueID = 0;
		foreach( long key in _dic.Keys ) {
			CenemyParam param = GetParam( key );

			if( enemyID == param.enemyID ) {
				uniqueID = key;
				break;
			}
		}
		return uniqueID;
	}
	/// <summary>
	/// Only eSort.id compares; any other sort type, non included, returns 0, so those records
	/// compare equal. For example, unique IDs 5 and 9 give a negative result, putting 5 first.
	/// </summary>
	protected override int CompareSort( CenemyParam param1, CenemyParam param2, int sortType )
	{
		int sortNum = 0;
		eSort type = (eSort)sortType;

		switch( type ) {
		case eSort.id:
			sortNum = param1.uniqueID.CompareTo( param2.uniqueID );
			break;
		}
		if( sortNum == 0 ) {
		}

		return sortNum;
	}
	
}
