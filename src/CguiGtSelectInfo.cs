/*
 * Fills a gate-selection info panel: board sprite, gate number, new icon or stamp, three limit
 * markers, three stars, a key icon and several text fields. Most setters write straight to fonts
 * or layers. Stars, the new icon, the stamp, the key and the limit marker are instead recorded in
 * _hide* fields and _limitIdx. Open applies those records, so settings made before Open survive
 * it. SetLock switches between the normal board and the lock frame given to SetBoardSprite,
 * blanking the labels and showing the key.
 */
using UnityEngine;

public class CguiGtSelectInfo : CguiAe
{
    enum eLayer
    {
        board = 0,   gateNum
    };
    /// <summary>
    /// Resolved values: num_gate 0, new_icon 1, stamp 2, gentei1 to gentei3 3 to 5, star1 to star3
    /// 6 to 8, key 9, num 10. The key exists only when the child array reaches 10 entries.
    /// </summary>
    enum eChild
    {
        num_gate = 0,
        new_icon,
        stamp,
        gentei1,
        gentei2,
        gentei3,
        star_begin,
        star1 = star_begin,
        star2,
        star3,
        star_end,
        key = star_end,
        num
    };
    enum eItemLayer
    {
        board = 0,
        item
    };
    enum eFont
    {
        ap_text = 0,
        ap_colon,
        ap_value,
        duration,
        diffi_text,
        diffi_colon,
        diffi_value,
        kyu,
        open1,
        open2,
        /// <summary>
        /// mission shares the value 0 with ap_text; SetMission writes font objects 0 to 2, the same
        /// indices as ap_text, ap_colon and ap_value.
        /// </summary>
        mission = 0
    };
    /// <summary>
    /// Neutral gray, each channel about one third.
    /// </summary>
    private static readonly Color Gray = new Color(0x55 / 255.0f, 0x55 / 255.0f, 0x55 / 255.0f);
    public const int cMissionNum = 3;
    const int cStarNum = 3;
    public const int cItemNUm = 4;

    private bool[] _hideStar;
    private bool _hideNew;
    private bool _hideStamp;
    private bool _hideKey;
    /// <summary>
    /// Which limit marker Open shows; -1 shows none.
    /// </summary>
    private int _limitIdx;
    private Sprite _board;
    private Sprite _lock;

    //-----------------------------------------------------------------
    public CguiGtSelectInfo() { }
    public float GetStampPos()
    {
        CguiAe child = null;
        // The new icon and the stamp are never both shown, so _hideNew picks whichever one is
        // active; PlayStamp uses the same choice so a position read here can be resumed there.
        if (!_hideNew)
        {
            child = _childInfo[(int)eChild.new_icon].gui as CguiAe;
        }
        else
        {
            child = _childInfo[(int)eChild.stamp].gui as CguiAe;
        }
        return child.GetAe().PlaybackPos;
    }
    public void PlayStamp(float backPos)
    {
        CguiAe child = null;
        if (!_hideNew)
        {
            child = _childInfo[(int)eChild.new_icon].gui as CguiAe;
        }
        else
        {
            child = _childInfo[(int)eChild.stamp].gui as CguiAe;
        }
        child.Play(0, backPos);
    }

    public void SetBoardSprite(Sprite sp, Sprite lock_frame = null)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.board), sp);
        // Both sprites are kept so SetLock can swap between them.
        _board = sp;
        _lock = lock_frame;
    }
    public void SetNumBoardSprite(Sprite sp)
    {
        var child_num = _childInfo[(int)eChild.num_gate].gui as CguiIkNumber;
        child_num.SetBoardSprite(sp);
    }
    public void SetNumSprite(Sprite[] sp)
    {
        var child_num = _childInfo[(int)eChild.num_gate].gui as CguiIkNumber;
        child_num.SetNumSprite(sp);
    }
    public void SetGrade(int grade)
    {
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.kyu);
        // The master text id is offset by grade; grade 3 reads text 124.
        font.SetText(Cserver.GetMasterTextText(121 + grade));
    }
    public void SetStamp(int stamp)
    {
        var child = _childInfo[(int)eChild.stamp].gui as CguiChangeSprite;
        // Only the hide flags and the stamp sprite index change here; visibility is applied in
        // Open. oldyouz shows the new icon, the three stamp cases pick stamp sprites 0, 2 and 1,
        // and any other value hides both.
        switch (stamp)
        {
            case (int)eStamp.oldyouz:
                _hideNew = false;
                _hideStamp = true;
                break;
            case (int)eStamp.newyouz:
                _hideNew = true;
                _hideStamp = false;
                child.SetSprite(0, 0);
                break;
            case (int)eStamp.open:
                _hideNew = true;
                _hideStamp = false;
                child.SetSprite(0, 2);
                break;
            case (int)eStamp.close:
                _hideNew = true;
                _hideStamp = false;
                child.SetSprite(0, 1);
                break;
            default:
                _hideNew = true;
                _hideStamp = true;
                break;
        }
    }
    public void SetAp(int ap)
    {
        var child = _fontCtrl.GetFontObject((int)eFont.ap_value);
        child.SetText(ap.ToString());
    }
    public void SetLimit(int type, int value)
    {
        // value is unused; the type alone picks the marker, so type 1 shows gentei2 on Open.
        _limitIdx = type;
    }
    public void SetNewIcon(bool isNew)
    {
    }
    public void SetDifficulty(int val)
    {
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.diffi_value);
        if (font != null)
        {
            font.SetColor(Gray);
            font.SetFontSize(20);
            font.SetText(val.ToString());
        }
    }
    public void SetGateTitle(string str)
    {
    }
    public void SetMission(string[] str)
    {
        if (str == null)
        {
            return;
        }
        // Indexes str up to cMissionNum - 1 regardless of its length.
        for( int i=0; i<cMissionNum; i++ )
        {
            CfontObject font = _fontCtrl.GetFontObject(i);
            if (font != null)
            {
                font.SetAnchor(eFontAnchor.ml);
                font.SetColor(Gray);
                font.SetFontSize(16);
                font.SetText(str[i]);
            }
        }
    }
    public void SetMission(int idx, string str)
    {
        CfontObject font = _fontCtrl.GetFontObject(idx);
        if (font != null)
        {
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(Gray);
            font.SetFontSize(16);
            font.SetText(str);
        }
    }
    public void SetGateNumber(int val)
    {
        CguiNumberBase child_num = _childInfo[(int)eChild.num_gate].gui as CguiNumberBase;
        // Zero is drawn rather than left blank.
        child_num.InitSetShowZero(true);
        child_num.SetValue(val);
    }
    public void SetActiveGateNumber(bool active)
    {
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.gateNum), active);
        // Turning the gate number off also marks the new icon and stamp hidden and clears the
        // limit marker for the next Open.
        _hideNew = !active;
        _hideStamp = !active;
        _limitIdx = -1;
    }
    public void SetItem(int[] idx)
    {
    }
    public void SetItem(int idx, Sprite sp, int itemID )
    {
        if (sp != null)
        {
            // Item layers follow the board layer, so slot idx uses layer 1 + idx before
            // ConvLayerIdx; a null sprite hides that layer.
            CmenuUtility.SettingTexOffsetItem(_ae.GetLayer(ConvLayerIdx((int)eItemLayer.item + idx)), sp, itemID );
            _ae.SetLayerActive(ConvLayerIdx((int)eItemLayer.item + idx), true);
        }
        else
        {
            _ae.SetLayerActive(ConvLayerIdx((int)eItemLayer.item + idx), false);
        }
    }
    /// <summary>
    /// Shows the first val stars; val 2 shows star1 and star2. Each star's shown or hidden state is
    /// recorded in _hideStar for Open.
    /// </summary>
    public void SetStar(int val)
    {
        for( int i=0; i<cStarNum; i++ )
        {
            CguiAe child = _childInfo[(int)eChild.star_begin + i].gui as CguiAe;
            if (val > i)
            {
                _hideStar[i] = false;
                child.Hide(false);
                child.Play(0, 0);
            }
            else
            {
                child.Hide(true);
                _hideStar[i] = true;
            }
        }
    }
    public void SetStar(bool[] val)
    {
        if (val == null)
        {
            return;
        }

        // Shown stars are chosen by count, but _hideStar records each position; for {false, true,
        // true}, star1 and star2 show now while Open later shows star2 and star3.
        int count = 0;
        for (int i = 0; i < val.Length; i++)
        {
            if (val[i])
                ++count;
        }

        for( int i=0; i<val.Length; i++ )
        {
            CguiAe child = _childInfo[(int)eChild.star_begin + i].gui as CguiAe;
            if ( count > i )
            {
                child.Hide(false);
                child.Play(0, 0);
            }
            else
            {
                child.Hide(true);
            }
            _hideStar[i] = !val[i];
        }
    }
    public void SetIsMission(bool[] isMission)
    {
        if (isMission == null)
        {
            return;
        }

        // Unlike SetStar(bool[]), each star follows its own position here.
        for(int i=0; i<isMission.Length; i++ )
        {
            CguiAe child = _childInfo[(int)eChild.star_begin + i].gui as CguiAe;
            if (isMission[i])
            {
                child.Hide(false);
                child.Play(0, 0);
            }
            else
            {
                child.Hide(true);
            }
            _hideStar[i] = !isMission[i];
        }
    }
    public void SetIsMission(int idx, bool isMission)
    {
        // Only the upper bound is checked.
        if ( idx >= cMissionNum )
        {
            return;
        }

        CguiAe child = _childInfo[(int)eChild.star_begin + idx ].gui as CguiAe;
        if (isMission)
        {
            child.Hide(false);
            child.Play(0, 0);
        }
        else
        {
            child.Hide(true);
        }
        _hideStar[idx] = !isMission;

    }
    public void SetLock(bool isLock)
    {
        CfontObject font;

        // Unlocked: restores the label texts from master text, clears the lock texts, returns to
        // the normal board and hides the key.
        if (!isLock)
        {
            font = _fontCtrl.GetFontObject((int)eFont.ap_text);
            font.SetText("消費AP");
            font = _fontCtrl.GetFontObject((int)eFont.ap_colon);
            font.SetText(Cserver.GetMasterTextText(13));

            font = _fontCtrl.GetFontObject((int)eFont.diffi_text);
            font.SetText(Cserver.GetMasterTextText(17));
            font = _fontCtrl.GetFontObject((int)eFont.diffi_colon);
            font.SetText(Cserver.GetMasterTextText(13));

            SetLockText(string.Empty, string.Empty);
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.board), _board);
            // The key child may not exist, so its index is checked against the array length first.
            if (_childInfo.Length >= (int)eChild.num)
            {
                _hideKey = true;
                _childInfo[(int)eChild.key].gui.Hide(true);
            }
        }
        else
        {
            // Locked: blanks every label and value, shows the lock frame, hides all stars, and
            // through SetStamp(-1) hides both the new icon and the stamp.
            font = _fontCtrl.GetFontObject((int)eFont.ap_text);
            font.SetText(string.Empty);
            font = _fontCtrl.GetFontObject((int)eFont.ap_colon);
            font.SetText(string.Empty);

            font = _fontCtrl.GetFontObject((int)eFont.diffi_text);
            font.SetText(string.Empty);
            font = _fontCtrl.GetFontObject((int)eFont.diffi_colon);
            font.SetText(string.Empty);
            font = _fontCtrl.GetFontObject((int)eFont.diffi_value);
            font.SetText(string.Empty);

            font = _fontCtrl.GetFontObject((int)eFont.kyu);
            font.SetText(string.Empty);
            font = _fontCtrl.GetFontObject((int)eFont.ap_value);
            font.SetText(string.Empty);


            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.board), _lock);
            SetStar( new bool[cStarNum]);
            SetStamp(-1);
            if (_childInfo.Length >= (int)eChild.num)
            {
                _hideKey = false;
                _childInfo[(int)eChild.key].gui.Hide(false);
                _childInfo[(int)eChild.key].gui.Play(0, 0);
            }
        }
    }
    public void SetLockText( string open1, string open2 )
    {
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.open1);
        font.SetText(open1);
        font = _fontCtrl.GetFontObject((int)eFont.open2);
        font.SetText(open2);
    }
    public override void Open( float time = 0.0f )
    {
        base.Open(time);

        // Applies the visibility recorded by the setters, since opening would otherwise leave
        // these children as authored.
        if (_childInfo.Length > (int)eChild.star_begin)
        {
            for (int i = 0; i < cStarNum; i++)
            {
                CguiAe child = _childInfo[(int)eChild.star_begin + i].gui as CguiAe;
                child.Hide(_hideStar[i]);
            }
        }

        _childInfo[(int) eChild.new_icon].gui.Hide(_hideNew);
        _childInfo[(int) eChild.stamp].gui.Hide(_hideStamp);
        if (_childInfo.Length >= (int)eChild.num)
        {
            _childInfo[(int)eChild.key].gui.Hide(_hideKey);
        }

        for (int i = 0; i < cMissionNum; i++ )
        {
            // Shows only the marker whose index equals _limitIdx.
            _childInfo[(int)eChild.gentei1 + i].gui.Hide( !(_limitIdx==i) );
        }
    }
    protected override void Init()
    {
        base.Init();
        // Stars start hidden and no limit marker is chosen until a setter runs.
        _hideStar = new bool[]{ true, true, true };
        _limitIdx = -1;
    }
    protected override void Begin()
    {
        base.Begin();
        // The new icon defaults to shown until SetStamp or SetActiveGateNumber says otherwise.
        _hideNew = false;

        //フォント
        if (_fontCtrl == null)
        {
            return;
        }
        if (_fontCtrl.GetFontCount() >= 4)
        {
            //ap
            CfontObject font = _fontCtrl.GetFontObject((int)eFont.ap_text);
            font.SetFontSize(20);
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(Gray);
            font = _fontCtrl.GetFontObject((int)eFont.ap_colon);
            font.SetFontSize(20);
            font.SetColor(Gray);
            font = _fontCtrl.GetFontObject((int)eFont.ap_value);
            font.SetFontSize(20);
            font.SetColor(Gray);
            //duration
            font = _fontCtrl.GetFontObject((int)eFont.duration);
            font.SetFontSize(14);
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(Gray);
            //diffi
            font = _fontCtrl.GetFontObject((int)eFont.diffi_text);
            font.SetFontSize(20);
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(Gray);
            font = _fontCtrl.GetFontObject((int)eFont.diffi_colon);
            font.SetFontSize(20);
            font.SetColor(Gray);
            //kyu
            font = _fontCtrl.GetFontObject((int)eFont.kyu);
            font.SetFontSize(18);
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(Gray);
			
            // Both lock texts share an outlined, shadowed style, unlike the gray labels above.
            font = _fontCtrl.GetFontObject((int)eFont.open1);
            font.SetAnchor(eFontAnchor.ml);
            font.SetOutline(true);
            font.SetOutlineColor(new Color(0xb9 / 255.0f, 0x00 / 255.0f, 0xdb / 255.0f));
            font.SetShadow(true);
            font.SetShadowColor(new Color(0.0f, 0.0f, 0.5f, 0.5f));
            font.SetFontSize(18);
            font = _fontCtrl.GetFontObject((int)eFont.open2);
            font.SetAnchor(eFontAnchor.ml);
            font.SetOutline(true);
            font.SetOutlineColor(new Color(0xb9 / 255.0f, 0x00 / 255.0f, 0xdb / 255.0f));
            font.SetShadow(true);
            font.SetShadowColor(new Color(0.0f, 0.0f, 0.5f, 0.5f));
            font.SetFontSize(18);
        }
    }
}
