/// <summary>
/// Item icon cell with a check-mark child. SetCheck shows or hides the check and records the state
/// in _check. CheckAnim replays the check animation only when asked to check an item not already
/// recorded as checked.
/// </summary>
public class CguiTrCmnItem : CguiChangeSprite
{
	//	自身のレイヤーIDリスト
	private enum eLayer
	{
		element,					//残りレイヤー
	}
	
	//	自身の子供IDリスト
	private enum eChild
	{
		item,						//アイテムアイコン
		check,						//チェック
	}
	
	private bool _check;
	
	/// <summary>
	/// _check is not updated here, so repeated calls keep replaying the animation until SetCheck
	/// records the state.
	/// </summary>
	public void CheckAnim(bool check){
		
		if( _check != check ){
			if (check == true){
				_childInfo[ (int)(eChild.check) ].gui.Hide(false);
				_childInfo[ (int)(eChild.check) ].gui.Play(0,0.0f);
			}
		}
	}
	
	public void CloseCheck(){
		
		_childInfo[ (int)(eChild.check) ].gui.Close();
	}
	
	public void SetCheck(bool check){
		
		_childInfo[ (int)(eChild.check) ].gui.Hide(!check);
		_check = check;
		if(check == true){
			// Passes 9.0 as the second Play argument, where CheckAnim passes 0.
			_childInfo[ (int)(eChild.check) ].gui.Play(0,9.0f);
		}
	}
	
	public override void Open( float time = 0.0f ){
		base.Open(time);
		// Every Open hides the check, so SetCheck has to run after Open to show it.
		_childInfo[ (int)(eChild.check) ].gui.Hide(true);
	}

	protected override void Begin () 
	{
		base.Begin ();
		// The element layer is turned off when the cell starts.
		_ae.SetLayerActive( ConvLayerIdx((int)(eLayer.element)) , false );
	}
}
