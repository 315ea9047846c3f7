//==============================
// ボタンGUIクラス
//==============================
/// <summary>
/// An AE element used as a button: its button control plays the wait, select and fix
/// animations (see CguiAe).
/// </summary>
public class CguiButton : CguiAe
{
}
