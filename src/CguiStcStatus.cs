/*
 * Shows a character's status: level digits, element icons, stat texts, a trust heart, a level
 * gauge and a scrolling list of ability entries. Init expands the one ability child into six rows
 * that scroll vertically. SetItemNum sizes both the scroll range and the stored ability array, and
 * UpdateView copies the stored entries for the visible window into the rows. Scroll steps reach
 * UpdateMenuIdx, which redraws the list and raises a flag that GetUpdataFlag reports once. Open
 * runs Begin only the first time, then redraws the list and the level.
 */
using UnityEngine;


/*=========================================================================================================
	
	個性ステータス
	
=========================================================================================================*/
public class CguiStcStatus : CguiScrollBase
{
	public enum eFont
	{
		element1,
		element2,
		element3,
		element4,
		element5,
		element6,
		hp,
		def,
		str,
		coopStr,
		num
	}

	private enum eChild
	{
		heart,
		scrollBar,
		lvBar,
		abi,
	}

	/// <summary>
	/// Layer order matters: rank digits and element icons are reached by adding an index to their
	/// first entry.
	/// </summary>
	private enum eLayer
	{
		rank_num1,
		rank_num2,
		rank_num3,

		element1,
		element2,
		element3,
		element4,
		element5,
		element6,

		abi_board,
		abi_text,
	}

	private enum eTexture
	{
		number_0,
		number_1,
		number_2,
		number_3,
		number_4,
		number_5,
		number_6,
		number_7,
		number_8,
		number_9,
	}

	/// <summary>
	/// Number of ability rows on screen; the stored list may be longer and is shown through a
	/// sliding window.
	/// </summary>
	private const int cABILITY_NUM = 6;

	struct sAbi
	{
		public string name;
		public string summary;
		public Sprite icon;
	}

	private sAbi[] _abiList;
	
	private bool _prevScroll;
	private bool _updataFlg;
	
	private int _lv;

	private bool _begin;

	public CguiStcStatus ()
	{
	}

	public void SetText(eFont font, string text)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		fontObject.SetText(text);
	}

	public void SetElementTex(int idx, Sprite icon)
	{
		_ae.SetLayerSprite (ConvLayerIdx ((int)eLayer.element1 + idx), icon);
	}

	/// <summary>
	/// Writes one digit per rank layer from the left and hides unused layers, so 45 shows 4 and 5
	/// and hides the third. A value longer than three characters sets all three layers to the 9
	/// sprite. _lv keeps the value so Open can redraw it.
	/// </summary>
	public void SetLv(int lv)
	{
		int i;
		// Lvの最大桁数
		int LvColumnMax = 3;
		
		// Lvの文字列
		string lvtext = lv.ToString();
		
		// 値を保存
		_lv = lv;

		for(i = 0 ; i < LvColumnMax ; ++i)
		{
			// とりうる値を超えた場合
			if (lvtext.Length > LvColumnMax)
			{
				_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rank_num1 + i), _changeSprite[(int)eTexture.number_9]);
			}
			// Lvを切り替える
			else if(i < lvtext.Length)
			{
				// The digit's value indexes _changeSprite, matching number_0 through number_9 in
				// eTexture.
				_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rank_num1 + i), _changeSprite[int.Parse(lvtext[i].ToString())]);
				_ae.SetLayerActive(ConvLayerIdx((int)eLayer.rank_num1 + i), true);
			}
			else
			{
				_ae.SetLayerActive(ConvLayerIdx((int)eLayer.rank_num1 + i), false);
			}
		}
	}

	public override void Open(float time = 0.0f)
	{
        if (!_begin)
        {
			Begin ();
        }

		base.Open (time);

		UpdateView ();
		SetLv (_lv);
		UpdateScrollInfo ();
        UpdateSetInfo();
	}
	
	protected override void Init ()
	{
		int i;
		
		System.Collections.Generic.List<CguiObject.sChild> childList = new System.Collections.Generic.List<CguiObject.sChild>();
		
		for (i=0 ; i<_childInfo.Length ; ++i)
		{
			childList.Add(_childInfo[i]);
		}
		
		// Inserting five copies right after abi puts the six ability rows at children 3 to 8, the
		// range later set in m_startScrChildIdx and m_endScrChildIdx.
		for (i=0 ; i<cABILITY_NUM - 1 ; ++i)
		{
			childList.Insert((int)eChild.abi+1, _childInfo[(int)eChild.abi]);
		}
		
		SetChildInfoArray(childList.ToArray());

		for (i=0; i<cABILITY_NUM ; ++i)
		{
			SetChildPosZ((int)eChild.abi+i, -40f);
		}

		base.Init ();
		
		m_objScrType = CguiScrollBase.eScrollType.vertical;
		
		m_initObjPos = new Vector3 ( 0f, 0f, 0f );
		m_dispObjRow = 4;
		m_dispObjColumn = 1;
		
		m_objSize = new Vector2 ( 580f, 75f );
		
		m_startScrChildIdx = (int)eChild.abi;
		m_endScrChildIdx = (int)eChild.abi + (int)cABILITY_NUM - 1;
		m_duplicateChild = true;
		
		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
	}
	
	protected override void Begin()
	{
		if(!_begin)
		{
			base.Begin ();

			CguiScrollBarBase scrljump = _childInfo[(int)eChild.scrollBar].gui as CguiScrollBarBase;

			// スクロールバーのタイプHorizontal
			scrljump.SetScrollType(false);
			// スクロールバーのサイズ
			scrljump.SetScrollBarSize(326);

			SetScrollBar(scrljump);

			CfontObject fontObject;
			float size = 20f;
			Color32 color = new Color32(255, 255, 255, 255);
			Color32 outline = new Color32(0, 10, 63, 255);
			Vector2 ofsSize = new Vector2(2.0f, 2.0f);

			for (int i=0; i<_fontCtrl.GetFontCount() ; ++i)
			{
				fontObject = _fontCtrl.GetFontObject(i);

				fontObject.SetFontSize(size);
				fontObject.SetAnchor( eFontAnchor.ml );
				fontObject.SetColor((Color)color);
				fontObject.SetOutline(true);
				fontObject.SetOutlineColor((Color)outline);
				fontObject.SetOutlineOffset(ofsSize);
			}

			_begin = true;
		}
	}

	public int GetScrIdx()
	{
		return GetOfsBtnIdx (Offset);
	}

	/// <summary>
	/// Must be called before SetAbilityText or SetAbilityIcon, which ignore their data while the
	/// array is missing. Calling it again discards stored entries and returns the scroll to the
	/// top.
	/// </summary>
	public void SetItemNum(int num)
	{
		InitSetObjectNum (num);

		Offset = GetHeightToIndexInfo (0);
		UpdateSetInfo ();
		
		_abiList = new sAbi[num];
	}
	
	public int GetScrNum()
	{
		return (int)cABILITY_NUM;
	}

	/// <summary>
	/// Returns whether a scroll step has redrawn the list since the last call, then clears the
	/// flag, so each change is reported once.
	/// </summary>
	public bool GetUpdataFlag()
	{
		bool flg = _updataFlg;
		_updataFlg = false;
		
		return flg;
	}

	protected override void Run()
	{
		base.Run ();
		
		bool scroll = IsScroll();
		if(_prevScroll != scroll)
		{
			_prevScroll = scroll;
		}
	}

	protected override void UpdateMenuIdx()
	{
		if (!_updataFlg)
		{
			_updataFlg = true;
		}

		UpdateView();
	}

	/// <summary>
	/// Row i shows stored entry i plus the scroll index, so at index 2 row 0 shows entry 2. Rows
	/// past the end of the list are not touched.
	/// </summary>
	public void UpdateView()
	{
		int i;
		int objIdx = -1;
		CguiStcAbility ability = null;
		if (_abiList != null)
		{
			for (i=0 ; i<cABILITY_NUM ; ++i)
			{
				objIdx = i + GetScrIdx();
				if (objIdx < _abiList.Length)
				{
					ability = _childInfo[(int)eChild.abi + i].gui as CguiStcAbility;
					ability.SetText(CguiStcAbility.eFont.name, _abiList[objIdx].name);
					ability.SetText(CguiStcAbility.eFont.summary, _abiList[objIdx].summary);
					ability.SetAbilityIcon(_abiList[objIdx].icon);
				}
			}
		}
	}

	/// <summary>
	/// Only stores the texts; they appear on the next UpdateView, such as the one SetAbilityIcon
	/// runs.
	/// </summary>
	public void SetAbilityText(int idx, string name, string summary)
	{
		if (_abiList != null && idx < _abiList.Length)
		{
			_abiList[idx].name = name;
			_abiList[idx].summary = summary;
		}
	}
	public void SetAbilityIcon(int idx, Sprite icon)
	{
		if (_abiList != null && idx < _abiList.Length)
		{
			_abiList[idx].icon = icon;
		}
		UpdateView();
	}

	public void SetTrust(int trust)
	{
		CguiCrMnHeart crmnHeart = _childInfo[(int)eChild.heart].gui as CguiCrMnHeart;
		
		crmnHeart.SetTrust(trust);
	}
	public void SetGauge(float rate)
	{
		CguiStcLvGauge lvBar = _childInfo[(int)eChild.lvBar].gui as CguiStcLvGauge;
		
		lvBar.SetGauge(rate);
	}
	
}
