/*
 * Drives a room screen that shows four player cards, a cancel button, a start button, a
 * page-change control and a password widget. Callers push each player's data through the indexed
 * setters. The setters only store it in the _playerInfo cache, and the sprite setters and
 * ClearInfo also raise that player's bit in _updateFlg. Open, and any Run pass that finds a raised
 * bit, copies each flagged entry into its CguiMrBtnPlayer card with UpdatePlayerInfo, clears the
 * bit and re-evaluates the start button. Init must run before any setter takes effect, because the
 * setters return at once while _playerInfo is null.
 */
using UnityEngine;
using System;

public class CguiMrMultiRoom : CguiAe
{
	/// <summary>
	/// Four card slots. The enum ranges, the _playerInfo array and the four eUpdateFlg bits all
	/// depend on this value, and the flag switches handle only indexes 0 to 3.
	/// </summary>
	private const int c_playerNum = 4;
	/// <summary>
	/// Vertical step between cards: Init places card i at y = -i * 150, so the fourth card (i = 3)
	/// sits at y = -450.
	/// </summary>
	private const float c_playerGuiHeight = 150f;

	//--------------------------------------------------------

	private sPlayerInfo[] _playerInfo;
	/// <summary>
	/// Set only by SetHost. IsDispStartBtn requires it before the start button can appear.
	/// </summary>
	private bool _host;

	/// <summary>
	/// Bit mask of cards whose cached data has not yet been pushed to the GUI. Bit 1 &lt;&lt; i
	/// belongs to card i, as listed in eUpdateFlg.
	/// </summary>
	private int _updateFlg = 0;
	
	/// <summary>
	/// Last state given to SetBtnEnable. It starts true, so a first call with true does nothing.
	/// </summary>
	private bool _btnEnable = true;

	//--------------------------------------------------------
	//--選択ボタンインデックス
	public enum eBtnIdx
	{
		btnCancel,			//キャンセルボタン
		btnStart,			//スタートボタン
		beginPlayer,		//プレイヤープレゼント先頭
		/// <summary>
		/// With four players the values resolve to btnCancel 0, btnStart 1, beginPlayer 2, player
		/// 5, endPlayer 6, playerNum 4 and num 6, so menu slots 2 to 5 are the cards.
		/// </summary>
		player = beginPlayer + c_playerNum - 1,	//プレイヤープレゼント
		endPlayer = player + 1,				//プレイヤープレゼント最後尾
		playerNum = endPlayer - beginPlayer,//プレイヤー人数
		num = beginPlayer + playerNum,	//最大数
	};

	//--GUIチャイルド情報
	private enum eChild
	{
		btnL = 0,//ボタンL
		btnR,	//ボタンR
		beginPlayer,	//プレイヤー
		player = beginPlayer + c_playerNum - 1,
		endPlayer = player + 1,
		playerNum = endPlayer - beginPlayer,
		/// <summary>
		/// Indexes into the child array after Init remaps it: btnL 0, btnR 1, cards 2 to 5, change
		/// 6 and password 7, giving 8 entries.
		/// </summary>
		change = beginPlayer + playerNum,	//スクロールバー

		password,
		num
	};

	//--GUIチャイルド情報
	private enum eChildOrigin
	{
		/// <summary>
		/// Indexes into the child array as it is before Init replaces it. Init copies change,
		/// password, btnL, btnR and player from it; detail and scrollbar are not carried over.
		/// </summary>
		detail = 0,	//詳細
		change,	//スクロールバー

		password,
		btnL,
		btnR,
		player,	//プレイヤー

		scrollbar,//スクロールバー

		num
	};

	//------------------
	//--更新フラグ
	private enum eUpdateFlg
	{
		/// <summary>
		/// One bit per card index. SetPlayerUpdFlg and IsPlayerUpdate map indexes 0 to 3 onto these
		/// bits, and any other index maps to 0 and has no effect.
		/// </summary>
		player1 = 0x1,
		player2 = 0x2,
		player3 = 0x4,
		player4 = 0x8
	};
	//------------
	//--プレイヤー情報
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
		public float speed;	//SPEED
		public int def;		//DEF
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

	//------------------------------------------------------------
	//--家臣ボタンを選択できなくする処理
	public void SetBtnEnable(bool enable)
	{
		// Returns early when the state is unchanged, so repeated calls with the same value leave
		// the cards alone.
		if(_btnEnable==enable) return;
		_btnEnable = enable;

		for(int i=0;i<c_playerNum;i++){
			CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+i].gui as CguiMrBtnPlayer;
			if(btnPlayer!=null){
				// The first argument is false here and in Begin; only the second argument follows
				// the requested state.
				btnPlayer.SetBtnEnable(false,enable);
			}
		}
	}

	/// <summary>
	/// Returns the lowest card index whose menu control reports a long press on its button 0, or -1
	/// when no card does. GetPressGodIdx does the same for button 1.
	/// </summary>
	public int GetPressCharaIdx()
	{
		int pressIdx = -1;
		int loop = 0;
		while(    loop < c_playerNum)
        {
			CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+loop].gui as CguiMrBtnPlayer;
			//押されているかを取得
			if(btnPlayer.GetMenuCtrl().GetLongPressBtn()==0){
				pressIdx = loop;
				break;
			}
			loop ++;
		}
		return pressIdx;
	}

	/// <summary>
	/// Same scan as GetPressCharaIdx, but it matches long-press button 1 instead of 0.
	/// </summary>
	public int GetPressGodIdx()
	{
		int pressIdx = -1;
		int loop = 0;
		while(    loop < c_playerNum)
        {
			CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+loop].gui as CguiMrBtnPlayer;
			//押されているかを取得
			if(btnPlayer.GetMenuCtrl().GetLongPressBtn()==1){
				pressIdx = loop;
				break;
			}
			loop ++;
		}
		return pressIdx;
	}

	//------------------------
	//--表情取得文字列
	public void SetChatStr(int index, string str)
	{
		// Index 0 to 3 selects child beginPlayer + index (children 2 to 5). The text goes straight
		// to the card, bypassing _playerInfo and the update flags.
		CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+index].gui as CguiMrBtnPlayer;
		if(btnPlayer!=null){
			btnPlayer.SetChatString(str);
		}
	}

	//------------------------
	//--合言葉
	public void SetPassword(int pass)
	{
		// Goes to the password widget at child 7 right away, not through the deferred flush used
		// for player data.
		CguiCoPassword pass1 = _childInfo[(int)eChild.password].gui as CguiCoPassword ;
		pass1.SetPassword( pass );
	}
	//------------------------
	//--合言葉
	public void SetEnablePassword(bool enable)
	{
		CguiCoPassword pass1 = _childInfo[(int)eChild.password].gui as CguiCoPassword ;
		pass1.SetEnablePassword( enable );
	}

	//----------------
	//--タッチ入力セットする
	public void SetIconInput(prironor.ui.CmtUIEventSystem input)
	{
		for(int loop=0;loop<c_playerNum;loop++)
        {
			CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+loop].gui as CguiMrBtnPlayer;
			if(btnPlayer!=null){
				btnPlayer.SetIconInput(input);
			}
		}
    }

	public void ClearInfo(int index)
	{
		// Resets every cached field of one slot to its default (rank 0, null name) and flags the
		// slot, so the next flush calls Empty on that card.
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index] = new sPlayerInfo();
		
		SetPlayerUpdFlg(index,true);
	}
	//-----------
	//--共通情報
	public void SetCommonInfo(int index, int rank, string name, int virtue, string comment, bool sub)
	{
		// Stores these values without raising the update bit. They reach the card only when a
		// sprite setter or ClearInfo flags this index before the next flush, and a rank change
		// affects the start button only at the next Open or flagged Run pass.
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
			
		// The bit is raised only when the sprite reference actually differs, so setting the same
		// sprite again does not trigger a redraw.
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
		// Like SetCommonInfo, this stores data without flagging the slot.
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
	public void SetGodInfo(int index, int godId, int lv, int rare)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].godId = godId;
		_playerInfo[index].godLv = lv;
		_playerInfo[index].rare = rare;
	}

	//-------
	//--攻撃
	public void SetAttackIcon(int index, Sprite main, Sprite sub)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
		
		// Each sprite is compared on its own. Either change raises the same bit, so a change to
		// both still gives one redraw.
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
	public void SetParamInfo(int index, int hp, float speed, int def, bool reflect)
	{
		if( index < 0 || _playerInfo==null || index >= _playerInfo.Length ) return;
			
		_playerInfo[index].hp = hp;
		_playerInfo[index].speed = speed;
		_playerInfo[index].def = def;
		_playerInfo[index].reflect = reflect;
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
	//--プレイヤー情報
	private void UpdatePlayerInfo(int index)
	{
		// Checks against the fixed card count, not _playerInfo, so this must only run after Init
		// has allocated the cache.
		if( index < 0 || index >= c_playerNum ) return;
			
		//--プレイヤー
		CguiMrBtnPlayer player = _childInfo[index+(int)eChild.beginPlayer].gui as CguiMrBtnPlayer;
		{
			//=名前がないので空でよいだろう
			if(_playerInfo[index].rank == 0
				 && (_playerInfo[index].userName == null
						|| _playerInfo[index].userName.Equals(string.Empty))){
				// Taken only when rank is 0 and the name is null or empty. A rank-0 player with a
				// name, or a named player with a rank, still gets the full card.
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
				player.UpdateDisp();
			}
		}
	}

	//-------------------------
	//--更新フラグ
	private void SetPlayerUpdFlg(int index, bool enable)
	{
		// chkFlg stays 0 for an index outside 0 to 3, which makes both the set and the clear below
		// do nothing.
		int chkFlg = 0;
		switch(index)
		{
		case 0:	chkFlg = (int)eUpdateFlg.player1;		break;
		case 1:	chkFlg = (int)eUpdateFlg.player2;		break;
		case 2:	chkFlg = (int)eUpdateFlg.player3;		break;
		case 3:	chkFlg = (int)eUpdateFlg.player4;		break;
		}
		
		// Setting ORs the bit in, and clearing ANDs with its complement. Example: from 0b0101,
		// clearing index 2 (0x4) leaves 0b0001.
		if(enable){	_updateFlg |=  chkFlg;}
		else{		_updateFlg &= ~chkFlg;}
	}
	/// <summary>
	/// Reports whether the card's bit is set. Out-of-range indexes map to 0 and return false.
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

	//--------------------------
	//--スタートボタン表示するか
	private bool IsDispStartBtn()
	{
		//--決定できる条件
		//・ホストが最少２人で冒険に進める。

		//--プレイヤー人数
		int joinNum = 0;
		for(int loop=0; loop < c_playerNum ;loop ++)
		{
			// A slot counts as joined when its cached rank is non-zero. Example: ranks 12, 0, 5, 0
			// give joinNum 2, so a host gets the start button, while a non-host never does.
			if(_playerInfo[loop].rank != 0 ){
	 			joinNum ++;
			}
		}
		//--ここでは２人出撃できる条件を入れる
		return ((joinNum > 1) && _host);
	}
	//---------
	//--開始
	public override void Open( float time = 0.0f )
	{
		// Base opening runs first, then cards flagged since the last flush are pushed.
		base.Open(time);

		//--表示フラグされている情報を更新する
		for(int loop=0; loop < c_playerNum;  loop ++)
		{
			if(IsPlayerUpdate(loop)){
				UpdatePlayerInfo(loop);
				//リセット
				SetPlayerUpdFlg(loop,false);
			}
		}

		// Hiding the button and disabling its menu slot both use IsDispStartBtn, which keeps the
		// visual state and the menu slot in step.
		_childInfo[(int)eChild.btnR].gui.Hide(!IsDispStartBtn());
		_menuCtrl.SetBtnEnable((int)eBtnIdx.btnStart,IsDispStartBtn());
	}

	//-----------------
	//--ホスト情報
	public void SetHost(bool isHost)
	{
		// Only stores the flag. The start button reflects it at the next Open or the next Run pass
		// that finds a raised update bit.
		_host = isHost;
	}

	//---------
	//--初期化
	protected override void Init()
	{
		//--GUIオブジェクト情報
		CguiObject.sChild[] childinfo = new CguiObject.sChild[(int)eChild.num];
		{
			//--プレイヤー
			int loop = 0;
			while(    loop < c_playerNum)
            {
				// All four card slots are filled from the single origin player entry.
				childinfo[(int)eChild.beginPlayer+loop] = _childInfo[(int)eChildOrigin.player];
				loop ++;
			}
			//--ボタンL
			childinfo[(int)eChild.btnL] = _childInfo[(int)eChildOrigin.btnL];
			//--ボタンR
			childinfo[(int)eChild.btnR] = _childInfo[(int)eChildOrigin.btnR];
			
			//--スクロールバー
			childinfo[(int)eChild.change] = _childInfo[(int)eChildOrigin.change];
			childinfo[(int)eChild.password] = _childInfo[(int)eChildOrigin.password];
		}
		// Installed before base.Init. From here on, this class indexes _childInfo with eChild
		// values instead of eChildOrigin.
		SetChildInfoArray(childinfo);
		
		base.Init();
		
		// Allocating the cache here is what lets the setters start working; before this they
		// return at once on the null check.
		_playerInfo = new sPlayerInfo[c_playerNum];
		for(int loop=0; loop < c_playerNum;  loop ++)
		{
			_playerInfo[loop] = new sPlayerInfo();
			//--Gui再配置
			_childInfo[(int)eChild.beginPlayer+loop].gui.SetPosition(
				new Vector3(0,-loop * c_playerGuiHeight,  _childInfo[(int)eChild.beginPlayer+loop].posZ));
		}
	}
	//---------------
	//--初期設定
	protected override void Begin()
	{
		base.Begin();

		//--メニュー設定
		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );
		//--btnL
		_menuCtrl.SetBtnInfo((int)eBtnIdx.btnCancel, _childInfo[(int)eChild.btnL].gui.GetButtonCtrl(), (int)eChild.btnL );
		//--btnR
		_menuCtrl.SetBtnInfo((int)eBtnIdx.btnStart, _childInfo[(int)eChild.btnR].gui.GetButtonCtrl(),(int)eChild.btnR );
		//--プレイヤー
		
		int loop = 0;
		while(    loop < c_playerNum)
        {
			// Menu slot 2 to 5 is bound to the card child with the same number, because both enums
			// start their cards at 2.
			_menuCtrl.SetBtnInfo((int)eBtnIdx.beginPlayer + loop,
										_childInfo[(int)eChild.beginPlayer+loop].gui.GetButtonCtrl(),
										(int)eChild.beginPlayer+loop );
			loop ++;
		}
		//---------------
		//--ボタン押下可能
		loop = 0;
		while(    loop < c_playerNum)
        {
			CguiMrBtnPlayer btnPlayer = _childInfo[(int)eChild.beginPlayer+loop].gui as CguiMrBtnPlayer;
			// Cards start enabled, which matches the initial _btnEnable value of true.
			btnPlayer.SetBtnEnable(false,true);

			loop ++;
		}
		//キャンセルボタン
		CguiGaBtnDlg Gui = _childInfo[(int)eChild.btnL].gui as CguiGaBtnDlg;
		// Cancel gets the red button texture and start gets the blue one; each also gets its own
		// sound id through SetSE.
		Gui.SetTextureButton(CguiGaBtnDlg.eTexture.red);
		Gui.SetTextureMoji(CguiGaBtnDlg.eTexture.cancel);
		Gui.SetSE( 98 );
		//スタートボタン
		Gui = _childInfo[(int)eChild.btnR].gui as CguiGaBtnDlg;
		Gui.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
		Gui.SetTextureMoji(CguiGaBtnDlg.eTexture.start);
		Gui.SetSE( 97 );

		// 合言葉
		CguiCoPassword pass1 = _childInfo[(int)eChild.password].gui as CguiCoPassword ;
		// The password widget's button starts disabled.
		pass1.SetBtnEnable( false );
	}

	protected override void Run()
	{
		base.Run();

		//--表示フラグされている情報を更新する
		if(_updateFlg != 0)
		{
			// Skipped when no bit is set, so the start button is re-evaluated here only on passes
			// with pending card updates.
			for(int loop=0; loop < c_playerNum;  loop ++)
			{
				if(IsPlayerUpdate(loop)){
					UpdatePlayerInfo(loop);
					SetPlayerUpdFlg(loop,false);
				}
			}

			_childInfo[(int)eChild.btnR].gui.Hide(!IsDispStartBtn());
			_menuCtrl.SetBtnEnable((int)eBtnIdx.btnStart,IsDispStartBtn());
		}
		
		//--ページ送り
		if(_childInfo[(int)eChild.change].gui.GetMenuCtrl().GetPushBtn() != -1){
			int loop = 0;
			while(    loop < c_playerNum)
            {
				//--プレイヤー
				CguiMrBtnPlayer player = _childInfo[(int)eChild.beginPlayer+loop].gui as CguiMrBtnPlayer;
				if(player!=null){
					// Every non-null card advances, including empty ones.
					player.NextPage();
				}
				loop ++;
			}
		}
	}
}
