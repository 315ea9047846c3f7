using System;
using UnityEngine;

/// <summary>
/// Serializable holder of default test and debug settings; every field starts at the value shown
/// until changed through its property.
/// </summary>
[Serializable]
public class CtestData
{
	private bool	_through	= true;
	private bool	_throw		= true;
	private bool	_strength	= true;
	private bool	_born		= true;
	private bool	_multiLock	= true;
	private bool	_timing		= false;
	/// <summary>
	/// Zero by default; exposed as lockk.
	/// </summary>
	private byte	_lock		= 0;

	private bool	_screenShot = false;
	private bool	_hitStop	= true;

	private byte	_arrow		= 1;		//終着点アローの数
	private byte	_line		= 2;		//足跡の数
	private float	_reflect	= 1f;		//反射スキルのダメージ描画倍率

	private bool	_eventButton	= true;		//イベントキャラの吹き出しボタン
	private bool	_eventMessage	= true;		//イベントキャラの吹き出しメッセージ

	private bool	_touchEffect	= true;		//タッチエフェクト

	/// <summary>
	/// Default clap volume is 4.
	/// </summary>
	private byte	_clap		= 4;		//拍手ボリューム

	/// <summary>
	/// true:スルー	無効
	/// </summary>
	public bool through
	{
		get { return _through; }
		set { _through = value; }
	}

	/// <summary>
	/// true:投げ	無効
	/// </summary>
	public bool throww
	{
		get { return _throw; }
		set { _throw = value; }
	}

	/// <summary>
	/// true:張り力	固定
	/// </summary>
	public bool strength
	{
		get { return _strength; }
		set { _strength = value; }
	}

	/// <summary>
	/// true:発生重み	固定
	/// </summary>
	public bool born
	{
		get { return _born; }
		set { _born = value; }
	}

	/// <summary>
	/// true:タイミング	table参照
	/// </summary>
	public bool timing
	{
		get { return _timing; }
		set { _timing = value; }
	}

	/// <summary>
	/// true:同時ロック可能	multiLock参照
	/// </summary>
	public bool multiLock
	{
		get { return _multiLock; }
		set { _multiLock = value; }
	}

	/// <summary>
	/// true:ヒットエフェクト停止	有効
	/// </summary>
	public bool hitStop
	{
		get { return _hitStop; }
		set { _hitStop = value; }
	}

	/// <summary>
	///	終着点アローの数
	/// </summary>
	public byte arrow
	{
		get { return _arrow; }
		set { _arrow = value; }
	}

	/// <summary>
	///	テスト生成
	/// </summary>
	public byte lockk
	{
		get { return _lock; }
		set { _lock = value; }
	}

	/// <summary>
	///	足跡の数
	/// </summary>
	public byte line
	{
		get { return _line; }
		set { _line = value; }
	}

	/// <summary>
	/// 反射スキル
	/// </summary>
	public float reflect
	{
		get { return _reflect; }
		set { _reflect = value; }
	}

	/// <summary>
	/// イベントキャラの吹き出しボタン
	/// </summary>
	public bool eventButton
	{
		get { return _eventButton; }
		set { _eventButton = value; }
	}

	/// <summary>
	/// イベントキャラの吹き出しメッセージ
	/// </summary>
	public bool eventMessage
	{
		get { return _eventMessage; }
		set { _eventMessage = value; }
	}

	/// <summary>
	/// タッチエフェクト
	/// </summary>
	public bool touchEffect
	{
		get { return _touchEffect; }
		set { _touchEffect = value; }
	}

	/// <summary>
	/// スクリーンショットフラグ
	/// </summary>
	public bool screenShot
	{
		get { return _screenShot; }
		set { _screenShot = value; }
	}

	/// <summary>
	/// 拍手ボリューム
	/// </summary>
	public byte clap
	{
		get { return _clap; }
		set { _clap = value; }
	}
}

/// <summary>
/// テストフラグ管理
/// </summary>
public class Ctest
{
	/// <summary>
	/// Stays null until Initialize runs, so GetTestData returns null before that.
	/// </summary>
	private static CtestData _testData;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// Each call replaces the settings with fresh defaults, discarding earlier changes.
		_testData = new CtestData();
	}

	/// <summary>
	/// 設定リソースの取得
	/// </summary>
	public static CtestData GetTestData()
	{
		return _testData;
	}
}
