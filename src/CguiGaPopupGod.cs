/*
 * Speech bubble placed on one of four diagonal sides of its position. It opens by scaling up from
 * zero and closes by fading out. GetPopup, CollisionPopup and CalcDist compute where the bubble
 * would sit for a given side, so a caller can compare the sides before calling SetTalk. Run drives
 * the open to wait and close to non states, and calls base.Close only when the fade ends. Init
 * creates the font from the serialized _font object, and SetTalk depends on that font.
 */
using UnityEngine;

public class CguiGaPopupGod : CguiAe
{
		//
		// 自クラスの静的メンバ変数
		//
		const float 		cDirX 	= 90.5f ;
		const float 		cDirY	= 112.5f;
		const float 		cOpen	= 0.3f  ;
		const float 		cClose	= 0.2f  ;
		const float			cRectX	= 125f;
		const float			cRectY	= 80f ;
		
		/// <summary>
		/// ur adds both offsets, ul subtracts x and adds y, lr adds x and subtracts y, and ll
		/// subtracts both.
		/// </summary>
		public enum eDir{
			ur,
			ul,
			lr,
			ll,
			
			num
		}
		
		enum eState{
			non = -1,
			open,
			wait,
			close
		}
		
		enum eFont{
			txt,
		}
		
        //
        // 自クラスのメンバ変数
        //
		private float  		_time		= 0f	;
		private eState 		_state		= eState.non;
		private eDir		_dir		= eDir.ur;

		[SerializeField]
        private GameObject _font		;
		
        //
        // 自クラスのパブリックメソッド
        //
		public bool CollisionPopup( Vector3 pos2, eDir dir)
		{
			bool f = false;
			Vector3 pos1 = GetPopup(dir);
			// Boxes overlap when both axis gaps are under the half-sizes. For example, gaps of 100
			// and 50 collide, but a gap of 130 on x does not.
			if(Mathf.Abs(pos1.x - pos2.x) < cRectX && Mathf.Abs(pos1.y - pos2.y) < cRectY){
				f = true;
			}
			return f;
		}
		public float CalcDist(Vector3 pos2, eDir dir)
		{
			Vector3 pos1 = GetPopup(dir);
			return Vector3.Distance(pos1, pos2);
		}
		public Vector3 GetPopup(eDir dir)
		{
			Vector3 pos = GetPosition();
			switch(dir){
			case eDir.ll:
				pos.x -= cDirX;
				pos.y -= cDirY;
				break;
			case eDir.lr:
				pos.x += cDirX;
				pos.y -= cDirY;
				break;
			case eDir.ul:
				pos.x -= cDirX;
				pos.y += cDirY;
				break;
			case eDir.ur:
				pos.x += cDirX;
				pos.y += cDirY;
				break;
			}
			return pos;
		}
		public Vector3 GetPopup(){return GetPopup(_dir);}
		public void SetTalk(eDir dir, string str)
		{
			// The pivot is always the negated offset, while the offset is the same shift GetPopup
			// applies for this side.
			_dir = dir;
			switch(dir){
			case eDir.ll:
				SetPivot(new Vector3(cDirX, cDirY, 0f), false);
				SetOffsetXY(new Vector3(-cDirX, -cDirY));
				break;
			case eDir.lr:
				SetPivot(new Vector3(-cDirX, cDirY, 0f), false);
				SetOffsetXY(new Vector3(cDirX, -cDirY));
                break;
			case eDir.ul:
				SetPivot(new Vector3(cDirX, -cDirY, 0f), false);
				SetOffsetXY(new Vector3(-cDirX, cDirY));
                break;
			case eDir.ur:
				SetPivot(new Vector3(-cDirX, -cDirY, 0f), false);
				SetOffsetXY(new Vector3(cDirX, cDirY));
                break;
			}
			CfontObject font = _fontCtrl.GetFontObject((int)eFont.txt);
			// If no font exists, only the placement changes.
			if(font != null){
				font.SetText(str);
				font.SetFontSize(18f);
				font.SetLineSpacing(0.8f);
				font.SetAlphaReflection(true);
			}
		}
		public override void Open(float time = 0f)
		{
			base.Open(time);

			_time = 0f;
			_state = eState.open;
			
			// Starts fully opaque at scale zero, undoing any earlier fade.
			SetMasterColor(Color.white);
			SetScaleXY(Vector3.zero);
		}
		public override void Close()
		{
			// A second Close during the fade does not restart it.
			if(_state != eState.close){
				_time = 0f;
				_state = eState.close;
			}
		}
        //
        // 自クラスのプロテクテッド/プライベートメソッド
        //
        protected override void Init ()
        {
			base.Init();
			_time = 0f;
			_state = eState.non;
			
			// create font
			_fontCtrl.CreateFont(_font);
        }
		protected override void Run ()
		{
			base.Run();
			
			float scale = 1f;
			switch(_state){
			case eState.open:
				// Scales up over cOpen, then holds in wait; nothing in wait changes the scale.
				scale = Clerp.LerpSub(_time, cOpen);
				SetScaleXY(Vector3.one * scale);
                if(_time > cOpen){
				    _state = eState.wait;
				}
				break;
				
			case eState.close:
				float col = 1f - Clerp.LerpAdd(_time, cClose);
				SetMasterColor(new Color(1f, 1f, 1f, col));
                if(_time > cClose) {
					// The real close runs only after the fade, and state non stops further
					// animation.
					base.Close();
					_state = eState.non;
				}
				break;
			}
			
			// Timer runs in every state scaled by _animSpeed; Open and Close reset it.
			_time += Ctime.GetUpdate() * _animSpeed;
		}
}
