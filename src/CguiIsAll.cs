/*
 * Lays out the study screen: an explanation panel, three dialog buttons, an item menu and a sort
 * toggle. Init allocates one check flag per item-sort kind. SetCheck stores the flags and mirrors
 * the have flag onto the sort button, and Open reapplies the stored flags each time the screen
 * opens. Begin assigns depths and textures and registers four menu buttons whose ids follow eBtn.
 */
using UnityEngine;

//--------------------------------------------------------
//  書斎全体
//--------------------------------------------------------
public class CguiIsAll : CguiAe
{	
	
	public enum eBtn{
		setup,
		shop,
		clear,
		have,
		num,
	};
	private enum  eChild {	
		explain,	// 説明
		btn1,		// ボタン１
		btn2,		// ボタン２
		btn3,		// ボタン３
		item,		// アイテム表示
		sort1,		// ソートボタン（所持）
		num,		
	};

	private bool[] _check;


	public CguiIsMnItem GetMnItem(){ return _childInfo[(int)eChild.item].gui as CguiIsMnItem;}
	public CguiIsExplain GetExplain(){ return _childInfo[(int)eChild.explain].gui as CguiIsExplain;}

	public void SetCheck( bool[] check){
		// The caller's array is kept by reference, so later changes to it are seen here; only its
		// have entry reaches the sort button.
		_check = check;
		CguiIsBtnSort sortgui = _childInfo[(int)eChild.sort1].gui as CguiIsBtnSort;
		sortgui.SetCheck( _check[(int)CsaveData.eItemSort.have]);
	}
	public void SetCheck(int idx ,bool check ){
		_check[idx]= check;
		
		CguiIsBtnSort sortgui = _childInfo[(int)eChild.sort1].gui as CguiIsBtnSort;
		// The sort button shows the value at the index just changed, which need not be the have
		// entry.
		sortgui.SetCheck( _check[idx]);

	}
	


	public override void Open( float time = 0.0f ) {
		base.Open( time );
		
		SetCheck( _check);
	}
	
	protected override void Init(){
		base.Init();
		_check = new bool[(int)CsaveData.eItemSort.num];
	}	
	protected override void Begin(){
		base.Begin();
	
		for( int i = 0 ; i < (int)eChild.num ; ++i	){						
			if( i == (int)eChild.explain ){
				// The explanation sits at z -250 and the buttons at z -150; the item menu keeps
				// its own position.
				_childInfo[i].gui.SetPosition( new Vector3( 0 , 0 , -250.0f));
			}else if( i == (int)eChild.item )
			{}else{
				_childInfo[i].gui.SetPosition( new Vector3( 0 , 0 , -150.0f));
			}
			
		}

		CguiIsBtnSort sortgui = _childInfo[(int)eChild.sort1].gui as CguiIsBtnSort;
		sortgui.SetText("所持のみ");
		
		CguiGaBtnDlg dlg1gui = _childInfo[(int)eChild.btn1].gui as CguiGaBtnDlg;
		dlg1gui.SetTextureMoji( CguiGaBtnDlg.eTexture.decision);
		dlg1gui.SetTextureButton(CguiGaBtnDlg.eTexture.blue2);
		
		CguiGaBtnDlg dlg2gui = _childInfo[(int)eChild.btn2].gui as CguiGaBtnDlg;
		dlg2gui.SetTextureMoji( CguiGaBtnDlg.eTexture.shop);
		dlg2gui.SetTextureButton(CguiGaBtnDlg.eTexture.yellow);
		
		
		CguiGaBtnDlg dlg3gui = _childInfo[(int)eChild.btn3].gui as CguiGaBtnDlg;
		dlg3gui.SetTextureMoji( CguiGaBtnDlg.eTexture.select_clear);
		dlg3gui.SetTextureButton(CguiGaBtnDlg.eTexture.yellow);
		
		_menuCtrl.InitSetBtnNum( (int)eBtn.num);	
		// Menu ids follow eBtn: the three dialog buttons are setup, shop and clear, and the sort
		// toggle is have.
		_menuCtrl.SetBtnInfo( (int)eBtn.setup , _childInfo[(int)eChild.btn1].gui.GetButtonCtrl() , (int)eBtn.setup );
		_menuCtrl.SetBtnInfo( (int)eBtn.shop , _childInfo[(int)eChild.btn2].gui.GetButtonCtrl() , (int)eBtn.shop );
		_menuCtrl.SetBtnInfo( (int)eBtn.clear , _childInfo[(int)eChild.btn3].gui.GetButtonCtrl() , (int)eBtn.clear );
		_menuCtrl.SetBtnInfo( (int)eBtn.have , _childInfo[(int)eChild.sort1].gui.GetButtonCtrl() , (int)eBtn.have );

	}
	protected override void Run(){
		base.Run();
	}
	

}
