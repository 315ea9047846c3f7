/*
 * Bottom bar of the evolve screen, with an evolve-level number, a campaign text, the material list
 * and three buttons. The levels given to SetEvolveEnableLv are stored and applied again on each
 * Open. SetButtonOne must come before Open to keep only the centre button; without it, Open hides
 * and disables the centre button and keeps left and right. Begin registers all three buttons with
 * the menu controller under the eBtn indices.
 */
using UnityEngine;

public class CguiTrEvMnUnder : CguiAe
{
	public enum eBtn{
		center = 0,
		right,
		left,
		num,
	}
	
	private enum eChild
	{

		evolveNumber = 0,			//何進化か
		campaign,					//キャンペーン
		mat,						//進化素材
		
		btn_center,					//ボタン
		btn_right,					//ボタン
		btn_left,					//ボタン
	}
	
	/// <summary>
	/// Nothing here clears _one, so once it is set every later Open uses the single-button layout.
	/// </summary>
	private bool _one;
	private int _evoLv;
	private int _nowLv;
	
	public void SetEvolveEnableLv(int evoLv,int nowLv){
		
		_evoLv = evoLv;
		_nowLv = nowLv;
		
		CguiChangeSprite evoNumber = (CguiChangeSprite)_childInfo[(int)(eChild.evolveNumber)].gui;
		
		CfontObject font = evoNumber.GetFontObject(0);
		Color col = Color.white;
		// Red when the current level is below the required one (nowLv 2 with evoLv 3). An equal or
		// higher level stays white.
		if(nowLv < evoLv){
			col = Color.red;
		}
		font.SetColor(col);
		
		evoNumber.SetText(0,_evoLv.ToString());
		
		// A required level of 0 hides the whole number child.
		if(_evoLv != 0){
			evoNumber.Hide(false);	
		}else{
			evoNumber.Hide(true);	
		}
	}
	
	public void SetCampaign(int flg){
		CguiTrCmnTxtCamp campaign = (CguiTrCmnTxtCamp)_childInfo[(int)(eChild.campaign)].gui;
		campaign.SetCampainFlg(flg);
	}
	
	public CguiTrEvMnMat GetMnMat(){
		
		CguiParent p = (CguiParent)_childInfo[(int)(eChild.mat)].gui;
		
		// The mat child is a parent wrapper, and the material list is its first child.
		return (CguiTrEvMnMat) p.GetChild(0);
	}
	
	//ボタン一つのやつ ※ボタン配置を考慮しない
	public void SetButtonOne(){
		_one = true;
	}
	
	//ボタンの種類の設定
	public void SetButtonType(eFlowList flow){
		// Evolve sets sprites on the left and right buttons and virtue only on the centre. Skill
		// and any other flow leave the sprites unchanged.
		switch(flow){
		case eFlowList.training_evolve:
			{
				CguiTrToBtnList btn = (CguiTrToBtnList)_childInfo[(int)(eChild.btn_left)].gui;
				btn.SetSpriteType(CguiTrToBtnList.eSprite.evolve_confirm);
				btn = (CguiTrToBtnList)_childInfo[(int)(eChild.btn_right)].gui;
				btn.SetSpriteType(CguiTrToBtnList.eSprite.evolve);
			}
			break;
		case eFlowList.training_virtue:
			{
				CguiTrToBtnList btn = (CguiTrToBtnList)_childInfo[(int)(eChild.btn_center)].gui;
				btn.SetSpriteType(CguiTrToBtnList.eSprite.virtue);
			}
			break;
		case eFlowList.training_skill:
			break;
		}
	}
	
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		
		if( _one == true ){
			_childInfo[(int)(eChild.btn_right)].gui.Hide(true);
			_childInfo[(int)(eChild.btn_right)].gui.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)(eChild.btn_left)].gui.Hide(true);
			_childInfo[(int)(eChild.btn_left)].gui.GetButtonCtrl().SetBtnEnable(false);
		}else{
			_childInfo[(int)(eChild.btn_center)].gui.Hide(true);
			_childInfo[(int)(eChild.btn_center)].gui.GetButtonCtrl().SetBtnEnable(false);
		}
		
		// Applies the stored levels again after base.Open.
		SetEvolveEnableLv(_evoLv,_nowLv);
	}
	
	protected override void Begin () 
	{
		base.Begin ();
		
		//メニューパーツの制限項目の設定
		_menuCtrl.InitSetBtnNum((int)(eBtn.num));
		// Each eBtn value is both the slot and the ID reported for that button.
		_menuCtrl.SetBtnInfo( (int)(eBtn.center),_childInfo[(int)(eChild.btn_center)].gui.GetButtonCtrl(),(int)(eBtn.center));
		_menuCtrl.SetBtnInfo( (int)(eBtn.right),_childInfo[(int)(eChild.btn_right)].gui.GetButtonCtrl(),(int)(eBtn.right));
		_menuCtrl.SetBtnInfo( (int)(eBtn.left),_childInfo[(int)(eChild.btn_left)].gui.GetButtonCtrl(),(int)(eBtn.left));
		
		CguiChangeSprite evoNumber = (CguiChangeSprite)_childInfo[(int)(eChild.evolveNumber)].gui;

		CfontObject font = evoNumber.GetFontObject(0);
		font.SetFontSize(20.0f);
		
	}
}
