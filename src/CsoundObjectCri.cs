//! @file CsoundObjectCri.cs
//! @~English
//! @brief SE Player class.
//! @~Japanese
//! @brief SEプレーヤークラス
using UnityEngine;

public class CsoundObjectCri : CsoundObject
{
	private string					_name				= null;				///< Cue Name

	private CriAtomSource			_atom				= null;				///< CRI Atom Source

	private float					_delayMax			= 0.0f;				///< Delay Time Max
	private float					_delayTime			= 0.0f;				///< Delay Time

	public CsoundObjectCri()
	{
	}

	//! @~Japanese
	//! @brief  Player 毎の実行プライオリティを設定
	public override void SetPriority(int priority)
	{
		base.SetPriority(priority);

		if( _atom != null )
		{
			_atom.player.SetVoicePriority(priority);
		}
	}

	//! @~Japanese
	//! @brief  ループ設定
	//! @param[in] loop    ループ
	public override void SetLoop(bool loop)
	{
		if( _atom != null )
		{
			_atom.loop = loop;
		}
	}

	//! @~Japanese
	//! @brief  再生中判定
	//! @return true to play back
	protected override bool IsActive()
	{
		bool active = false;

		if( _atom != null )
		{
			// A player whose cue name is still set counts as active even after the source has
			// stopped, so GetAudioName, Stop and volume changes keep working until Clear resets
			// the name.
			if( _name != null ||
				_atom.status == CriAtomSource.Status.Prep ||
				_atom.status == CriAtomSource.Status.Playing )
			{
				active = true;
			}
		}

		return active;
	}

	//! @~Japanese
	//! @brief  サウンド名（キューシート名）取得
	//! @return サウンド名
	public override string GetAudioName()
	{
		return IsActive() ? _name : null;
	}

	//! @~Japanese
	//! @brief  クリア
	//! @memo  Player をクリアする
	public override void Clear()
	{
		base.Clear();

		if( _atom != null )
		{
			_atom.loop = false;
			_atom.Stop();
		}

		// Releases this player's reference on the cue sheet; skipped when nothing was playing, so
		// a second Clear does not release twice.
		if( CsoundManagerCri.Instance != null && !string.IsNullOrEmpty(_name) )
		{
			CsoundManagerCri.Instance.RemoveCriCue(_name);
		}

		_name			= null;

		_delayTime		= 0.0f;
		_delayMax		= 0.0f;
	}
	
	//! @~Japanese
	//! @brief  再生
	//! @param[in] audioClip				再生する AudioClip
	//! @param[in] delayTime				再生の遅延時間
	//! @memo  指定された AudioClip を再生する
	public override void Play( AudioClip audioClip, float delayTime )
	{
		base.Play(audioClip, delayTime);
	}
	//! @~Japanese
	//! @brief  再生
	//! @param[in] name						再生するキューシート名
	//! @param[in] criData					データ
	//! @param[in] download					ダウンロードデータか
	//! @param[in] delayTime				再生の遅延時間
	//! @memo  指定されたキューシート名を再生する
	public void PlayCri(string name, byte[] criData, bool download, float delayTime)
	{
		if( _atom != null )
		{
			_name				= name;
			_atom.cueName		= _name;
			_atom.cueSheet		= _name;

			// Every PlayCri adds one reference to the cue sheet; the matching RemoveCriCue call
			// happens in Clear, so Clear must run before a player is reused or the count never
			// drops.
			CsoundManagerCri.Instance.AddCriCue(name, criData, download);

			UpdateVolume();

			// A positive delay defers the start to Calc; zero or negative plays at once.
			if( delayTime <= 0.0f )
			{
				_atom.Play();
			}

			_delayTime			= 0.0f;
			_delayMax			= delayTime;
		}
	}

	//! @~Japanese
	//! @brief  再生中判定
	//! @return true to play back
	public override bool IsPlay()
	{
		bool play = false;

		if( IsActive() )
		{
			if( _atom.status == CriAtomSource.Status.Prep ||
				_atom.status == CriAtomSource.Status.Playing )
			{
				play = true;
			}

			// While the start delay is still counting down the player reports as playing, even
			// though the source has not started yet.
			if( _delayTime < _delayMax )
			{
				play = true;
			}
		}

		return play;
	}
	//! @~Japanese
	//! @brief  停止
	//! @param[in] time 停止するまでの時間.
	public override void Stop(float time)
	{
		if( IsActive() )
		{
			base.Stop(time);
		}

		_delayTime		= 0.0f;
		_delayMax		= 0.0f;
	}
	//! @~Japanese
	//! @brief  即時停止
	protected override void StopDirect()
	{
		if( IsActive() )
		{
			_atom.Stop();
		}
	}

	//! @~Japanese
	//! @brief  ポーズ
	//! @param[in] pause				true:ポーズON/false:ポーズOFF
	protected override void UpdatePause(bool pause)
	{
		if( pause )
		{
			if( IsPlay() == true && _atom.IsPaused() == false )
			{
				if( IsActive() )
				{
					_atom.Pause(true);
				}
			}
		}
		else
		{
			if( _atom.IsPaused() == true )
			{
				if( IsActive() )
				{
					_atom.Pause(false);
				}
			}
		}
	}

	//! @~Japanese
	//! @brief ボリューム調整.
	//! @param[in] volume   volume.
	protected override void UpdateVolume(float volume)
	{
		if( IsActive() )
		{
			_atom.volume = volume;
		}
	}

	//! @~Japanese
	//! @brief ピッチ調整.
	//! @param[in] pitch pitch.
	protected override void UpdatePitch(float pitch)
	{
		if( IsActive() )
		{
			// Converts a playback rate ratio to cents: 2.0 gives 1200, 0.5 gives -1200, 1.0 gives
			// 0. A ratio of zero or below yields an infinite or NaN pitch.
			pitch = Mathf.Log(pitch, 2) * 1200.0f;

			_atom.pitch = pitch;
		}
	}

	public void InitCri(CriAtomSource atom)
	{
		_atom = atom;
	}

	public override void Calc()
	{
		float dt = Ctime.GetUpdate();

		if( GetPause() )
		{
			// Paused players do not advance the start delay.
			dt = 0.0f;
		}

		base.Calc();

		if( _atom != null)
		{
			if(_delayTime < _delayMax)
			{
				_delayTime += dt;

				// Fires once, when the accumulated delay first reaches the maximum; after that the
				// condition above is false until the next PlayCri.
				if(_delayTime >= _delayMax)
				{
					_atom.Play();
				}
			}
		}
	}
}
