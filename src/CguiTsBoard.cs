/*
 * Shows a title board with flag and frame sprites, a name and a summary, a yellow frame plus a
 * stamp while the title is in use, and an update marker. SetUse and SetUpdate store their flags,
 * and Open reapplies both. SetUse and ChangeUse change the frame sprite and the stamp only while
 * the GUI state is not open. ChangeUse also replays the stamp animation when switching on, and it
 * does not store the flag.
 */
using UnityEngine;

//==============================================================================
/** タイトル看板
*/
//==============================================================================

public class CguiTsBoard : CguiAe
{
	//! 看板レイヤ
	private enum eLayer
	{
		flag,		//!< タイトル旗
		frame,		//!< タイトル枠
		waku,		//!< 黄色枠
	};

	private enum eTexture
	{
		waku_off,	//!< なし
		/// <summary>
		/// Indices into _changeSprite for the frame layer: off when not in use, on when in use.
		/// </summary>
		waku_on,	//!< あり
	};

	private enum eChild
	{
		update,		//!< バージョンアップ
		stamp,		//!< スタンプ
	};


	//! テキスト
	private enum eFont
	{
		titleName,		//!< ステージ名
		titleSummary,	//!< ステージサマリ
	};

	/// <summary>
	/// Last values given to SetUse and SetUpdate; Open reapplies them.
	/// </summary>
	private bool _use;
	private bool _update;

	//--------------------------------------------------------------------------
	/**	@brief	コンストラクタ
	*/
	//--------------------------------------------------------------------------
	public CguiTsBoard()
	{
	}
	//--------------------------------------------------------------------------
	/** @brief 表示する
	*	@param time : 表示にかけるセカンド
	*/
	//--------------------------------------------------------------------------
	public override void Open(float time=0.0f)
	{
		base.Open(time); 
		SetUse(_use);
		SetUpdate(_update);
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化
	*/
	//--------------------------------------------------------------------------
	protected override void Init()
	{
		base.Init();
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();

		CfontObject font;
		font=_fontCtrl.GetFontObject((int)eFont.titleName);
		font.SetAnchor(eFontAnchor.mc);
		font.SetFontSize(16);
		font.SetColor(Color.white);
		font.SetOutline(true);
		font.SetOutlineOffset(new Vector2(2,2));
		// The name is centered with a black outline; the summary is left-anchored with no outline,
		// and both are size 16 and white.
		font.SetOutlineColor(Color.black);

		font=_fontCtrl.GetFontObject((int)eFont.titleSummary);
		font.SetAnchor(eFontAnchor.ml);
		font.SetFontSize(16);
		font.SetColor(Color.white);
	}
	//--------------------------------------------------------------------------
	/**	@brief	タイトル看板のセット
	*	@param flag	: タイトルフラッグ
	*	@param frame: タイトルフレーム
	*/
	//--------------------------------------------------------------------------
	public void SetTitleSprite(Sprite flag, Sprite frame)
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.flag), flag);
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.frame), frame);
	}
	//--------------------------------------------------------------------------
	/**	@brief	タイトルテキストのセット
	*	@param name	: ステージの名前
	*	@param summary	: サマリ
	*/
	//--------------------------------------------------------------------------
	public void SetTitleData(string name, string summary)
	{
		CfontObject font;
		font=_fontCtrl.GetFontObject((int)eFont.titleName);
		font.SetText(name);
		font=_fontCtrl.GetFontObject((int)eFont.titleSummary);
		font.SetText(summary);
	}
	//--------------------------------------------------------------------------
	/**	@brief	使うかどうか
	*/
	//--------------------------------------------------------------------------
	public void SetUse( bool use)
	{
		_use=use;
		// _use is stored even when this check fails, so a later Open still passes the latest value
		// back through SetUse.
		if(GetState()!=eGuiState.open)
		{
			if(!use)
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.waku_off]);
			else
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.waku_on]);
			_childInfo[(int)eChild.stamp].gui.Hide(!use);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	アップデートするかどうか
	*/
	//--------------------------------------------------------------------------
	public void SetUpdate( bool flg)
	{
		_update=flg;
		// Unlike SetUse, this applies in any state: the update child is hidden whenever flg is
		// false.
		_childInfo[(int)eChild.update].gui.Hide(!flg);
	}
	//--------------------------------------------------------------------------
	/**	@brief	使うかどうかチェンジ
	*	@param use	: 使うかどうか
	*/
	//--------------------------------------------------------------------------
	public void ChangeUse(bool use)
	{
		// Leaves _use unchanged, so the next Open restores whatever SetUse last stored.
		if(GetState()!=eGuiState.open)
		{
			_childInfo[(int)eChild.stamp].gui.Hide(!use);
			if(!use)
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.waku_off]);
			else
			{
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.waku_on]);
				// Switching on also plays the stamp child's animation 0 from time 0.
				_childInfo[(int)eChild.stamp].gui.Play(0, 0.0f);
			}
		}
	}
}
