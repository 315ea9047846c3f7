using UnityEngine;

/// <summary>
/// タイトル用ボタン
/// </summary>
public class CguiTuTiBtnEnd : CguiChangeSprite
{
    /// <summary>
    /// タイトル用ボタン
    /// </summary>
    public override void Wait()
    {
        // The base Wait runs only in the idle state.
        if (_guiState == eGuiState.idle)
        {
            base.Wait();
        }
    }
}
