/*
 * Button-like CguiAe whose Wait, Select and Fix overrides are empty, so those state callbacks do
 * nothing.
 */
using UnityEngine;

public class CguiGaMultiArrow : CguiAe
{
		//
		// 自クラスの静的メンバ変数
		//

		//
		// 自クラスのメンバ変数
		//


		//
		// 自クラスのパブリックメソッド
		//
		public override void Wait()
		{
		}

		public override void Select ()
		{
		}
		public override void Fix()
		{
		}
}
