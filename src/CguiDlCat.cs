/*
 * Drives a cat child for a loading display: SetState plays the child's animation indexed by the
 * state value, SetType swaps its layer sprites between walking and running frames, and SetCatTrs
 * moves and scales it.
 */
using UnityEngine;

public class CguiDlCat : CguiAe
{	
	public enum eState {
		wait,
		fix,
	};
	public enum eType{
		walk,
		run,
	};

	private enum  eChild {	
		connect,
		cat,
	};
	private enum eSprite {
		walk1,
		walk2,
		run1,
		run2,
	};
	
	private enum  eCatLayer {
		cat1,
		cat2,
	};

	public void SetState( eState state ){
		switch( state ){
			case eState.wait:		// 通常立ち絵へ移行
			    break;
			
			case eState.fix:		// 立ち絵を表示した状態でwaitする
			    break;
		}
		
		// The switch does nothing, so every state reaches this call: wait plays animation 0 and
		// fix plays animation 1.
		_childInfo[(int)eChild.cat].gui.Play( (int)state);
		
	}
	
	public void SetType( eType type ){
	
		CguiChangeSprite gui = _childInfo[(int)eChild.cat].gui as CguiChangeSprite;
		
		switch( type ){
			case eType.walk:
			 	gui.SetSprite( 0 , (int)eSprite.walk1 );   
			 	gui.SetSprite( gui.GetLayerIdx( (int)eCatLayer.cat2) , (int)eSprite.walk2);   
				break;
			case eType.run:
			 	gui.SetSprite( 0 , (int)eSprite.run1 );   
			 	gui.SetSprite( 1 , (int)eSprite.run2);   
				break;
		}
		
	}
	
	public void SetCatTrs(Vector3 pos , Vector3 scale )
	{
		_childInfo[(int)eChild.cat].gui.SetPosition(pos);
		_childInfo[(int)eChild.cat].gui.SetScale(scale);
	}

}
