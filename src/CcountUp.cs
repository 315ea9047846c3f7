/*
 * Drives a rolling number display. CountStart makes a Cvalue run from the smallest to the largest
 * number with the given digit count over loopTime. Calc restarts that run each time it ends until
 * CountStop fixes a chosen value.
 */
using UnityEngine;
using elrinex.entity;

public class CcountUp
{
	private Cvalue _value;
	private int _minValue;
	private float _loopTime;

	private bool _stop;

	public CcountUp()
	{
		_value = new Cvalue();
	}

	public int GetNow()
	{
		return _value.GetNow();
	}

	public bool IsCount()
	{
		return _value.IsCount();
	}
	//=============================================================================================================
	//=============================================================================================================
	public void CountStart( int digit, float loopTime )
	{
		// base1 is 10^(digit-1): digit 3 gives 100, so the run is 100 to 999; digit 0 or 1 gives 1
		// to 9.
		int base1 = 1;
		for ( int i = 0;i < digit - 1; i++ )
		{
			base1 *= 10;
		}

		_value.SetNow( base1 );
		int max = base1 * 10 - 1;
		_value.SetMax( max );
		_value.SetNext( max, loopTime );
		_minValue = base1;
		_loopTime = loopTime;

		_stop = false;
	}

	public void CountStop( int value )
	{
		_value.Stop();
		_value.SetNow( value );
		_stop = true;
	}
	
	public void Calc( float update )
	{
		_value.Calc( update );

		// After CountStop, Calc still advances _value but no longer restarts it.
		if ( !_stop )
		{
			if ( !_value.IsCount() )
			{
				_value.SetNow( _minValue );
				_value.SetNext( _minValue * 10  - 1, _loopTime );
			}
		}
	}
	
	
}
