/*
 * Drives a title-screen button made of two sprite renderers and an optional animator. SetType
 * picks one sprite from _btn for both renderers, Begin registers three animation state names with
 * the animator, and Wait, Select and Fix play those states while IsFixEnd reports when the fix
 * animation has stopped.
 */
using UnityEngine;

//==============================================================================
/** タイトル　会話追加スタートボタン
*/
//==============================================================================
public class CguiBtnTitle : CguiSprite
{
	public enum eType
	{
		non=-1,
		game,
		talk,
		num
	};

	/// <summary>
	/// State names handed to the animator in Begin, in the order wait, select, fix; Wait, Select
	/// and Fix pass eButtonState values to Play as ints.
	/// </summary>
	private static string[]	cAnimState=new string[]
	{
		"Base Layer.wait",
		"Base Layer.select",
		"Base Layer.fix"
	};
	//! レイヤ名列挙値
	private enum eSprite
	{
		btn,					//!< ボタン
		add,					//!< 継続
	};
	[SerializeField]
	private Sprite[]	_btn;
	// ------------------------------------------------------------------------
	// ビヘイビア関数
	// ------------------------------------------------------------------------

	//--------------------------------------------------------------------------
	/**	@brief	ボタン選択
	*	@param type : ボタンの押されたタイプ
	*/
	//--------------------------------------------------------------------------
	public void SetType(int type)
	{
		// Accepts only 0 (game) and 1 (talk); non (-1), num (2) and any other value leave both
		// sprites unchanged.
		if(type<0 || type>=(int)eType.num)return;
		// Both renderers receive the same _btn entry, so _btn is indexed directly by the type
		// value.
		_sr[(int)eSprite.btn].sprite=_btn[type];
		_sr[(int)eSprite.add].sprite=_btn[type];
	}

	//--------------------------------------------------------------------------
	/**	@brief	待機
	*/
	//--------------------------------------------------------------------------
	public override void Wait()
	{
		if( _animator!=null)
		{
			_animator.Play((int)eButtonState.wait);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	選択
	*/
	//--------------------------------------------------------------------------
	public override void Select()
	{
		if( _animator!=null)
		{
			_animator.Play((int)eButtonState.select);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	確定
	*/
	//--------------------------------------------------------------------------
	public override void Fix()
	{
		if( _animator!=null)
		{
			_animator.Play((int)eButtonState.fix);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	アニメーションが終わる
	*	@return	しゅうりょう
	*/
	//--------------------------------------------------------------------------
	public override bool IsFixEnd()
	{
		// Defaults to true, so with no animator, or while any state other than fix is current, the
		// fix counts as finished; the result is false only while the fix motion is still playing.
		bool ret=true;
		if( _animator!=null && _animator.GetMotion().state==(int)eButtonState.fix)
		{
			ret=!_animator.GetMotion().playing;
		}
		return ret;
	}
	//--------------------------------------------------------------------------
	/**	@brief	開始
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();
		if( _animator!=null)
		{
			_animator.InitAnimation( cAnimState ,null);
		}
	}
}
