/*
 * Wraps a single icon-frame child for one reward item and passes item data, state and effects to
 * it, adding its own wait and big animations on top. SetItemInfo records whether the reward counts
 * as a new get, and PlayGetEff uses that flag to play the big animation and refresh the frame's
 * icon.
 */
using UnityEngine;

public class CguiReRecDspItem : CguiAe
{
    private enum eChild
    {
        iconFrame,

        num
    }

    private enum eAnimIdx
    {
		wait,

        big,

        side
    }

    [SerializeField] private bool _aaaa;

    private bool _newGet;
    ////////////////////////////
    // public.

	public CguiReRecDspItem()
	{
	}

    /// <summary>スキップ</summary>
    public void AnimSkip()
    {
        // All children are first shown and put on the last frame of their open animation, then the
        // frame's own AnimSkip decides which parts stay visible.
        for (int i = 0; i < _childInfo.Length; i++)
        {
            CguiAe ae = _childInfo[i].gui as CguiAe;

            //呼び出したい、animユーザーパラメータはないので
            //isSkipは使わない
            ae.Hide(false);
            ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);
        }

        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.AnimSkip();
    }

    public void SetTassei(bool tassei)
    {
        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.SetTassei(tassei);
    }

    public void PlayTassei()
    {
        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.PlayTassei();
    }

    public void PlayGetEff()
    {
        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.PlayGetEff();

        if(_newGet == true)
        {
            // The big animation restarts from frame 0 only for a new get, and the frame's icon
            // animation is refreshed right after it.
            this.Play((int)eAnimIdx.big, 0f);
            iconFrame.UpdateAnim();
        }
    }

    public void SetItemState(CguiReRecDspItemFrm.eItemState itemState)
    {
        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.SetItemState(itemState);
    }

    public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType,
        int value, CguiReRewIcnFirst.eType getType, bool getItem, bool already, 
        bool virtue, bool openGetEff, Sprite closeTex, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
    {
        CguiReRecDspItemFrm iconFrame = _childInfo[(int)eChild.iconFrame].gui as CguiReRecDspItemFrm;

        iconFrame.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, getItem, already, 
            virtue, openGetEff, closeTex, elementTex, lv, starNum, ruiIcon);


        // A new get is either the get type's default (zero) value or newGod; any other type leaves
        // PlayGetEff without the big animation.
        _newGet = getType == default(CguiReRewIcnFirst.eType) || getType == CguiReRewIcnFirst.eType.newGod;
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        this.Play((int)eAnimIdx.wait, 0);
    }

    ////////////////////////////
    // private.

    ////////////////////////////
    // virtual.

    protected override void Run()
    {
        base.Run();

        // _aaaa is a serialized switch: setting it plays the big animation once and then clears
        // itself.
        if (_aaaa == true)
        {
            _aaaa = false;
            this.Play((int)eAnimIdx.big, 0);
        }
    }
}
