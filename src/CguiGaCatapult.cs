/*
 * Wraps a catapult gauge child. Its queries come from that gauge, and each frame the alpha child
 * copies the gauge's power, angle and position. Open puts the alpha child into copy mode. Run
 * plays animation 2 once the gauge reports its end. The _fix flag stops that animation from
 * replaying until Close resets it.
 */
using UnityEngine;

public class CguiGaCatapult : CguiAe
{
	enum eChild
	{
		alpha = 0,
		gauge,
	};

	// カテゴリの順序
	enum eLayer
	{
		alpha = 0,
	};

	/// <summary>
	/// Set when animation 2 has been started for the current opening; Close clears it.
	/// </summary>
	private bool _fix;
	private bool _hide;

	public void SetTImeCancel( float time )
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		gauge.SetTimeCancel( time );
	}

	public bool IsEnd()
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		return gauge.IsEnd();
	}

	public void Cancel()
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		gauge.Cancel();
	}

	/**
	 * @brief 強さを取得
	 */
	public float GetPower()
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		return gauge.GetPower();
	}

	/**
	 * @brief 角度を取得
	 */
	public float GetDeg()
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		return gauge.GetDeg();
	}

	/**
	 * @brief 押されているか取得
	 */
	public bool IsPush()
	{
		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		return gauge.IsPush();
	}

	//*******************************************************************
	//
	//	以下オーバーライドメソッド
	//
	//-------------------------------------------------------------------

	public override void Open( float time = 0 )
	{
		base.Open( time );

		// 速攻コピーで描画してやる
		CguiGaGauCatapult gaugeRef = _childInfo[(int)eChild.alpha].gui as CguiGaGauCatapult;
		gaugeRef.SetCopy( true );
	}

	public override void Close()
	{
		base.Close();

		_fix = false;
	}

	protected override void Run()
	{
		base.Run();

		CguiGaGauCatapult gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauCatapult;
		// 照準
		CguiGaGauCatapult gaugeRef = _childInfo[(int)eChild.alpha].gui as CguiGaGauCatapult;

		// The copy runs every frame, so the alpha child always mirrors the live gauge.
		gaugeRef.Copy( gauge.GetPower(), gauge.GetDeg(), gauge.GetPos() );

		if ( !_fix ) {
			if ( gauge.IsEnd() ) {
				Play( 2 );
				_fix = true;
			}
		}

		if ( !_hide ) {
			_hide = true;
		}
	}
}
