/*
 * Selection screen with a team button at child 0 and a god button at child 1. Begin assigns their
 * textures and registers them as menu buttons, and GetPushBtn passes on which one was pressed.
 */
using UnityEngine;

public class CguiTrainSelect : CguiAe
{

    // 要素の定義
    public enum eBtn
    {
        team = 0,
        god,
        num
    };

    private enum eChild
    {
        team = 0,
        god = 1,
        num
    };

    // コンストラクタ
    public CguiTrainSelect() { ; }

    // open
    public override void Open(float time)
    {
        base.Open(time);
    }

    // 開始処理
    protected override void Begin()
    {
        base.Begin();

        TexSetting();
        // 各ボタンに値を設定する
        // 数値分タッチ判定エリアをセットする
        _menuCtrl.InitSetBtnNum((int)eBtn.num);
        for (int dix = 0; dix < (int)eBtn.num; dix++)
        {
            // Each button id equals its child index, so the value from GetPushBtn matches eBtn: 0
            // for team and 1 for god.
            _menuCtrl.SetBtnInfo(dix, _childInfo[dix].gui.GetButtonCtrl(), dix);
        }
    }

	public int GetPushBtn()
	{
		int idx = _menuCtrl.GetPushBtn();
		return idx;
	}

    private void TexSetting()
    {
        // eBtn values are used as child indices here, and they match eChild.
        CguiTrainBtn btnGod = _childInfo[(int)eBtn.god].gui as CguiTrainBtn;
        btnGod.SetBtnTex(CguiTrainBtn.eTexture.god);

        CguiTrainBtn btnTeam = _childInfo[(int)eBtn.team].gui as CguiTrainBtn;
        btnTeam.SetBtnTex(CguiTrainBtn.eTexture.team);
    }
}
