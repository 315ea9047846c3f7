/*
 * Fills a character growth panel with level, experience, portrait and trust. Experience calls go
 * through the exp child, a CguiEverExp, to the CguiEverPtExp it holds. Trust calls go through the
 * trust child, a CguiEverTrust, to a CguiCrMnHeart. Each call looks up these nested children again
 * rather than caching them.
 */
using UnityEngine;

public class CguiEverAll : CguiAe
{
    private enum eChild
    {
        growthText,
        exp,
        lv,
        chara,
        trust,
        num,
    }

    public CguiEverAll()
    {
    }

    public void SetCharaLevel(int level)
    {
        CguiEverCharLv lv = _childInfo[(int)eChild.lv].gui as CguiEverCharLv;
        lv.SetLvel(level);
    }

    //経験値データセット
    public void SetExpData(int prevRank, uint getExp, uint prevExp, uint[] nextExpTable)
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        // Sets rank, gained experience, and then the next-level data from the earlier experience
        // and the per-level table, in that order.
        child.SetRank(prevRank);
        child.SetEXP(getExp);
        child.SetNextExp(prevExp, nextExpTable);
    }

    //ゲージ設定
    public void SetExpGage(float startRate, float maxRate, float time,bool lvMax)
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        // GaugeStart begins the animation set up here, and GaugeIsEnd and GaugeSkip act on the
        // same child.
        child.SetGauge(startRate, maxRate, time,lvMax);
    }

    //ゲージ開始
    public void GaugeStart()
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        child.AnimStart();
    }

    //ゲージ終了判定
    public bool GaugeIsEnd()
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        return child.IsEnd();
    }

    //ゲージスキップ
    public void GaugeSkip()
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        child.SetSkip();
    }

    //キャラのテクスチャとかをセットする
    public void SetCharaTex(Sprite chara, Sprite ele,Sprite frame)
    {
        CguiTrCmnPtDspChara cd = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        cd.SetCharaSprite(chara);
        cd.SetElement(ele);
        cd.SetFrame(frame);
    }

    //キャラの名前をセット
    public void SetCharaName(string name)
    {
        CguiTrCmnPtDspChara cd = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
        cd.SetCharaName(name);
    }

    //トラストを設定
    public void SetTrust(int trustNum)
    {
        CguiEverTrust root = _childInfo[(int)eChild.trust].gui as CguiEverTrust;
        CguiCrMnHeart child = root.GetChildClass();
        child.SetTrust(trustNum);
    }

    //奥にトラストを渡す
    public CguiCrMnHeart GetTrustClass()
    {
        // Hands the trust child's CguiCrMnHeart to the caller so it can be driven directly.
        CguiEverTrust root = _childInfo[(int)eChild.trust].gui as CguiEverTrust;
        return root.GetChildClass();
    }

    //キャラクターの現在座標を返す
    public Vector3 GetCharaPos()
    {
        // transform.position is in world space, not local to this panel.
        return _childInfo[(int)eChild.chara].gui.transform.position;
    }

    //ランクだけ返す
    public int GetRank()
    {
        CguiEverExp root = _childInfo[(int)eChild.exp].gui as CguiEverExp;
        CguiEverPtExp child = root.GetChildClass();
        // Reads the rank back from the same experience child that SetExpData wrote.
        return child.GetRank();
    }
}
