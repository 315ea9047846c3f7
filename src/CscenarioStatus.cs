/*
 * Static scenario menu state shared between screens: the selected scenario and character, previous
 * level, experience and trust values, menu and page positions, and the last scenario read per
 * character. It also caches a work master list loaded by CreateWorkList, which IsWork searches, so
 * CreateWorkList must run before IsWork. ClearWorkList releases that list.
 */
using System.Collections.Generic;

public class CscenarioStatus
{
	private const int CWORK_TYPE	= 63;

	static private long	_selectSceDataID = 0;		// 入った時の(最初の)シナリオデータID
	static private long _selectUserCharaID = 0;		// 選択したﾕｰｻﾞｰｷｬﾗID

	static private int	_prevCharaLv = 0;			// 変化前のレベル
	static private uint _prevCharaExp = 0;			// 変化前の経験値
	static private int _prevCharaTrust = 0;			// 変化前の契約度

	static private int 	_state = 0;					// 状態
	static private int 	_prevState = 0;				// 変化前状態
	static private int 	_menuNo = 0;				// ﾒﾆｭｰ
	static private int 	_pageIdx = 0;				// 現在ページ
	static private int	_scrIdx = 0;
	static private int[] _selectNo = null;			// 選択番号

	static private int _eventResultNext = 0;		// リザルトからのお話ボタンで何をするか

	static private List<elrinex.entity.WorkMasterData>	_workTemp = null;// ワーク要求用

	private static Dictionary<long,long> _lastReadDic = null; // <キャラID, 最後に読んだシナリオデータID>

	// <summary>
	// 最後に読んだ場所を設定
	// </summary>
	public static void SetLastRead( long charaId, long sceDataId )
	{
		// Creates the map on first use and overwrites any earlier entry, so only the latest
		// scenario per character is kept.
		if( _lastReadDic == null )
		{
			_lastReadDic = new Dictionary<long, long>();
		}
		if( _lastReadDic.ContainsKey( charaId ) )
		{
			_lastReadDic[charaId] = sceDataId;
		}
		else
		{
			_lastReadDic.Add( charaId, sceDataId );
		}
	}
	// <summary>
	// 最後に読んだ場所を取得
	// </summary>
	public static long GetLastRead( long charaId )
	{
		// Returns 0 when nothing has been recorded for the character.
		if( _lastReadDic != null && _lastReadDic.ContainsKey( charaId ) )
		{
			return _lastReadDic[charaId];
		}
		return 0;
	}

	//==============================================================↓プロパティ
	static public long selectSceDataID
	{
		set{ _selectSceDataID = value; }
		get{ return _selectSceDataID; }
	}
	
	//==============================================================↓プロパティ
	static public long selectUserCharaID
	{
		set{ _selectUserCharaID = value; }
		get{ return _selectUserCharaID; }
	}
	
	//==============================================================↓プロパティ
	static public int prevCharaLv
	{
		set{ _prevCharaLv = value; }
		get{ return _prevCharaLv; }
	}

	//==============================================================↓プロパティ
	static public uint prevCharaExp
	{
		set{ _prevCharaExp = value; }
		get{ return _prevCharaExp; }
	}

	//==============================================================↓プロパティ
	static public int prevCharaTrust
	{
		set{ _prevCharaTrust = value; }
		get{ return _prevCharaTrust; }
	}

	//==============================================================↓プロパティ
	static public int state
	{
		set{ _state = value; }
		get{ return _state; }
	}
	
	//==============================================================↓プロパティ
	static public int prevState
	{
		set{ _prevState = value; }
		get{ return _prevState; }
	}
	
	//==============================================================↓プロパティ
	static public int menuNo
	{
		set{ _menuNo = value; }
		get{ return _menuNo; }
	}
	
	//==============================================================↓プロパティ
	static public int pageIdx
	{
		set{ _pageIdx = value; }
		get{ return _pageIdx; }
	}
	
	//==============================================================↓プロパティ
	static public int ScrIdx
	{
		set{ _scrIdx = value; }
		get{ return _scrIdx; }
	}
	
	//==============================================================↓プロパティ
	static public int[] selectNo
	{
		set{ _selectNo = value; }
		get{ return _selectNo; }
	}

	//==============================================================↓プロパティ
	static public int eventResultNext
	{
		set{ _eventResultNext = value; }
		get{ return _eventResultNext; }
	}

	//==============================================================↓
	static public void Clear()
	{
		// Resets selection and navigation fields. _state, _prevCharaTrust, the last-read map and
		// the work list keep their values.
		_selectSceDataID = 0;
		_selectUserCharaID = 0;
		
		_prevCharaLv = 0;
		_prevCharaExp = 0;
		
		_prevState = 0;
		
		_menuNo = 0;
		_pageIdx = 0;
		_scrIdx = 0;
		
		_selectNo = null;

		// eventResultNext is left at 9, not 0, after Clear.
		_eventResultNext = 9;
	}

	public static void CreateWorkList()
	{
		// Replaces the cached list with the work master entries for CWORK_TYPE.
		_workTemp = Cserver.GetMasterWorkAchievementType( CWORK_TYPE );	// シナリオタグを取得.quest_storyマスターのカラム
	}

	//==============================================================↓シナリオが存在しているか
	public static bool IsWork( long sceDataId )
	{
		int i;
		bool	bRet = false;

		// Linear search comparing each entry's value1 with sceDataId; throws if the list has not
		// been created or was released by ClearWorkList.
		for( i = 0; i < _workTemp.Count; i++ )
		{
			if( _workTemp[i].value1 == sceDataId )
			{
				bRet = true;
				break;
			}
		}

		return bRet;
	}
	
	//==============================================================↓
	static public void ClearWorkList()
	{
		// Empties and drops the list, so CreateWorkList must run again before the next IsWork.
		if( _workTemp != null )
		{
			_workTemp.Clear();
			_workTemp = null;
		}
	}
}
