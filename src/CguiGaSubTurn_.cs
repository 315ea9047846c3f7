/*
 * Character turn button built from two CguiGaBtnChara_ children, normal and add. Most setters
 * forward to both so the pair stays in sync, while the getters and CharaID read normal only. Input
 * comes from this object's own button control. Begin configures it, and IsDown and IsFlick query
 * it. SetTurn switches between animation 1 and animation 0 and ignores repeated states.
 */
using UnityEngine;
using prironor.ae;

public class CguiGaSubTurn_ : CguiAe
{
		//
		// 自クラスの静的メンバ変数
		//
		/// <summary>
		/// ターン表示のアニメーション番号
		/// </summary>
		public enum eAnim{
            wait,
            turn = 2,
		}

		/// <summary>
		/// ターン管理用の名前
		/// </summary>
		enum eChild{
            @add,
            normal,
		}
		//
		// 自クラスのメンバ変数
		//
		private bool mTurn = false;
		[SerializeField]
		private Material[] _material;
		
		
        //
        // 自クラスプロパティ
        //
        public int CharaID{
			// The ID comes from the normal child only.
			get{
				CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
				return (gui.CharaID);
			}
		}
        //
        // 自クラスのパブリックメソッド
        //

        /// <summary>
        /// ボタンの入力受付時間を設定
        /// </summary>
        /// <param name="time">許容時間</param>
		public void SetTImeCancel(float time)
		{
            // Writes the time straight to the button control; nothing else here reads it.
            _buttonCtrl.timeCancel = time;
		}
        /// <summary>
        /// 定位置ボタンが押されたかを取得
        /// </summary>
		public bool IsDown()
		{
			// True when the button control reports a change to the fix state.
			return _buttonCtrl.ChangeButtonState(eButtonState.fix);
		}
        /// <summary>
        /// フリック操作が行われたかを返す
        /// </summary>
		public bool IsFlick()
		{
			// Same query as IsDown, for the flick state.
			return _buttonCtrl.ChangeButtonState(eButtonState.flick);
		}
		public CmtAELayer GetTalkLayer()
		{
			// Only the normal child's talk layer is returned.
			CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			return (gui.GetTalkLayer());
		}
		public void SetSpriteGod(Sprite sp)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// The normal button gets the sprite first, then the add child gets the same one.
			gui.SetSpriteGod(sp);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetSpriteGod(sp);
		}
        public void SetSpriteChara(Sprite face, Sprite damage)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// Face and damage sprites are passed to both children unchanged.
			gui.SetSpriteChara(face, damage);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetSpriteChara(face, damage);
		}

        /// <summary>
		/// フレンドかどうかを指定
        /// </summary>
        /// <param name="friend">ターゲットがフレンドか</param>
		public void SetFriend(bool friend, CguiGaBtnChara_.eTex tex)
		{
			CguiGaBtnChara_ gui;

			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
            // Both children get the same friend flag and texture choice.
            gui.SetFriend(friend, tex);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
            gui.SetFriend(friend, tex);
		}
		public void SetElement(int element)
		{
			CguiGaBtnChara_ gui;

			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// The int and Sprite overloads both forward to both children.
			gui.SetElement(element);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetElement(element);
		}
		public void SetElement(Sprite sp)
		{
			CguiGaBtnChara_ gui;

			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			gui.SetElement(sp);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetElement(sp);
		}
		/// <summary>
		/// Empty, so the value passed in is not used anywhere.
		/// </summary>
		public void SetCan(int can)
		{
		}
		public void SetFace(eFace face)
		{
			CguiGaBtnChara_ gui;

			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// set anim
			gui.SetFace (face);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			// set anim
			gui.SetFace (face);
		}
		public void SetMpRate(float rate, int val, bool draw)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			gui.SetMpRate(rate, val, draw);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			// The add child always gets draw false, so only the normal child can draw the value.
			gui.SetMpRate(rate, val, false);
		}
		public void SetEnergyRate(float rate, bool draw)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			gui.SetEnergyRate(rate, draw);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			// Same split as SetMpRate: only the normal child may draw.
			gui.SetEnergyRate(rate, false);
		}
		public void SetVectorAnimPos(float time)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// Both children get the same animation position, which keeps them in step.
			gui.SetVectorAnimPos(time);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetVectorAnimPos(time);
		}
        public void SetBunAnimPos(float time)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			gui.SetBunAnimPos(time);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetBunAnimPos(time);
		}
		public void SetTurn(bool turn)
		{
            // Skips the call when the state has not changed, so the animation does not restart.
            if(turn == mTurn)
            {
                return ;
            }

            mTurn = turn;
			if(mTurn){
				// Animation 1 uses the overload with the extra true argument; animation 0 does
				// not.
				Play(1, true, 0f);
			}else{
				Play(0, 0f);
			}
		}
		public void SetPlayerNum(int num)
		{
			CguiGaBtnChara_ gui;
			
			// button
			gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			// Both children get the same player number.
			gui.SetPlayerNum(num);

			// add
			gui = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
			gui.SetPlayerNum(num);
		}
		public float GetVecAnimPos()
		{
			// The animation queries below read the normal child only and assume add matches it.
			CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			return (gui.GetVecAnimPos());
		}
		public bool IsVecAnim()
		{
			CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			return (gui.IsVecAnim());
		}
        public float GetBunAnimPos()
		{
			CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			return (gui.GetBunAnimPos());
		}
        public bool IsBunAnim()
		{
			CguiGaBtnChara_ gui = _childInfo[(int)eChild.normal].gui as CguiGaBtnChara_;
			return (gui.IsBunAnim());
		}
        //
        // 自クラスのプロテクテッド/プライベートメソッド
        //
		protected override void Begin ()
		{
			base.Begin();
			// The button keeps holding when the finger leaves, with flick flag 1 and power length
			// 200.
			_buttonCtrl.SetHoldOutSide(true);
			_buttonCtrl.SetFlickFlg(1);
			_buttonCtrl.SetPowerLength(200f);
			
			CguiGaBtnChara_ chara = _childInfo[(int)eChild.@add].gui as CguiGaBtnChara_;
	            // Only the add child gets the serialized materials.
	            chara.SetMaterial(_material);
		}
        /// <summary>
        /// タッチしたとき
        /// </summary>
		public override void Select ()
		{
		}
        /// <summary>
        /// リリースした時
        /// </summary>
		public override void Wait ()
		{
		}
        /// <summary>
        /// 押してた指が移動したとき
        /// </summary>
		public override void Fix ()
		{
		}
}
