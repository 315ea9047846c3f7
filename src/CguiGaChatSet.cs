/*
 * One chat page of nine text-button children, with eChild slots 0 through 8. SetChat shows one
 * slot with its text, or hides it and disables it when the text is null.
 */
using UnityEngine;

public class CguiGaChatSet : CguiCoMnButton
{
		/// Players in a multi-play room (four decks); CguiGaChatAll keeps one chat page each.
		public const int sPlayerNumMax = 4;

        //
        // 自クラスの静的メンバ変数
        //
		enum eChild{
			begin,
			end = begin + 8,
			num
		}

        //
        // 自クラスのメンバ変数
        //


        //
        // 自クラスのパブリックメソッド
        //
		public void SetChat(int idx, string text)
		{
			// idx must be 0 to 8. A null text hides the slot and also disables its button, so a
			// hidden slot cannot be pushed.
			if(text == null){
				_childInfo[(int)eChild.begin + idx].gui.Hide(true);
                _childInfo[(int)eChild.begin + idx].gui.GetButtonCtrl().SetBtnEnable(false);
			}else{
				_childInfo[(int)eChild.begin + idx].gui.Hide(false);
				_childInfo[(int)eChild.begin + idx].gui.Play(0, 0f);
                _childInfo[(int)eChild.begin + idx].gui.GetButtonCtrl().SetBtnEnable(true);
                // The slot child must be a CguiChangeSprite. The font size is set again on every
                // call, before the text.
                CguiChangeSprite chat = _childInfo[(int)eChild.begin + idx].gui as CguiChangeSprite;
                CfontObject font = chat.GetFontObject(0);
				font.SetFontSize(14f);
				font.SetText(text);
			}
		}
        //
        // 自クラスのプロテクテッド/プライベートメソッド
        //
}
