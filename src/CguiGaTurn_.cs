/*
 * Turn banner that chooses the player or enemy sprites and plays the turn sound effect on Open.
 * Begin sets it to enemy.
 */
using UnityEngine;

public class CguiGaTurn_ : CguiAe
{
		//
		// 自クラスの静的メンバ変数
		//
		enum eLayer {
			moji,
			bg1,
			bg2,
		}

		enum eFraTex {
			fra01,
			fra02,
			fra03
		}

		enum eTex {
			moji,
			bg
		}
		
		public enum eType{
			player,
			enemy,
		}

		//
		// 自クラスのメンバ変数
		//

		//
		// 自クラスのパブリックメソッド
		//
		public void SetType(eType type)
		{
			CguiChangeSprite	spr = _childInfo[0].gui as CguiChangeSprite;
			// no is the base sprite index: 0 for player, 2 for enemy.
			int					no=0;
			
			switch(type){
			case eType.player:
				no =0;
				break;
			
			case eType.enemy:
				no = 2;
                break;
			}
			
			// set sprite
            spr.SetSprite(0, 0);
            spr.SetSprite(1, 1);
            spr.SetSprite(2, 2);
            spr.SetSprite(3, 0);
            spr.SetSprite(4, 1);
            spr.SetSprite(5, 2);
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.moji), _changeSprite[no]);
			// Both background layers use _changeSprite[1 + no]; for example, enemy gives text
			// sprite 2 and background sprite 3.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.bg1), _changeSprite[(int)eFraTex.fra02+no]);
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.bg2), _changeSprite[(int)eFraTex.fra02+no]);
		}

		public override void Open (float time = 0f)
		{
			base.Open (time);

			// sound
			((CsoundManager)CsoundManagerCri.Instance).Play((int)eSE_BTL.turn, false, 0.1f, 0, 0, CsoundManager.eCueSheet.system);
		}
		//
		// 自クラスのプロテクテッド/プライベートメソッド
		//
		protected override void Begin ()
		{
			base.Begin();
			
			// Defaults to enemy until SetType is called again.
			SetType(eType.enemy);
		}
}
