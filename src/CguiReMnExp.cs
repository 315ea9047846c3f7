/*
 * Experience result panel showing gained experience counting up, the level, experience to the next
 * level, up to three icons in a centred row, a gauge, a success or failure sprite and a next
 * button. Init makes three copies of the icon child entry before the base initialises, so the
 * icons fill slots 3 to 5 and gauge and nextBtn sit at 6 and 7. Open reapplies the stored icon
 * count and hides the button; SetBtnActive shows it again, and GetPushBtn reads presses.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiReMnExp : CguiAe
{
	/// <summary>
	/// icon names slot 3 only; slots 4 and 5 are the copies Init inserts, so num (8) counts the
	/// expanded array.
	/// </summary>
	private enum eChild
	{
		getExp = 0,
		level,
		nextExp,
		icon,
		gauge  = 6,
		nextBtn = 7,
		num,
	}

	private enum eLayer
	{
		success = 0,
		num,
	}

	private enum eTexture
	{
		success = 0,
		faild,
		num,
	}

	/// <summary>
	/// Number of icon slots; Init inserts cICON_MAX - 1 copies of the icon entry.
	/// </summary>
	private const int cICON_MAX = 3;
	
	// アイコン間隔
	private const float cICON_INTERVAL = 190.0f;

	// アイコンの数
	private int _iconNum;

	public CguiReMnExp()
		: base()
	{
	}

	protected override void Init()
	{
		// The list copies the loaded children, then inserts the icon entry twice at index 3. For
		// example, [getExp, level, nextExp, icon, a, b] becomes [getExp, level, nextExp, icon,
		// icon, icon, a, b]. base.Init runs only after SetChildInfoArray has installed the
		// expanded array.
		List<CguiObject.sChild> childs = new List<CguiObject.sChild>();
		for (int i = 0; i < _childInfo.Length; ++i)
		{
			childs.Add(_childInfo[i]);
		}
		
		for (int i = 0; i < cICON_MAX-1; ++i)
		{
			childs.Insert((int)eChild.icon, _childInfo[(int)eChild.icon]);
		}
		
		SetChildInfoArray(childs.ToArray());
		
		base.Init();
	}
	
	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// _iconNum starts at 0, so opening before any SetIconNum call hides every icon.
		SetIconNum(_iconNum);
		SetBtnActive(false);
	}

	protected override void Begin()
	{
		base.Begin();
		// nextBtn is registered as the only menu button, in slot 0.
		_menuCtrl.InitSetBtnNum(1);
		CbuttonCtrl ctrl = _childInfo[(int)eChild.nextBtn].gui.GetButtonCtrl();
		_menuCtrl.SetBtnInfo(0, ctrl, 0);
	}

	//──────────────────────────────────────
	// @brief	成功/失敗を設定
	// @param	success	true = 成功
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetSuccess(bool success)
	{
		if(success){
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.success), _changeSprite[(int)eTexture.success]);
		}else{
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.success), _changeSprite[(int)eTexture.faild]);
		}
	}

	//──────────────────────────────────────
	// @brief	獲得経験値
	// @param	val	増加する値
	// @param	time	何秒かけてカウントするか
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetGetExp(int val, float time)
	{
		CguiNumberBase num = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		num.SetValue(val, time);
	}

	/// <summary>
	/// GetExpIsCount and GetNowExp read the same counter that SetGetExp starts, so a caller can
	/// wait for the count to finish or read its current value.
	/// </summary>
	public bool GetExpIsCount()
	{
		CguiNumberBase num = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		return num.IsCount();
	}

	public int GetNowExp()
	{
		CguiNumberBase num = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		return num.GetNow();
	}

	//──────────────────────────────────────
	// @brief	次のレベルに必要な経験値
	// @param	val	増加する値
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetNextExp(int val)
	{
		CguiNumberBase num = _childInfo[(int)eChild.nextExp].gui as CguiNumberBase;
		// A time of 0 seconds sets the value without counting, and SetLevel does the same.
		num.SetValue(val, 0.0f);
	}

	//──────────────────────────────────────
	// @brief	レベル
	// @param	val	増加する値
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetLevel(int val)
	{
		CguiNumberBase num = _childInfo[(int)eChild.level].gui as CguiNumberBase;
		num.SetValue(val, 0.0f);
	}

	//──────────────────────────────────────
	// @brief	アイコン
	// @param	idx		アイコンID
	// @param	spr		アイコン画像
	// @param	keyNum		拾ったときの数
	// @param	keyCol		キー数の色
	// @param	wakuGold	true ならゴールド枠
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetIcon(int idx, Sprite spr, int keyNum, int keyCol, bool wakuGold)
	{
		// idx is expected to be 0 to 2, and values of cICON_MAX or more are ignored.
		if(idx < cICON_MAX){
			CguiReIconSet icon = _childInfo[(int)eChild.icon + idx].gui as CguiReIconSet;
			icon.SetIcon(spr);
			icon.SetKeyNum(keyNum);
			icon.SetKeyCol(keyCol);
			icon.SetWaku(wakuGold);
		}
	}

	//──────────────────────────────────────
	// @brief	アイコンの数を指定
	// @param	num	表示するアイコンの数
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetIconNum(int num)
	{
		// Centres the row on x=0. For num=3, x is -190 and the icons sit at -190, 0 and 190; for
		// num=2 at -95 and 95; for num=1 at 0. Icons at or beyond num are hidden, and a num above
		// 3 still places only three.
		float x = -((num - 1) * cICON_INTERVAL / 2.0f);
		for (int i = 0; i < cICON_MAX; ++i)
		{
			if (i < num)
			{
				_childInfo[(int)eChild.icon + i].gui.Hide(false);
				_childInfo[(int)eChild.icon + i].gui.SetPosition(new Vector3(x + cICON_INTERVAL * i, 0.0f, 0.0f));
			}
			else
			{
				_childInfo[(int)eChild.icon + i].gui.Hide(true);
			}
		}
		_iconNum = num;
	}

	//──────────────────────────────────────
	// @brief	ゲージの開始レートを設定
	// @param	startRate	開始レート
	// @param	moveRate	移動レート
	// @param	time		推移時間
	// @param	endMax=		最後に全開にするか？
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void SetGauge(float startRate, float moveRate, float time, bool endMax = false)
	{
		CguiReExpGauge gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		gauge.SetGauge(startRate, moveRate, time, endMax);
	}

	//──────────────────────────────────────
	// @brief	ゲージ推移開始
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public void StartGageMove()
	{
		CguiReExpGauge gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		gauge.StartMove();
	}

	public void SkipGage()
	{
		CguiReExpGauge gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		gauge.Skip();
	}

	public void SetGauge(float Rate)
	{
		CguiReExpGauge gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		gauge.SetGauge(Rate);
	}
			


	//──────────────────────────────────────
	// @brief	ゲージが推移終わっているか？
	// @return	true on end
	// @date	2014/6/19
	//──────────────────────────────────────
	
	public bool IsEnd()
	{
		CguiReExpGauge gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		return gauge.IsEnd();
	}

	//──────────────────────────────────────
	// @brief	次ボタンを押したか？
	// @return	-1 = タッチしてない, 0=次にいく
	// @date	2014/6/19
	//──────────────────────────────────────

	public int GetPushBtn()
	{
		int ret = _menuCtrl.GetPushBtn();
		
		return ret;
	}

	public void SetBtnActive(bool flg)
	{
		// Visibility and the button's enable flag are set together, hidden when disabled and shown
		// when enabled.
		_childInfo[(int)eChild.nextBtn].gui.Hide(!flg);
		_childInfo[(int)eChild.nextBtn].gui.GetButtonCtrl().SetBtnEnable(flg);
	}
}
