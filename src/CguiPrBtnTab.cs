//----------------------------------------------------------.
//  Project : CampaignPretender.
//  .CguiPrBtnTab.cs.
/*!
   ショップ用のタブ.
*/
//----------------------------------------------------------.
using UnityEngine;

/*! 
	@brief ショップ用のタブ.
*/
public class CguiPrBtnTab : CguiAe
{
    //!子
    private enum eChild
    {
		/// <summary>
		/// Child 0 is the update icon and child 1 is the tab sprite gui.
		/// </summary>
		updIcn = 0,
        tab,
        num,
    }

    //!タブのレイヤー
    private enum eTabLayer
    {
        btn01 = 0,
		btn02,
        txt,
        num,
    }

	private enum eTabSprite
	{
		/// <summary>
		/// These are sprite indices inside the CguiChangeSprite: 0 and 1 are the button states, and
		/// 2 to 4 are the tab labels.
		/// </summary>
		btn_select = 0,
		btn_idle,

		txt_money,
		txt_item,
		txt_other,
	}

	public enum eTabType
	{
		money = 0,
		item,
		other,

		num,
	}

	//----------. 変数.
	bool _select;
	/// <summary>
	/// _select and _iconEnable are stored so that Open can apply them again.
	/// </summary>
	bool _iconEnable;

	//----------. 更新、関数群.
    public CguiPrBtnTab()
    {
    }

    //! @brief タブの種類を設定する
	//! @param type 種類
    public void SetTabType( eTabType type )
    {
		CguiChangeSprite guiCord = _childInfo[ (int)eChild.tab ].gui as CguiChangeSprite;
		int changeNum = 0;
		// Each tab type selects its label sprite for the txt layer. A type outside the three cases
		// leaves changeNum at 0.
		switch( type )
		{
			case eTabType.money	:
				changeNum = (int)eTabSprite.txt_money;
				break;
			case eTabType.item	:
				changeNum = (int)eTabSprite.txt_item;
				break;
			case eTabType.other	:
				changeNum = (int)eTabSprite.txt_other;
				break;
		}
		guiCord.SetSprite( (int)eTabLayer.txt, changeNum );
    }

    //! @brief タブが選択されているかどうか
    public void SetSelect( bool select )
    {
		_select = select;
		CguiChangeSprite guiCord = _childInfo[ (int)eChild.tab ].gui as CguiChangeSprite;
		int changeNum = (int)eTabSprite.btn_select;
		if( !_select )
		{
			changeNum = (int)eTabSprite.btn_idle;
		}
		// Both button layers get the same sprite, but btn02 is active only while the tab is
		// selected.
		guiCord.SetSprite( (int)eTabLayer.btn01, changeNum );
		guiCord.SetSprite( (int)eTabLayer.btn02, changeNum );

		guiCord.SetLayerActive((int)eTabLayer.btn02, _select );

		//選択されたらアニメーションさせる.
		if( select )
			_childInfo[ (int)eChild.tab ].gui.Open();
    }

    //----------. 
	//! @brief  アイコンの更新状態のセット.
	//! @param  enable : 更新されていたらtrue（true：アイコンが表示）.
	//! @retval なし.
    public void SetUpdateIcon( bool enable )
    {
		_iconEnable = enable;
		// The icon is shown when enable is true, because Hide is passed the inverse.
		_childInfo[ (int)eChild.updIcn ].gui.Hide( !_iconEnable );
    }

	//! オープン.
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		// After base.Open, the stored selection and icon state are applied again to the btn02
		// layer and the update icon.
		CguiChangeSprite guiCord = _childInfo[ (int)eChild.tab ].gui as CguiChangeSprite;
		guiCord.SetLayerActive((int)eTabLayer.btn02, _select );
		_childInfo[ (int)eChild.updIcn ].gui.Hide( !_iconEnable );
	}
}
