/*
 * Controls the bottom button row, where eButton values serve both as child indices and as button
 * ids. Each Show method hides and disables its button together. Back and end also store their
 * flag, so Open re-applies them, while remove and option are not re-applied. Begin must run before
 * ShowEndBtn can resize or scale the end button, because Begin fetches _endBtnRect.
 */
using UnityEngine;

public class CguiEvMnUnder : CguiAe
{
    public enum eButton
    {
        back,
        remove,
        option,
        end,

        num,
    }

    RectTransform _endBtnRect;

    bool _showBackBtn;
    bool _showEndBtn;

    public CguiEvMnUnder()
    {
    }

    public void ShowBackBtn(bool show)
    {
        var btn = _childInfo[(int)eButton.back].gui as CguiEvBtnCommon;
        btn.Hide(!show);
        btn.SetDisable(!show);
        _showBackBtn = show;
    }

    public void ShowEndBtn(bool show)
    {
        var btn = _childInfo[(int)eButton.end].gui as CguiEvBtnCommon;
        btn.Hide(!show);
        btn.SetDisable(!show);
        _showEndBtn = show;
        if(_endBtnRect != null)
        {
            if(_showEndBtn)
            {
                // A shown end button gets a 140 by 70 rect and full scale, while a hidden one is
                // scaled to zero.
                _endBtnRect.sizeDelta = new Vector2(140.0f, 70.0f);
                btn.SetScale(Vector3.one);
            }
            else
            {
                btn.SetScale(Vector3.zero);
            }
            btn.SetPosition(new Vector3(0.01f , 0.0f , 0.0f));
        }
    }

    public void ShowRemoveBtn(bool show)
    {
        var btn = _childInfo[(int)eButton.remove].gui as CguiAe;
        btn.Hide(!show);
        btn.SetDisable(!show);
    }

    public void ShowOptionBtn(bool show)
    {
        var btn = _childInfo[(int)eButton.option].gui as CguiAe;
        btn.Hide(!show);
        btn.SetDisable(!show);
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        ShowBackBtn(_showBackBtn);
        ShowEndBtn(_showEndBtn);
    }

    protected override void Begin()
    {
        base.Begin();

        _menuCtrl.InitSetBtnNum((int)eButton.num);
        // Every child is cast to CguiEvBtnCommon and given its index as its type.
        for (int i = 0; i < (int)eButton.num; i++)
        {
            _menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);

            var btn = _childInfo[i].gui as CguiEvBtnCommon;
            btn.SetType(i);
        }

        var btnEnd = _childInfo[(int)eButton.end].gui as CguiEvBtnCommon;
        _endBtnRect = btnEnd.GetComponent<RectTransform>();
    }
}
