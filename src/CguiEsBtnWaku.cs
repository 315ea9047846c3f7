using UnityEngine;

/// <summary>
/// イケス欄
/// </summary>
public class CguiEsBtnWaku : CguiCoMnButton
{ // class CguiEsBtnWaku
	// メンバ定義

	//! 構成要素
	private enum eChild
	{ // enum eChild
		stamp = 0,
		info,
		btn_boss,
		btn_yoya,
	};	// enum eChild

	//! 文字
	private enum eFont
	{
		date = 0,
		explain1,
		explain2,
		explain3,
	};

	// プライベート変数
	private bool	_hideStamp;

	// コンストラクタ
	public CguiEsBtnWaku()
	{
	}

	// 外部関数

	/// <summary>
	/// スタンプ表示
	/// </summary>
	/// <param name="visible">true:表示 false:非表示</param>
	public void SetStamp(bool visible)
	{ // SetStamp
		_childInfo[(int)eChild.stamp].gui.Hide(!visible);
		if (visible)
		{ // 予約の時は固定
			// A reserved stamp is played from 7.0, so it appears already in place rather than
			// animating in.
			_childInfo[(int)eChild.stamp].gui.Play(0, 7.0f);
		}
		// Remembered so Open can restore the stamp visibility, which base.Open would otherwise
		// reset.
		_hideStamp = !visible;
	}	// SetStamp

	/// <summary>
	/// スタンプ表示
	/// </summary>
	public void PlayStamp()
	{ // PlayStamp
		_childInfo[(int)eChild.stamp].gui.Play(0);
	}	// PlayStamp

	/// <summary>
	/// 情報表示	
	/// </summary>
	public void PlayInfo(float backPos)
	{ // PlayInfo
		_childInfo[(int)eChild.info].gui.Play(0, backPos);
	}	// PlayInfo

	/// <summary>
	/// ボス表示
	/// </summary>
	public void PlayBoss(float backPos)
	{ // PlayBoss
		_childInfo[(int)eChild.btn_boss].gui.Play(0, backPos);
	}	// PlayBoss

	/// <summary>
	/// ボスアイコン設定
	/// </summary>
	public void SetBossIcon(Sprite sp, bool view)
	{ // SetBossIcon
		CguiIkIcnBoss cboss = _childInfo[(int)eChild.btn_boss].gui as CguiIkIcnBoss;
		cboss.SetSprite(sp, view);
	}	// SetBossIcon

	/// <summary>
	/// 予約の設定
	/// </summary>
	/// <param name="reserve">true:予約中 false:予約していない</param>
	public void SetReserve(bool reserve)
	{ // SetReserve
		// Child 0 of the reservation button holds the sprite. Sprite 0 with layer 1 on means
		// reserved; sprite 1 with layer 1 off means not reserved.
		CguiParent parent = _childInfo[(int)(eChild.btn_yoya)].gui as CguiParent;
		CguiChangeSprite csp = parent.GetChild(0) as CguiChangeSprite;
		if (reserve)
		{
			csp.SetSprite(0, 0);
			csp.SetLayerActive(1, true);
		}
		else
		{
			csp.SetSprite(0, 1);
			csp.SetLayerActive(1, false);
		}
		SetStamp(reserve);
	}	// SetReserve

	/// <summary>
	/// 日付設定
	/// </summary>
	public void SetDate(string date)
	{ // SetDate
		CfontObject font = _fontCtrl.GetFontObject((int)(eFont.date));
		font.SetText(date);
	}	// SetDate

	/// <summary>
	/// 説明文
	/// </summary>
	/// <param name="text">説明文</param>
	public void SetExplain(string text)
	{ // SetExplain
		if (text != null)
		{
			// Only the first three lines are shown. Missing lines are blanked and any beyond the
			// third are dropped.
			string[] str = text.Split(new char[] { '\n' });

			for (int i = 0; i < 3; ++i)
			{
				CfontObject font = _fontCtrl.GetFontObject((int)(eFont.explain1) + i);

				if (font != null)
				{
					if (str.Length > i)
					{
						font.SetText(str[i] );
					}
					else
					{
						font.SetText(string.Empty);
					}
				}
			}
		}
		else
		{
			// ヌルならクリアする
			CfontObject font = _fontCtrl.GetFontObject((int)(eFont.explain1));
			font.SetText(string.Empty);
			font = _fontCtrl.GetFontObject((int)(eFont.explain2));
			font.SetText(string.Empty);
			font = _fontCtrl.GetFontObject((int)(eFont.explain3));
			font.SetText(string.Empty);
		}
	}	// SetExplain

	/// <summary>
	/// 任意の情報表示位置を取得する。
	/// </summary>
	public float GetPlayBackPosInfo()
	{ // GetPlayBackPos
		CguiAe cgui = _childInfo[(int)eChild.info].gui as CguiAe;
		prironor.ae.CmtAEController ctrl = cgui.GetAe();
		return ctrl.PlaybackPos;
	}	// GetPlayBackPos

		/// <summary>
		/// 任意の情報表示位置を取得する。
		/// </summary>
	public float GetPlayBackPosBoss()
	{ // GetPlayBackPosBoss
		CguiAe cgui = _childInfo[(int)eChild.btn_boss].gui as CguiAe;
		prironor.ae.CmtAEController ctrl = cgui.GetAe();
		return ctrl.PlaybackPos;
	}	// GetPlayBackPosBoss

	// public関数

	/// <summary>
	/// AE開始
	/// </summary>
	public override void Open(float time = 0.0f)
	{ // Open
		base.Open(time);

		_childInfo[(int)eChild.stamp].gui.Hide(_hideStamp);
	}	// Open

	// プロテクト関数

	/// <summary>
	/// モジュール開始直後に呼ばれます。
	/// </summary>
	protected override void Begin()
	{ // Begin()
		base.Begin();

		CfontObject font = _fontCtrl.GetFontObject((int)(eFont.date));
		font.SetFontSize(17.0f);
		font.SetAnchor(eFontAnchor.ml);

		font = _fontCtrl.GetFontObject((int)(eFont.explain1));
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.ml);

		font = _fontCtrl.GetFontObject((int)(eFont.explain2));
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.ml);

		font = _fontCtrl.GetFontObject((int)(eFont.explain3));
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.ml);
	}	// Begin()
}	// class CguiEsBtnWaku
