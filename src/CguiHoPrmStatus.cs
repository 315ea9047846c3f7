/*
 * Drives the home-screen player status panel: the name, AP shown as "now / max" with a recovery
 * timer and gauge, the level, remaining experience with a gauge, the paid diamond and coin counts,
 * and a scrolling notice ticker. Notices come from a server array and a flow array, and each has
 * its own order list of indices; SearchNextIdx walks one list and hops to the other at its end.
 * Each frame Run feeds scaled time to CalcNotice, whose state machine calls NextNoticeSetting to
 * load the next line into one of two alternating font objects and then slides both notice layers.
 * Init leaves the ticker in the non state, which Open's CalcNotice(0) uses to place the layers and
 * load the first line.
 */
using UnityEngine;

//ホーム プレイヤー ステータス
public class CguiHoPrmStatus : CguiAe
{
	/// <summary>
	/// One notice entry; the ticker shows its str one non-empty line at a time.
	/// </summary>
	public struct sNoticeStrInfo
	{
		public int		state;
		public string	str;
		public Color	color;
		
		public sNoticeStrInfo( int state, string str, Color color )
		{
			this.state	= state;
			this.str	= str;
			this.color	= color;
		}
	}

	/// <summary>
	/// beginBtn and payDia are both 7 and endBtn is 8, so btnNum is 1 and the button range holds
	/// only the diamond child; coin is also 8, the same index as endBtn.
	/// </summary>
	private enum eChild
	{
		timer = 0,
		nowApNumber = 1,
		maxApNumber,
		expNumber,
		lvNumber,
		apGauge,
		expGauge,
		beginBtn,
		payDia = beginBtn,
		endBtn,
		btnNum = endBtn - beginBtn,
		coin = 8,
		num,
	};

	/// <summary>
	/// name is 0, payDia 1 and coin 2, and the notice fonts are 3 and 4, so noticeNum is 2;
	/// notice_01 + nowUseFont picks the active notice font.
	/// </summary>
	private enum eFont
	{
		name = 0,
		payDia,
		coin,
		beginNotice,
		notice_01 = beginNotice,
		notice_02,
		endNotice,
		noticeNum = endNotice - beginNotice,
		num = endNotice,
	};
	
	/// <summary>
	/// The notice layers are 0 and 1 and pair with the notice fonts through nowUseFont; restTxt
	/// reuses 2, restExp is 3 and slash is 4.
	/// </summary>
	private enum eLayer
	{
		beginNotice = 0,
		font_01		= beginNotice,
		font_02,
		noticeNum,
		endNotice	= noticeNum,
		
		restTxt		= noticeNum,
		restExp,

		slash		= noticeNum + 2,
		num,
	};

	/// <summary>
	/// non is the start state that Init sets and that lasts one frame; after it, move and wait
	/// alternate.
	/// </summary>
	private enum eNoticeState
	{
		wait = 0,
		move,

		non = -1,
	};

	/// <summary>
	/// Per-digit step used to shift the slash and rest-exp layers left by (digits - 1) steps, and
	/// passed as the digit offset for the AP and experience numbers.
	/// </summary>
	const float			c_numSize = 15f;			//番号間の幅

	const float			c_apNumInitX = 25f;			//幅計算フォントの初期位置
	const float			c_restExpInitX = 119f;		//陸レンジフォントの初期位置

	const int			c_colorStartTagSize = 17;	//色指定タグサイズ(始点)
	const int			c_colorEndTagSize = 8;		//色指定タグサイズ(終点)

	const float			c_noticeFontOfsZ = -30f;	//お知らせフォントのオフセットＺ

	const float			c_noticeSize = 20f;			//フォントサイズ

	/// <summary>
	/// In the wait phase, text narrower than half this width (250) waits 3 seconds and wider text
	/// waits 5.
	/// </summary>
	const float			c_dispWidth = 500f;			//お知らせ表示幅
	/// <summary>
	/// Distance each notice layer slides during a move; Init also passes it as the level number's
	/// offset.
	/// </summary>
	const float			c_dispHeight = 30f;			//お知らせ表示高さ

	string						m_name;
	private sNoticeInfo			m_noticeInfo = default( sNoticeInfo );
	struct sNoticeInfo
	{
		/// <summary>
		/// Current CalcNotice phase.
		/// </summary>
		public eNoticeState		state;

		/// <summary>
		/// Every notice setter sets this so the wait ends on the next frame; NextNoticeSetting
		/// keeps it set until the on-screen font is blank, so a forced change first scrolls the old
		/// text out behind an empty line.
		/// </summary>
		public bool				forcinEnd;

		/// <summary>
		/// True means dispIdx points into noticeServer through dispServer; false means noticeFlow
		/// through dispFlow.
		/// </summary>
		public bool				isServerDisp;

		/// <summary>
		/// 0 or 1, flipped on each successful NextNoticeSetting; it picks the font and layer that
		/// receive the incoming line while the other scrolls out.
		/// </summary>
		public int				nowUseFont;
		/// <summary>
		/// Index into the current notice array as returned by SearchNextIdx, or -1 when none is
		/// chosen.
		/// </summary>
		public int				dispIdx;
		/// <summary>
		/// Line of the current notice to show next; it goes up after each shown line and resets to
		/// 0 for a new notice.
		/// </summary>
		public int				charNum;

		/// <summary>
		/// Number of non-empty lines in the current notice, from GetDispLineNum.
		/// </summary>
		public int				dispLineNum;

		/// <summary>
		/// Width of the text last loaded, 0 for a blank; CalcNotice picks the wait length from it.
		/// </summary>
		public float			dispWidth;

		public float			time;

		/// <summary>
		/// Order lists whose values are indices into noticeServer and noticeFlow, visited in list
		/// order.
		/// </summary>
		public int[]			dispServer;
		public int[]			dispFlow;

		public sNoticeStrInfo[]	noticeServer;
		public sNoticeStrInfo[]	noticeFlow;

	}
	
	/// <summary>
	/// Cached so the setters rewrite text only on change; FontSetting writes these when the panel
	/// opens.
	/// </summary>
	int			m_payDia;
	int			m_freeDia;
	uint		m_coin;

	//コンストラクタ
	public CguiHoPrmStatus() { }

	//名前セット
	public void SetPlayerName( string name )
	{
		// A null cached name forces the first assignment; a missing font object skips only the
		// display, and FontSetting shows the cached name later.
		if( m_name == null || !m_name.Equals( name ) )
		{
			m_name = name;
	
			// 名前
			CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.name );
			if( fontObj != null )
			{
				fontObj.SetText( m_name );
			}
		}
	}
	
	//AP設定
	public void SetAp( int nowAp, int maxAp, int restMilliSec )
	{
		// Lays out "now / max" leftward from x = 25: max sits there, the slash moves left by
		// (digits - 1) × 15, and now sits 1 unit left of the slash. For example, maxAp 120 has 3
		// digits, so the slash goes to x = -5 and nowAp to -6.
		Vector3	iniPos = new Vector3();
		iniPos.x = c_apNumInitX;

		//表示桁数分ずらすもの
		CguiNumberBase	maxApGui = (CguiNumberBase)_childInfo[(int)eChild.maxApNumber].gui;
		maxApGui.SetValue( maxAp, 0 );
		maxApGui.SetPosition( iniPos );

		//スラッシュ表示
		int	digitNum = maxApGui.DigitCount;
		iniPos.x -= (digitNum - 1) * c_numSize;
		
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.slash ), iniPos );

		//常時更新
		CguiNumberBase	nowApGui = (CguiNumberBase)_childInfo[(int)eChild.nowApNumber].gui;

		iniPos.x -= 1f;

		nowApGui.SetValue( nowAp, 0 );
		nowApGui.SetPosition( iniPos );

		//時間表示
		CguiGaTimer	timerGui = (CguiGaTimer)_childInfo[(int)eChild.timer].gui;

		bool hide = false;
		// Only a remaining time of exactly 0 hides the countdown and the rest text layer.
		if( restMilliSec == 0 )
		{
			hide = true;
		}

		timerGui.Hide( hide );
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.restTxt ), !hide );

		timerGui.SetTime( restMilliSec, false );
		
		//ゲージ
		CguiHoGauExp	apGui = (CguiHoGauExp)_childInfo[(int)eChild.apGauge].gui;

		// A maxAp of 0 or less shows a full gauge instead of dividing by zero; otherwise 30 of 120
		// gives 0.25, and a nowAp above maxAp gives a rate over 1.
		float rate = 1f;
		if( maxAp > 0 )
		{
			rate = (float)nowAp / (float)maxAp;
		}
		apGui.SetRate( rate );
	}

	/// <summary>
	/// Redraws the paid diamond text only when the paid count changes.
	/// </summary>
	public void SetDiaNum( int pay, int free )
	{
		if( m_payDia != pay )
		{
			m_payDia = pay;

			CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.payDia );
			if( fontObj != null )
			{
				fontObj.SetText( m_payDia.ToString() );
			}
		}
	}

	public void SetCoinNum( uint coin )
	{
		if( m_coin != coin )
		{
			m_coin = coin;

			CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.coin );
			if( fontObj != null )
			{
				fontObj.SetText( m_coin.ToString() );
			}
		}
	}

	/// <summary>
	/// Resets dispIdx to -1 so the next search starts at the first entry of an order list, and sets
	/// forcinEnd so the current wait ends at once.
	/// </summary>
	public void SetServerNotice( sNoticeStrInfo[] notice )
	{
		m_noticeInfo.dispIdx = -1;
		m_noticeInfo.forcinEnd = true;

		m_noticeInfo.noticeServer = notice;
	}

	/// <summary>
	/// dispIdx is kept, but the wait still ends early so the next index is looked up in the new
	/// list.
	/// </summary>
	public void SetServerNoticeDisp( int[] disp )
	{
		m_noticeInfo.dispServer = disp;

		m_noticeInfo.forcinEnd = true;
	}

	public void SetNotice( sNoticeStrInfo[] notice )
	{
		m_noticeInfo.dispIdx = -1;
		m_noticeInfo.forcinEnd = true;

		m_noticeInfo.noticeFlow = notice;
		// Also switches to the flow side, so the search starts in dispFlow when that list has
		// entries.
		m_noticeInfo.isServerDisp = false;
	}
	
	public void SetNoticeDisp( int[] disp )
	{
		m_noticeInfo.dispFlow = disp;

		m_noticeInfo.forcinEnd = true;
	}
	
	public void SetLv( int lv )
	{
		CguiNumberBase	gui = (CguiNumberBase)_childInfo[(int)eChild.lvNumber].gui;
		gui.SetValue( lv, 0 );
	}
	
	public void SetNeedExp( int needExp, int percent )
	{
		CguiNumberBase	gui = (CguiNumberBase)_childInfo[(int)eChild.expNumber].gui;
		gui.SetValue( needExp, 0 );

		// The rest-exp layer starts at x = 119 and moves 15 left per extra digit, so 4 digits give
		// x = 74 at y -1; percent 50 sets the gauge to 0.5.
		Vector3	ofs = new Vector3( c_restExpInitX - (gui.DigitCount - 1) * c_numSize, -1f, 0f );
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.restExp ), ofs );

		CguiHoGauExp	expRate = (CguiHoGauExp)_childInfo[(int)eChild.expGauge].gui;
		expRate.SetRate( percent / 100f );
	}

	//フォント初期設定
	void FontSetting()
	{
		// 名前
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.name );
		// Called from Open. Unlike the setters it does not null-check fonts; it sets every font to
		// size 20 and writes the cached name and counts so earlier values appear.
		fontObj.SetFontSize( c_noticeSize );
		fontObj.SetColor( Color.black );
		fontObj.SetAnchor( eFontAnchor.ml );
		fontObj.SetText( m_name );

		fontObj = _fontCtrl.GetFontObject( (int)eFont.payDia );
		fontObj.SetFontSize( c_noticeSize );
		fontObj.SetColor( Color.white );
		fontObj.SetAnchor( eFontAnchor.mr );
		fontObj.SetText( m_payDia.ToString() );

		fontObj = _fontCtrl.GetFontObject( (int)eFont.coin );
		fontObj.SetFontSize( c_noticeSize );
		fontObj.SetColor( Color.white );
		fontObj.SetAnchor( eFontAnchor.mr );
		fontObj.SetText( m_coin.ToString() );

		fontObj = _fontCtrl.GetFontObject( (int)eFont.notice_01 );
		fontObj.SetFontSize( c_noticeSize );
		fontObj.SetColor( Color.white );
		fontObj.SetAnchor( eFontAnchor.mc );

		fontObj = _fontCtrl.GetFontObject( (int)eFont.notice_02 );
		fontObj.SetFontSize( c_noticeSize );
		fontObj.SetColor( Color.white );
		fontObj.SetAnchor( eFontAnchor.mc );
	}
	
	//次のお知らせ表示の設定
	bool NextNoticeSetting()
	{
		// Loads the next notice line and returns true when CalcNotice should start a move, or
		// false to keep waiting. Lines of one notice appear one per call; between notices an empty
		// line (useImmediate) scrolls the old text out. For example, "A\nB" has 2 lines: A shows
		// (charNum 1), then B (charNum 2), then charNum >= 2 advances the index and a blank is
		// loaded.
		bool useImmediate = false;
		bool forcExit = false;

		int lastidx = m_noticeInfo.dispIdx;

		sNoticeStrInfo	nowInfo = new sNoticeStrInfo();

		// With both notice arrays empty, dispIdx is cleared and selection is skipped, but a
		// pending forcinEnd still lets a blank scroll in.
		if( m_noticeInfo.noticeFlow == null || m_noticeInfo.noticeFlow.Length == 0 )
		{
			if( m_noticeInfo.noticeServer == null || m_noticeInfo.noticeServer.Length == 0 )
			{
				m_noticeInfo.dispIdx = -1;

				forcExit = true;
			}
		}

		if( !forcExit )
		{
			// Reads the entry at the old dispIdx; if there is none, nowInfo keeps its default with
			// a null str.
			GetNowStrInfo( ref nowInfo );

			// If the font on screen still has text, a blank is scrolled in first and forcinEnd
			// stays set, so the next wait ends at once and this branch runs again with a blank
			// font.
			if( m_noticeInfo.forcinEnd )
			{
				CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.notice_01 + m_noticeInfo.nowUseFont );

				if( fontObj.GetWidth() <= 0 )
				{
					m_noticeInfo.forcinEnd = false;

					m_noticeInfo.dispIdx = SearchNextIdx( m_noticeInfo.dispIdx );
					m_noticeInfo.dispLineNum = GetDispLineNum( nowInfo.str );
					m_noticeInfo.charNum = 0;
				}
				else
				{
					useImmediate = true;
				}
			}
			else if( m_noticeInfo.dispIdx == -1 )
			{
				// With no notice chosen yet, visible text is first replaced by a blank; either way
				// the first index is looked up now.
				CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.notice_01 + m_noticeInfo.nowUseFont );

				if( fontObj.GetWidth() > 0 )
				{
					m_noticeInfo.charNum = 0;
							
					useImmediate = true;
				}

				m_noticeInfo.dispIdx = SearchNextIdx( m_noticeInfo.dispIdx );
				m_noticeInfo.dispLineNum = GetDispLineNum( nowInfo.str );
			}
			else if( nowInfo.str == null || ( m_noticeInfo.charNum >= m_noticeInfo.dispLineNum ) )
			{
				bool lastServerDisp = m_noticeInfo.isServerDisp;

				m_noticeInfo.dispIdx = SearchNextIdx( m_noticeInfo.dispIdx );

				m_noticeInfo.dispLineNum = GetDispLineNum( nowInfo.str );

				GetNowStrInfo( ref nowInfo );

				// Landing on the same index in the same source means only one notice cycles, so a
				// null string or a one-line notice already shown returns false rather than
				// scrolling in again.
				if( m_noticeInfo.dispIdx == lastidx && lastServerDisp == m_noticeInfo.isServerDisp )
				{
					if( nowInfo.str == null || ( m_noticeInfo.charNum > 0 && m_noticeInfo.dispLineNum <= 1 ) )
					{
						return false;
					}
				}

				// Any other advance scrolls a blank in before the new notice's first line.
				m_noticeInfo.charNum = 0;
						
				useImmediate = true;
			}
		}

		// Nothing was shown before and nothing was found, so no move starts.
		if( !m_noticeInfo.forcinEnd && lastidx == -1 && m_noticeInfo.dispIdx == -1 )
		{
			return false;
		}

		// The other font is off screen, so the incoming text goes there.
		m_noticeInfo.nowUseFont = 1 - m_noticeInfo.nowUseFont;

		GetNowStrInfo( ref nowInfo );

		m_noticeInfo.dispLineNum = GetDispLineNum( nowInfo.str );

		{
			CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.notice_01 + m_noticeInfo.nowUseFont );

			// A blank gets width 0, which gives the shortest wait in CalcNotice.
			if( useImmediate || ( m_noticeInfo.dispIdx == -1 ) || ( nowInfo.str == null ) )
			{
				fontObj.SetText( string.Empty );

				m_noticeInfo.dispWidth = 0;
			}
			else
			{
				// Loads line charNum of the notice and records its width for the wait length.
				string txt = GetDispStr( nowInfo.str, m_noticeInfo.charNum );
				m_noticeInfo.charNum++;
			
				fontObj.SetText( txt );

				m_noticeInfo.dispWidth = fontObj.GetWidth();
			}
		}

		return true;
	}

	/// <summary>
	/// Returns the notice index that follows nowIdx in the current order list, or -1 when both
	/// notice arrays or both order lists are empty. nowIdx is matched by value at its first
	/// position; if it is absent (such as -1), the first entry is taken. Passing the end wraps to 0
	/// and switches sides when the other list has entries. For example, with dispFlow [2, 0],
	/// dispServer [1] on the flow side and nowIdx 0, position 2 is past the end, so the result is
	/// server's 1.
	/// </summary>
	int SearchNextIdx( int nowIdx )
	{
		int searchIdx = 0;
		if( m_noticeInfo.noticeFlow == null || m_noticeInfo.noticeFlow.Length == 0 )
		{
			if( m_noticeInfo.noticeServer == null || m_noticeInfo.noticeServer.Length == 0 )
			{
				return -1;
			}
		}

		if( m_noticeInfo.dispFlow == null || m_noticeInfo.dispFlow.Length == 0 )
		{
			if( m_noticeInfo.dispServer == null || m_noticeInfo.dispServer.Length == 0 )
			{
				return -1;
			}
		}

		if( m_noticeInfo.isServerDisp )
		{
			// An empty list on this side falls to the other side's first entry; the check above
			// ensures that list has entries.
			if( m_noticeInfo.dispServer == null || m_noticeInfo.dispServer.Length == 0 )
			{
				m_noticeInfo.isServerDisp = false;
				searchIdx = 0;
			}
			else
			{
				for( int i=0; i<m_noticeInfo.dispServer.Length; i++ )
				{
					if( m_noticeInfo.dispServer[i] == nowIdx )
					{
						searchIdx = i + 1;

						if( searchIdx >= m_noticeInfo.dispServer.Length )
						{
							if( m_noticeInfo.dispFlow != null && m_noticeInfo.dispFlow.Length > 0 )
							{
								m_noticeInfo.isServerDisp = false;
							}

							searchIdx = 0;
						}

						break;
					}
				}
			}
		}
		else
		{
			if( m_noticeInfo.dispFlow == null || m_noticeInfo.dispFlow.Length == 0 )
			{
				m_noticeInfo.isServerDisp = true;
				searchIdx = 0;
			}
			else
			{
				for( int i=0; i<m_noticeInfo.dispFlow.Length; i++ )
				{
					if( m_noticeInfo.dispFlow[i] == nowIdx )
					{
						searchIdx = i + 1;
						
						if( searchIdx >= m_noticeInfo.dispFlow.Length )
						{
							if( m_noticeInfo.dispServer != null && m_noticeInfo.dispServer.Length > 0 )
							{
								m_noticeInfo.isServerDisp = true;
							}

							searchIdx = 0;
						}

						break;
					}
				}
			}
		}
		
		int nextIdx = -1;

		if( m_noticeInfo.isServerDisp )
		{
			// The value indexes the matching notice array; only GetNowStrInfo checks it against
			// that array's length.
			nextIdx = m_noticeInfo.dispServer[searchIdx];
		}
		else
		{
			nextIdx = m_noticeInfo.dispFlow[searchIdx];
		}

		return nextIdx;
	}

	//使われているコードから表示行数の計算
	int GetDispLineNum( string str )
	{
		// Counts entries from Cstring.SplitCodeNewLine with empty entries removed, so blank lines
		// don't count; GetDispStr splits the same way, keeping charNum aligned. Null input or a
		// null result gives 0.
		string[] sArray = null;

		if( str != null )
		{
			//改行コードのみ辿って、行数を数える
			Cstring.SplitCodeNewLine( out sArray, str, System.StringSplitOptions.RemoveEmptyEntries );

			if( sArray == null )
			{
				return 0;
			}
			
			return	sArray.Length;
		}
		return	0;
	}

	//お知らせ動作計算
	void CalcNotice( float update )
	{
		// After the switch, time always gains update, so a phase that resets time to 0 ends the
		// frame at that frame's update.
		bool	useAnim = true;

		switch( m_noticeInfo.state )
		{
		//次のフォントモードへ GUI格納の流れ
		case eNoticeState.wait:
			{
				// Waits 2 seconds for a blank, 3 under 250 wide and 5 otherwise; time must exceed
				// the wait, and forcinEnd cuts it short.
				float	waitTime = 0f;

				if( m_noticeInfo.dispWidth == 0 )
				{
					waitTime = 2f;
				}
				else if( m_noticeInfo.dispWidth < ( c_dispWidth / 2 ) )
				{
					waitTime = 3f;
				}
				else
				{
					waitTime = 5f;
				}

				if( ( waitTime < m_noticeInfo.time ) || m_noticeInfo.forcinEnd )
				{
					// time resets even when NextNoticeSetting returns false, so the attempt is
					// retried after another full wait.
					m_noticeInfo.time = 0;

					if( NextNoticeSetting() )
					{
						m_noticeInfo.state = eNoticeState.move;
					}
				}
			}
			break;

		case eNoticeState.move:
			if( useAnim )
			{
				Vector3	ofs;
				
				float	trans = 1f;
				
				//下に移動させていくのでマイナスから初めて、0まで持っていく
				float	clerp = 0f;

				clerp = Clerp.Lerp( m_noticeInfo.time, trans );

				// The incoming layer sits at clerp × 30 − 30 and the outgoing one at clerp × 30,
				// so at 0.5 they are at −15 and 15.
				ofs = new Vector3( 0, clerp * c_dispHeight - c_dispHeight, c_noticeFontOfsZ );
				// With nowUseFont 0 the incoming layer is 0 and the outgoing is 1; with 1 they
				// swap.
				_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.beginNotice + m_noticeInfo.nowUseFont ), ofs );

				ofs = new Vector3( 0, clerp * c_dispHeight, c_noticeFontOfsZ );
				_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.font_02 - m_noticeInfo.nowUseFont ), ofs );

				// A move lasts until more than 1 second (trans) has accumulated, then waiting
				// resumes.
				if( m_noticeInfo.time > trans )
				{
					m_noticeInfo.time = 0f;

					//次のアイテム表示待ちへ
					m_noticeInfo.state = eNoticeState.wait;
				}
			}

			break;

		case eNoticeState.non:
			{
				// Both layers start at y −30 (the Z offset constant, also −30) and z −30; a move
				// starts whatever NextNoticeSetting returns.
				Vector3	ofs = new Vector3( 0, c_noticeFontOfsZ, c_noticeFontOfsZ );

				for( int i=0; i<(int)eFont.noticeNum; i++ )
				{
					_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.beginNotice + i ), ofs );
				}

				NextNoticeSetting();

				m_noticeInfo.time = 0;
				m_noticeInfo.state = eNoticeState.move;

			}

			break;
		}

		m_noticeInfo.time += update;
	}

	bool GetNowStrInfo( ref sNoticeStrInfo info )
	{
		// For -1, a null array or an index past its end it returns false and leaves info
		// unchanged.
		if( m_noticeInfo.dispIdx == -1 )
		{
			//表示するものはない
			return false;
		}

		if( m_noticeInfo.isServerDisp )
		{
			if( (m_noticeInfo.noticeServer == null) || ( m_noticeInfo.dispIdx >= m_noticeInfo.noticeServer.Length ) )
			{
				return false;
			}

			info = m_noticeInfo.noticeServer[m_noticeInfo.dispIdx];
		}
		else
		{
			if( (m_noticeInfo.noticeFlow == null) || ( m_noticeInfo.dispIdx >= m_noticeInfo.noticeFlow.Length ) )
			{
				return false;
			}

			info = m_noticeInfo.noticeFlow[m_noticeInfo.dispIdx];
		}
		
		return true;
	}

	//現在のフォントの順番で表示出来る文字から表示
	public string GetDispStr( string str, int startLine )
	{
		// Returns the startLine-th non-empty line, split as in GetDispLineNum, or null when str is
		// null or startLine is out of range.
		if( str == null )
		{
			return null;
		}
		
		//一応表示できなかったら、最後に表示したものをそのまま出して、
		//現在表示しているもの使用を入れ替える
		string dispStr = null;

		string[] sArray = null;

		//改行コードのみ辿って、行数を数える
		Cstring.SplitCodeNewLine( out sArray, str, System.StringSplitOptions.RemoveEmptyEntries );

		if( sArray != null && startLine < sArray.Length )
		{
			dispStr = sArray[startLine];
		}

		return dispStr;
	}
	
	//開く
	public override void Open( float time )
	{
		// Starts on the server side; CalcNotice(0) runs the non state to place the layers and load
		// the first line.
		base.Open( time );

		m_noticeInfo.isServerDisp = true;

		FontSetting();

		//表示物の設定
		CalcNotice( 0 );

		// endBtn is index 8, the same value as coin.
		_childInfo[(int)eChild.endBtn].gui.Hide(true);
	}
	
	//初期化クラス
	protected override void Init()
	{
		base.Init();
	
		// dispIdx -1 and the non state are what the first CalcNotice expects; the level number
		// gets offset 30 and the others get 15.
		m_noticeInfo = new sNoticeInfo();
		m_noticeInfo.dispIdx = -1;
		m_noticeInfo.state = eNoticeState.non;

		CguiNumberBase	numberGui;

		numberGui = _childInfo[(int)eChild.lvNumber].gui as CguiNumberBase;
		numberGui.InitSetAnchor(CguiNumberBase.eAnchor.right);
		numberGui.InitSetNumberOfs( c_dispHeight );
		
		numberGui = _childInfo[(int)eChild.nowApNumber].gui as CguiNumberBase;
		numberGui.InitSetAnchor(CguiNumberBase.eAnchor.right);
		numberGui.InitSetNumberOfs( c_numSize );
		
		numberGui = _childInfo[(int)eChild.maxApNumber].gui as CguiNumberBase;
		numberGui.InitSetAnchor(CguiNumberBase.eAnchor.right);
		numberGui.InitSetNumberOfs( c_numSize );
		
		numberGui = _childInfo[(int)eChild.expNumber].gui as CguiNumberBase;
		numberGui.InitSetAnchor(CguiNumberBase.eAnchor.right);
		numberGui.InitSetNumberOfs( c_numSize );
	}

	//開始時初期化
	protected override void Begin()
	{
		base.Begin();
		
		// btnNum is 1, so menu button 0 is the diamond child.
		_menuCtrl.InitSetBtnNum( (int)eChild.btnNum );
		for( int i = 0; i < (int)eChild.btnNum; i++ )
		{
			_menuCtrl.SetBtnInfo( i, _childInfo[(int)eChild.beginBtn + i].gui.GetButtonCtrl(), i );
		}
		
		CguiHoGauExp	sglGui;

		sglGui = (CguiHoGauExp)_childInfo[(int)eChild.expGauge].gui;
		sglGui.SetGaugeType( CguiHoGauExp.eGaugeType.exp );

		sglGui = (CguiHoGauExp)_childInfo[(int)eChild.apGauge].gui;
		sglGui.SetGaugeType( CguiHoGauExp.eGaugeType.ap );
	}

	//毎フレーム
	protected override void Run()
	{
		base.Run();

		// Paused frames pass 0, so the ticker's timers hold still while CalcNotice still runs.
		float update = Ctime.GetUpdate() * _animSpeed;
		if( _pause )
		{
			update = 0f;
		}

		CalcNotice( update );
	}
}
