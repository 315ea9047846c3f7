/*
 * Panel that combines an experience text block with three character key panels. Init caches the
 * text block found inside the rank child, and the panel inside each of the char1_key to char3_key
 * children. Every public method then forwards to one of these cached objects, and the indexed
 * methods address panels by slot 0 to 2. Init must run before any of them is called. Begin puts
 * the title child into the chara scene state, and Open hides the next icon.
 */
using UnityEngine;

public class CguiReChDspAll : CguiAe
{
	enum eChild
	{
		/// <summary>
		/// start_chara and char1_key are both 3, and end_chara and num are both 6. chara_num is 5 -
		/// 3 + 1 = 3 panels.
		/// </summary>
		icon_next = 0,	//	Charaページ下限
		title,
		rank,
		start_chara,
		char1_key = 3, 
		char2_key,
		char3_key,
		end_chara = 6,
		num = 6,		//	最大Child数
		chara_num = char3_key - char1_key + 1,
	}

	/// <summary>
	/// Experience text block taken from the rank child in Init.
	/// </summary>
	CguiReChPtTxtEtc _expText;
	/// <summary>
	/// One key panel per character slot, filled in Init.
	/// </summary>
	CguiReChPtDspKey[]		_charaKeyTable;

	public CguiReChDspAll()
	{
	}
	
	public override void Open( float time)
	{
		base.Open(time);

		SetNextIconHide( true);
	}

	protected override void Init ()
	{
		base.Init ();

		CguiReChTxtEtc textEtc = _childInfo[ ( int )eChild.rank].gui as CguiReChTxtEtc;
		_expText = textEtc.GetClassPtTxtEtc();

		_charaKeyTable = new CguiReChPtDspKey[ (int)eChild.chara_num];
		for ( int i = 0; i < ( int )eChild.chara_num; i++)
		{
			// Slot i reads child 3 + i, so slots 0 to 2 map to children 3 to 5.
			CguiReChDspKey dspKey = _childInfo[ i + ( int )eChild.char1_key].gui as CguiReChDspKey;
			_charaKeyTable[i] = dspKey.GetClassPtDspKey();
		}
	}

	protected override void Begin ()
	{
		base.Begin ();

		CguiReRecDspTitle titleObj = _childInfo[ ( int )eChild.title].gui as CguiReRecDspTitle;
		titleObj.SetSceneState( CguiReRecPtDspTitle.eSceneState.chara);
	}

	protected override void Run ()
	{
		base.Run ();
	}

	public void SetNextIconHide( bool flg)
	{
		// Showing the icon also opens it again after unhiding it. Hiding only hides it.
		_childInfo[ ( int )eChild.icon_next].gui.Hide( flg);

		if ( flg == false)
		{
			_childInfo[ ( int )eChild.icon_next].gui.Open();
		}
	}
	
	public void SetExpData( int prevRank, uint getExp, uint prevExp, uint[] nextExpTable)
	{
		_expText.SetRank( prevRank);
		_expText.SetEXP( getExp);
		_expText.SetNextExp( prevExp, nextExpTable);
	}
	
	public void SetExpGage( float startRate , float maxRate, float time, bool lvMax)
	{
		_expText.SetGauge( startRate, maxRate, time, lvMax);
	}

	public void StartExpAnim()
	{
		_expText.AnimStart();
	}
	
	public bool IsExpAnimEnd()
	{
		return _expText.IsEnd();
	}

	public void SkipExpAnim()
	{
		_expText.SetSkip();
	}
	
	public bool GetExpGaugeUp()
	{
		return _expText.GetGaugeUp();
	}

	public void ExpGaugeStop()
	{
		_expText.GaugeStop();
	}
	
	public void ExpGaugeReStart()
	{
		_expText.GaugeReStart();
	}
	
	public void SetExpGaugeUpStop( bool flg)
	{
		_expText.SetGaugeUpStop( flg);
	}
	
	public bool IsExpGaugeStop()
	{
		return _expText.IsGaugeStop();
	}

	public void SetCharaHide( int idx, bool flg)
	{
		
		// idx is a slot from 0 to 2. Any other value throws IndexOutOfRangeException.
		_charaKeyTable[idx].SetHide( flg);
	}

	public void SetPtCharaIcon( int idx, int id, int lv ,Sprite spr)
	{
		_charaKeyTable[idx].SetCharaIcon( id, lv , spr );
	}

	public void SetPtGetKeyNum( int idx, int key_num)
	{
		_charaKeyTable[idx].SetGetKeyNum( key_num);
	}

	public void SetPtLockIcon( int idx , Sprite body , Sprite haps )
	{
		_charaKeyTable[ idx].SetLockIcon( body , haps);
	}
	
	public void StartKeyAnim( int idx)
	{
		_charaKeyTable[ idx].AnimStart();
	}

	public bool IsKeyAnimEnd( int idx)
	{
		return _charaKeyTable[ idx].IsEnd();
	}
	
	public void SetKeyGage( int idx, float startRate, float maxRate, float time, bool Max)
	{
		_charaKeyTable[ idx].SetGauge( startRate, maxRate, time, Max);
	}

	/// <summary>
	/// The gained count is set first, then the starting count and the threshold table. In
	/// CguiReChPtDspKey, SetGetKeyNum also resets the shown gained number to 0.
	/// </summary>
	public void SetKeyData( int idx, int getKey, int prevKey, int[] keyTable)
	{
		_charaKeyTable[ idx].SetGetKeyNum( getKey);
		_charaKeyTable[ idx].SetNextKey( prevKey, keyTable);
	}

	public void SetKeyTex( int idx , Sprite tex)
	{
		_charaKeyTable[ idx].SetKeyTex( tex);
	}

	public void SkipKeyAnim( int idx)
	{
		_charaKeyTable[ idx].SetSkip();
	}

	public void SetTitleText( int idx ,CguiReChPtDspKey.eFont font , string text)
	{
		_charaKeyTable[ idx].SetText( font , text);
	}

	public bool GetGaugeUp( int idx)
	{
		return _charaKeyTable[ idx].GetGaugeUp();
	}

	public void GaugeStop( int idx)
	{
		_charaKeyTable[ idx].GaugeStop();
	}
	
	public void SetGaugeUpStop( int idx, bool flg)
	{
		_charaKeyTable[ idx].SetGaugeUpStop( flg);
	}

	public void GaugeReStart( int idx)
	{
		_charaKeyTable[ idx].GaugeReStart();
	}

	public bool IsGaugeStop( int idx)
	{
		return _charaKeyTable[ idx].IsGaugeStop();
	}

	public void SetKeyRate(int rate)
	{
		// Applies one rate to all three slots. The overload below sets the rate for a single slot.
		for (int i = 0; i < (int)eChild.chara_num; i++)
		{
			_charaKeyTable[i].SetKeyRate(rate);
		}

	}

	public void SetKeyRate( int idx, int rate)
	{
		_charaKeyTable[idx].SetKeyRate(rate);
	}
}
