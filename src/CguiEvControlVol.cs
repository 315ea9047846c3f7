/*
 * Keeps three volume levels as rates from 0 to 1 and mirrors each one onto a button position and a
 * bar. Run asks the buttons for a new position and asks the bars only if no button reports one.
 * Any reported position updates the shared _bar entry, after which the buttons are moved and the
 * bars refreshed from _bar. Init must run before SetRate or GetRate, because it allocates _bar
 * with every rate at 1 (x of 224). Open pushes the stored rates to the children.
 */
using UnityEngine;

public class CguiEvControlVol : CguiAe
{
    public enum eButton
    {
        voice,

        se,

        bgm,
    };

    protected enum eChild
    {
        btn_begin,

        btn_bgm = btn_begin,

        btn_se,

        btn_voice,

        partition,

        bar_begin,

        bar_bgm = bar_begin,

        bar_se,

        bar_voice,

        title,
    };

    protected const int cBarNum = (int)eButton.bgm + 1;

    /// <summary>
    /// Holds one level both as a rate and as an offset across a 448-wide track centred on zero, and
    /// each setter clamps its input and recomputes the other: rate 0.5 gives x 0, and x 112 gives
    /// rate (112 + 224) / 448 = 0.75.
    /// </summary>
    private struct sBar
    {
        private float _x;

        private float _rate;

        public float rate
        {
            get
            {
                return _rate;
            }
            set
            {
                if (value < 0.0f) value = 0.0f;
                if (value > 1.0f) value = 1.0f;
                _rate = value;
                _x = cRectX * _rate - (cRectX * 0.5f);
            }
        }

        public float x
        {
            get
            {
                return _x;
            }
            set
            {
                if (value < -(cRectX * 0.5f)) value = -(cRectX * 0.5f);
                if (value > (cRectX * 0.5f)) value = (cRectX * 0.5f);
                _x = value;
                _rate = (_x + (cRectX * 0.5f)) / cRectX;
            }
        }
    }

    private sBar[] _bar;

    private const float cRectX = 448.0f;

    public CguiEvControlVol()
    {
    }

    public void SetRate(eButton btn, float rate)
    {
        // Setting the property on an array element updates the stored struct in place, and the
        // children see the change on the next Open, or when Run receives a reported position.
        _bar[(int)btn].rate = rate;
    }

    public float GetRate(eButton btn)
    {
        return _bar[(int)btn].rate;
    }

    private void UpdateBar()
    {
        for (int i = 0; i < cBarNum; i++)
        {
            var bar = _childInfo[(int)eChild.bar_begin + i].gui as CguiEvControlBar;
            bar.SetRate(_bar[i].rate);
        }
    }

    private void UpdateButton()
    {
        for (int i = 0; i < cBarNum; i++)
        {
            _childInfo[i].gui.SetPositionXY(new Vector3(_bar[i].x, 0.0f));
        }
    }

    public override void Open(float time = 0)
    {
        base.Open(time);

        UpdateBar();

        UpdateButton();
    }

    protected override void Init()
    {
        base.Init();

        _bar = new sBar[cBarNum];

        for (int i = 0; i < cBarNum; i++)
        {
            _bar[i].rate = 1.0f;
        }
    }

    protected override void Begin()
    {
        base.Begin();

        for (int i = 0; i < cBarNum; i++)
        {
            var bar = _childInfo[(int)eChild.bar_begin + i].gui as CguiEvControlBar;
            bar.SetTexture(i);
        }
    }

    protected override void Run()
    {
        base.Run();

        bool flg = false;

        for (int i = 0; i < cBarNum; i++)
        {
            var btn = _childInfo[i].gui as CguiEvBtnVol;
            // x is preset to 9999, and any other value that comes back counts as a reported
            // position.
            float x = 9999.0f;
            btn.GetBtnPos(ref x);
            if (x != 9999.0f)
            {
                _bar[i].x = x;
                flg = true;
            }
        }

        if (!flg)
        {
            for (int i = 0; i < cBarNum; i++)
            {
                var bar = _childInfo[(int)eChild.bar_begin + i].gui as CguiEvControlBar;
                float x = 9999.0f;
                bar.GetBarPos(ref x);
                if (x != 9999.0f)
                {
                    _bar[i].x = x;
                    flg = true;
                }
            }
        }

        if (flg)
        {
            UpdateButton();

            UpdateBar();
        }
    }
}
