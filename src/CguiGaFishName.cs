/*
 * Shows a fish name sprite on two layers and tracks the time since the last Open. The timer
 * advances by the frame delta scaled by _animSpeed and stands still while _pause is set.
 */
using UnityEngine;

public class CguiGaFishName : CguiAe
{
//=================================================================
//CONST
//=================================================================
	private enum eSprite {
		name = 0,
		add,
	}
//=================================================================
//MANAGER
//=================================================================

	float _time;  // 経過時間

//=================================================================
//PUBLIC 関数
//=================================================================

	public void  SetSprite( Sprite sp )
	{
		// The same sprite goes to both the name and the add layer.
		this._ae.SetLayerSprite( ConvLayerIdx((int)eSprite.name), sp );
		this._ae.SetLayerSprite( ConvLayerIdx((int)eSprite.add), sp );
	}

//=================================================================
//PRIVATE 関数
//=================================================================

	public override void Open(float time)
	{
		base.Open(time);
		// Open restarts the timer at zero.
		this._time = 0;

	}

	protected override void Run()
	{
		base.Run();
		
		//アニメ速度
		float amd  = Ctime.GetUpdate() * _animSpeed;	//Δtを取得
		if(_pause){
			amd = 0;
		}
		
		_time += amd;
	}

}
