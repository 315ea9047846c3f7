/*
 * Common content header made of a back button (child 0) and a content child whose layer 0 shows a
 * sprite from _changeSprite. Begin registers child 0's button controller as menu button 0. IsPush
 * reads the same controller and reports whether it can be pressed right now. SetTexture either
 * picks a sprite directly by eTexture or maps a flow step to one. Flows with no mapping leave the
 * current sprite in place. SetHide and SetBtnHIde toggle layers on the content child and on this
 * object itself.
 */
using UnityEngine;
using mtprogram;
//! 共通コンテンツ
public class CguiCoCont : CguiAe
{
	/// <summary>
	/// A member's position is its index into _changeSprite, so reordering members changes which
	/// sprite each name shows. Members such as gate, mainScenario or gift are not used by the flow
	/// mapping and are reachable only through SetTexture(eTexture).
	/// </summary>
	public enum eTexture
	{
		ikesu = 0,
		gate,
		deck,
		godMix,
		scenario,
		mainScenario,
		charScenario,
		training,
		gatya,
		god_box,
		deck_edit,
		helper,
		multi,
		item_select,
		strong,
		offering,
		skill,
		evolve,
		virtue,
		limit,
		kunrenjyo,
		friend,
		confirm,
		schedule,
		shop,
		option,
		gift,
		teikyou,
		profile,
		menu,
		godlist,
		gatya_result,
		sns_collabo,
		code,
		item,
		item_orb,
		item_gift,
		item_help,
		item_mat,
		ikesu_gentei,
		ikesu_day,
		book_boss,
		book_god,
		ikesu_normal,
		ikesu_eve,
		event_scena,
	};

	/// <summary>
	/// Child slots. back's value 0 is also reused as the layer index when SetTexture puts a sprite
	/// on the content child.
	/// </summary>
	private enum eChild
	{
		back = 0,
		cont,
	};

	public CguiCoCont()
	{
	}

	/// <summary>
	/// Returns true only when an event system exists, child 0 has a button controller, and both are
	/// enabled. It reports that the button is pressable, not that a press happened.
	/// </summary>
	public bool	IsPush()
	{
		bool	ret = false;
		if( (_eventSystem != null)
		&& ( _childInfo[0].gui.GetButtonCtrl() != null ) )
		{
			ret = (( _eventSystem.Enabled == true )
			     && ( _childInfo[0].gui.GetButtonCtrl().Enabled == true ));
		}

		return ret;
	}
	
	public void	SetHide( bool hide )
	{
		// Only layers 0 and 1 of the content child's animation are toggled. Any other layers keep
		// their state.
		CguiAe	cont = _childInfo[(int)eChild.cont].gui as CguiAe;
		cont.GetAe().SetLayerActive( 0, !hide );
		cont.GetAe().SetLayerActive( 1, !hide );
	}

	public void	SetBtnHIde( bool hide )
	{
		// Acts on this object's own first layer, mapped through ConvLayerIdx, rather than on the
		// content child.
		_ae.SetLayerActive( ConvLayerIdx(0), !hide );
	}

	//!	テクスチャ設定。
	public void	SetTexture( eTexture tex )
	{
		CguiAe	cont = _childInfo[(int)eChild.cont].gui as CguiAe;
		// The sprite goes to layer 0 of the content child. For example, eTexture.deck picks
		// _changeSprite[2].
		cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)tex] );
	}

	//!	テクスチャ設定。
	public void	SetTexture( eFlowList flow )
	{
		// Several flows share one texture: ikesu and ikesu_top both show ikesu, and multi_select
		// and multi_room both show multi. A flow without a case changes nothing.
		CguiAe	cont = _childInfo[(int)eChild.cont].gui as CguiAe;
		switch( flow )
		{
		case eFlowList.ikesu:
		case eFlowList.ikesu_top:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.ikesu] );
			break;
		case eFlowList.ikesu_confirm:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.confirm] );
			break;
		case eFlowList.select:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.deck] );
			break;
		case eFlowList.mix:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.godMix] );
			break;
		case eFlowList.event_select:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.scenario] );
			break;
		case eFlowList.training_select:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.training] );
			break;
		case eFlowList.gacha:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.gatya] );
			break;
		case eFlowList.god_box:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.god_box] );
			break;
		case eFlowList.deck_edit:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.deck_edit] );
			break;
		case eFlowList.helper_select:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.helper] );
			break;
		case eFlowList.multi_select:
		case eFlowList.multi_room:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.multi] );
			break;
		case eFlowList.item_select:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.item_select] );
			break;
		case eFlowList.training_strong:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.strong] );
			break;
		case eFlowList.training_evolve:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.evolve] );
			break;
		// The training screens each map to their own texture. training_top shows kunrenjyo, while
		// training_select shows training.
		case eFlowList.training_top:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.kunrenjyo] );
			break;
		case eFlowList.training_virtue:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.virtue] );
			break;
		case eFlowList.training_limit:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.limit] );
			break;
		case eFlowList.training_offering:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.offering] );
			break;
		case eFlowList.training_skill:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.skill] );
			break;
		case eFlowList.friends:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.friend] );
			break;
		case eFlowList.shop:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.shop] );
			break;
		case eFlowList.home_menu:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.menu] );
			break;
		case eFlowList.player_profile:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.profile] );
			break;
		case eFlowList.gacha_list:
			// gacha_list maps to the teikyou texture, not to gatya or gatya_result.
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.teikyou] );
			break;
		case eFlowList.item_menu:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.item] );
			break;
		case eFlowList.ikesu_event:
			cont.GetAe().SetLayerSprite( (int)eChild.back, _changeSprite[(int)CguiCoCont.eTexture.ikesu_eve] );
			break;
		}
	}

	//---------------------------------------------------------------
	//! 開始時処理。
	//---------------------------------------------------------------
	protected override void	Begin()
	{
		base.Begin();

		// ボタン制御スタート
		_menuCtrl.InitSetBtnNum( 1 );
		// The same child 0 that IsPush checks is registered here as button 0 with push id 0.
		_menuCtrl.SetBtnInfo( 0, _childInfo[0].gui.GetButtonCtrl(), 0 );
	}
}
