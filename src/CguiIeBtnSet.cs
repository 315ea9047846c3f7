/*
 * Button set with team, campaign, ikesu and gacha children plus two gacha ticket counters. Init
 * builds a longer child array in which the ticket2 slot is filled from the ticket1 entry, and
 * sizes _hideTicket for the two tickets. Begin right-anchors both ticket fonts. SetGachaIcon and
 * SetTicket set hide flags in _hideTicket, and Open applies them. Ticket 0 should be set before
 * ticket 1, because ticket 1's offset reads the digit count that ticket 0 stores.
 */
using UnityEngine;

//----=================----
//
//	ボタンセット
//	　協力、ガチャボタンのセット
//
//----=================----
public class CguiIeBtnSet : CguiCoMnButton
{
    public enum eBtn
    {
        team,
        ikesu,
        gacha,
    };
    /// <summary>
    /// ticket1 is 4, and ticket2 is given 5 so it shares its value with origin_num, the count of
    /// children copied from the layout; num is 6.
    /// </summary>
    enum eChild
    {
        team,   //協力
        camp, //キャンペーン
        ikesu,  //いい数ボタン
        gacha,  //ガチャボタン
        ticket1,
        origin_num,
        ticket2 = 5,
        num

    }
    enum eGacLayer
    {
        icon,
        lockk,
        duration
    }

    const float cTicketFrameOfsMax = 85f;    //イベントチケットの幅広文字の時の座標距離
    const float cTicketFrameOfsMin = 65f;    //イベントチケットのチケットが狭い時
    const float cTicketMaskOfs = 40f;       //4文字以上の時に数字を右に数字を移動する
    const float cFontSizeMin = 14f;  //デフォルトのフォントサイズ
    const float cFontSizeMax = 20f;  //デフォルトのフォントサイズ
    //---  制限  -------
    const int cMaxDigit = 8;    //８行以上はエラー

    //---   位置   ------
    const float cIkesuCenter = 148f;    //画像内の中央

    /// <summary>
    /// One flag per ticket: index 0 for ticket1 and index 1 for ticket2. Init creates the array and
    /// Open applies the flags.
    /// </summary>
    bool[] _hideTicket;

    /// <summary>
    /// Digit count of the last ticket-0 number, read when laying out ticket 1.
    /// </summary>
    float _leftTicketNum;

    //==設定==
    public void PlayIkBtn()
    {
        CguiIkBtnTop set = _childInfo[(int)eChild.ikesu].gui as CguiIkBtnTop;
        set.PlayFix();

    }
    //いい数アイコンテクスチャセット
    public void SetIkesuIcon(Sprite sp, bool lockk = false)
    {
        CguiIkBtnTop set = _childInfo[(int)eChild.ikesu].gui as CguiIkBtnTop;
        set.SetIcon(sp, lockk, -1);
        set.SetMove(false);
        // The button is enabled only when a sprite is given and lockk is false.
        set.GetButtonCtrl().SetBtnEnable((sp != null) && !lockk);
    }
    //ガチャアイコンテクスチャセット
    public void SetGachaIcon(Sprite sp, bool lockk = false)
    {
        CguiChangeSprite gachaBtn = _childInfo[(int)eChild.gacha].gui as CguiChangeSprite;
        gachaBtn.SetSprite((int)eGacLayer.icon, sp);
        gachaBtn.SetLayerActive((int)eGacLayer.lockk, lockk);
        // The lock layer follows lockk, and the duration layer shows only when an icon exists.
        gachaBtn.SetLayerActive((int)eGacLayer.duration, sp != null);

        _childInfo[(int)eChild.gacha].gui.GetButtonCtrl().SetBtnEnable((sp != null) && !lockk);

        // アイコンがなければ位置をセンターに再設定
        if (sp == null)
        {
            _childInfo[(int)eChild.ikesu].gui.SetPositionXY(new Vector3(cIkesuCenter, 0));
        }

        // アイコンがなければチケットを非表示にする
        if (sp == null)
        {
            // Both flags are set so that later Open calls keep the tickets hidden as well.
            _hideTicket[0] = true;
            _childInfo[(int)eChild.ticket1].gui.Hide(_hideTicket[0]);
            _hideTicket[1] = true;
            _childInfo[(int)eChild.ticket2].gui.Hide(_hideTicket[1]);
        }

    }

    //ガチャチケットテクスチャセット
    public void SetTicket(int idx, Sprite sp, long id, int num)
    {
        // idx must be 0 or 1, because larger values index past _hideTicket. These flags are only
        // ever set to true in this class, so a hidden ticket stays hidden on later Opens.
        if (num < 0) // numがマイナス値ならチケットを非表示
        {
            _hideTicket[idx] = true;
            _childInfo[(int)eChild.ticket1 + idx].gui.Hide(_hideTicket[idx]);
            return;
        }

        CguiChangeSprite ticketIcon = _childInfo[(int)eChild.ticket1 + idx].gui as CguiChangeSprite;

        //テクスチャのUVズレを修正する
        CmenuUtility.SettingTexOffsetItem(ticketIcon.GetLayer(0), sp, (int)id, 1f, 1f);    //scaleは1で固定

        // Digits come from the decimal string; for example, 12345 gives 5.
        int baseDigit = num.ToString().Length;  //文字の桁数
        int maxDigit = cMaxDigit;  //文字の最大桁数           

        float maskOfs = 0;      //5桁以上の時の数字移動位置
        float fontSize = cFontSizeMax;  // 文字サイズデフォルト20

        float ticketFlameMaskOfs = 0;   //0の時はチケット数字が3桁で収まる


        switch (idx)
        {
            case 0: //移動するチケット

                // With 8 digits, maskOfs = (8-3)/5*40 = 40 and fontSize = 16-(5/5)*2 = 14. With 4
                // digits, maskOfs = 8 and fontSize = 15.6. With 3 or fewer digits, the values stay
                // 0 and 20.
                if (baseDigit > 3)  //text数が３以上のとき　もちこしチケット
                {
                    // 左右に伸びるマスクを 5行ごとに 40 ずつズラす 
                    maskOfs = (baseDigit - 3) / 5f * cTicketMaskOfs;

                    // 文字サイズを桁数に応じて縮小
                    fontSize = 16f - (baseDigit - 3) / 5f * 2f;
                }

                _leftTicketNum = (float)baseDigit;  //ティッケンの左側行数を記録

                break;
            case 1: //固定のチケット

                // Ticket 1 starts at offset 65 and grows with ticket 0's digits, scaled by
                // cFontSizeMax; 8 digits on ticket 0 give 65 + (5/5)*20 = 85.
                ticketFlameMaskOfs = cTicketFrameOfsMin;
                if ((float)_leftTicketNum > 3f)      // 左側のチケットが4行以上なら
                {
                    //文字の桁数に応じて伸ばす
                    ticketFlameMaskOfs += (((float)_leftTicketNum - 3f) / 5f) * cFontSizeMax;
                }

                maxDigit = 3;    //ticket2はmaxが3行
                break;
        }

        // Both ticket frames are repositioned on every call, ticket1 at -offset and ticket2 at
        // +offset; for idx 0 the offset is 0, so both go to x = 0.
        CguiChangeSprite ticketMask = _childInfo[(int)eChild.ticket1].gui as CguiChangeSprite;
        ticketMask.SetPositionXY(new Vector3(-ticketFlameMaskOfs, 0));

        CguiChangeSprite ticketFlame = _childInfo[(int)eChild.ticket2].gui as CguiChangeSprite;
        ticketFlame.SetPositionXY(new Vector3(ticketFlameMaskOfs, 0));

        // The first child's first layer of the ticket icon is shifted right by maskOfs.
        CguiChangeSprite nextTicket = ticketIcon.GetChild(0) as  CguiChangeSprite;
        nextTicket.GetLayer(0).SetPosition(new Vector3(maskOfs, 0, 0));


        // 桁数が足りない時は999を表示させる
        if (baseDigit > maxDigit)
            if (maxDigit == 3)
                num = 999;

        //文字修正
        CfontObject fObj = ticketIcon.GetFontObject(0);
        fObj.SetText(num.ToString());

        fObj.SetFontSize(fontSize); ;

        // 文字移動ぶんオフセットをつける
        fObj.transform.localPosition = new Vector3(maskOfs + 3, 0, 0);

    }

    //期間文字サイズ
    public void SetDuration(string date)
    {
        CguiChangeSprite gachaBtn = _childInfo[(int)eChild.gacha].gui as CguiChangeSprite;

        // The date goes into the font of the gacha button's first child, which must be a
        // CguiChangeSprite.
        CguiChangeSprite cSprite = gachaBtn.GetChild(0) as CguiChangeSprite;


        CfontObject obj = cSprite.GetFontObject(0);
        obj.SetFontSize(cFontSizeMax);
        obj.SetOutline(true);
        obj.SetOutlineColor(new Color(0.8549019f, 0, 0.06666667f));  //ガチャ文字アウトライン
        obj.SetOutlineOffset(new Vector2(1f, 1f));
        obj.SetColor(Color.white);
        obj.SetText(date);
        obj.SetLineSpacing(0.55f);

    }
    //キャンぺーン画像設定
    public void SetCampaign(Sprite sp)
    {
        CguiChangeSprite campaign = _childInfo[(int)eChild.camp].gui as CguiChangeSprite;

        campaign.SetSprite(0, sp);

    }
 
    //== 表示 =================================
    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        //いい数ボタン
        CguiIkBtnTop ikBtn = (_childInfo[(int)eChild.ikesu].gui as CguiIkBtnTop);
        ikBtn.SkipAnim();   //イベントupボタンを即ひらきにする（発光はしない）

        // 非表示フラグがオンならチケットを非表示にする
        _childInfo[(int)eChild.ticket1].gui.Hide(_hideTicket[0]);
        _childInfo[(int)eChild.ticket2].gui.Hide(_hideTicket[1]);

    }
    /*--------------------------------------------
		初期化
　　　----------------------------------------------*/
    protected override void Init()
    {
        // The array is one slot longer than the five layout children, and the extra ticket2 slot
        // is filled from the ticket1 entry.
        CguiObject.sChild[] child = new CguiObject.sChild[(int)eChild.num];

        for (int i = 0; i < (int)eChild.origin_num; i++)
        {
            child[i] = _childInfo[i];
        }
        child[(int)eChild.ticket2] = _childInfo[(int)eChild.ticket1];
        // The extended array is installed before base.Init runs.
        SetChildInfoArray(child);

		base.Init();

        // 6 - 4 gives two flags, one per ticket.
        _hideTicket = new bool[(int)eChild.num - (int)eChild.ticket1];
    }

    protected override void Begin()
    {
        base.Begin();

        CguiChangeSprite tick = _childInfo[(int)eChild.ticket1].gui as CguiChangeSprite;

        CfontObject fObj = tick.GetFontObject(0);
        fObj.SetAnchor(eFontAnchor.mr);

        tick = _childInfo[(int)eChild.ticket2].gui as CguiChangeSprite;

        fObj = tick.GetFontObject(0);
        fObj.SetAnchor(eFontAnchor.mr);

    }

}
