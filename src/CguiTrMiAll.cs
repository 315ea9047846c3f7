/*
 * Main training-mix screen made of a result view, an experience gauge, god info, a material frame
 * list and three buttons, with calls passed on to each. Init moves the material child back in z
 * and cuts the child list to its first seven entries before base.Init runs. Begin registers reset,
 * auto and mix with the menu controller as IDs 0 to 2 and sets their sprites. Every experience
 * method reaches the gauge as the first child of the exp child.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiTrMiAll : CguiAe
{
	//	自身の子供IDリスト
	private enum eChild
	{
		result = 0,					//結果
		exp,						//経験値
		god_info,					//神情報
		material,					//素材
		
		btn_start,					//ボタン
		/// <summary>
		/// btn_reset shares btn_start's value 4, so reset, auto and mix are children 4 to 6, and
		/// btn_end equals num, 7.
		/// </summary>
		btn_reset = btn_start,		//ボタン リセット
		btn_auto,					//ボタン 自動
		btn_mix,					//ボタン 合成
		btn_end,					//ボタン
		
		num = 7,					//子供の数
		
		btn_num = 3,
	}
	
	public enum eBtn{
		reset = 0,	//リセットボタン
		autoSet,	//自動セットボタン
		mix,		//合成ボタン
		
		num,
	}
	
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		//他のGUIとの位置の関係で位置を微調整する
		_childInfo[(int)eChild.god_info].gui.SetPosition(new Vector3(0,0,-50.0f));
		//リザルト表示は初期は表示しない
		_childInfo[(int)eChild.result].gui.Hide(true);
	}
	
	protected override void Init()
	{
		// Runs before the child list is cut and before base.Init, so base.Init sees the new z.
		SetChildPosZ((int)(eChild.material),100.0f);
		
		List<sChild> newChildInfoList = new List<sChild>();
		// Copies children 0 to 6 in order; any child past index 6 is dropped, so _childInfo must
		// hold at least seven.
		for(int i = 0; i < (int)eChild.num; i++)
		{
			newChildInfoList.Add(_childInfo[i]);
		}
		// Must run before base.Init so that initialisation uses only the cut list.
		SetChildInfoArray(newChildInfoList.ToArray());
		
		base.Init();
	}
	
	protected override void Begin () 
	{
		base.Begin ();
		
		//メニューパーツの制限項目の設定
		_menuCtrl.InitSetBtnNum((int)(eBtn.num));
		for(int i = 0; i < (int)(eBtn.num); i++){
			// eBtn value i maps to child btn_start + i, so mix (2) is child 6. The eBtn order must
			// match the button children.
			_menuCtrl.SetBtnInfo( i,_childInfo[(int)(eChild.btn_start)+i].gui.GetButtonCtrl(),i);
		}
		
		//見やすさ向上のため経験値上げ側のフレームは表示しない
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		exp.SetHideTextTex(true);
		
		//番兵をもたせるためマイナス自身選択したのに選択されないように
		CguiTrMiMatFrm matFrm = (CguiTrMiMatFrm) _childInfo[(int)(eChild.material)].gui.GetChildInfo(0).gui;
		// The material frame list gets this screen's event system.
		matFrm.SetEventSystem(_eventSystem);
		
		//ボタンの種類の設定
		(_childInfo[(int)(eChild.btn_mix) ].gui as CguiTrToBtnList ).SetSpriteType(CguiTrToBtnList.eSprite.strong);
		(_childInfo[(int)(eChild.btn_auto)].gui as CguiTrToBtnList ).SetSpriteType(CguiTrToBtnList.eSprite.auto);
		(_childInfo[(int)(eChild.btn_reset)].gui as CguiTrToBtnList ).SetSpriteType(CguiTrToBtnList.eSprite.reset);
	}
	
	//経験値関連
	public void SetExpData(int prevRank,uint getExp,uint prevExp,uint[] nextExpTable){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		// Sets the rank before the gained EXP and the next-EXP table.
		exp.SetRank(prevRank);
		exp.SetEXP(getExp);
		exp.SetNextExp( prevExp,nextExpTable );
	}
	
	public void SetExpGauge(float startRate,float maxRate,float time,bool lvMax){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		exp.SetGauge(startRate,maxRate,time,lvMax);
	}
	
	public void SetExpGauge(float rate){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		exp.SetGauge(rate);
	}
	
	public void GaugeStart(){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		exp.AnimStart();
	}
	
	/// <summary>
	/// Polled after GaugeStart to find out when the gauge animation has finished; GaugeSkip sets
	/// the gauge to skip.
	/// </summary>
	public bool GaugeIsEnd(){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		return exp.IsEnd();
	}
	
	public void GaugeSkip(){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		exp.SetSkip();
	}
	
	/// <summary>
	/// The level comes from the gauge's current rank, not from SetGodLv.
	/// </summary>
	public int GetLv(){
		CguiEverPtExp exp = (CguiEverPtExp) _childInfo[(int)(eChild.exp)].gui.GetChildInfo(0).gui;
		return exp.GetRank();
	}
	

	public void SetGodLv(int lv) {
		CguiTrMiGodInfo godInfo = (CguiTrMiGodInfo) _childInfo[(int)(eChild.god_info)].gui;
		godInfo.SetText( CguiTrMiGodInfo.eFont.lv_now,lv.ToString() );
	}
	
	public void SetGodMaxLv(int maxlv) {
		CguiTrMiGodInfo godInfo = (CguiTrMiGodInfo) _childInfo[(int)(eChild.god_info)].gui;
		godInfo.SetText( CguiTrMiGodInfo.eFont.lv_max,maxlv.ToString() );
	}
	
	public void SetGodOver(int over) {
		CguiTrMiGodInfo godInfo = (CguiTrMiGodInfo) _childInfo[(int)(eChild.god_info)].gui;
		godInfo.SetText( CguiTrMiGodInfo.eFont.over_now,over.ToString() );
	}
	
	public void SetGodMaxOver(int maxover) {
		CguiTrMiGodInfo godInfo = (CguiTrMiGodInfo) _childInfo[(int)(eChild.god_info)].gui;
		godInfo.SetText( CguiTrMiGodInfo.eFont.over_max,maxover.ToString() );
	}
	
	public void SetGodEvoLV(int evoLv) {
		CguiTrMiGodInfo godInfo = (CguiTrMiGodInfo) _childInfo[(int)(eChild.god_info)].gui;
		// Goes through SetEvoLv so the evolve layer is switched on or off with the value.
		godInfo.SetEvoLv( evoLv );
	}
	
	public CguiTrMiMatFrm GetMatListClass(){
		return (CguiTrMiMatFrm)_childInfo[(int)(eChild.material)].gui.GetChildInfo(0).gui;
	}
	
	//リザルト処理
	public void OpenResult(){
		_childInfo[(int)(eChild.result)].gui.Open();
	}
	
	public void CloseResult(){
		_childInfo[(int)(eChild.result)].gui.Close();
	}
	
	//取得プレイヤースキルの通知
	public void SetBoardText(string[] text,bool[] upFlag){
		CguiTrMiInResult result = (CguiTrMiInResult)_childInfo[(int)(eChild.result)].gui;
		// The text goes to the result class inside the result child, found by GetChildClass.
		CguiTrMiResult resultR = result.GetChildClass();
		resultR.SetBoardText(text,upFlag);
	}
}
