/*
 * Shows a column of four player cards and uses a deferred update scheme, with no buttons, password
 * or page control. Indexed setters fill the _playerInfo cache, and the sprite setters and
 * ClearInfo raise a per-card bit in _updateFlg. Open, or a Run pass with raised bits, pushes each
 * flagged entry into its CguiMrBtnPlayer card and clears the bit. Init must run first, because the
 * setters return at once while _playerInfo is null.
 */
using UnityEngine;

public class CguiMrSmallRoom : CguiAe
{
	/// <summary>
	/// Sizes the cache, the card child range and the four update bits. The flag switches handle
	/// only indexes 0 to 3.
	/// </summary>
	private const int c_playerNum = 4;
	private const float c_playerGuiHeight = 150f;

	//--------------------------------------------------------

	private sPlayerInfo[] _playerInfo;

	private int _updateFlg = 0;

	//--------------------------------------------------------
	//--選択ボタンインデックス
	public enum eBtnIdx
	{
		/// <summary>
		/// Card menu slots 0 to 3 with num 4, though this class never passes these values to a menu
		/// control.
		/// </summary>
		beginPlayer,		//家臣ボタン先頭
		player = beginPlayer + c_playerNum - 1,	//家臣ボタン
		endPlayer = player + 1,				//家臣ボタン最後尾
		playerNum = endPlayer - beginPlayer,//家臣人数
		num=playerNum,	//最大数
	};

	//--GUIチャイルド情報
	private enum eChild
	{
		/// <summary>
		/// After Init, the child array holds only the four cards, at indexes 0 to 3.
		/// </summary>
		beginPlayer,	//家臣
		player = beginPlayer + c_playerNum - 1,
		endPlayer = player + 1,
		playerNum = endPlayer - beginPlayer,
		num=playerNum
	};

	//--GUIチャイルド情報
	private enum eChildOrigin
	{
		/// <summary>
		/// The single origin entry that Init copies into all four card slots.
		/// </summary>
		player = 0,	//家臣
		num
	};
	//------------------
	//--更新フラグ
	private enum eUpdateFlg
	{
		/// <summary>
		/// One bit per card index. Indexes outside 0 to 3 map to 0 in both flag helpers and have no
		/// effect.
		/// </summary>
		player1 = 0x1,
		player2 = 0x2,
		player3 = 0x4,
		player4 = 0x8
	};
	//------------
	//--家臣情報
	private struct sPlayerInfo
	{
		public Sprite charaIcn;
		public Sprite godIcn;

		public string userName;
		public int rank;
		public int virtue;
		public string comment;
		public bool sub;
		public bool host;

		public int charaLv;		//キャラレベル
		public Sprite charaElement;
		public Sprite godElement;
		public int godLv;		//ゴッドレベル
		public int rare;		//レアリティ
		public Sprite mainAtkIcon;//物理
		public Sprite subAtkIcon;	//魔法

		public int hp;	//HP
		/// <summary>
		/// Speed is an int here, and SetParamInfo takes it as an int.
		/// </summary>
		public int speed;	//SPEED
		public int def;		//DEF
		/// <summary>
		/// Never written in this class, so it keeps its default false and is passed as false at
		/// every flush.
		/// </summary>
		public bool reflect;//REF

		public int mainAtk;		//物理攻撃力
		public int hitNum;		//物理回数
		public int subAtk;		//魔法攻撃力
		public int subHitNum;		//魔法回数
		public string skillName;			//スキル名
		public int skillTurn;		//スキルターン数

		public string titleName;
		public Sprite titleIcon;
		public Sprite titleFrame;

		public int godId;

		public int charaId;	//キャラID
	};

	//-----------
	//--家臣情報
	public void ClearInfo(int index)
	{
		// The reset leaves charaLv at 0, so the next flush calls Empty on this card.
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index] = new sPlayerInfo();
		
		SetPlayerUpdFlg(index,true);
	}
	//-----------
	//--共通情報
	public void SetCommonInfo(int index, int rank, string name, int virtue, string comment, bool sub)
	{
		// Stores these values without raising the update bit. They reach the card only when a
		// sprite setter or ClearInfo flags this index.
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].rank = rank;
		_playerInfo[index].userName = name;
		_playerInfo[index].virtue = virtue;
		_playerInfo[index].comment = comment;
		_playerInfo[index].sub = sub;
	}
	//---------
	//--キャラ
	public void SetCharaIcon(int index, Sprite charaIcn)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		// The bit is raised only when the sprite reference differs, so repeating the same sprite
		// causes no redraw.
		if(_playerInfo[index].charaIcn != charaIcn){
			_playerInfo[index].charaIcn = charaIcn;
			SetPlayerUpdFlg(index,true);
		}
	}

	//--属性アイコン
	public void SetCharaElement(int index, Sprite element)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		if(_playerInfo[index].charaElement != element){
			_playerInfo[index].charaElement = element;
			SetPlayerUpdFlg(index,true);
		}
	}

	//--キャラ情報
	public void SetCharaInfo(int index, int id,int lv)
	{
		// charaLv decides at the next flush whether the card is shown or emptied, but setting it
		// here does not flag the slot.
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].charaId = id;
		_playerInfo[index].charaLv = lv;
	}

	//---------
	//--ゴッド
	public void SetGodIcon(int index, Sprite godIcon)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		if(_playerInfo[index].godIcn != godIcon ){
			_playerInfo[index].godIcn = godIcon;
			SetPlayerUpdFlg(index,true);
		}
	}

	//--属性アイコン
	public void SetGodElement(int index, Sprite element)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		if(_playerInfo[index].godElement != element ){
			_playerInfo[index].godElement = element;
			SetPlayerUpdFlg(index,true);
		}
	}

	//--ゴッド情報
	public void SetGodInfo(int index, int id, int lv, int rare)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].godId = id;
		_playerInfo[index].godLv = lv;
		_playerInfo[index].rare = rare;
	}

	//-------
	//--攻撃
	public void SetAttackIcon(int index, Sprite main, Sprite sub)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
		
		// Each sprite is compared separately. Either change raises the same bit, so both changing
		// still gives one redraw.
		if(_playerInfo[index].mainAtkIcon != main ){
			_playerInfo[index].mainAtkIcon = main;
			SetPlayerUpdFlg(index,true);
		}
		if(_playerInfo[index].subAtkIcon != sub ){
			_playerInfo[index].subAtkIcon = sub;
			SetPlayerUpdFlg(index,true);
		}
	}

	//---------------------
	//--パラメーター(HP・速度・防御)
	public void SetParamInfo(int index, int hp, int speed, int def)
	{
		// No reflect parameter, so the cached reflect value stays as it was.
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].hp = hp;
		_playerInfo[index].speed = speed;
		_playerInfo[index].def = def;
		
	}

	//------------------------------------------
	//--攻撃情報(物魔数値・物魔段数・スキル名・スキルターン数)
	public void SetAttackInfo(int index, int mainAtk, int hitNum, 
									int subAtk, int subNum,
									string skillName, int skillTurn)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].mainAtk = mainAtk;
		_playerInfo[index].hitNum = hitNum;
		_playerInfo[index].subAtk = subAtk;
		_playerInfo[index].subHitNum = subNum;
		_playerInfo[index].skillName = skillName;
		_playerInfo[index].skillTurn = skillTurn;
	}

	//--------------------
	//--称号
	public void SetTitleIcon(int index, Sprite title, Sprite frame)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		if(_playerInfo[index].titleIcon != title ){
			_playerInfo[index].titleIcon = title;
			SetPlayerUpdFlg(index,true);
		}
		if(_playerInfo[index].titleFrame != frame ){
			_playerInfo[index].titleFrame = frame;
			SetPlayerUpdFlg(index,true);
		}
	}

	//--称号情報(称号名)
	public void SetTitleInfo(int index, string titleName)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].titleName = titleName;
	}

	//------------------------------
	//--家臣情報
	private void UpdatePlayerInfo(int index)
	{
		// Checks against the fixed card count, so this must only run after Init has allocated
		// _playerInfo.
		if( index < 0 || index >= c_playerNum ) return;
			
		//--家臣
		CguiMrBtnPlayer player = _childInfo[index+(int)eChild.beginPlayer].gui as CguiMrBtnPlayer;
		// The empty rule differs from the room screen: a level of 0 hides the card.
		if(_playerInfo[index].charaLv==0)
        {
			// Rank and name play no part in this test, so a slot with a non-zero level but rank 0
			// still gets a full card.
			player.Empty();
		} else {
			//--共通情報
			player.SetCommonInfo(_playerInfo[index].rank,
								_playerInfo[index].userName,
								_playerInfo[index].virtue,
								_playerInfo[index].comment,
								_playerInfo[index].sub);
			//--キャラ情報
			player.SetChara(_playerInfo[index].charaId,	//--キャラID
							_playerInfo[index].charaIcn,
							_playerInfo[index].charaLv,
							_playerInfo[index].charaElement);
			//--ゴッド情報
			player.SetGodParam( _playerInfo[index].godIcn,
								_playerInfo[index].godElement,
								_playerInfo[index].godLv,
								_playerInfo[index].rare,
								_playerInfo[index].godId);
			//--攻撃アイコン
			player.SetAttackIcon(_playerInfo[index].mainAtkIcon,_playerInfo[index].subAtkIcon);
			//--パラメーター
			player.SetParamInfo(_playerInfo[index].hp,_playerInfo[index].speed,_playerInfo[index].def,	_playerInfo[index].reflect);
			//--攻撃情報
			player.SetAttackInfo(_playerInfo[index].mainAtk,_playerInfo[index].hitNum,_playerInfo[index].subAtk,_playerInfo[index].subHitNum,_playerInfo[index].skillName,_playerInfo[index].skillTurn);
			//--称号
			player.SetTitleIcon(_playerInfo[index].titleName,_playerInfo[index].titleIcon,_playerInfo[index].titleFrame);
			// Shows the card again after an Empty, as the room screen does.
			player.UpdateDisp();
		}
	}

	//-------------------------
	//--更新フラグ
	private void SetPlayerUpdFlg(int index, bool enable)
	{
		// chkFlg stays 0 for indexes outside 0 to 3, so the update below changes nothing.
		int chkFlg = 0;
		switch(index)
		{
		case 0:	chkFlg = (int)eUpdateFlg.player1;		break;
		case 1:	chkFlg = (int)eUpdateFlg.player2;		break;
		case 2:	chkFlg = (int)eUpdateFlg.player3;		break;
		case 3:	chkFlg = (int)eUpdateFlg.player4;		break;
		}
		
		// Example: with _updateFlg 0b0011, setting index 3 (0x8) gives 0b1011, and clearing index
		// 0 then gives 0b1010.
		if(enable){	_updateFlg |=  chkFlg;}
		else{		_updateFlg &= ~chkFlg;}
	}
	/// <summary>
	/// True only when the card's bit is set; out-of-range indexes always give false.
	/// </summary>
	private bool IsPlayerUpdate(int index)
	{
		int chkFlg = 0;
		switch(index)
		{
		case 0:	chkFlg = (int)eUpdateFlg.player1;		break;
		case 1:	chkFlg = (int)eUpdateFlg.player2;		break;
		case 2:	chkFlg = (int)eUpdateFlg.player3;		break;
		case 3:	chkFlg = (int)eUpdateFlg.player4;		break;
		}
		
		return (_updateFlg&chkFlg)!=0;
	}

	//---------
	//--開始
	public override void Open( float time = 0.0f )
	{
		// Open only flushes flagged cards here; this screen has no start button to re-evaluate.
		base.Open(time);

		for(int loop=0; loop < c_playerNum;  loop ++)
		{
			if(IsPlayerUpdate(loop)){
				UpdatePlayerInfo(loop);
				//リセット
				SetPlayerUpdFlg(loop,false);
			}
		}
	}

	//---------
	//--初期化
	protected override void Init()
	{
		//--GUIオブジェクト情報
		CguiObject.sChild[] childinfo = new CguiObject.sChild[(int)eChild.num];
		{
			//--家臣
			int loop = 0;
			while(    loop < c_playerNum)
            {
				// All four card slots are filled from the one origin player entry.
				childinfo[(int)eChild.beginPlayer+loop] = _childInfo[(int)eChildOrigin.player];
				loop ++;
			}
		}
		// Installed before base.Init. Later lookups in this class use eChild indexes.
		SetChildInfoArray(childinfo);
		
		base.Init();
		
		// Allocating the cache here is what lets the setters start working.
		_playerInfo = new sPlayerInfo[c_playerNum];
		for(int loop=0; loop < c_playerNum;  loop ++)
		{
			_playerInfo[loop] = new sPlayerInfo();
			//--Gui再配置
			_childInfo[(int)eChild.beginPlayer+loop].gui.SetPosition( new Vector3(0,-loop * c_playerGuiHeight,  _childInfo[(int)eChild.beginPlayer+loop].posZ) );
		}
	}
	//---------------
	//--初期設定
	protected override void Begin()
	{
	}

	/// <summary>
	/// Begin does nothing here, not even base.Begin, so Run is where this screen's work happens.
	/// </summary>
	protected override void Run()
	{
		base.Run();

		//--表示フラグされている情報を更新する
		if(_updateFlg != 0)
		{
			// Runs only when a bit is set. Each flagged card is pushed and its bit cleared, so the
			// same data is not redrawn on later passes.
			for(int loop=0; loop < c_playerNum;  loop ++)
			{
				if(IsPlayerUpdate(loop)){
					UpdatePlayerInfo(loop);
					SetPlayerUpdFlg(loop,false);
				}
			}
		}
	}
}
