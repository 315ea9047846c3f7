/*
 * Animated key counter for one character. Init caches the gauge, the remaining-count number, the
 * gained-key icon and the lock icon, and Begin resets the table index and fonts. Callers set the
 * gained count, the starting count with its threshold table and the gauge, then call AnimStart.
 * While playing, Run uses the gauge rate each frame to count the remaining keys down and the
 * gained keys up, moving through the table each time the gauge fills. When the gauge ends, Run
 * writes the final numbers and enters the end state. Text and key rate are buffered so that Open
 * can restore them.
 */
using UnityEngine;

public class CguiReChPtDspKey : CguiAe
{
	private enum eChild
	{
		icon_chara = 0,
		icon_lock ,
		gauge_sce,
		num_key,
		get_key,
		num,
	}

	public enum eFont
	{
		title = 0,
		lleft_num,
		hyphen ,
		right_num ,
		num
	}

	private enum eLayer
	{
		moji_ato = 0,
		num
	}

	private enum eState
	{
		wait = 0,
		play,
		end,
		num,
	}

	/// <summary>
	/// Horizontal shift per digit, used by SetMojiPos.
	/// </summary>
	private const int cNUM_OFFSET = 23;

	private eState _state;
	private CguiReExpGauge _keyGauge;
	private CguiNumberBase _nextKey;
	private CguiReChIcnKey _getKey;
	private CguiReChIcnLock _lockicon;

	/// <summary>
	/// Key count held before this gain. It is subtracted during the first table step.
	/// </summary>
	private int _prevKey;
	/// <summary>
	/// Last gained count shown. When it changes, Run plays the gain animations.
	/// </summary>
	private int _prevKeyCnt;
	
	/// <summary>
	/// Total keys gained, written out when the gauge ends.
	/// </summary>
	private int _getKeyNum;
	private int _nextKeyNum;
	/// <summary>
	/// Threshold per step. _tableIdx is the step currently filling.
	/// </summary>
	private int[] _nextKeyTable;
	private int _tableIdx;

	private int _keyRate;
	
	private bool _gaugeUp;

	/// <summary>
	/// X of the moji_ato layer, read in Init. It is the three-digit reference for SetMojiPos.
	/// </summary>
	private float _basePointX;

	/// <summary>
	/// Text per font slot, kept so that Open can write it again.
	/// </summary>
	string[] _textBuffer;
	
	/// <summary>
	/// Handle of the looping sound 95, or -1 when no sound is held.
	/// </summary>
	int _soundID;
	
	bool _hide;

	public CguiReChPtDspKey()
	{
		
	}
	
	public void SetCharaIcon(int id, int lv, Sprite tex)
	{
		CguiCoIcnChara charaIcon = _childInfo[( int )eChild.icon_chara].gui as CguiCoIcnChara;

		charaIcon.SetCharaInfo( id, lv, tex, null);
	}

	public void SetLockIcon( Sprite body , Sprite haps)
	{	
		_lockicon.SetLockTex( body, haps);
	}

	public void SetKeyTex( Sprite tex)
	{
		_getKey.SetKeyTex( tex);
	}
	
	public void SetGetKeyNum(int num)
	{
		// The shown gained number starts at 0, and Run raises it as the gauge moves.
		_getKey.SetKeyNum(0);
		_getKeyNum = num;
	}

	public void SetHide(bool flg)
	{
		_hide = flg;
		Hide( _hide);
	}

	public void SetText( eFont fontID, string text)
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)fontID);
		
		if (fontObj != null)
		{
			fontObj.SetText( text);
		}

		// The text is buffered even when the font object is missing. The buffer exists only after
		// Init, so SetText must come after it.
		_textBuffer[(int)fontID] = text;
	}

	public void SetGauge( float startRate, float moveRate, float time, bool maxGauge)
	{
		_keyGauge.SetGaugeSize(300);
		_keyGauge.SetGauge( startRate, moveRate, time, maxGauge);
	}

	public void SetNextKey( int prevKey, int[] keyTabel)
	{
		_nextKeyTable = keyTabel;
		_prevKey = prevKey;

		_nextKeyNum = _nextKeyTable[0];
		// Example: table {10, 20} with prevKey 4 shows 6 keys still needed for the first step.
		_nextKey.SetValue( _nextKeyNum - prevKey);

		SetMojiPos( _nextKeyNum);
	}

	public bool GetGaugeUp()
	{	
		// Reading the flag clears it, so each gauge fill is reported once.
		bool flg = _gaugeUp;
		_gaugeUp = false;
		
		return flg;
	}
	
	public void AnimStart()
	{
		_state = eState.play;
		_keyGauge.StartMove();

		// The looping sound starts only when keys were gained. Otherwise _soundID keeps its
		// previous value.
		if( _getKeyNum > 0)
		{
			_soundID = CsoundManagerCri.Instance.Play( 95, true, 0.0f, 8, 0, 5);
		}
	}
	
	public void SetSkip()
	{
		// Skipping applies only while the gauge is still running. Run then handles the end.
		if (!_keyGauge.IsEnd())
		{
			_keyGauge.Skip();
		}
	}
	
	public bool IsEnd()
	{
		if (_state != eState.end)
		{
			return false;
		}

		return true;
	}

	public void SetGaugeUpStop( bool flg)
	{
		_keyGauge.SetGaugeUpStop( flg);
	}

	public bool IsGaugeStop()
	{
		return _keyGauge.IsStop();
	}
	
	public void GaugeStop()
	{
		if( CsoundManagerCri.Instance.IsPlay( _soundID))
		{
			CsoundManagerCri.Instance.Stop( _soundID , 0.0f);
		}

		_soundID = -1;

		_keyGauge.GaugeStop();
	}
 
	public void GaugeReStart()
	{
		if ( _keyGauge.IsStop())
		{
			// The loop sound resumes only when the gauge has not reached full progress.
			if( _keyGauge.Progress != 1.0f)
			{
				_soundID = CsoundManagerCri.Instance.Play( 95, true, 0.0f, 8, 0, 5);
			}

			_keyGauge.GaugeReStart();
		}
	}

	//	次の文字座標計算
	public void SetMojiPos( int key_num)
	{
		//	キーの桁数を計算する

		int cnt = 3;
		int keyCnt = key_num.ToString().Length;

		Vector3 pos = _ae.GetLayerPosition( ConvLayerIdx( (int)eLayer.moji_ato));

		// Each digit beyond three moves the layer left by 23. Key 12345 has 5 digits, giving base
		// - 46, and key 7 gives base + 46.
		pos.x = _basePointX - cNUM_OFFSET * ( keyCnt - cnt);

		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.moji_ato), pos); 	
	}

	public void SetKeyRate(int rate)
	{
		_keyRate = rate;
		// The rate number is child 1 inside the get_key child. A rate of 0 hides it.
		CguiNumberBase number = _childInfo[(int)eChild.get_key].gui.GetChildInfo(1).gui as CguiNumberBase;

		if (rate != 0)
		{
			number.Hide(false);
			number.InitSetShowZero(true);
			number.SetValue(rate);
		}
		else
		{
			number.Hide(true);
		}
	}

	protected override void Run()
	{
		if( _state == eState.play)
		{
			// The loop sound stops while the gauge is paused, and GaugeReStart starts it again.
			if ( _keyGauge.IsStop() && CsoundManagerCri.Instance.IsPlay( _soundID))
			{
				CsoundManagerCri.Instance.Stop( _soundID , 0.0f);
			}

			//	ゲージがMAXあれば、テーブル交換
			if( _keyGauge.GetUp())
			{
				// A fill moves to the next threshold. A fill past the last entry sets the
				// remaining count to 0.
				if( _tableIdx + 1 < _nextKeyTable.Length)
				{
					_tableIdx++;															//	次の値にインクリメント
					_nextKeyNum = _nextKeyTable[ _tableIdx];								//	テーブル値を次のKEYに代入する
					
					SetMojiPos( _nextKeyNum);												//	座標修正														
				}else{
					_nextKeyNum = 0;
				}
				
				_gaugeUp = true;
			}
			
			//	ゲージに適合した文字数代入
			float rate = _keyGauge.NowRate - Mathf.Floor( _keyGauge.NowRate);
			
			// Only the fractional part of NowRate counts, so each whole fill restarts the step.
			// NowRate 1.25 with a next key of 20 shows 20 - 5 = 15 remaining.
			int numKey = _nextKeyNum - (int)((float)_nextKeyNum * rate);
			
			_nextKey.SetValue( numKey);
			
			//	取得したKEYの計算													
			int numKey2 = 0;
			
			if( _tableIdx != 0)															//	２回目以上の場合は、最後に急速に増加するため、現在のstepで計算する
			{
				numKey2 = _nextKeyNum - numKey;											//	次の数-ゲージの数、せい数の確定で確定でのこり
				
				//	次のStep迄に取得した数を
				int i = 0;																
				// Example: table {10, 20}, prevKey 4, step 1 with 15 remaining gives (20 - 15) +
				// 10 - 4 = 11 gained.
				for( ; i < _tableIdx ; i++)
				{
					numKey2 += _nextKeyTable[ i];										//	gauge最後で切り替えるため、その前データを足していく	
					
					if( i == 0)
					{
						numKey2 -= _prevKey;											//	1回目の場合は、前回のKeyを差し引いて取得KEYを表す	
					}
				}
			}else{																		//	１回目なら、現在の仮数から確定の数だけ引く
				// Example: next 10, prevKey 4 and NowRate 0.5 leave 5 remaining, so 10 - 5 - 4 = 1
				// gained.
				numKey2 = _nextKeyNum - numKey - _prevKey;
			}
			
			_getKey.SetKeyNum( numKey2);
			
			//	取得したKeyが増えたら	
			if( numKey2 != _prevKeyCnt)
			{
				//	生成時から 取得KEYが0以上の場合、Getの文字を出す
				_prevKeyCnt = numKey2;
				
				// Each animation starts only if it is not already playing, so changes on
				// consecutive frames do not restart it.
				if(	!_getKey.IsPlayKeyIcon( CguiReChPtIcnKey.eAe.go))
				{
					_getKey.PlayKeyIcon( CguiReChPtIcnKey.eAe.go);
				}
				
				if( !_lockicon.IsPlaying( (int)CguiReChIcnLock.eAe.get))
				{
					_lockicon.Play( (int)CguiReChIcnLock.eAe.get);
				}
			}
			
			if ( _keyGauge.IsEnd() )
			{
				if( CsoundManagerCri.Instance.IsPlay( _soundID))
				{
					CsoundManagerCri.Instance.Stop( _soundID , 0.0f);
				}

				//	ゲージがMAXまたったらのこり数と、取得KEYに代入
				_getKey.SetKeyNum( _getKeyNum);
				
				// Example: prevKey 4, gained 20 and table {10, 20} give 24 - 10 = 14, then 14 - 20
				// = -6, so 6 keys remain.
				int keynum = _prevKey + _getKeyNum;
				
				//	次のテーブルを超えていたら、次のテーブルを読み込む
				int i = 0;
				for( ; i < _nextKeyTable.Length ; i++)
				{
					keynum -= _nextKeyTable[ i];
					
					//	全部の値を超えてたら、再度ループ【値が完全に 0 の場合は起こりえない】
					//	値がマイナスの時点でストップ
					if( keynum < 0 )
					{
						_nextKeyNum = keynum * -1;
						break;
					}
				}
				
				_nextKey.SetValue( _nextKeyNum);
				
				// Only this state makes IsEnd return true.
				_state = eState.end;
			}
		}
	}

	public override void Open(float time)
	{
		base.Open(time);

		// After the base open, the key rate, the buffered texts and the hidden state are applied
		// again.
		SetKeyRate(_keyRate);

		for ( int i = 0; i < _fontCtrl.GetFontCount(); i++)
		{
			CfontObject fontObj = _fontCtrl.GetFontObject( i);
			
			if (fontObj != null)
			{
				fontObj.SetText( _textBuffer[i] );
			}
		}
		
		SetHide( _hide);
	}

	protected override void Init()
	{
		base.Init();
		
		// -1 marks that no sound is held before AnimStart.
		_soundID = -1;

		_keyGauge = _childInfo[(int)eChild.gauge_sce].gui as CguiReExpGauge;

		_nextKey = _childInfo[(int)eChild.num_key].gui as CguiNumberBase;
	
		// Child 0 of the get_key child is the key icon. Child 1 is the rate number used by
		// SetKeyRate.
		_getKey = _childInfo[(int)eChild.get_key].gui.GetChildInfo(0).gui as CguiReChIcnKey;

		_lockicon = _childInfo[(int)eChild.icon_lock].gui as CguiReChIcnLock;
		
		//	基準座標をとっておく
		Vector3 pos = _ae.GetLayerPosition( ConvLayerIdx( (int)eLayer.moji_ato));
		_basePointX = pos.x;

		_textBuffer = new string[ (int)eFont.num];
	}
	
	protected override void Begin()
	{
		base.Begin();

		_gaugeUp = false;
		// Each Begin starts again from the first threshold and clears any pending gauge-up.
		_tableIdx = 0;

		_nextKey.InitSetComma(false);

		for( int i = 0; i < _fontCtrl.GetFontCount(); i++)
		{
			CfontObject fontObj = _fontCtrl.GetFontObject( i);
			fontObj.SetFontSize(20);
			fontObj.SetColor( Color.white);
			// Only the title font (slot 0) gets the left-middle anchor.
			if( i == 0){
				fontObj.SetAnchor(eFontAnchor.ml);
			}
		}
	}
}
