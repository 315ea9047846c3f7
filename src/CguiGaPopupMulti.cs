/*
 * Popup with yes and no buttons. Run latches the first pushed button into _btn and sets _end.
 * ClearBtn re-arms the latch. The type chosen with SetType decides on Open whether the two button
 * children are shown.
 */
using UnityEngine;

public class CguiGaPopupMulti : CguiGaDspPopup
{
	//
	// 自クラスの静的メンバ変数
	//
	public enum eType{
        chat,
		request,
		receive,
	}
	
	//
	// 自クラスのメンバ変数
	//
	private eType   _type = eType.chat;
	/// <summary>
	/// -1 while nothing has been pushed.
	/// </summary>
	private int    _btn;
    private bool   _end;
	//
	// 自クラスのパブリックメソッド
	//
	public void SetType(eType type)
	{
		_type = type;
	}
	public void SetCount(float count)
	{
	}
	
	
	// 0 yes, 1 no
	public int GetPushBtn(){return _btn;}
	public void ClearBtn()
	{
		_btn = -1;		
	}
	public bool IsEnd()
	{
		return _end;
	}
	public override void Open(float time = 0f)
	{
		base.Open(time);
		// request shows both buttons and receive hides them; chat leaves them as they are.
		switch(_type){
		case eType.request:
			_childInfo[0].gui.Hide(false);
			_childInfo[1].gui.Hide(false);
			break;
		case eType.receive:
			_childInfo[0].gui.Hide(true);
			_childInfo[1].gui.Hide(true);
			break;
		}
		_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[1]);
		// Open resets _end but not _btn. Until ClearBtn runs, Run keeps the old choice and reads
		// no new push.
		_end = false;
	}
	//
	// 自クラスの静的メンバ変数
	//
	enum eChild{
        yes,
        no,
	}
	//
	// 自クラスのメンバ変数
	//

	//
	// 自クラスのパブリックメソッド
	//

	//
	// 自クラスのプロテクテッド/プライベートメソッド
	//
	protected override void Init ()
	{
		base.Init();
		_btn = -1;
	}
	protected override void Begin ()
	{
		base.Begin();
        CguiChangeSprite span = _childInfo[(int)eChild.no].gui as CguiChangeSprite;
        // Gives the no button the nosp sprite in its non, sp and fix states.
        span.SetSprite((int)eState.non, (int)eSprite.nosp);
        span.SetSprite((int)eState.sp, (int)eSprite.nosp);
        span.SetSprite((int)eState.fix, (int)eSprite.nosp);
		_menuCtrl.InitSetBtnNum(2);
		_menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.yes].gui.GetButtonCtrl(), 0);
		_menuCtrl.SetBtnInfo(1, _childInfo[(int)eChild.no ].gui.GetButtonCtrl(), 1);
		// Begin ends with the latch cleared, ready for the first push.
		ClearBtn();
	}
	protected override void Run ()
	{
		base.Run();
		// Only the first push is recorded; later pushes are ignored until ClearBtn.
		if(_btn == -1){
			_btn = _menuCtrl.GetPushBtn();
            if(_btn != -1){
                _end = true;
            }
		}
	}
}
