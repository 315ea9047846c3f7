/*
 * Shows chat strings as pages of a horizontally scrolling, repeating list built on CguiScrollBase,
 * with a CguiGaChatSet child for each visible page. InitSetObject takes parallel arrays of text
 * and page numbers, sizes the scroll to the highest page plus one, and gives each entry a slot
 * within its page. UpdateMenuIdx fills each visible page from the entries whose page and slot
 * match, and GetPushBtn turns a pushed slot back into an index into the text array. The arrow
 * buttons registered in Begin scroll one page per push. InitSetObject must run before Open and
 * Run, because both read _text.Length.
 */
using UnityEngine;

public class CguiGaChatAll : CguiScrollBase
{
		//
		// 自クラスの静的メンバ変数
		//
        const int cChatNum = 9;

		/// <summary>
		/// Child indices as laid out before Init expands the array: one chat template, one point
		/// template and the two arrows.
		/// </summary>
		enum eOriginChild {
			chat,
            point,
			arrowL,
			arrowR
		}

		/// <summary>
		/// Layout of the expanded child array; with sPlayerNumMax at 4, chat children take 0 to 3,
		/// point children 4 to 7, arrowL is 8, arrowR is 9 and num is 10.
		/// </summary>
		enum eChild{
			chat_begin,
			chat_end =0 + CguiGaChatSet.sPlayerNumMax,
			chat_num = CguiGaChatSet.sPlayerNumMax,

			point_begin = (int)chat_end,
			point_end   = point_begin + CguiGaChatSet.sPlayerNumMax,
			point_num   = CguiGaChatSet.sPlayerNumMax,
			
			arrowL = (int)point_end,
			arrowR = arrowL + 1,

			num = arrowR + 1
		}
		
		//
		// 自クラスのメンバ変数
		//
        private string[] _text;
        /// <summary>
        /// Page number of each text entry, parallel to _text.
        /// </summary>
        private int[]    _pageNo;
        /// <summary>
        /// Slot of each entry within its page, filled in by InitSetObject.
        /// </summary>
        private int[]    _pageIndex;
        /// <summary>
        /// Number of pages, which is the highest page number plus one.
        /// </summary>
        private int      _pageMax;

        //
        // 自クラスのパブリックメソッド
        //
		public void InitSetObject(string[] text, int[] pageNo)
		{
            // Example: pageNo {0, 2, 1, 2} gives a maximum of 2, so _pageMax becomes 3; an empty
            // array gives 1.
            _pageMax = 0;
            for(int loop = 0; loop < pageNo.Length; loop++){
                if(_pageMax < pageNo[loop])_pageMax = pageNo[loop];
            }
            _pageMax++;
			base.InitSetObjectNum(_pageMax);
			_text = text;
			_pageNo = pageNo;

			// Sized by text but written by position in pageNo, so text must be at least as long as
			// pageNo.
			_pageIndex = new int[_text.Length];
			
            int loop2;
            int[] index = new int[_pageMax];
            for(int loop = 0; loop < index.Length; loop++){
                index[loop] = 0;
            }
            // Entries on the same page are numbered in array order; pageNo {0, 2, 1, 2} gives
            // _pageIndex {0, 0, 0, 1}. An entry whose page lies outside 0 to _pageMax-1 is never
            // given a slot and keeps 0.
            for(int loop = 0; loop < _pageMax; loop++){
                for(loop2 = 0; loop2 < _pageNo.Length; loop2++){
                    if(loop == _pageNo[loop2]){
                        _pageIndex[loop2] = index[loop];
                        index[loop]++;
                    }
                }
            }
		}
		
		public int GetPushBtn()
		{
			if(_text == null) return -1;

			int result=-1;
			int loop;
			// The scroll offset is turned into the page shown by the first chat child, and each
			// following child shows the next page.
			int ofsIdx = GetOfsBtnIdx(Offset);
			int idx = -1;
			for(loop=0; loop<(int)eChild.chat_num; ++loop){
				int next = ofsIdx + loop;
                // Wraps next into 0.._pageMax-1. With _pageMax 3, -1 % 3 is -1 and becomes 2, -3
                // becomes 0, and 4 becomes 1.
                if(next < 0){
                    next %= _pageMax;
                    if(next != 0)next += _pageMax;
                }else if(next >= _pageMax){
                    next %= _pageMax;
                }
                // The loop counter is also the child index, because the chat children fill the
                // first chat_num slots; the first child that reports a push ends the loop.
                idx = _childInfo[loop].gui.GetMenuCtrl().GetPushBtn();
				if(idx != -1){
					int loop2;
                    for(loop2 = 0; loop2 < _pageNo.Length; loop2++){
                        // Finds the entry on that page whose slot is the pushed button and
                        // replaces the slot with its index into _text.
                        if(_pageNo[loop2] == next && _pageIndex[loop2] == idx){
                            idx = loop2;
                            break;
                        }
                    }
				}
				if(idx != -1) break;
			}

			return idx;
		}
		
		public void SetChatInfo(int idx, string[] text)
		{
		}
		/// <summary>
		/// The arrows are shown and started only when there are more text entries than fit in one
		/// page's nine slots. The test counts entries, not pages.
		/// </summary>
		public override void Open(float time = 0f)
		{
			base.Open(time);
			if(_text.Length <= cChatNum) {
				_childInfo[(int)eChild.arrowL].gui.Hide(true);
				_childInfo[(int)eChild.arrowR].gui.Hide(true);
			} else{
				_childInfo[(int)eChild.arrowL].gui.Hide(false);
				_childInfo[(int)eChild.arrowL].gui.Play(0, 0f);
				_childInfo[(int)eChild.arrowR].gui.Hide(false);
				_childInfo[(int)eChild.arrowR].gui.Play(0, 0f);
			}
		}
        //
        // 自クラスのプロテクテッド/プライベートメソッド
        //
		protected override void UpdateMenuIdx ()
		{
			if(_text == null) return ;
            int     loop;
            int     loop2;
            int     ofsIdx = GetOfsBtnIdx(Offset);
            // For each chat child, wraps to its page the same way GetPushBtn does, then rebuilds
            // all nine slots from the entries.
            for(loop=0; loop<(int)eChild.chat_num; ++loop){
                int next = ofsIdx + loop;
                if(next < 0){
                    next %= _pageMax;
                    if(next != 0)next += _pageMax;
                }else if(next >= _pageMax){
                    next %= _pageMax;
                }

                // text
   				CguiGaChatSet     chat = _childInfo[loop].gui as CguiGaChatSet;
                // Nine matches cChatNum and the nine slot children of CguiGaChatSet. Each slot is
                // cleared first, and if two entries share a page and slot, the later one in the
                // array wins.
                for(loop2 = 0; loop2 < 9; ++loop2){
                    chat.SetChat(loop2, null);
                    for(int loop3=0; loop3 < _pageNo.Length; loop3++){
                        if(_pageNo[loop3] == next && _pageIndex[loop3] == loop2){
                            chat.SetChat(loop2, _text[loop3]);
                        }
                    }
                }
            }
		}
		protected override void Init ()
		{
            // Copies the chat and point templates sPlayerNumMax times each, then sets the array
            // before base.Init, so the base class sets up all num children.
            CguiObject.sChild[] objInfo = new CguiObject.sChild[(int)eChild.num];
			for(int loop=0; loop<CguiGaChatSet.sPlayerNumMax; ++loop) {
				objInfo[loop] = _childInfo[(int)eOriginChild.chat];
			}
			for(int loop=0; loop<CguiGaChatSet.sPlayerNumMax; ++loop) {
				objInfo[(int)eChild.point_begin + loop] = _childInfo[(int)eOriginChild.point];
			}
			objInfo[(int)eChild.arrowL] = _childInfo[(int)eOriginChild.arrowL];
			objInfo[(int)eChild.arrowR] = _childInfo[(int)eOriginChild.arrowR];

			SetChildInfoArray(objInfo);

			base.Init ();
			// Scroll settings are assigned after base.Init: one 620 by 580 object per step,
			// horizontal, repeating, with duplicated children and a snap to each page.
			m_objScrType 		 = eScrollType.horizontal;
			m_dispObjColumn 	 = 1;
			m_dispObjRow 		 = 1;
			m_startSetBtn 		 = 1;
			m_objSize 			 = new Vector2(620f, 580f);
			m_scrRepeat			 = true;
			m_duplicateChild	 = true;
			m_justScroll		 = true;

			m_startScrChildIdx	 = 0;
			m_endScrChildIdx	 = 2;
			m_scrPlayTime		 = 0.3f;
			m_justPlayTime		 = 0.3f;
			m_onePowerOfs		 = 31;
		}
		
		protected override void Begin ()
		{
			base.Begin ();
			// Menu button 0 is the left arrow and button 1 is the right arrow; Run switches on
			// these numbers.
			_menuCtrl.InitSetBtnNum(2);
			_menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.arrowL].gui.GetButtonCtrl(), 0);
			_menuCtrl.SetBtnInfo(1, _childInfo[(int)eChild.arrowR].gui.GetButtonCtrl(), 1);
		}
		
		protected override void Run ()
		{
			base.Run ();
			
			// チャットの数が少なかったら反応無し
			if(_text.Length > cChatNum) {
				// move scroll
				int btnidx = _menuCtrl.GetPushBtn();
				// A push is ignored while a scroll is already animating.
				if(!IsScroll() && btnidx != -1){					
					int idx = GetOfsBtnIdx(Offset);
					switch(btnidx){
					case 0:
                        // With m_startSetBtn at 1, the left arrow targets idx and the right arrow
                        // targets idx+2. For example, idx 3 scrolls to 3 or 5.
                        SetScrollAnim(GetHeightToIndexInfo(idx + m_startSetBtn - 1), m_justPlayTime);
						break;
					case 1:
                        SetScrollAnim(GetHeightToIndexInfo(idx + m_startSetBtn + 1), m_justPlayTime);
						break;
					}
				}
			}
		}
}
