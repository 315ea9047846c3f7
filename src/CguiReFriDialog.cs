/*
 * Exposes its child at index 0 as the dialog panel that callers configure.
 */
using UnityEngine;


public class CguiReFriDialog : CguiAe
{
    //子情報.
    private enum eChild
    {
		friend_dlg,

		num
    }

	public CguiReFriPtDialog GetClassFriPtDialog()
	{
		return _childInfo [(int)eChild.friend_dlg].gui as CguiReFriPtDialog;
	}
}
