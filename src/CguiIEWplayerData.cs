/*
 * Shows one player's row on an online ranking board, with name, rank, ranking and point texts plus
 * a character icon and a god icon. Begin registers three buttons with the menu: the row itself and
 * both icons. It also turns on the icon buttons and sets each font's anchor, size and outline.
 * SetRanking, SetChara, SetGod and SetGodRui then fill the texts and icons, and BtnClear resets
 * all three button states.
 */
using UnityEngine;

//----=================----
//
//	ネット上で表示させるプレイヤー情報
//
//----=================----
public class CguiIEWplayerData : CguiAe
{
    /// <summary>
    /// Button ids for menu slots 0 to 2; num is the slot count.
    /// </summary>
    public enum eBtn
    {
        board,
        icon_chara,
        icon_god,
        num
    }
    /// <summary>
    /// Indexes into _childInfo, where icon_chara is child 0 and icon_god is child 1.
    /// </summary>
    enum eChild
    {
        icon_chara,
        icon_god
    }
    /// <summary>
    /// Indexes into the _fontCtrl font objects, so this order must match the layout's fonts.
    /// </summary>
    enum eFont
    {
        rank,
        name,
        ranking,
        point
    }

    //ボタン情報クリア
    public void BtnClear()
    {
        // Clears this part's own button and both icon buttons, which are the same three buttons
        // registered in Begin.
        this.GetButtonCtrl().Clear();
        _childInfo[(int)eChild.icon_chara].gui.GetButtonCtrl().Clear();
        _childInfo[(int)eChild.icon_god].gui.GetButtonCtrl().Clear();

    }

    //== 表示 =================================
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
    }

    protected override void Init()
    {
        base.Init();
    }

    protected override void Begin()
    {
        base.Begin();

        //ボタン情報
        _menuCtrl.InitSetBtnNum((int)eBtn.num);
        // The board slot uses this object's own button rather than a child's button.
        _menuCtrl.SetBtnInfo(0, this.GetButtonCtrl(), (int)eBtn.board);
        _menuCtrl.SetBtnInfo(1, _childInfo[(int)eChild.icon_chara].gui.GetButtonCtrl(), (int)eBtn.icon_chara);
        _menuCtrl.SetBtnInfo(2, _childInfo[(int)eChild.icon_god].gui.GetButtonCtrl(), (int)eBtn.icon_god);


        // The as-casts assume child 0 is a CguiCoIcnChara and child 1 is a CguiCoIcnGod; otherwise
        // SetBtnUse throws on null.
        CguiCoIcnChara icon_chara = _childInfo[(int)eChild.icon_chara].gui as CguiCoIcnChara;
        icon_chara.SetBtnUse(true);

        CguiCoIcnGod icon_god = _childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
        icon_god.SetBtnUse(true);

        //フォント情報
        CfontObject obj = _fontCtrl.GetFontObject((int)eFont.name);
        obj.SetAnchor(eFontAnchor.ml);
        obj.SetFontSize(16);
        obj.SetOutline(true);
        obj.SetOutlineColor(new Color32(0, 10, 63, 255));
        obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));

        obj = _fontCtrl.GetFontObject((int)eFont.rank);
        obj.SetAnchor(eFontAnchor.ml);
        obj.SetFontSize(16);
        obj.SetOutline(true);
        obj.SetOutlineColor(new Color32(0, 10, 63, 255));
        obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));

        obj = _fontCtrl.GetFontObject((int)eFont.ranking);
        obj.SetAnchor(eFontAnchor.ml);
        obj.SetFontSize(20);
        obj.SetOutline(true);
        obj.SetOutlineColor(new Color32(0, 97, 174, 255));
        obj.SetOutlineOffset(new Vector2(2.0f, 2.0f));

        obj = _fontCtrl.GetFontObject((int)eFont.point);
        obj.SetAnchor(eFontAnchor.mr);
        obj.SetFontSize(16);
        obj.SetOutline(true);
        obj.SetOutlineColor(new Color32(0, 10, 63, 255));
        obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));
    }

    //ランキング関連セット
    public void SetRanking(string name, int rank, int ranking, int point)
    {
        CfontObject obj;
        string text = string.Empty;

        //名前
        obj = _fontCtrl.GetFontObject((int)eFont.name);
        text = name;
        obj.SetText(text);

        //ランク
        obj = _fontCtrl.GetFontObject((int)eFont.rank);
        // Rank is appended to master text entry 12 by concatenation. Ranking and point are
        // inserted into master text entries 420 and 422 by string.Format.
        text = Cserver.GetMasterTextText(12) + rank;
        obj.SetText(text);

        //反映数
        obj = _fontCtrl.GetFontObject((int)eFont.ranking);
        text = string.Format(Cserver.GetMasterTextText(420), ranking);
        obj.SetText(text);

        //獲得数
        obj = _fontCtrl.GetFontObject((int)eFont.point);
        text = string.Format(Cserver.GetMasterTextText(422), point);
        obj.SetText(text);
    }

    //キャラ情報セット
    public void SetChara(int id, Sprite charaTex, int charaLv, Sprite ele)
    {
        CguiCoIcnChara chara = _childInfo[(int)eChild.icon_chara].gui as CguiCoIcnChara;
        chara.SetCharaInfo(id, charaLv, charaTex);
        chara.SetElement(ele);
    }
    //神関連セット
    public void SetGod(Sprite godTex, int godLv, int rare, Sprite element, int godId)
    {
        CguiCoIcnGod god = _childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
        god.SetGod(godTex, godId,false,false);
        god.SetLevel(godLv);
        god.SetRare(rare,true);
        god.SetElement(element);
    }

    //ルイテクスチャのセット
    public void SetGodRui(params Sprite[] ruiIcon)
    {
        // Because the parameter is params, any number of sprites, including none, reaches the god
        // icon as one array.
        CguiCoIcnGod god = _childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
        god.SetRuiIcon(ruiIcon);
    }

}
