/*
 * Shows a scrolling list of work entries through nine reusable CguiWoWaku panels, with a
 * CguiWoOver tab header above and a CguiWoUnder button bar below. The full data is kept in
 * _workInfo, which is filled by CreateArray, SetWorkInfo, SetStudentID and SetIcon. Panel i always
 * shows row GetOfsBtnIdx(Offset) + i, so UpdateMenuIdx and UpdateInfo copy rows into panels after
 * the offset or the data changes. GetPushBtn maps a pressed panel back to its row. The lower bar's
 * change button flips _change, which swaps which text fields the panels display.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiWoWorkSet : CguiPcPurchasePt
{
	public enum eBtnType
	{
		change = 0,
		fix,
		get,
		taken,
	}
	
	private enum eChild
	{
		scrbar,
		upper,
		lower,
		info,
	}
	
	struct sWorkInfo
	{
		public long workID;
		public long studentID;
		public string title;
		public string name;
		public string explain1;
		public string explain2;
		public int progress;
		public int btnType;
		public bool btnActive;
		public Sprite icon;
		public int stamp;
		public bool playStamp;
		public int type;
	}
	
	private sWorkInfo[] _workInfo;
	
	private int _change;
	
	public void HideReceiveAll()
	{
		CguiWoUnder a = (CguiWoUnder)( _childInfo[(int)eChild.lower].gui );
		a.HideReceiveAll();
	}
	
	public void UpdateSet()
	{
		int j;
		for( j = 0; j < 9; ++j )
		{
			// The panels sit at child indices 3 to 11, after the scroll bar, the header and the
			// lower bar.
			_childInfo[j+3].gui.Open(0f);
		}
			
		// Offset is reset first because UpdateMenuIdx reads it to choose which rows the panels
		// show, so the list returns to its first row.
		Offset = 0f;
		UpdateScroll( Offset );
		UpdateMenuIdx();
		UpdateSetInfo();
	}
	
	public int GetInfoNum()
	{
		int ret = 0;
		if(_workInfo != null)
		{
			ret = _workInfo.Length;
		}
		return ret;
	}
	
	public override int GetPushBtn()
	{
		int ret = -1;
		
		for( int i = 0; i < 9; i++ )
		{
			CguiWoWaku waku = (CguiWoWaku)( _childInfo[i + 3].gui );
			if( ( waku.GetMenuCtrl().GetPushBtn() ) != -1 )
			{
				// Turns a panel number into a row number; for example, panel 2 with an offset
				// index of 5 gives row 7.
				ret = i + GetOfsBtnIdx(Offset);
				break;
			}
		}
		
		return ret;
	}
	
	public long GetWorkID( int btn )
	{
		if( btn < 0 || btn >= _workInfo.Length )
		{
			return 0;
		}
		return _workInfo[btn].workID;
	}
	
	public long GetStudentID( int btn )
	{
		if( btn < 0 || btn >= _workInfo.Length )
		{
			return 0;
		}
		return _workInfo[btn].studentID;
	}
	
	public int GetBtnType( int btn )
	{
		if( btn < 0 || btn >= _workInfo.Length )
		{
			return -1;
		}
		return _workInfo[btn].btnType;
	}
	
	public bool GetBtnEnable( int btn )
	{
		if( btn < 0 || btn >= _workInfo.Length )
		{
			return false;
		}
		return _workInfo[btn].btnActive;
	}
	
	public int GetIdx( long workId )
	{
		int ret = -1;
		
		if( _workInfo != null )
		{
			int i;
			for( i = 0; i < _workInfo.Length; i++ )
			{
				if( _workInfo[i].workID == workId )
				{
					ret = i;
					break;
				}
			}
		}
		
		return ret;
	}

	public void SetTitle( int title, Sprite sp1, Sprite sp2, int idx)
	{
		CguiChangeSprite titleText = (CguiChangeSprite)( _childInfo[(int)eChild.upper].gui );
		titleText.SetSprite( 0, title );
		
		CguiChangeSprite before = (CguiChangeSprite)( titleText.GetChild(0) );
		before.SetSprite( 0, sp1 );
		
		CguiChangeSprite after = (CguiChangeSprite)( titleText.GetChild(1) );
		after.SetSprite( 0, sp2 );
		
		float ofs = 0f;
		
		// Horizontal offset of the two side sprites from the centre: 40 for idx 0, 3 and 5, 14 for
		// 1, 26 for 4, and 0 for any other value, which stacks both sprites at the centre.
		switch( idx )
		{
		case 0: ofs = 40f; break;
		case 1: ofs = 14f; break;
		case 3: ofs = 40f; break;
		case 4: ofs = 26f; break;
		case 5: ofs = 40f; break;
		default: break;
		}
		
		before.SetPosition( new Vector3(-ofs, 0f, -100f) );
		after.SetPosition( new Vector3(ofs, 0f, -100f) );
		
		titleText.SetLayerPosition(0, new Vector3(0f, 0f, -100f) );
	}
	
	public void SetType( int type )
	{
		for( int i = 0; i < 9; i++ )
		{
			CguiWoWaku a = (CguiWoWaku)( _childInfo[(3 + i)].gui );
			a.SetType(type);
		}
	}
	
	public void Reward( int idx, int stamp )
	{
		// The stamp animation is only flagged here; it plays when UpdateInfo next draws this row,
		// which UpdateMenuIdx does only if the row is among the visible nine.
		_workInfo[idx].btnActive = false;
		_workInfo[idx].stamp = stamp;
		_workInfo[idx].playStamp = true;
		
		UpdateMenuIdx();
	}
	
	public int GetTabBtn()
	{
		return _childInfo[(int)eChild.upper].gui.GetMenuCtrl().GetPushBtn();
	}
	
	public void SetTabSelect( int idx )
	{
		CguiWoOver a = (CguiWoOver)_childInfo[(int)eChild.upper].gui;
		a.SetTabSelect(idx);
	}

	public void SetTabUpdateIcn( int idx, bool enable )
	{
		CguiWoOver upper = (CguiWoOver)_childInfo[(int)eChild.upper].gui;
		upper.SetTabUpdateIcn(idx, enable);
	}

	public void SetDisableIdx( int idx )
	{
		CguiWoOver upper = _childInfo[(int)eChild.upper].gui as CguiWoOver;
		if( upper != null )
		{
			upper.SetDisableIdx(idx);
		}
	}
	
	public void ResetPos()
	{
		CguiWoOver upper = _childInfo[(int)eChild.upper].gui as CguiWoOver;
		if(upper != null)
		{
			upper.ResetPos();
		}
	}

	/// <summary>
	/// Stores data only; nothing is drawn until UpdateMenuIdx or UpdateSet runs, and CreateArray
	/// must have sized the array first.
	/// </summary>
	public void SetWorkInfo( int idx, long id, string title, string name, string explain1, string explain2, int progress, int btnType, int stamp, bool btnActive, int type )
	{
		_workInfo[idx].workID = id;
		_workInfo[idx].title = title;
		_workInfo[idx].name = name;
		_workInfo[idx].progress = progress;
		_workInfo[idx].btnType = btnType;
		_workInfo[idx].stamp = stamp;
		_workInfo[idx].explain1 = explain1;
		_workInfo[idx].explain2 = explain2;
		_workInfo[idx].btnActive = btnActive;
		_workInfo[idx].type = type;
	}
	
	public void SetStudentID( int idx, long studentID )
	{
		_workInfo[idx].studentID = studentID;
	}
	
	public void SetIcon( int idx, Sprite sp )
	{
		if( sp != _workInfo[idx].icon )
		{
			_update = true;
		}
		_workInfo[idx].icon = sp;
	}
	
	public override void Open( float time = 0f )
	{
		base.Open( time );
		
		_change = 0;
	}

	protected override void InitOpen()
	{
	}
	
	protected override void SetBtnEnabled( bool enabled )
	{
		for( int i = 0; i < 9; i++ )
		{
			CguiWoWaku a = (CguiWoWaku)( _childInfo[(3 + i)].gui );
			
			if( _workInfo == null )
			{
				a.SetBtnEnabled( enabled );
			}
			else
			{
				int ofsIdx = GetOfsBtnIdx( Offset );
				int idx = ofsIdx + i;
				if( idx >= _workInfo.Length || idx < 0 )
				{
					a.SetBtnEnabled( false );
				}
				else
				{
					// A panel accepts presses only when input is enabled overall, its row is
					// active and its button type is 0 or more, so a row with type -1, whose button
					// is hidden, stays disabled.
					a.SetBtnEnabled( enabled && _workInfo[idx].btnActive && _workInfo[idx].btnType >= 0 );
				}
			}
		}
	}
	
	protected override void CreateArray( int num )
	{
		_workInfo = new sWorkInfo[num];
	}
	
	protected override void UpdateMenuIdx()
	{
		if( _workInfo == null )
		{
			return;
		}
		
		int i;
		int ofsIdx = GetOfsBtnIdx(Offset);
		for( i = 0; i < 9; i++ )
		{
			int idx = ofsIdx + i;
			if( idx >= _workInfo.Length )
			{
				break;
			}
			
			UpdateInfo( i, idx );
		}
	}
	
	protected override void UpdateInfo( int ii, int idx, int move = 0 )
	{
		CguiWoWaku ca = (CguiWoWaku)( _childInfo[(3 + ii)].gui );

		if( idx >= 0 )
		{
			ca.SetName( _workInfo[idx].name );
			ca.SetStamp( _workInfo[idx].stamp );
			ca.SetBtnType( _workInfo[idx].btnType );
			ca.SetBtnActive( _workInfo[idx].btnActive );
			ca.SetProgress( _workInfo[idx].progress );
			// Replaces the name set above: _change 0 shows the title with explain1, and 1 shows
			// the name with explain2.
			if( _change == 0 )
			{
				ca.SetName( _workInfo[idx].title );
				ca.SetExplain( _workInfo[idx].explain1 );
			}
			else if( _change == 1 )
			{
				ca.SetName( _workInfo[idx].name );
				ca.SetExplain( _workInfo[idx].explain2 );
			}
			// The same sprite goes to both icon children, and each panel's Open hides the one that
			// does not fit its type.
			ca.SetIconTr( _workInfo[idx].icon, _workInfo[idx].studentID );
			ca.SetIconWo( _workInfo[idx].icon );
			
			if( _workInfo[idx].playStamp )
			{
				ca.PlayStamp();
				_workInfo[idx].playStamp = false;
			}
			
			ca.SetBoard( _workInfo[idx].type );
		}
	}

	protected override void ChildSetting()
	{
		List<CguiObject.sChild> newChildInfo = new List<CguiObject.sChild>();
		newChildInfo.Add(_childInfo[(int)eChild.scrbar]);
		newChildInfo.Add(_childInfo[(int)eChild.upper]);
		newChildInfo.Add(_childInfo[(int)eChild.lower]);
		int i;
		for( i = 0; i < 9; i++ )
		{
			newChildInfo.Add(_childInfo[(int)eChild.info]);
		}
		SetChildInfoArray(newChildInfo.ToArray());
	}
	
	protected override void FontSetting( int num )
	{
	}
	
	protected override void Init()
	{
		base.Init();

		//下のスクロールエリア
		m_startScrChildIdx = (int)eChild.info;
		// The scrolled children start at the first panel, index 3, and the end index lies
		// m_dispObjRow + 1 beyond it; for example, a value of 8 gives 12.
		m_endScrChildIdx = m_startScrChildIdx + m_dispObjRow + 1;
	}
	
	protected override void Run()
	{
		base.Run();
		// Button 0 of the lower bar is its change button; each press flips _change between 0 and 1
		// and redraws the visible rows.
		if( _childInfo[ (int)eChild.lower ].gui.GetMenuCtrl().GetPushBtn() == 0 )
		{
			if( _change == 0 )
			{
				_change = 1;
			}
			else if( _change == 1 )
			{
				_change = 0;
			}

			UpdateMenuIdx();
		}
	}
}
