/*
 * A tab button whose selected state swaps its board sprite and shows or hides a second board
 * layer. SetSelect changes the state at once: it toggles that layer, disables the button while it
 * is selected and reopens the child when selecting. Run then switches the board1 sprite, to
 * but_off at once on deselect, or to but_on only after cBtnTime seconds on select. Open reapplies
 * the current state without that delay.
 */
using UnityEngine;

public class CguiSoBtnTab : CguiAe
{
	private enum eChild{
		btn = 0,
		num,
	};
	
	public enum eLayer{
		text = 0,
		board1,
		board2,
		num,
	};
	
	public enum eTexture{
		sort = 0,
		filter,
		but_on,
		but_off,
		num,
	};
	
	private bool _change;
	private const float cBtnTime = 0.3f;
	private float _time;
	private bool _select;
	
	public CguiSoBtnTab(){
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
		InitBtn();
	}
	
	protected override void Init()
	{
		base.Init();
	}
	
	protected override void Begin()
	{
		base.Begin();
	}
	
	public void SetSelect(bool select){
		if(select != _select){
			_change = true;
			_select = select;
			// Resetting the timer here is what delays Run's swap to but_on: the sprite changes on
			// the first Run after the accumulated delta passes 0.3.
			_time = 0;
			CguiChangeSprite btn = _childInfo[0].gui as CguiChangeSprite;
			btn.SetLayerActive((int)eLayer.board2,_select);
			GetButtonCtrl().SetBtnEnable(!_select);
			if(select){
				_childInfo[0].gui.Open(0);
			}
		}
	}
	
	public bool IsSelect(){
		return _select;
	}
	
	public void SetTexture(eLayer layer, eTexture tex){
		CguiChangeSprite btn = _childInfo[0].gui as CguiChangeSprite;
		btn.SetSprite((int)layer,(int)tex);
	}
	
	private void InitBtn()
	{
		CguiChangeSprite btn = _childInfo[0].gui as CguiChangeSprite;
		btn.SetLayerActive((int)eLayer.board2,_select);
		if(_select){
			btn.SetSprite((int)eLayer.board1,(int)eTexture.but_on);
		}else{
			btn.SetSprite((int)eLayer.board1,(int)eTexture.but_off);
		}
		if(_select){
			_childInfo[0].gui.Open(0);
		}
	}
	
	public override void Fix()
	{
		base.Fix();
		_childInfo[0].gui.Play(0,0);
	}
		
	protected override void Run()
	{
		float delta = Ctime.GetUpdate();
		if(_change){
			CguiChangeSprite btn = _childInfo[0].gui as CguiChangeSprite;
			if(_select){
				if(_time>cBtnTime){
					btn.SetSprite((int)eLayer.board1,(int)eTexture.but_on);
					_change = false;
				}
			}else{
				btn.SetSprite((int)eLayer.board1,(int)eTexture.but_off);
				_change = false;
			}
		}
		// The timer keeps running while idle, but it is only read after SetSelect resets it.
		_time += delta;
	}
}
