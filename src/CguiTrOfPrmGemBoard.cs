/*
 * Passes enable counts, gem sprites and press queries straight to its single child board, a
 * CguiTrOfPtPrmGemBoard, which handles the slot numbering.
 */
using UnityEngine;

public class CguiTrOfPrmGemBoard : CguiAe
{
    private enum eChild
    {
        board = 0,
        num,
    }

    public CguiTrOfPrmGemBoard() { ; }

    public void SetEnableGemNum(int enableNum)
    {
        CguiTrOfPtPrmGemBoard board = _childInfo[(int)eChild.board].gui as CguiTrOfPtPrmGemBoard;
        board.SetEnableGemNum(enableNum);
    }

    public void SetGemSprite(int index, Sprite spr , long orbID)
    {
        CguiTrOfPtPrmGemBoard board = _childInfo[(int)eChild.board].gui as CguiTrOfPtPrmGemBoard;
        board.SetGemSprite(index, spr, orbID);
    }

    // 選択できるように
    public int GetPushGemIdx()
    {
        CguiTrOfPtPrmGemBoard board = _childInfo[(int)eChild.board].gui as CguiTrOfPtPrmGemBoard;
        return board.GetPushGemIdx();
    }
}
