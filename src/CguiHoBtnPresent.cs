/*
 * Uses the same scheme as the fishery button for the smaller home buttons: a type selects an icon
 * sprite from _changeSprite and a size from c_btnRect.
 */
using UnityEngine;
using elrinex;
using elrinex.entity;
using elrinex.types;
using elrinex.types.parameters;
using elrinex.request;
using elrinex.request.common;
using elrinex.request.battle;
using elrinex.request.user;
using elrinex.gui;
using prironor.ui;

public class CguiHoBtnPresent : CguiAe
{
	public enum eBtnType
	{
		present,
		presentEmpty,
		notice,
		mission,
        room,
        training,
        chat,
        capture,

		non = -1,
	}

	private enum eLayer
	{
		non = -1,
		icon,

		num
	}
    /// <summary>
    /// Eight sizes in eBtnType order, present through capture; non is -1 and has no entry.
    /// </summary>
    private static Vector2[] c_btnRect =
    {
        new Vector2(110.0f,110.0f),
        new Vector2(110.0f,110.0f),
        new Vector2(100.0f,120.0f),
        new Vector2(110.0f,130.0f),
        new Vector2(110.0f,110.0f),
        new Vector2(110.0f,130.0f),
        new Vector2(110.0f,110.0f),
        new Vector2(110.0f,110.0f),
    };

	public CguiHoBtnPresent()
	{

	}

    public void SetBtnType(eBtnType type)
	{
		// non is skipped for both sprite and size, leaving the button as it was.
		if( type != eBtnType.non )
		{
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon), _changeSprite[(int)type]);
		}
        RectTransform rectTrans = GetComponent<RectTransform>();
        if( rectTrans!= null && type != eBtnType.non )
        {
            rectTrans.sizeDelta = c_btnRect[(int)type];
        }
	}

}
