/*
 * Fronts a character display made of a name, a chara and a god child: each setter hands its sprite
 * or text to one child and, for sprites, keeps a copy so the IsNull methods can report which have
 * been given. Character name, element, sprite and frame go to the chara child; god name data,
 * element and frame go to the name child; the god picture goes to the god child. Begin registers
 * two buttons taken from the chara and god children, and Skip jumps every child to the end of its
 * open animation.
 */
using System;
using UnityEngine;

public class CguiTrCmnDspChara:CguiAe
{
    Sprite _godSpr;
    Sprite _godElemSpr;
    Sprite _godFrameSpr;
    Sprite _charaSpr;
    Sprite _elementSpr;
    Sprite _charaFrameSpr;
	public CguiTrCmnDspChara():base(){}

    /// <summary>
    /// Shows each child and plays its open animation from its last frame, so the display appears
    /// fully opened at once; every child must be a CguiAe.
    /// </summary>
    public void Skip()
    {
        for (int i = 0; i < _childInfo.Length;i++ )
        {
            CguiAe gui = _childInfo[i].gui as CguiAe;
            gui.Hide(false);
            gui.Play(gui.GetOpenIndex(), false, gui.GetAe().GetAnimFrame(gui.GetOpenIndex()) - 1);
            if(i==0)
            {
                gui.SetMasterColor(new Color(1f, 1f, 0.999f, 1f));
                gui.SetMasterColor(Color.white);
            }
        }
    }

    private enum eChild
    {
        name,
        chara,
        god,

        num
    };
    public bool IsNullCharaSpr()
    {
        return _charaSpr == null;
    }
    public bool IsNullGodSpr()
    {
        return _godSpr == null;
    }
    public bool IsNullGodElementSpr()
    {
        return _godElemSpr == null;
    }
    public bool IsNullFrameSpr()
    {
        return _godFrameSpr == null;
    }
    public bool IsNullElementSpr()
    {
        return _elementSpr == null;
    }
    public bool IsNullCharaFrameSpr()
    {
        return _charaFrameSpr== null;
    }
    public void SetCharaName(String name)
    {
        CguiTrCmnPtDspChara chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        chara.SetCharaName(name);
        return;

    }
    public void SetCharaElement(Sprite element)
    {
        CguiTrCmnPtDspChara chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        chara.SetElement(element);
        _elementSpr = element;
        return;
    }
    public void SetCharaSprite(Sprite spr)
    {
        CguiTrCmnPtDspChara chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        chara.SetCharaSprite(spr);
        _charaSpr = spr;
        return;
    }
    public void SetCharaFrame(Sprite frame)
    {
        CguiTrCmnPtDspChara chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        chara.SetFrame(frame);
        _charaFrameSpr = frame;
        return;
    }
    /// <summary>
    /// Passes the stored god element and frame sprites along, so SetGodElement and SetFrame must
    /// come first; otherwise the name child gets null or earlier sprites.
    /// </summary>
    public void SetGodInfo(String name, String kana, int starNum,bool starRed)
    {
        CguiTrToDspName cttdn = _childInfo[(int)eChild.name].gui as CguiTrToDspName;
        cttdn.SetGodInfo(name,kana,starNum,_godElemSpr,_godFrameSpr,starRed);

        return;
    }
    public void SetGodSprite(Sprite spr)
    {
        CguiCoGodPicMove godpic = _childInfo[(int)eChild.god].gui as CguiCoGodPicMove;
        godpic.SetSprite(spr);
        _godSpr = spr;
        return;
    }
    public void SetGodElement(Sprite spr)
    {
        CguiTrToDspName cttdn = _childInfo[(int)eChild.name].gui as CguiTrToDspName;
        cttdn.SetElementSpr(spr);
        _godElemSpr = spr;

        return;
    }
    public void SetFrame(Sprite spr)
    {
        CguiTrToDspName cttdn = _childInfo[(int)eChild.name].gui as CguiTrToDspName;
        cttdn.SetFrameSpr(spr);
        _godFrameSpr = spr;

        return;
    }

    public enum eBtnIdx
    {
        god,
        chara,

        num,
    };

    protected override void Init()
    {
        base.Init();
        _godSpr=null;
        _charaSpr=null;
        _elementSpr=null;
        _charaFrameSpr=null;
        return ;
    }
    protected override void Begin()
    {
        base.Begin();
        // Two buttons, god 0 and chara 1, each reporting its own index as its id.
        _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.chara, _childInfo[(int)eChild.chara].gui.GetButtonCtrl(), (int)eBtnIdx.chara);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.god, _childInfo[(int)eChild.god].gui.GetButtonCtrl(), (int)eBtnIdx.god);

        return;
    }
}
