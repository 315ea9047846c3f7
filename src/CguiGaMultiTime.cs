/*
 * Shows a countdown through two number children that always get the same value. It colours them
 * red-orange at 5 or less and shifts them right by 19.2 from 10 up.
 */
using UnityEngine;

public class CguiGaMultiTime : CguiAe
{
    //
	// 自クラスの静的メンバ変数
	//
    static readonly Color cLimitColor = new Color(252f/255f, 49f/255f, 53f/255f);

		enum eChild{
			num,
			add,
		}
	
	//
	// 自クラスのメンバ変数
	//

	//
		// 自クラスのパブリックメソッド
		//
		public void SetTime(int time)
		{
			CguiNumberBase cnt = _childInfo[(int)eChild.num].gui as CguiNumberBase;
			cnt.SetValue(time, 0f);
			
			CguiNumberBase add = _childInfo[(int)eChild.add].gui as CguiNumberBase;
			add.SetValue(time, 0f);

            // For example, 5 and any negative value take the limit colour, while 6 is white.
            if(time <= 5) {
                cnt.SetColor(cLimitColor);
                add.SetColor(cLimitColor);
            } else {
                cnt.SetColor(Color.white);
                add.SetColor(Color.white);
            }

            // For example, 10 is moved to x 19.2 and 9 goes back to zero.
            if(time >= 10) {
                Vector3 vec = new Vector3(19.2f, 0f, 0f);
                cnt.SetPositionXY(vec);
                add.SetPositionXY(vec);
            } else {
                cnt.SetPositionXY(Vector3.zero);
                add.SetPositionXY(Vector3.zero);
            }
		}
		//
		// 自クラスのプロテクテッド/プライベートメソッド
		//
}
