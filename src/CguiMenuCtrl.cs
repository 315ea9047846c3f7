//==============================
// GUIのメニュー制御
//==============================
/// <summary>
/// The menu control of a GUI element (CguiObject._menuCtrl).
/// </summary>
public class CguiMenuCtrl : CmenuCtrl
{
	/// <summary>
	/// Button values of CguiDsDspAll (eDsBtnIdx fishery, edit and password).
	/// </summary>
	public enum eMenu
	{
		cancel		= 10,
		returnBtn	= 11,
		key			= 12,
	}
}
