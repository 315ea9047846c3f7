/*
 * Sets sprite 0 of its name child; Open only defers to the base class.
 */
using UnityEngine;

public class CguiGaSpName : CguiAe
{
        //
        // 自クラスの静的メンバ変数
        //
        enum eChild{
            name,
        }

        //
        // 自クラスのメンバ変数
        //


        //
        // 自クラスのパブリックメソッド
        //
        public void SetSprite(Sprite sp)
		{
            // The name child must be a CguiChangeSprite.
            CguiChangeSprite child = _childInfo[(int)eChild.name].gui as CguiChangeSprite;
            child.SetSprite(0, sp);
		}
		public override void Open(float time = 0f)
		{
			base.Open(time);
        }
}
