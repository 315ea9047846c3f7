/*
 * Scrolling panel of trait entries: a list of icon, name and description records is kept here and
 * copied into four reused CguiStgAbility rows for the part in view. SetScrollNum must come first,
 * as it sizes both the scroll range and the record array that SetAbiIcon, SetAbiData and UpdateAbi
 * read. Open resets the scroll to the top and fills the rows. Each scroll step calls UpdateAbi
 * again through UpdateMenuIdx.
 */
using UnityEngine;

/*=========================================================================================================

	特性スクロールパネル

=========================================================================================================*/
public class CguiStgAbilityPanel : CguiScrollBase
{
	public enum eFont
	{
		No,
		num
	}
	
	private enum eChild
	{
		scrollbar,
		abi,
		num,
	}
	
	private const int cLIST_ITEM_MAX = 4;
	
	private sAbi[] _abiList;

	/// <summary>
	/// Records are value types, so the setters copy one out, change it and store it back into the
	/// array.
	/// </summary>
	struct sAbi
	{
		public Sprite icon;
		public string name;
		public string data;
	}

	public CguiStgAbilityPanel()
	{
	}
	
	public void SetText(eFont font, string text)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		fontObject.SetText(text);
	}
	
	public override void Open( float time=0.0f )
	{
		base.Open( time );
		Offset = GetHeightToIndexInfo (0);
		UpdateSetInfo ();

		UpdateScroll(Offset, true);

		UpdateAbi ();
		UpdateScrollInfo ();
	}
	
	protected override void Init()
	{
		int i;
		
		System.Collections.Generic.List<CguiObject.sChild> childList = new System.Collections.Generic.List<CguiObject.sChild>();
		_childInfo[(int)eChild.abi].posZ = -12f;
		
		for (i=0 ; i<_childInfo.Length ; ++i)
		{
			childList.Add(_childInfo[i]);
		}
		
		// Three copies inserted after abi leave rows at children 1 to 4, so m_endScrChildIdx
		// equals cLIST_ITEM_MAX and SetSeparate can reach row idx at child idx+1.
		for (i=0 ; i<cLIST_ITEM_MAX-1 ; ++i)
		{
			childList.Insert((int)eChild.abi+1, _childInfo[(int)eChild.abi]);
		}
		
		SetChildInfoArray(childList.ToArray());
		
		base.Init();
		
		m_objScrType = CguiScrollBase.eScrollType.vertical;
		
		m_initObjPos = new Vector3 ( 0f, 0f, 0f );
		// Two rows of 100 units are visible at once, out of the four that are built.
		m_dispObjRow = cLIST_ITEM_MAX/2;
		m_dispObjColumn = 1;
		
		m_objSize = new Vector2 ( 580f, 100f );
		
		m_startScrChildIdx = (int)eChild.abi;
		m_endScrChildIdx = cLIST_ITEM_MAX;
		m_duplicateChild = true;

		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
	}

	protected override void UpdateMenuIdx()
	{		
		UpdateAbi();
	}

	protected override void Begin()
	{
		base.Begin ();
		int i;

		CguiScrollBarBase scrljump = _childInfo[(int)eChild.scrollbar].gui as CguiScrollBarBase;
		SetScrollBar(scrljump);

		scrljump.SetScrollType(false);
		scrljump.SetScrollBarSize(260);

		//共通設定
		CfontObject fontObject;
		float size = 18f;
		Color32 color = new Color32(255, 255, 255, 255);
		Color32 outline = new Color32(0, 34, 187, 255);
		Vector2 ofsSize = new Vector2(2.0f, 2.0f);
		for( i=0 ; i<_fontCtrl.GetFontCount() ; ++i )
		{
			fontObject = _fontCtrl.GetFontObject(i);
			fontObject.SetAnchor( eFontAnchor.ml );
			fontObject.SetOutline(true);
			fontObject.SetFontSize(size);
			fontObject.SetColor((Color)color);
			fontObject.SetOutlineColor((Color)outline);
			fontObject.SetOutlineOffset(ofsSize);
		}
		SetScrollPad(GetButtonCtrl());
	}

	public void SetAbiIcon(int idx, Sprite icon)
	{
		sAbi abi = _abiList[idx];
		abi.icon = icon;
		_abiList[idx] = abi;
	}

	public void SetAbiData(int idx, string name, string data)
	{
		sAbi abi = _abiList[idx];
		abi.name = name;
		abi.data = data;
		_abiList[idx] = abi;
	}

	public int GetScrIdx()
	{
		return GetOfsBtnIdx (Offset);
	}

	public void PosReset()
	{
		Offset = GetHeightToIndexInfo (0);
		UpdateSetInfo ();
	}
	/// <summary>
	/// Row i shows record i plus the scroll index; rows past the last record are left as they were.
	/// </summary>
	public void UpdateAbi()
	{
		for (int i=0 ; i<cLIST_ITEM_MAX ; ++i)
		{
			int idx = i + GetScrIdx();
			if(idx < _abiList.Length)
			{
				CguiStgAbility ability = _childInfo[(int)eChild.abi+i].gui as CguiStgAbility;
				ability.SetIcon(_abiList[idx].icon);
				ability.SetText(CguiStgAbility.eFont.name, _abiList[idx].name);
				string[] stringList = null;
				// The description is split on line breaks, with empty lines dropped. The first two
				// lines fill the two summary fonts, a missing second line clears summary2, and any
				// further lines are not shown.
				if (!string.IsNullOrEmpty(_abiList[idx].data))
				{
					Cstring.SplitCodeNewLine( out stringList, _abiList[idx].data, System.StringSplitOptions.RemoveEmptyEntries );
				}
				if (stringList != null && stringList.Length > 0)
				{
					ability.SetText(CguiStgAbility.eFont.summary1, stringList[0]);
					if (stringList.Length > 1)
					{
						ability.SetText(CguiStgAbility.eFont.summary2, stringList[1]);
					}
					else
					{
						ability.SetText(CguiStgAbility.eFont.summary2, string.Empty);
					}
				}
				else
				{
					ability.SetText(CguiStgAbility.eFont.summary1, string.Empty);
					ability.SetText(CguiStgAbility.eFont.summary2, string.Empty);
				}

                // 最後は出さない
				if (idx != _abiList.Length - 1)
				{
					ability.SetSeparate(true);
				}
				else
				{
					ability.SetSeparate(false);
				}
			}
		}
	}
	
	/// <summary>
	/// idx counts rows on screen, not records, and is offset by one past the scroll bar child.
	/// </summary>
	public void SetSeparate(int idx, bool flg)
	{
		CguiStgAbility ability = _childInfo[idx+1].gui as CguiStgAbility;
		ability.SetSeparate(flg);
	}


	//--------------------------------------------------------
	
	//itemのアイテム数
	public void SetScrollNum(int num)
	{
		InitSetObjectNum (num);
		_abiList = new sAbi[num];

		// Each slot starts with a null icon and null strings; a null description is shown as two
		// empty summaries.
		for (int i=0 ; i<_abiList.Length ; ++i)
		{
			_abiList[i] = new sAbi();
		}
	}
}
