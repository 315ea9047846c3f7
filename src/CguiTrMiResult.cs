/*
 * Shows five stat lines, each a CguiTrMiFrm with a label on the left and a value on the right.
 * Begin fills the labels from master texts, and SetBoardText then writes the values, marking
 * raised stats with a leading plus and a different color.
 */
using UnityEngine;

public class CguiTrMiResult : CguiAe
{
    private enum eChild
    {
        hp = 0,
        def,
        speed,
        str,
        coopStr,
    }

    public enum eFont
    {
        hp = 0,
        def,
        speed,
        str,
        coopStr,
        num
    }

    public CguiTrMiResult() { ; }

    public void SetBoardText(string[] text, bool[] upFlag)
    {
        int dix = 0;
        CguiTrMiFrm frm;
        string add_str = string.Empty;

        // text must hold at least five entries, one per stat in eFont order.
        for (dix = 0; dix < (int)eFont.num; dix++)
        {
            frm = _childInfo[dix].gui as CguiTrMiFrm;

            add_str = string.Empty;
            // If no true flag exists for this index, whether because upFlag is null, too short or
            // false here, the value is reset to white, so an earlier highlight never carries over.
            // Example: upFlag {true, false} with text[0] "120" shows "+120" highlighted for hp,
            // while def and the other three stay white with no plus.
            if (upFlag != null)
            {
                if (dix < upFlag.Length)
                {
                    if (upFlag[dix])
                    {
                        frm.SetColor(CguiTrMiFrm.eFont.right_text, new Color(0, 255, 255, 255));
                        add_str += "+";
                    }
                    else { frm.SetColor(CguiTrMiFrm.eFont.right_text, Color.white); }
                }
                else { frm.SetColor(CguiTrMiFrm.eFont.right_text, Color.white); }
            }
            else { frm.SetColor(CguiTrMiFrm.eFont.right_text, Color.white); }

            add_str += text[dix];
            frm.SetText(CguiTrMiFrm.eFont.right_text, add_str);
        }
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
    }

    protected override void Init()
    {
        base.Init();
    }

    // 開始処理
    protected override void Begin()
    {
        base.Begin();

        int dix = 0;
        CguiTrMiFrm frm;
        string add_str = string.Empty;
        // Labels in child order: hp, def, speed, str, coopStr.
        string[] str = new string[] { Cserver.GetMasterTextText(2L),
                                      Cserver.GetMasterTextText(3L),
                                      Cserver.GetMasterTextText(142L),
                                      Cserver.GetMasterTextText(144L),
                                      Cserver.GetMasterTextText(145L)};
        for (dix = 0; dix < (int)eFont.num; dix++)
        {
            frm = _childInfo[dix].gui as CguiTrMiFrm;
            add_str = str[dix];
            frm.SetText(CguiTrMiFrm.eFont.left_text, add_str);
        }
    }
}
