//----------------------------------------------------------.
//  Project : CampaignPretender.
//  .CguiOpPrmToggleSet.cs.
/*!
   プリミティブtoggle用のガイ.
*/
//----------------------------------------------------------.
using UnityEngine;

/*! 
	@brief プリミティブtoggle用のガイ.
*/
public class CguiOpPrmToggleSet : CguiAe
{
    //! 子Gui
    private enum eChild
    {
        /// <summary>
        /// Child order is the partition, then the toggle, then the title block.
        /// </summary>
        partition = 0,
		toggle,
		title,
        num,
    }

	//----------. 
	//	更新、関数群.
    public CguiOpPrmToggleSet()
    {
    }

    //----------.
    //! @brief  GUIの高さを取得する
    //! @param  なし.
    //! @retval なし.
    public float GetGuiHeight()
    {
        // The height is fixed and does not depend on the text.
        return 150.0f;
    }

    //----------.
	//! @brief  トグルのオンオフの設定
	//! @param  bool isOn : オンがオフか
	//! @retval なし.
    public void SetBtnOnOff( bool isOn )
    {

        CguiOpBtnToggle toggle = _childInfo[(int)eChild.toggle].gui as CguiOpBtnToggle;
        toggle.SetBtnOnOff( isOn );
    }
    
    //----------.
	//! @brief  トグルのオンオフの取得
	//! @param  なし
	//! @retval オンかオフか
    public bool GetBtnOnOff()
    {
        CguiOpBtnToggle toggle = _childInfo[(int)eChild.toggle].gui as CguiOpBtnToggle;
        return toggle.GetBtnOnOff();
    }

    //----------.
    //! @brief  プリミティブの位置を設定する
    //! @param pos : プリミティブの位置
    //! @retval なし.
    public void SetPrmPosition( Vector3 pos )
    {
        Vector3 settingPos = pos;
        SetPosition( settingPos );
        this.UpdateTransform();
    }

    //----------.
    //! @brief  タイトルの文字列をセットする
    //! @param  str : タイトルの文字列.
    //! @retval なし.
    public void SetTitleStr( string str )
    {
        CguiOpDspTitle title =  _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        title.SetTitleStr( str );
    }

    //----------.
    //! @brief  説明文をセットする
    //! @param  str : 説明文の文字列.
    //! @retval なし.
    public void SetContainStr( string str )
    {
        CguiOpDspTitle title =  _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        title.SetContainStr( str );
    }

	protected override void Begin()
	{
		base.Begin();

		// Registers the toggle as menu button 0 so presses arrive through _menuCtrl.
		_menuCtrl.InitSetBtnNum( 1 );
		_menuCtrl.SetBtnInfo( 0, _childInfo[ (int)eChild.toggle ].gui.GetButtonCtrl(), 0 );
	}
}
