/*
 * Animates an experience result: a gauge child fills while one number child counts the gained
 * amount up and another counts the amount still needed down, and a level-up child plays each time
 * the gauge reports a rise. Callers set the start rank, gained amount, step table and gauge, then
 * call AnimStart. Run advances the display each frame in the play state. Once the gauge ends, Run
 * recomputes the final rank from the table and enters the end state that IsEnd and GetRank expose.
 * A looping count sound is held in _soundID and stopped when the gauge stops or ends, or the GUI
 * closes or terminates.
 */
using UnityEngine;

/// <summary>
/// 獲得経験値、レベルアップ表示クラス.
/// </summary>
public class CguiEverPtExp : CguiAe
{
	/// <summary>
	/// 子オブジェクト.
	/// </summary>
	private enum eChild
	{
		getExp,		/// 獲得経験値.
		lvup,		/// レベルアップ.
		gauge,		/// 経験値ゲージ.
		nextExp,	/// 次のレベルに必要な経験値

		num,		/// 数.
	}

	private enum eLayer
	{
		getExpText1,	/// 獲得経験値テキスト1.
		getExpText2,	/// 獲得経験値テキスト2.
		nextExpText1,	/// 次のレベルテキスト1.
		nextExpText2,	/// 次のレベルテキスト2.

		num,			/// 数.
	}

	/// <summary>
	/// 区分.
	/// </summary>
	private enum eState
	{
		wait,	/// 待機.
		play,	/// 再生.
		end,	/// 終了.
	}

	private eState _state;
	private CguiNumberBase _getExp;
	private CguiNumberBase _nextExp;
	private CguiReExpGauge _expGauge;

	private int _prevRankNum;		/// 変化前のクラスランク
	/// <summary>
	/// Rank shown so far. SetRank resets it to the start rank, Run advances it on each gauge rise,
	/// and Run replaces it with the recomputed rank at the end.
	/// </summary>
	private int _tempRankNum;
	private uint _prevExp;			/// 変化前の経験値
	private uint _getExpNum;		/// 獲得した経験値.
	private uint _nextExpNum;	/// 次のレベルに必要な経験値.
	private uint[] _nextExpTable;	/// 次のレベルに必要な経験値テーブル

	/// <summary>
	/// Position in _nextExpTable of the entry being counted down; Begin and the four-argument
	/// SetGauge reset it to 0.
	/// </summary>
	private int _tableIdx;
	private float _moveRate;		/// 移動割合.
	/// <summary>
	/// Set by Run on a gauge rise and cleared when GetGaugeUp reads it.
	/// </summary>
	private bool _gaugeUp;
	/// <summary>
	/// When true, the four text layers are hidden and every number update is skipped.
	/// </summary>
	private bool _hideText;

	/// <summary>
	/// Cue handle of the looping count sound, or -1 when none is playing; each stop path puts it
	/// back to -1.
	/// </summary>
	private int _soundID;

	/// <summary>
	/// 生成時初期化.
	/// </summary>
	protected override void Init()
	{
		SetChildPosZ((int)eChild.lvup, -40.0f);
		base.Init();

		_hideText = false;
		// These casts throw if the children at these slots are not of these types, so the child
		// layout must match eChild.
		_expGauge = (CguiReExpGauge)_childInfo[(int)eChild.gauge].gui;
		_getExp = (CguiNumberBase)_childInfo[(int)eChild.getExp].gui;
		_nextExp = (CguiNumberBase)_childInfo[(int)eChild.nextExp].gui;

		_soundID = -1;
	}

	/// <summary>
	/// 初回アニメ前初期化.
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		_tableIdx = 0;

		_getExp.InitSetComma(false);
		_nextExp.InitSetComma(false);

		CguiReChTxtLvup Lvup = (CguiReChTxtLvup)_childInfo[(int)eChild.lvup].gui;
		Lvup.SetTexture(CguiReChTxtLvup.eTexture.lv_up);
	}

	/// <summary>
	/// 開く.
	/// </summary>
	/// <param name="time">かかる時間.</param>
	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// Reapplies the stored hide flag after the base open, so the text layers follow a
		// SetHideTextTex made earlier.
		SetHideTextTex(_hideText);
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Run()
	{
		if(_state == eState.play)
		{
			if( _expGauge.IsStop() && _soundID != -1 )
			{
				CsoundManagerCri.Instance.Stop(_soundID, 0);
				_soundID = -1;
			}
			// Each rise takes the next table entry as the new requirement. On the last entry the
			// requirement becomes 0 and the index stays where it is.
			if(_expGauge.GetUp())
			{
				if(_tableIdx + 1 < _nextExpTable.Length)
				{
					_childInfo[(int)eChild.lvup].gui.Play();
					_tableIdx++;
					_nextExpNum = _nextExpTable[_tableIdx];
					_tempRankNum = _prevRankNum + _tableIdx;
				}
				else
				{
					_nextExpNum = 0;
				}

				_gaugeUp = true;
			}

			// Only the fractional part of the gauge rate counts, so the remaining amount restarts
			// with each rank. Example: requirement 200 and NowRate 1.25 give rate 0.25, so 200 -
			// 50 = 150 is shown.
			float rate = _expGauge.NowRate - Mathf.Floor(_expGauge.NowRate);
			uint expNum = (uint)(_nextExpNum - (uint)(_nextExpNum * rate));
			if(!_hideText) _nextExp.SetValue((int)expNum);

			// The gained amount is shown in proportion to gauge progress; for example, 400 at
			// progress 0.5 shows 200.
			if(!_hideText) _getExp.SetValue((int)((float)_getExpNum * _expGauge.Progress));

			if(_expGauge.IsEnd())
			{
				if( _soundID != -1 )
				{
					CsoundManagerCri.Instance.Stop(_soundID, 0);
					_soundID = -1;
				}

				if(!_hideText) _getExp.SetValue((int)_getExpNum);

				// Walks the table as running totals and stops at the first total above previous
				// plus gained. That index is the rank offset and the gap is the new requirement.
				// Example: previous 30, gained 100, table {50, 100}: the totals are 50 then 150,
				// and 130 < 150 at index 1, so the rank is start + 1 with 20 remaining. A zero
				// entry sets the offset to its own index when no total has been passed before it.
				int tempRankNum = _prevRankNum;
				uint ChkExp = _prevExp + _getExpNum;
				uint prevExp = 0;
				for(int i = 0; i < _nextExpTable.Length; i++)
				{
					if(_nextExpTable[i]==0)
					{
						tempRankNum = i+_prevRankNum;
					}

					prevExp=prevExp+_nextExpTable[i];
					if(ChkExp < prevExp)
					{
						tempRankNum = _prevRankNum + i;
						_nextExpNum = prevExp - ChkExp;
						break;
					}
				}

				if(!_hideText) _nextExp.SetValue((int)_nextExpNum);

				_tempRankNum = tempRankNum;

				// Plays the level-up child again when the recomputed rank differs from the rank
				// the gauge rises reached.
				if( _prevRankNum + _tableIdx != tempRankNum )
				{
					_childInfo[(int)eChild.lvup].gui.Play();
				}

				_state = eState.end;
			}
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	protected override void Term()
	{
		if( _soundID != -1 )
		{
			CsoundManagerCri.Instance.Stop(_soundID, 0);
			_soundID = -1;
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public override void Close()
	{
		base.Close();

		if( _soundID != -1 )
		{
			CsoundManagerCri.Instance.Stop(_soundID, 0);
			_soundID = -1;
		}
	}

	/// <summary>
	/// 獲得経験値の表示をセット.
	/// </summary>
	/// <param name="Exp">EXP.</param>
	public void SetGetExp(int Exp)
	{
		if(!_hideText)
		{
			CguiNumberBase getExp = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
			getExp.SetValue(Exp);
		}
	}

	/// <summary>
	/// 次のレベルに必要な経験値の表示をセット.
	/// </summary>
	/// <param name="Exp">EXP.</param>
	public void SetNextExp(int Exp)
	{
		if(!_hideText)
		{
			CguiNumberBase nextExp = _childInfo[(int)eChild.nextExp].gui as CguiNumberBase;
			nextExp.SetValue(Exp);
		}
	}

	/// <summary>
	/// プレイヤーレベルをセット.
	/// </summary>
	/// <param name="prevRank">クラスランク.</param>
	public void SetRank(int prevRank)
	{
		_prevRankNum = prevRank;
		_tempRankNum = _prevRankNum;
	}

	/// <summary>
	/// 獲得経験値をセット.
	/// </summary>
	/// <param name="exp">EXP.</param>
	public void SetEXP(uint exp)
	{
		_getExpNum = exp;
		// Resets the displayed gained amount so Run can count it up from 0.
		if(!_hideText)	_getExp.SetValue(0);
	}
	/// <summary>
	/// 次のExpとそのテーブルをセット.
	/// </summary>
	/// <param name="prevExp">変化前の経験値.</param>
	/// <param name="expTabel">次以降のレベルアップに必要な経験値の差分テーブル（先頭0で結ぶ).</param>
	public void SetNextExp(uint prevExp, uint[] expTabel)
	{
		_nextExpTable = expTabel;
		_prevExp = prevExp;
		// Reads the first entry, so the table must not be empty. It must also be set before
		// AnimStart, because Run indexes it.
		_nextExpNum = _nextExpTable[0];
		if(!_hideText)	_nextExp.SetValue((int)_nextExpNum);
	}

	/// <summary>
	/// ゲージ設定.
	/// </summary>
	/// <param name="startRate">スタート地点.</param>
	public void SetGauge(float startRate, float moveRate, float time, bool maxGauge)
	{
		_expGauge.SetGaugeSize(300.0f);
		_expGauge.SetGauge(startRate, moveRate, time, maxGauge);
		// Clears the rise flag and table position so a new gauge run starts from the first entry.
		_gaugeUp = false;
		_tableIdx = 0;
	}

	/// <summary>
	/// ゲージセット.
	/// </summary>
	/// <param name="rate">レート.</param>
	public void SetGauge(float rate)
	{
		_expGauge.SetGaugeSize(300.0f);
		_expGauge.SetGauge(rate);
	}

	/// <summary>
	/// ゲージがアップしてるか.
	/// </summary>
	/// <returns>true☑アップした, false☑していない.</returns>
	public bool GetGaugeUp()
	{
		// Read-and-clear: several rises between two calls are reported as a single true.
		bool gaugeUp = _gaugeUp;
		_gaugeUp = false;
		return gaugeUp;
	}

	/// <summary>
	/// ゲージストップ.
	/// </summary>
	public void GaugeStop()
	{
		if( _soundID != -1 )
		{
			CsoundManagerCri.Instance.Stop(_soundID, 0);
			_soundID = -1;
		}
		_soundID = -1;

		_expGauge.GaugeStop();
	}

	/// <summary>
	/// ゲージストップしているか判定.
	/// </summary>
	public bool IsGaugeStop()
	{
		return _expGauge.IsStop();
	}

	/// <summary>
	/// ゲージ再スタート.
	/// </summary>
	public void GaugeReStart()
	{
		if(_expGauge.IsStop())
		{
			// The looping sound resumes only if the gauge has not already reached full progress.
			if( _expGauge.Progress != 1.0f )
			{
				_soundID = CsoundManagerCri.Instance.Play((int)CsoundManager.eCueTypeCri.SE_6_COUNT, true);
			}
			_expGauge.GaugeReStart();
		}
	}

	public void SetGaugeUpStop( bool flg )
	{
		_expGauge.SetGaugeUpStop( flg );
	}

	/// <summary>
	/// 発動.
	/// </summary>
	public void AnimStart()
	{
		// Switches Run into the play state. The count sound starts only when something was gained,
		// so a zero gain stays silent.
		_state = eState.play;
		_expGauge.StartMove();
		if(_getExpNum > 0) {
			_soundID = CsoundManagerCri.Instance.Play((int)CsoundManager.eCueTypeCri.SE_6_COUNT, true);
		}
	}

	/// <summary>
	/// スキップ.
	/// </summary>
	public void SetSkip()
	{
		if(!_expGauge.IsEnd())
		{
			_expGauge.Skip();
		}
	}

	/// <summary>
	/// 再生終了.
	/// </summary>
	/// <returns>true☑終了した, false☑していない.</returns>
	public bool IsEnd()
	{
		if(_state != eState.end) return false;
		return true;
	}

	/// <summary>
	/// ランクを取得.
	/// </summary>
	/// <returns>ランク.</returns>
	public int GetRank()
	{
		return _tempRankNum;
	}

	public void SetHideTextTex(bool flg)
	{
		_hideText = flg;

		// Shows or hides the four text layers, converting each index through ConvLayerIdx.
		for( int i = 0; i < (int)eLayer.num; i++ )
		{
			_ae.SetLayerActive( ConvLayerIdx( i ), !flg);
		}
	}

}
