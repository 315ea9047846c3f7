/*
 * Lays out the team menu buttons, each a CguiTrToBtnTeam child. Begin registers six buttons and
 * sets each one's sprite and move animation. Every Open re-runs the layout, which shows or hides
 * the skill button by the SetDispSkill flag, places the others in a fixed cluster and always hides
 * virtue. SetCampainFlag forwards a campaign flag to a single button.
 */
using UnityEngine;

public class CguiTrToDspMenu : CguiAe
{
	private const float c_initBtnY = -45.0f;
	private const float c_btnWidth = 275.0f;
	private const float c_btnHeight = 200.0f;
	private const int c_beginSprite = 2;
	/// <summary>
	/// Read only by the layout in Open, so a change shows at the next Open.
	/// </summary>
	private bool _isDispSkill = false;

	public	enum	eBtnIdx{
		strong,
		evolve,
		limit,
		skill,
		virtue,
		offering,
		num,
	};
	
	/// <summary>
	/// Aliases share values: beginBtn and strong are 0, and endBtn, btnNum and num are 6, so loops
	/// up to btnNum cover child slots 0 to 5.
	/// </summary>
	enum eChild{
		beginBtn = 0,
		strong = 0,
		evolve,
		limit,
		skill,
		virtue,
		offering,
		endBtn,
		btnNum = 6,
		num = 6,
	};

	public void SetCampainFlag (int btnIdx, int flag){
		int	childIdx = -1;
		// Both enums list the buttons in the same order, so each case keeps the same number. Any
		// other index leaves childIdx at -1 and nothing changes. A nonzero flag also shows the
		// update icon.
		switch (btnIdx) {
		case (int)eBtnIdx.strong:
			childIdx = (int)eChild.strong;
			break;
		case (int)eBtnIdx.evolve:
			childIdx = (int)eChild.evolve;
			break;
		case (int)eBtnIdx.skill:
			childIdx = (int)eChild.skill;
			break;
		case (int)eBtnIdx.limit:
			childIdx = (int)eChild.limit;
			break;
		case (int)eBtnIdx.virtue:
			childIdx = (int)eChild.virtue;
			break;
		case (int)eBtnIdx.offering:
			childIdx = (int)eChild.offering;
			break;
		}
		if (childIdx != -1) {
			CguiTrToBtnTeam	trTeamBtn = _childInfo[childIdx].gui as CguiTrToBtnTeam;
			trTeamBtn.SetUpdateIcn (flag != 0);
			
			trTeamBtn.SetCampainFlag(flag);
		}
	}

	public void SetDispSkill( bool enable)
	{
		_isDispSkill = enable;
	}
	
	private void UpdateBtn()
	{
		_childInfo[(int)eChild.skill].gui.Hide( !_isDispSkill );
		_childInfo[(int)eChild.skill].gui.GetButtonCtrl().SetBtnEnable( _isDispSkill );
		for( int i = 0; i < (int)eChild.btnNum; i++ ){
			CguiObject	dspObj = _childInfo[i].gui as CguiObject;
			Vector3		pos = Vector3.zero;
			// Grid: two columns 275 apart centred on x 0, and rows 200 apart starting at y 155.
			// For example, skill (3) gets x 137.5 and y -45. Limit is centred on x 0 when skill is
			// hidden.
			if( !(i == (int)eChild.limit && !_isDispSkill) ){
				pos.x += ((i%2)*c_btnWidth) - c_btnWidth/2;
			}
				
			pos.y += -(i/2 * c_btnHeight)  + c_btnHeight + c_initBtnY;
			dspObj.SetPosition( pos );
		}
		// 飛び出ている大きさ
        float popSize = 40.0f;
		
		float smallScale = 1.1f;
		// 縦のマージン
		float vertiMergin = c_btnHeight;
		
		// 4つのボタンの位置を設定
		_childInfo[(int)eChild.strong].gui.SetPosition( new Vector3(0,100,0));
			// The cluster overwrites the grid positions of strong, evolve, limit and offering, so
			// only skill and virtue keep their loop positions. Strong sits at y 100 with scale
			// 1.6, evolve and limit at x -200 and 200 with y -160, and offering at y -240.
			_childInfo[(int)eChild.strong].gui.SetScaleXY( new Vector2(1.6f,1.6f) );
		_childInfo[(int)eChild.evolve].gui.SetPosition( new Vector3(-vertiMergin, - c_btnHeight+popSize, 0) );
		_childInfo[(int)eChild.evolve].gui.SetScaleXY( new Vector2(smallScale,smallScale) );
		_childInfo[(int)eChild.limit].gui.SetPosition( new Vector3(vertiMergin, -c_btnHeight+popSize,0) );
		_childInfo[(int)eChild.limit].gui.SetScaleXY( new Vector2(smallScale,smallScale) );
		_childInfo[(int)eChild.offering].gui.SetPosition( new Vector3(0, -c_btnHeight - popSize,0) );
		_childInfo[(int)eChild.offering].gui.SetScaleXY( new Vector2(smallScale,smallScale) );
		
		_childInfo[(int)eChild.virtue].gui.Hide( true );
		_childInfo[(int)eChild.virtue].gui.GetButtonCtrl().SetBtnEnable( false );
	}
//-------------------------------------

	public	override	void		Open(float time = 0)
	{
		base.Open( time );
		UpdateBtn();
	}
//-------------------------------------

	protected	override	void	Begin()
	{
		base.Begin();
		// ボタン設定
		_menuCtrl.InitSetBtnNum((int)eChild.btnNum);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.offering, _childInfo[(int)eChild.offering].gui.GetButtonCtrl(), (int)eChild.offering);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.virtue,		_childInfo[(int)eChild.virtue].gui.GetButtonCtrl(), (int)eChild.virtue);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.skill,	_childInfo[(int)eChild.skill].gui.GetButtonCtrl(), (int)eChild.skill);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.limit,	_childInfo[(int)eChild.limit].gui.GetButtonCtrl(), (int)eChild.limit);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.evolve,	_childInfo[(int)eChild.evolve].gui.GetButtonCtrl(), (int)eChild.evolve);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.strong, _childInfo[(int)eChild.strong].gui.GetButtonCtrl(), (int)eChild.strong);
		
		for( int i = 0; i < (int)eChild.btnNum; i++ ){
			CguiTrToBtnTeam	trTeamBtn = _childInfo[i].gui as CguiTrToBtnTeam;
			// Sprite types run from 2 to 7, in child slot order.
			trTeamBtn.SetSpriteType((CguiTrToBtnTeam.eSprite)(c_beginSprite + i));
			trTeamBtn.SetMoveAnim(true);
		}
	}
}
