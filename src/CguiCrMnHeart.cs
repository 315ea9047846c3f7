/*
 * Trust gauge made of ten middle hearts and one big heart whose frame advances through seven
 * levels. SetTrust turns a trust value into a frame, a big-heart fill and middle-heart fills. It
 * keeps the previous result in _trustInfo[prev] and the new one in _trustInfo[now]. StartGaugeAnim
 * counts _count from the current trust to a target, and Run feeds each counted value into
 * SetTrust. When the big heart's fill or frame changes, Run holds the old display and runs a timed
 * sequence before counting resumes. The sequence goes middleToLarge (0.6 s), then largeUp (0.5 s),
 * then, if the frame advanced, changeFrame (0.25 s), and back to middleUp. IsEndEffect becomes
 * true once counting has finished and the display matches.
 */
using UnityEngine;

public class CguiCrMnHeart : CguiAe
{
	private const float		c_largeAnimTime = 0.5f;
	private const float		c_frameChangeTime = 0.25f;
	private const int		c_middleHeartNum = 10;
	private	const int		c_middleInitNeed = 5;

	//---------------------------------------------------------------
	//! Enum
	//---------------------------------------------------------------
	private enum eChild
	{
		/// <summary>
		/// heart01 to heart10 share indices 0 to 9 starting at beginMiddle, so loops with i &lt;
		/// c_middleHeartNum address the middle hearts directly. heartBig is 10.
		/// </summary>
		beginMiddle	= 0,
		heart01		= 0,
		heart02,
		heart03,
		heart04,
		heart05,
		heart06,
		heart07,
		heart08,
		heart09,
		heart10,
		endMiddle,
		middleNum	= endMiddle - beginMiddle,
		heartBig	= endMiddle,
		num,
	};
	private enum eAnimState
	{
		non		= -1,
		charaToMiddle = 0,
		middleUp,
		middleToLarge,
		largeUp,
		changeFrame,
	};

	private enum eTrustIdx
	{
		now		= 0,
		prev,
		num,
	}

	/// <summary>
	/// Trust held by one middle heart, one entry for each of the seven big-heart frames.
	/// </summary>
	static private int[]		c_middleHeart =
	{
		20,
		20,
		20,
		20,
		20,
		20,
		20,
	};


	/// <summary>
	/// Trust needed to fill each big-heart frame: 20 × 50 = 1000.
	/// </summary>
	static private int[]		c_heart =
	{
		c_middleHeart[0] * 50,
		c_middleHeart[1] * 50,
		c_middleHeart[2] * 50,
		c_middleHeart[3] * 50,
		c_middleHeart[4] * 50,
		c_middleHeart[5] * 50,
		c_middleHeart[6] * 50,
	};

	/// <summary>
	/// Counter that steps the trust value during a gauge animation.
	/// </summary>
	Cvalue					_count;
	eAnimState				_animState;
	float					_animTimer;

	/// <summary>
	/// Last value given to SetTrust. StartGaugeAnim starts counting from it, and it is 0 until
	/// SetTrust is first called.
	/// </summary>
	int						_trust;

	CtrustInfo[]			_trustInfo;

	private class CtrustInfo
	{
		public bool			bigMax;
		public int			bigFrame;
		public float		bigRate;
		public float		middleRate;

		public CtrustInfo()
		{
		}

		public void	Copy( CtrustInfo origin )
		{
			bigMax		= origin.bigMax;
			bigFrame	= origin.bigFrame;
			bigRate		= origin.bigRate;
			middleRate	= origin.middleRate;
		}
	}

	public CguiCrMnHeart()
	{
	}

	// ハートの位置
	public Vector3		GetHeartPos()
	{
		// The eighth middle heart serves as the position reference.
		return _childInfo[(int)eChild.heart08].gui.transform.position;
	}
	
	// 信頼度設定。
	public void	SetTrust( int trust )
	{
		// Example: trust 2350 gives frame 2, trustSub 350, middleRate 7.5 and bigRate 0.2. Middle
		// hearts 0 to 6 are full, heart 7 is half full, and hearts 8 and 9 are empty.
		int		heartNoneIdx = -1;
		int		imgIdx = 0;
		int		trustSub = 0;
		int		trustSum = 0;
		float	bigRate = 0.0f;
		float	middleRate = 0.0f;

		int		i;

		// The old display is saved before it is overwritten, so Run can tell whether this call
		// changed the big heart.
		_trustInfo[(int)eTrustIdx.prev].Copy( _trustInfo[(int)eTrustIdx.now] );

		// Takes 1000 away per frame until the remainder fits in one frame. Reaching the last frame
		// (index 6) stops the loop with heartNoneIdx still -1, so trust of 6000 or more shows the
		// last frame full.
		for( i = 0; i < c_heart.Length; i++ )
		{
			if( i + 1 == c_heart.Length )
			{
				// おしまい。
				imgIdx = i;
				break;
			}
			if( trust - trustSum < c_heart[i] )
			{
				imgIdx = i;
				heartNoneIdx = c_heart[i];
				break;
			}
			trustSum += c_heart[i];
		}

		trustSub	= trust - trustSum;

		// One row of ten middle hearts holds 20 × 10 = 200. middleRate counts filled middle hearts
		// within the current row and can be fractional, from 0 up to just under 10.
		int max = c_middleHeart[imgIdx] * c_middleHeartNum;
		middleRate	= (float)( trustSub % max ) / (float)c_middleHeart[imgIdx];

		bool	bigMax = (heartNoneIdx == -1)?true:false;
		if( bigMax )
		{
			bigRate = 1.0f;
		}
		else
		{
			// The big heart grows only in whole rows, 200 out of 1000, or 0.2 per row. For
			// trustSub 350: div is 1, mod is 200, and bigRate is 0.2.
			int div = trustSub / max;
			int mod = div * max;
			bigRate = (float)mod / (float)heartNoneIdx;
		}

		// ハートのフレーム操作。
		CguiCrGauHeart	big = _childInfo[(int)eChild.heartBig].gui as CguiCrGauHeart;
		big.SetFrame( imgIdx );
		big.SetGaugeRate( bigRate );

		float	mnRate = middleRate;
		// Spreads middleRate over the hearts in order. Each heart takes up to 1, the first partial
		// remainder goes to the next heart, and the rest get 0.
		for( i = 0; i < c_middleHeartNum; i++ )
		{
			float	rate = 0.0f;
			if( mnRate > 0 )
			{
				rate = mnRate / 1.0f;
				mnRate -= 1.0f;
			}
			if( rate > 1.0f )
			{
				rate = 1.0f;
			}
			CguiCrIcnHeart	mn = _childInfo[i].gui as CguiCrIcnHeart;
			mn.SetGaugeRate( rate );
		}

		_trust = trust;
		_trustInfo[(int)eTrustIdx.now].bigMax		= bigMax;
		_trustInfo[(int)eTrustIdx.now].bigFrame		= imgIdx;
		_trustInfo[(int)eTrustIdx.now].bigRate		= bigRate;
		_trustInfo[(int)eTrustIdx.now].middleRate	= middleRate;
	}

	public void	SetMiddleHeartTable( int[] table )
	{
	}

	public void	SetHeartTable( int[] table )
	{
	}
	
	// ゲージの増え方処理
	public void	StartGaugeAnim( int nextVal, float time = 1.0f )
	{
		// Counting starts from _trust, and the maximum equals the target, so Skip jumps straight
		// to nextVal.
		_count.SetNow( _trust );
		_count.SetMax( nextVal );
		_count.SetNext( nextVal, time );
		SetAnimState( eAnimState.middleUp );
	}

	// ゲージの増え方処理
	public void	Skip()
	{
		// Skip only ends the count. The next middleUp frame applies the final value, and any
		// big-heart change it causes is still animated.
		if( _count.IsCount() == true )
		{
			_count.SetNow( _count.GetMax() );
			_count.Stop();
		}
	}

	public bool	IsEndEffect()
	{
		return (_animState == eAnimState.non);
	}

	//-------------------------------------------------------
	//! 状態を設定する。
	//-------------------------------------------------------
	private void	SetAnimState( eAnimState state )
	{
		_animState = state;
		_animTimer = 0.0f;
	}

	//---------------------------------------------------------------
	//! 初期化処理。
	//---------------------------------------------------------------
	protected override void	Init()
	{
		base.Init();
		_count		= new Cvalue();
		_animState	= eAnimState.non;

		_trustInfo = new CtrustInfo[(int)eTrustIdx.num];
		for( int i = 0; i < _trustInfo.Length; i++ )
		{
			_trustInfo[i] = new CtrustInfo();
		}
	}

	//---------------------------------------------------------------
	//! 毎フレーム呼ばれる処理。
	//---------------------------------------------------------------
	protected override void Run()
	{
		base.Run();

		float	upTime = Ctime.GetUpdate();
		// When paused, the step is zero, so both the count and the state timer stand still.
		if( _pause == true )
		{
			upTime = 0.0f;
		}

		switch( _animState )
		{
		//! ミドルハートが増える
		case eAnimState.middleUp:
			{
				//! アニメーション
				if( _count.IsCount() == true || _count.GetNow() != _trust )
				{
					if( _count.IsCount() == true )
					{
						_count.Calc( upTime );
					}
					SetTrust( _count.GetNow() );

					// ハートがMaxになったらMAXになるアニメーションへ
					if( (_trustInfo[(int)eTrustIdx.prev].bigRate != _trustInfo[(int)eTrustIdx.now].bigRate)
					||	(_trustInfo[(int)eTrustIdx.prev].bigFrame != _trustInfo[(int)eTrustIdx.now].bigFrame) )
					{
						CguiCrGauHeart	big = _childInfo[(int)eChild.heartBig].gui as CguiCrGauHeart;
						big.SetFrame( _trustInfo[(int)eTrustIdx.prev].bigFrame );
						big.SetGaugeRate( _trustInfo[(int)eTrustIdx.prev].bigRate );

						int	i;
						for( i = 0; i < c_middleHeartNum; i++ )
						{
							CguiCrIcnHeart	mn = _childInfo[i].gui as CguiCrIcnHeart;
							mn.SetGaugeRate( 1.0f );
							// All middle hearts are shown full and play animation 1 before the big
							// heart grows.
							mn.Play( 1, 0.0f );
						}
						SetAnimState( eAnimState.middleToLarge );
					}
				}
				else
				{
					SetAnimState( eAnimState.non );
				}
			}
			break;
		case eAnimState.middleToLarge:
			{
				// Waits 0.6 s for the middle-heart animation before the big heart grows.
				if( _animTimer > 0.6f )
				{
					SetAnimState( eAnimState.largeUp );
				}
			}
			break;
		//! ハートが大きくなるアニメーション
		case eAnimState.largeUp:
			{
				float 	inWei;
				
				// The middle hearts take inWei, and the big heart moves from its previous fill
				// toward its target by the complementary weight 1 - inWei.
				inWei = Clerp.Lerp( c_largeAnimTime - _animTimer, c_largeAnimTime );
				int	i;
				for( i = 0; i < c_middleHeartNum; i++ )
				{
					CguiCrIcnHeart	mn = _childInfo[i].gui as CguiCrIcnHeart;
					mn.SetGaugeRate( inWei );
				}

				float	bigNextWei = _trustInfo[(int)eTrustIdx.now].bigRate;
				// When the frame advanced, the old frame first fills to 1 before the frame
				// switches.
				if( _trustInfo[(int)eTrustIdx.prev].bigFrame < _trustInfo[(int)eTrustIdx.now].bigFrame )
				{
					bigNextWei = 1.0f;
				}

				float	bigTmpWei = _trustInfo[(int)eTrustIdx.prev].bigRate + ( 1.0f - inWei ) * ( bigNextWei - _trustInfo[(int)eTrustIdx.prev].bigRate );
				CguiCrGauHeart	big = _childInfo[(int)eChild.heartBig].gui as CguiCrGauHeart;
				big.SetGaugeRate( bigTmpWei );

				if( _animTimer >= c_largeAnimTime )
				{
					if( _trustInfo[(int)eTrustIdx.prev].bigFrame < _trustInfo[(int)eTrustIdx.now].bigFrame )
					{
						SetAnimState( eAnimState.changeFrame );
					}
					else
					{
						SetAnimState( eAnimState.middleUp );
					}
				}
			}
			break;
		case eAnimState.changeFrame:
			{
				CguiCrGauHeart	big = _childInfo[(int)eChild.heartBig].gui as CguiCrGauHeart;
				if( _animTimer >= c_frameChangeTime )
				{
					// The new frame starts full if it is the last one and empty otherwise. This
					// matches SetTrust, since a non-last frame only gains fill in whole rows.
					if( _trustInfo[(int)eTrustIdx.now].bigMax == true )
					{
						big.SetGaugeRate( 1.0f );
					}
					else
					{
						big.SetGaugeRate( 0.0f );
					}
					big.SetFrame( _trustInfo[(int)eTrustIdx.now].bigFrame );
					SetAnimState( eAnimState.middleUp );
				}
			}
			break;
		}

		// The timer advances after the switch. SetAnimState resets it to 0 first, so a new state's
		// timer starts with this frame's step.
		_animTimer += upTime;
	}
}
