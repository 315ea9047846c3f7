/*
 * Passes item resources to the CguiGaEffPreItem found as child 0 of the parent child.
 */
using UnityEngine;

public class CguiGaPreItem : CguiAe
{
        //
        // 自クラスの静的メンバ変数
        //
        enum eChild{
            parent,
        }

        //
        // 自クラスのメンバ変数
        //


        //
        // 自クラスのパブリックメソッド
        //
		public void SetItem(params CgameItemRes[] sp)
		{
            // The parent child must be a CguiParent whose first child is a CguiGaEffPreItem.
            CguiGaEffPreItem pre = (_childInfo[(int)eChild.parent].gui as CguiParent).GetChild(0) as CguiGaEffPreItem;
            pre.SetItem(sp);
		}
}
