/*
 * Drives the result screen's rank, gained-exp and next-exp numbers in step with an animated exp
 * gauge. The caller sets the start rank, the gained exp, the held exp with its per-rank table, and
 * the gauge, then calls AnimStart. After that, Run polls the gauge each frame. Each time the gauge
 * fills once, it moves one step along the table, shows the rank-up effect and sets a flag that
 * GetGaugeUp reads. When the gauge ends, the final rank and remaining exp are recomputed directly
 * from the totals. A looping touch sound runs while the gauge moves and is stopped on pause, stop
 * or end.
 */
using UnityEngine;
using System;

public class CguiReChPtTxtEtc : CguiAe
{
	private enum eChild
	{
		ae_rank_up = 0,
		num_get_exp,
		num_rank,
		gage_exp,
		num_next_exp,
	}

	private enum eState
	{
		wait = 0,	//開始待ち
		play,		//再生
		end,		//おわり
	}

	/// <summary>
	/// Holds wait until AnimStart sets play. Only the final branch of Run sets end, which is what
	/// IsEnd reports.
	/// </summary>
	private eState _state;
	private CguiNumberBase _rank;		//ランク
	private CguiNumberBase _getExp;		//現在取得経験値
	private CguiNumberBase _nextExp;	//次の経験値
	private CguiReExpGauge _expGauge;	//経験値ゲージ

	private int _prevRankNum;
	private uint _prevExp;		//直前Exp
	/// <summary>
	/// Total exp gained by this result. It is shown directly once the gauge ends.
	/// </summary>
	private uint _getExpNum;	//探索完了で得られるEXP
	private uint _nextExpNum;	//次までに必要なexp
	/// <summary>
	/// Exp needed for each rank in turn, with entry 0 for the current rank. Each gauge fill moves
	/// one entry along.
	/// </summary>
	private uint[] _nextExpTable;
	/// <summary>
	/// Count of gauge fills handled so far, used both as the table index and as the rank offset.
	/// Begin resets it to 0.
	/// </summary>
	private int _tableIdx;

	private float _moveRate;
	private bool _gaugeUp;

    /// <summary>
    /// -1 means no looping sound is playing. Every stop path resets it to -1.
    /// </summary>
    private int _soundID;

	//----------------------------------
	/// <summary>
	/// ランク設定
	/// </summary>
	public void SetRank(int prevRank)
	{
		_prevRankNum = prevRank;
		_rank.SetValue (_prevRankNum, 0f);
	}

    //-----------------------------------
    /// <summary>
    /// 現在の取得経験値設定
    /// </summary>
    public void SetEXP(uint exp)
    {
        _getExpNum = exp;
        // The gained-exp display starts at 0 and is driven up by Run from the gauge position.
        _getExp.SetValue(0, 0f);
    }

    //-----------------------------------
    /// <summary>
    /// 次の経験値設定
    /// </summary>
    public void SetNextExp(uint prevExp,uint[] expTabel)
    {
        _nextExpTable = expTabel;
		_prevExp = prevExp;

		_nextExpNum =_nextExpTable[0];
		// Shows what is left for the current rank, for example 100 - 20 = 80 when entry 0 is 100
		// and 20 exp is already held.
		_nextExp.SetValue ((int)(_nextExpNum - prevExp),0f);
    }

	//-----------------------------------
	/// <summary>
	/// ゲージ設定
	/// </summary>
	public void SetGauge(float startRate,float moveRate, float time,bool maxGauge)
	{
		// A travel of 300 replaces the gauge's default before the start position is placed.
		_expGauge.SetGaugeSize (300f);
		_expGauge.SetGauge (startRate, moveRate, time, maxGauge);
		_gaugeUp = false;
	}

	//-----------------------------------
	/// <summary>
	/// ゲージアップ取得
	/// </summary>
	public bool GetGaugeUp()
	{
		// Read-and-clear, so each gauge fill is reported to the caller once.
		bool up = _gaugeUp;
		_gaugeUp = false;
		return up;
	}

	//-----------------------------------
	/// <summary>
	/// ストップ
	/// </summary>
	public void GaugeStop()
	{
        // Stops the looping sound before pausing the gauge so it does not keep playing during the
        // pause.
        if(_soundID != -1)
        {
            CsoundManagerCri.Instance.Stop(_soundID,0f);
            _soundID = -1;
        }
        _soundID = -1;
		_expGauge.GaugeStop ();
	}

	public bool IsGaugeStop()
	{
		return _expGauge.IsStop ();
	}

	//-----------------------------------
	/// <summary>
	/// リスタート
	/// </summary>
	public void GaugeReStart()
	{
		if (_expGauge.IsStop ()) {
            // The sound only resumes if the gauge has not already reached full progress.
            if(_expGauge.Progress != 1f)
            {
                _soundID = CsoundManagerCri.Instance.Play((int)CsoundManagerCri.cueSheet_eSE.se_touch_1, true, 0f, (int)CsoundManagerCri.eCategory.system, (int)CsoundManagerCri.eSeVoiceBus.SE, (int)CsoundManagerCri.eSePlayingTimes.Single);
            }
			_expGauge.GaugeReStart ();
		}
	}

	//-----------------------------------
	/// <summary>
	/// ゲージアップストップ変更
	/// </summary>
	public void SetGaugeUpStop(bool flg)
	{
		_expGauge.SetGaugeUpStop (flg);
	}

	//-----------------------------------
	/// <summary>
	/// アニメ開始
	/// </summary>
	public void AnimStart()
	{
		_state = eState.play;
		_expGauge.StartMove ();

		// No sound is played when nothing was gained.
		if(_getExpNum > 0)
        {
            _soundID = CsoundManagerCri.Instance.Play((int)CsoundManagerCri.cueSheet_eSE.se_touch_1, true, 0f, (int)CsoundManagerCri.eCategory.system, (int)CsoundManagerCri.eSeVoiceBus.SE, (int)CsoundManagerCri.eSePlayingTimes.Single);
        }
	}

	//-----------------------------------
	/// <summary>
	/// スキップ
	/// </summary>
	public void SetSkip()
	{
		if (!_expGauge.IsEnd ()) 
		{			
			_expGauge.Skip ();
		}
	}

	//-----------------------------------
	/// <summary>
	/// アニメ終わったか
	/// </summary>
	public bool IsEnd()
	{
		if (_state != eState.end)
			return false;
		return true;
	}

	//-----------------------------------
	/// <summary>
	/// 描画前更新
	/// </summary>
	protected override void Run ()
	{
		if(_state == eState.play)
		{
			// A gauge paused by its own stop-on-fill setting silences the loop here. GaugeReStart
			// starts the sound again.
			if (_expGauge.IsStop () && _soundID != -1) 
			{
                CsoundManagerCri.Instance.Stop(_soundID, 0f);
                _soundID = -1;
			}

            if(_expGauge.GetUp())	//ゲージ１↑
            {
                // The index only advances while the table has another entry. Past the end, the
                // next-exp value falls to 0.
                if(_tableIdx + 1 < _nextExpTable.Length)
                {
                    //レベルアップ文字
                    _childInfo [(int)eChild.ae_rank_up].gui.Play (0, 0f);
                    _tableIdx++;

					//次の経験値
					_nextExpNum = _nextExpTable [_tableIdx];
				}
                else
                {
					//なくなったら0
					_nextExpNum = 0;
				}
                //現在のランク
				_rank.SetValue (_prevRankNum + _tableIdx, 0f);
				_gaugeUp = true;
            }
                
            // 次の経験値をセット
			float rateLerp = _expGauge.NowRate - Mathf.Floor(_expGauge.NowRate);
			uint nextExp = _nextExpNum - (uint)((float)_nextExpNum * rateLerp);
			_nextExp.SetValue ((int)nextExp,0f);

			// 現在の獲得経験値をセット
			uint getExp = 0;
			// Gained exp is what has been filled in the current rank plus each earlier rank's full
			// need, minus the exp already held. For a table {100,200}, 20 held and a rate of 1.25:
			// 50 + 100 - 20 = 130.
			if(_tableIdx != 0)
			{
				getExp = _nextExpNum - nextExp;
				for(int i=0;i<_tableIdx;i++)
				{
					getExp += _nextExpTable [i];
					if (i == 0)
						getExp -= _prevExp;
				}
			}
			else
			{
				getExp = _nextExpNum - nextExp - _prevExp;
			}
			_getExp.SetValue ((int)getExp,0f);

			// 最後
			if (_expGauge.IsEnd ()) 
			{
				if (_soundID != -1)
				{
                    CsoundManagerCri.Instance.Stop(_soundID, 0f);
                    _soundID = -1;
				}
				// At the end the exact totals replace the gauge-derived values.
				_getExp.SetValue ((int)_getExpNum,0f);

				// Walks the cumulative table to find the first rank whose running total exceeds
				// held plus gained exp. For {100,200} with 20 + 150 = 170, the rank is the start
				// rank + 1 and the next value is 300 - 170 = 130. If no entry exceeds it, the last
				// rank is used with 0 next.
				int nowRank = _prevRankNum + _nextExpTable.Length - 1;
				_nextExpNum = 0;
				uint nowExp = _prevExp + _getExpNum;
				uint expPLus = 0;
				for(int i=0;i<_nextExpTable.Length;i++)
				{
					expPLus += _nextExpTable [i];
					if (nowExp < expPLus) 
					{
						nowRank = _prevRankNum + i;
						_nextExpNum = expPLus - nowExp;
						break;
					}
				}
				_nextExp.SetValue ((int)_nextExpNum,0f);
				// 最終ランク表示
				_rank.SetValue (nowRank,0f);
				// The rank-up effect plays again if the computed rank differs from the one reached
				// by the animation.
				if (_prevRankNum + _tableIdx != nowRank)
				{
					_childInfo [(int)eChild.ae_rank_up].gui.Play (0, 0f);
				}
				_state = eState.end;
			}
		}
	}

	//-----------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		base.Init ();

		// The child indices follow eChild. Each lookup yields null if the child is of another
		// type.
		_expGauge = _childInfo [(int)eChild.gage_exp].gui as CguiReExpGauge;
		_rank = _childInfo [(int)eChild.num_rank].gui as CguiNumberBase;
		_getExp = _childInfo [(int)eChild.num_get_exp].gui as CguiNumberBase;
		_nextExp = _childInfo [(int)eChild.num_next_exp].gui as CguiNumberBase;
		_soundID = -1;
	}

	//-----------------------------------
	/// <summary>
	/// 初回描画前処理
	/// </summary>
	protected override void Begin()
	{
		base.Begin ();
		_tableIdx = 0;
		_rank.InitSetComma (false);
		_getExp.InitSetComma (false);
		_nextExp.InitSetComma (false);
	}
}
