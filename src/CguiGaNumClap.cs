/*
 * Single-digit counter that clamps values above 9 to 9 and shows the plus layer to mark the
 * overflow.
 */
using UnityEngine;

public class CguiGaNumClap : CguiAe
{
		//
		// 自クラスの静的メンバ変数
		//
		enum eChild{
			num,
		}
		
		enum eLayer{
			plus,
		}
		
        //
        // 自クラスのメンバ変数
        //
        //
        // 自クラスのパブリックメソッド
        //
        public void SetValue(int val)
        {
			// For example, 12 shows 9 with the plus layer and 9 shows 9 without it. Values below 0
			// are passed through unclamped.
			if(val>9){
				val=9;
				_ae.SetLayerActive(ConvLayerIdx((int)eLayer.plus), true);
			}else{
				_ae.SetLayerActive(ConvLayerIdx((int)eLayer.plus), false);
			}
			CguiNumberBase cntBase = _childInfo[(int)eChild.num].gui as CguiNumberBase;
			cntBase.SetValue(val, 0f);
        }

        //
        // 自クラスのプロテクテッド/プライベートメソッド
        //
        protected override void Init ()
        {
            base.Init();
			CguiNumberBase cntBase = _childInfo[(int)eChild.num].gui as CguiNumberBase;
			// One digit is enough because SetValue clamps to 9.
			cntBase.SetDigit(1);
        }
}
