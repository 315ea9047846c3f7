/*
 * Drives a result panel made of an animated gained-experience number, level and next-experience
 * numbers, an icon, an experience gauge and one button. Each method reaches its child by eChild
 * index and forwards the call. The button is hidden and disabled on every Open and returns only
 * through SetBtnActive(true). Begin registers the button with id 0, and GetPushBtn passes that id
 * on.
 */
using UnityEngine;

public class CguiEveResMenu : CguiAe
{
	enum eChild
	{
		getExp,
		level,
		nextExp,
		icon,
		gauge,
		btn,
		num,
	}

	public CguiEveResMenu()
	{
	}

	public override void Open(float time = 0)
	{
		base.Open(time);
		SetBtnActive(false);
	}

    protected override void Begin()
    {
        base.Begin();

        _menuCtrl.InitSetBtnNum(1);
        var btn = _childInfo[(int)eChild.btn].gui.GetButtonCtrl();
        _menuCtrl.SetBtnInfo(0, btn, 0);
    }

    public void SetGetExp(int val, float time)
    {
		CguiNumberBase tex = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		// Counts toward val over time, while GetExpIsCount and GetNowExp read the count as it
		// runs.
		tex.SetValue( val, time);
    }

	public bool GetExpIsCount()
	{
		CguiNumberBase tex = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		return tex.IsCount();
	}

	public int GetNowExp()
	{
		CguiNumberBase tex = _childInfo[(int)eChild.getExp].gui as CguiNumberBase;
		return tex.GetNow();
	}

	public void SetNextExp(int val)
	{
		CguiNumberBase tex = _childInfo[(int)eChild.nextExp].gui as CguiNumberBase;
		// Next-experience and level values are set with a time of 0.
		tex.SetValue( val, 0f);
	}

    public void SetLevel(int val)
    {
        CguiNumberBase tex = _childInfo[(int)eChild.level].gui as CguiNumberBase;
        tex.SetValue( val, 0.0f);
    }

    public void SetIcon(Sprite spr)
    {
        CguiReExpIcon icon = _childInfo[(int)eChild.icon].gui as CguiReExpIcon;
        icon.SetIcon( spr);
    }

    public void SetGauge(float startRate, float moveRate, float time, bool endMax = false)
    {
        var gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
        // This overload takes a start rate, a move amount and a duration, and StartGageMove,
        // SkipGage and IsGageEnd act on the same gauge.
        gauge.SetGauge(startRate, moveRate, time, endMax);
    }

    public void SetGauge(float Rate)
    {
        var gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
        gauge.SetGauge(Rate);
    }

    public void StartGageMove()
    {
        var gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
        gauge.StartMove();
    }

    public void SkipGage()
    {
        var gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
        gauge.Skip();
    }

    public bool IsGageEnd()
    {
        var gauge = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
        return gauge.IsEnd();
    }

    public int GetPushBtn()
    {
        int btn = _menuCtrl.GetPushBtn();
        return btn;
    }

    public void SetBtnActive(bool flg)
    {
        _childInfo[(int)eChild.btn].gui.Hide(!flg);
        _childInfo[(int)eChild.btn].gui.GetButtonCtrl().SetBtnEnable(flg);
    }
}
