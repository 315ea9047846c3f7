/*
 * Shows a step count with four children: one each for steps 0, 1 and 2, and a shared "over" child
 * for 3 and above. Exactly one child is visible at a time. Open hides them all and resets the
 * stored step to -1.
 */
using UnityEngine;

public class CguiGaClapStep : CguiAe
{
	private enum eChild
	{
		step02 = 0,
		step03,
		step04,
		over,
		num,
	};

	private int _step;

	private const int cStepMax = 8;

	//-------------------------------------------------------------------

	public void SetStep( int step )
	{
		// Repeated steps are ignored. A negative step is stored but shows nothing.
		if ( step == _step ) {
			return;
		}

		_step = step;

		if ( _step >= 0 ) {
			// 上限を決める
			if ( _step > cStepMax ) {
				// Steps are capped at 8. For example, SetStep(11) stores 8, and the over child
				// shows sprite 8 on its three layers.
				_step = cStepMax;
			}

			CguiChangeSprite stepNum = null;

			// ここで表示先の選択
			switch ( _step )
			{
			case 0: // 2なら
				SetEnableStepNum( (int)eChild.step02 );
				stepNum = _childInfo[0].gui as CguiChangeSprite;
				break;
			case 1: // 3なら...
				SetEnableStepNum( (int)eChild.step03 );
				stepNum = _childInfo[1].gui as CguiChangeSprite;
				break;
			case 2: // 4ならば
				SetEnableStepNum( (int)eChild.step04 );
				stepNum = _childInfo[2].gui as CguiChangeSprite;
				break;
			default: // それ以外なら
				SetEnableStepNum( (int)eChild.over );
				stepNum = _childInfo[3].gui as CguiChangeSprite;
				break;
			}

			if ( stepNum != null ) {
				stepNum.SetSprite( 0, _step );
				stepNum.SetSprite( 1, _step );
				stepNum.SetSprite( 2, _step );
			}
		}
	}

	public override void Open( float time = 0f )
	{
		base.Open( time );

		SetEnableStepNum( -1 );
		_step = -1;
	}

	/**
	 * @brief 表示するステップの番号を切り替える
	 */
	private void SetEnableStepNum( int idx )
	{
		// An index of -1, as Open passes, matches no child, so every child is hidden.
		for ( int i = 0; i < (int)eChild.num; ++i ) {
			if ( idx == i ) {
				_childInfo[i].gui.Hide( false );
				_childInfo[i].gui.Play();
			} else {
				_childInfo[i].gui.Hide( true );
			}
		}
	}
}
