using UnityEngine;
using prironor.ui;

/// <summary>
/// Singleton wrapper around a CbuttonCtrl; both serialized references must be assigned in the
/// inspector before Start.
/// </summary>
public class CtouchManager : MonoBehaviour 
{

	//==================================
	// プロパティ
	//==================================
	public static CtouchManager Instance
	{
		get
		{
			return _touchMgr;
		}
	}

	//==================================
	// enum
	//==================================
	/// <summary>
	/// フラグ
	/// </summary>
	private enum eFlg
	{
		touch		= 1 << 0,
	}

	//==================================
	// パブリックメソッド
	//==================================

	/// <summary>
	/// タッチ情報取得.
	/// </summary>
	/// <returns> タッチ開始ならtrue.</returns>
	public bool IsTouch()
	{
		// True only on the frame the state changes to select, whereas IsDown stays true while the
		// touch is held.
		return _buttonCtrl.ChangeButtonState(eButtonState.select);
	}

	/// <summary>
	/// タッチしているかどうか.
	/// </summary>
	/// <returns> タッチ中ならtrue.</returns>
	public bool IsDown()
	{
		return (_buttonCtrl.GetButtonState() == eButtonState.select);
	}

	/// <summary>
	/// タッチ情報取得.
	/// </summary>
	/// <returns>タッチ終了ならtrue.</returns>
	public bool IsRelease()
	{
		return _buttonCtrl.ChangeButtonState(eButtonState.fix);
	}

	/// <summary>
	/// 方向情報取得.
	/// </summary>
	/// <returns> 方向データ </returns>
	public Vector3 GetDir()
	{
		return _buttonCtrl.GetDir();
	}

	/// <summary>
	/// パワー情報取得.
	/// </summary>
	/// <returns> パワーデータ </returns>
	public float GetPow()
	{
		return _buttonCtrl.GetPow();
	}

	/// <summary>
	/// タッチ座標情報取得.
	/// </summary>
	/// <returns> サッチ座標 </returns>
	public Vector3 GetTouchPos()
	{
		return _buttonCtrl.GetTouchPosition();
	}

	//==================================
	// Unityメソッド
	//==================================
	private void Awake()
	{
		// A second instance logs a warning and leaves the existing Instance as it is.
		if(_touchMgr != null)
		{
			Debug.LogWarning("CtouchManagerは複数作成できません");
			return;
		}
		_touchMgr = this;
	}

	void Ondestroy()
	{
		_touchMgr = null;
	}

	void Start()
	{
		_buttonCtrl.SetEventSystem(_eventSystem);
	}

	void Update()
	{
	
	}

	//==================================
	// メンバ変数
	//==================================
	static private CtouchManager	_touchMgr	= null;

	[SerializeField]
	CmtUIEventSystem			_eventSystem;

	[SerializeField]
	CbuttonCtrl					_buttonCtrl;
}
