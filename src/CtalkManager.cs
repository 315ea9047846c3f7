/*
 * A single shared pool of speech popups, two per deck: ids 0 to 3 show talk and chat lines, and
 * ids 4 to 7 show request lines, addressed as deck number plus 4. Talk decides by priority whether
 * a new line may replace a deck's current one, then closes the old popup and fills and opens the
 * new one. It records the line id, popup number and auto-close time in _talk. Run closes popups
 * whose time has run out and clears a deck's record once its popup is neither open nor idle.
 */
using UnityEngine;

//--------------------------
// 吹き出し後 おしゃべりマネージャクラス
//--------------------------
public class CtalkManager : CguiPool
{
	// 要求対象
	public enum eRequest
	{
		bun = 0,
		skill,
	};

	// 状況1　　No
	public enum eTalk
	{
		non = -1,
		talk_begin = 0,
		start = talk_begin,
		damage,
		bunMax,
		bunPush,
		bunStart,
		sonar,
		/// <summary>
		/// Talk ids run 0 to 5, request ids 6 to 10 and chat ids from 11; req_begin and chat_begin
		/// reuse the end values so the ranges touch.
		/// </summary>
		talk_end,
		talk_num = talk_end - talk_begin,
		req_begin = talk_end,
		req_bun = req_begin,
		req_skill,
		req_receive_bun,
		req_receive_skill,
		req_receive_no,
		req_end,
		req_num = req_end - req_begin,
		chat_begin = req_end,
	};

	// 再生用
	struct sTalk
	{
		public CtalkResources res;
		public eTalk talkID;
		public int guiNo;
		public float time;
		public float timeMax;
	};

	//----

	// デッキ数
	const int cDeckMax = 4;

	// ポップアップ総数
	const int cTalkMax = cDeckMax * 2;

	// シングルトン
	static CtalkManager _talkMgr = null;

	// 
	sTalk[] _talk = null;

	// セリフ
	public string[] _chat = null;

	// 要求
	public string[] _request = null;

	// 所属フレーム
	CguiGaFrameUnder_ _underGui = null;

	// 同一状況用の乱数設定
	static readonly int cRandomRange = 2; 

	// 状況音声再生
	CvoiceManager.eVoice[] _voice = new CvoiceManager.eVoice[]
	{
		CvoiceManager.eVoice.gameBegin,
		CvoiceManager.eVoice.start02,
		CvoiceManager.eVoice.damage01,
		CvoiceManager.eVoice.damage02,
		CvoiceManager.eVoice.bunMax01,
		CvoiceManager.eVoice.bunMax02,
		CvoiceManager.eVoice.bunPush01,
		CvoiceManager.eVoice.bunPush02,
		CvoiceManager.eVoice.bunStart01,
		CvoiceManager.eVoice.bunStart02,
		CvoiceManager.eVoice.sonarStart,
		CvoiceManager.eVoice.sonar02
	};

	//----

	// シングルトン参照
	public static CtalkManager	Instance	{ get { return _talkMgr; } }

	//-----

	// リソースセット
	public void SetTalkResource( int idx, CtalkResources res )
	{
		// 格納
		_talk[idx].res = res;
	}

	// 状況セットリソースセット
	public void SetChatResource( string[] chat )
	{
		// 格納
		_chat = chat;
	}

	// 要求ポップアップセットリソースセット
	public void SetRequestResource( string[] request )
	{
		// 格納
		_request = request;
	}

	// 入力設定
	public void SetInput( prironor.ui.CmtUIEventSystem input )
	{
		// 全GUIに設定
		for ( int i = 0; i < _gui.Length; i++ )
		{
			if ( _gui[i] == null ) continue;

			// 入力設定
			_gui[i].SetEventSystem( input );
		}
	}

	//------

	// 優先度取得
	int GetPriority( eTalk talkID )
	{
		// 優先度取得
		int priority = 0;

		// The result is 2 for request ids and 1 for every other id, including non and talk ids,
		// because the if/else below runs after this branch.
		if ( talkID >= eTalk.talk_begin && talkID < eTalk.talk_end )
		{
			// 基本セリフ
			priority = 0;

		}
		if ( talkID >= eTalk.req_begin && talkID < eTalk.req_end )
		{
			// 要求セリフ
			priority = 2;

		}
		else
		{
			// 状況セリフ
			priority = 1;
		}

		// 検証
		return priority;
	}

	// セリフ制御
	public void Talk( int deckNo, eTalk talkID, float closeTime = 0.0f )
	{
		// 早期リターン
		if ( _talk[deckNo].talkID == talkID ) return;

		// ポップアップの開閉判断
		int newPriority = GetPriority( talkID );
		// A request can never be replaced by a talk or chat line; an equal-priority request is
		// rejected below with a warning.
		int oldPriority = GetPriority( _talk[deckNo].talkID );

		// 優先度が小さい場合は開かない
		if ( newPriority < oldPriority ) return;

		// 吹き出しだけ発生しない　idが整合性とれない
		if ( talkID >= eTalk.req_begin && talkID < eTalk.req_end &&
			 newPriority == oldPriority )
		{
			Debug.LogWarning( "不正なセリフ番号です[" + talkID + "]" );
			return;
		}

		// 開くGUIのリストはもっていない・・・
		var c = UnityEngine.Random.Range( 0, cRandomRange );

		// The old popup is closed before the early returns below, so a Talk that stops early still
		// removes the current line; Run clears the record once that popup leaves open/idle.
		if ( _talk[deckNo].guiNo != -1 )
		{
			// 閉じる
			Close( _talk[deckNo].guiNo );
		}

		// 再生するGUI制御
		int n = deckNo;

		// トーク表示
		if ( talkID >= eTalk.talk_begin && talkID < eTalk.talk_end )
		{
			if ( _talk[n].res == null ) return;

			// 吹き出しフキダシセット（テキスト等）
			var b = _gui[n] as CguiGaPopup;
			// Each talk id has cRandomRange (2) variants. Talk id 2 (bunMax) with c = 1 uses line
			// and voice index 5, matching the two voices per id in _voice.
			b.SetTalk( _talk[n].res.talk[((int)talkID * cRandomRange) + (int)c], talkID );

			// 開く
			Open( n, true );

			// 状況ボイス再生
			var index = (((int)talkID * cRandomRange ) + (int)c);
			CvoiceManager.Instance.Play(deckNo, _voice[index], eSoundLayer.gameVoice);

		}
		// 要求表示
		else if ( talkID >= eTalk.req_begin && talkID < eTalk.req_end )
		{
			// 要求GUIは5段重なる
			n = deckNo + 4;

			// 要求吹き出し共通要求
			if ( _request == null ) return;
			// Request text is shared by all decks: req_skill (7) reads _request[1].
			var b = _gui[n] as CguiGaPopup;
			// 子GUI制御
			b.SetTalk( _request[(int)talkID - (int)eTalk.req_begin], talkID );

			// 開く
			Open( n, true );

		}
		// 状況セリフ
		else
		{
			// 状況セリフチャット
			if ( _chat == null ) return;
			var b = _gui[n] as CguiGaPopup;
			// Chat ids index _chat from chat_begin, so id 11 reads _chat[0].
			b.SetTalk( _chat[(int)talkID - (int)eTalk.chat_begin], talkID );

			// 開く
			Open( n, true );
		}

		// 制御用一時保存
		_talk[deckNo].talkID = talkID;
		// guiNo records the popup actually opened, deckNo or deckNo + 4, so later closes target
		// it.
		_talk[deckNo].guiNo = n;

		// 閉じる時間をリセット
		_talk[deckNo].time = 0;
		// A closeTime of 0 leaves the popup open until it is closed elsewhere.
		_talk[deckNo].timeMax = closeTime;
	}

	// 全ポップアップ終了
	public void ClosePopup( int deckNo )
	{
		if ( _talk[deckNo].guiNo != -1 )
		{
			// 閉じる
			Close( _talk[deckNo].guiNo );

			// 開いている状態クリア
			_talk[deckNo].talkID = eTalk.non;
			_talk[deckNo].guiNo = -1;
		}
	}

	// 全ポップアップ終了
	public void CloseRequestPopup()
	{
		for ( int i = 0; i < _talk.Length; i++ )
		{
			// Only decks currently showing a request line are closed.
			if ( _talk[i].talkID >= eTalk.req_begin && _talk[i].talkID < eTalk.req_end )
			{
				// デッキ番号を使いまわし
				this.ClosePopup( i );
			}
		}
	}

	// 要求ボタン取得
	public int GetPushBtn( int deckNo )
	{
		// A deck's request popup sits four slots after its talk popup.
		int n = deckNo + 4;
		var b = _gui[n] as CguiGaPopup;
		return b.GetPushBtn();
	}

	// 要求ボタンクリア
	public void ClearBtn( int deckNo )
	{
		int n = deckNo + 4;
		var b = _gui[n] as CguiGaPopup;
		b.ClearBtn();
	}

	// 所属フレームセット
	public void SetUnderGui( CguiGaFrameUnder_ underGui )
	{
		// 参照保持
		_underGui = underGui;

		// 所属フレームに配置する
		for ( int i = 0; i < _gui.Length; i++ )
		{
			if ( _gui[i] == null ) continue;

			// フレームのトークレイヤー取得
			var idx = i;
			// Slot i % 4 puts a deck's talk popup and its request popup under the same talk layer;
			// false keeps their local transforms.
			var talkLayer = _underGui.GetTalkLayer( idx % 4 );
			var go = talkLayer.GetObject();
			_gui[i].gameObject.transform.SetParent( go.transform, false );
		}
	}

	//------

	protected override void Init()
	{
		// nullチェック
		if ( _talkMgr != null )
		{
			// A second instance returns before base.Init and stays uninitialised.
			Debug.LogWarning( "CtalkManagerは複数作成できません" );
			return;
		}
		_talkMgr = this;

		base.Init();

		// オブジェクトプール初期化
		InitObjectPool( cTalkMax, 0, 0 );

		// 作成
		_talk = new sTalk[cDeckMax];
		// Every deck starts with no line and no popup.
		for ( int i = 0; i < _talk.Length; i++ )
		{
			_talk[i].talkID = eTalk.non;
			_talk[i].guiNo = -1;
		}

		// オブジェクト作成
		int id = 0;

		// 状況セリフ
		for ( int i = 0; i < cDeckMax; i++ )
		{
			// 作成
			CreateObject( id, 0, 0 );

			// IDインクリメント
			id++;
		}

		// 要求
		for ( int i = 0; i < cDeckMax; i++ )
		{
			// 作成
			CreateObject( id, 1, 1 );

			// IDインクリメント
			id++;
		}
	}

	/// <summary>
	/// The shared instance is cleared only when it points at this object, so a rejected duplicate
	/// leaves the live one registered.
	/// </summary>
	protected override void Term()
	{
		// 参照クリア
		if ( _talkMgr == this ) _talkMgr = null;

		// 制御用クリア
		_talk = null;

		base.Term();
	}

	/// <summary>
	/// Popups close once the time reaches a positive timeMax. A deck's record is cleared later,
	/// when its popup's state leaves open and idle, or at once if the popup is null.
	/// </summary>
	protected override void Run()
	{
		base.Run();

		// 時間加算
		float updateTime = Ctime.GetUpdate() * _speed;
		// _speed scales all auto-close timers, and pausing freezes them.
		if ( _pause ) updateTime = 0;

		// 全ポップアップ共通でもよい気がするが・・・
		for ( int i = 0; i < _talk.Length; i++ )
		{
			// 生成しているか判定
			if ( _talk[i].guiNo != -1 )
			{
				// 閉じる時間判定
				if ( _talk[i].timeMax > 0 && _talk[i].time >= _talk[i].timeMax )
				{
					// 閉じる
					Close( _talk[i].guiNo );
				}

				// 生成しているポップアップが終了しているか
				if ( _gui[_talk[i].guiNo] == null || 
					 ( _gui[_talk[i].guiNo].GetState() != eGuiState.open && 
					   _gui[_talk[i].guiNo].GetState() != eGuiState.idle ) )
				{
					// 開いている状態クリア
					_talk[i].talkID = eTalk.non;
					_talk[i].guiNo = -1;
				}
					
			}

			// 時間加算
			_talk[i].time += updateTime;
		}
	}
}
