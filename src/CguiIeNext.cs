/*
 * Guide for the next reward: an item icon inside child 0 and a button as child 1. SetItem fills
 * the icon and hides the no-reward layer. The parameterless SetItem shows that layer and sets
 * _complete, after which every SetItem call is ignored. EndSprite reports whether the last SetItem
 * received a sprite.
 */
using UnityEngine;

//----=================----
//
//	次取得向けガイド
//
//----=================----
public class CguiIeNext : CguiCoMnButton
{
    enum eChild
    {
        item,   //項目
        btn     //ボタン
    }

	Sprite _Sp;
    bool _complete;

    //報酬自体
    public void SetItem(Sprite sp, int id, int num, CguiCoIcnAll.eIconType iconType , int star = 0)
    {
        // The parameterless overload calls this method before it sets _complete, so that call
        // still runs once.
        if (_complete == true)
            return;

        //アイコン
        CguiParent obj = _childInfo[(int)eChild.item].gui as CguiParent;
        CguiCoIcnAll icn = obj.GetChild(0) as CguiCoIcnAll;
        icn.SetIconType(iconType);
        icn.SetMainIcon(sp, id);
        icn.SetItemNum(num);
        // Stars are applied only when star is positive, so 0 leaves the icon's star setting
        // unchanged.
        if (star > 0)
        {
            icn.SetItemStarNum(star, true);
        }
		_Sp = sp;
        // The item child is cast both to CguiParent and to CguiAe, so its type must be compatible
        // with both casts.
        CguiAe ae = _childInfo[(int)eChild.item].gui as CguiAe;
        ae.GetAe().SetLayerActive(0, false);    //報酬なしは表示させない
    }

    //報酬なし
    public void SetItem()
    {
        SetItem(null, 0 ,0 , CguiCoIcnAll.eIconType.item);
        CguiAe ae = _childInfo[(int)eChild.item].gui as CguiAe;
        ae.GetAe().SetLayerActive(0, true);    //報酬なしを表示させる
        _complete = true;
    }

    //属性セット
    public void SetElement(Sprite element)
    {
        CguiParent obj = _childInfo[(int)eChild.item].gui as CguiParent;
        CguiCoIcnAll icn = obj.GetChild(0) as CguiCoIcnAll;
        icn.SetElement(element);
    }

	//スプライトがあるか
	public bool EndSprite()
	{
		return (_Sp != null);
	}


    protected override void Init()
    {
        base.Init();

        CguiAe ae = _childInfo[(int)eChild.item].gui as CguiAe;
        if (ae != null)
        {
            ae.GetAe().SetLayerActive(0, false);    //報酬なしは表示させない
        }

    }
}
