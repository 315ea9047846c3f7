/*
 * Reports and drives the animation state of one gacha-type button slot through five Ae animation
 * indices. Wait switches to the idle animation once the in-animation is over. IsFix and IsOpen
 * tell CguiGacTypeSelect whether the fix or in animation is still playing.
 */
using UnityEngine;
using CommCheck;
using CommLogic;
using CommData;

////////////////////////////////////////////////////////////////////////////////
// ガチャタイプ選択.
////////////////////////////////////////////////////////////////////////////////
public class CguiGacTypeSelectBtnCtrl : CguiAe
{
	/// <summary>
	/// These values are the animation indices passed to Play and IsPlaying, so their order must
	/// match the animations of the underlying Ae.
	/// </summary>
	private enum eAe
	{
		btn_wait   = 0,
		btn_select = 1,
		btn_fix    = 2,
		btn_in     = 3,
		btn_out    = 4,
	}
	
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
	}
	//============================================================
	/*! 状態遷移
	 * @param	
	 * @return	void	
	*///============================================================
	public override void Wait()
	{
		//inが終わったら.
		if( !IsPlaying((int)eAe.btn_in) ){
			Play((int)eAe.btn_wait,0);
		}
	}
	//============================================================
	/*! 確定状態へ.
	 * @param	
	 * @return	void	
	*///============================================================
	public override void Fix()
	{
		base.Fix();
	}
	//============================================================
	/*! 確定状態中か.
	 * @param	
	 * @return	bool	true = 確定中.
	*///============================================================
	public bool IsFix()
	{
		return IsPlaying( (int)eAe.btn_fix );
	}
	//============================================================
	/*! ボタンは開いているか
	 * @param	
	 * @return	bool	true = 開いている.
	*///============================================================
	public bool IsOpen()
	{
		return IsPlaying( (int)eAe.btn_in );
	}
	
}
