using UnityEngine;

/// <summary>
/// TIPS用矢印
/// </summary>
public class CguiTuTiIcnArrow : CguiAe
{
    /// <summary>
    /// 矢印のアニメーション
    /// </summary>
    private enum eArrowAnim
    {
        /// <summary>
        /// Animation numbers for this control; the inner arrow child only has one clip, inn.
        /// </summary>
        inn = 0,    // イン
        wait,       // 待機
    }

    /// <summary>
    /// 子の数
    /// </summary>
    private enum eChild
    {
        arrow = 0,
    }
    /// <summary>
    /// アニメーションをセット
    /// </summary>
    /// <param name="playPos"></param>
    public void SetArrowPlay(float playPos)
    {
        //アニメーションは一枚なので今動いてるアニメーションの0に行くように処理を変更
        _childInfo[(int)eChild.arrow].gui.Play((int)eArrowAnim.inn, true, playPos, false);
    }
    /// <summary>
    /// 矢印の現在のアニメーションの場所を取得
    /// </summary>
    /// <returns></returns>
    public float GetArrowPos()
    {
        // The inner arrow's playback position lets two arrows, or an arrow shown again, play in
        // step.
        CguiAe ae = _childInfo[(int)eChild.arrow].gui as CguiAe;
        return ae.GetAe().PlaybackPos;
    }
    /// <summary>
    /// 待機
    /// </summary>
    public override void Wait()
    {
    }
    /// <summary>
    /// 選択されてるかどうか
    /// </summary>
    public override void Select()
    {
    }
    /// <summary>
    /// フィックス
    /// </summary>
    public override void Fix()
    {
    }

    protected override void Run()
    {
        base.Run();
        // When idle, the control switches to its wait animation once and restarts the inner arrow
        // at its current position, so the loop does not jump.
        if(_guiState == eGuiState.idle)
        {
            if(this.GetPlayNo() != (int)eArrowAnim.wait)
            {
                this.Play((int)eArrowAnim.wait, 0f);
                _childInfo[(int)eChild.arrow].gui.Play((int)eArrowAnim.inn, true, GetArrowPos(), false);
            }
        }
    }
}
