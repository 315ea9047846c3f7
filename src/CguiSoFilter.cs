/*
 * A vertically scrolling filter panel: an element row, a heading text, then ability toggles two
 * per row, drawn from a pool of 16 reused ability nodes so lists of any length fit. The caller
 * hands in the flag array through SetScrNum and the labels through SetAbiText. Run toggles the
 * flag of the pressed button, shifted by twice the scroll index, and raises _update, which
 * GetUpdate reports once together with the element row's own flag. UpdateScroll positions the
 * nodes and, when the scroll index changes, hides the top rows and refreshes labels and colours.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiSoFilter : CguiScrollBase
{
	private enum eChild{
		scrollbar = 0,
		ele,
		abi_font,
		abi,
	};
	
	public enum eDispOrder{
		ele = 0,
		abi_font,
		abi,
		num,
	};
	
	private struct sGuiHeight{
		public bool setting;
		public float eleHeight;
		public float textHeight;
		public float abiHeight;
	};
	
	/// <summary>
	/// Size of the ability node pool. Init clones the abi child up to this count, and Begin
	/// registers the same number, written as 16, with the menu controller.
	/// </summary>
	private const int cLIST_ITEM_MAX = 16;
	
	private int _objNum;
	private bool[] _flags;
	private bool _update;
	private string[] _text;
	private sGuiHeight _guiHeight;
	
	public CguiSoFilter(){
	}
	
	/// <summary>
	/// Reading clears the local flag. The element row's flag, which its GetUpdate also clears, is
	/// only read when the local one was false, so changes on both sides in one frame are reported
	/// over two calls.
	/// </summary>
	public bool GetUpdate(){
		CguiSoFilterElement script = _childInfo[(int)eChild.ele].gui as CguiSoFilterElement;
		bool isUpdate = _update;
		_update = false;
		if(!isUpdate){ isUpdate = script.GetUpdate(); }
		return isUpdate;
	}
	
	public bool[] GetAbiFlags(){
		return _flags;
	}
	
	public bool[] GetEleFlags(){
		CguiSoFilterElement script = _childInfo[(int)eChild.ele].gui as CguiSoFilterElement;
		return script.GetEleFlags();
	}
	
	public void SetEleFlag(bool[] flag){
		CguiSoFilterElement script = _childInfo[(int)eChild.ele].gui as CguiSoFilterElement;
		script.SetFlags(flag);
	}
	
	/// <summary>
	/// Keeps the caller's array itself, so Run's toggles write straight into it. It also sizes the
	/// label array to match and gives the scroll base the object count.
	/// </summary>
	public void SetScrNum(bool[] flag){
		_objNum = flag.Length;
		_flags = flag;
		_text = new string[flag.Length];
		InitSetObjectNum(_objNum);
	}
	
	public void SetAbiText(int idx, string text){
		if(_text!=null && idx>-1 && idx<_text.Length){
			_text[idx] = text;
		}
	}
	
	public void UpdateAbiText(){
		for(int i=0;i<cLIST_ITEM_MAX;i++){
			// Each scroll step moves one row of two entries, so node i shows entry i + 2*index;
			// for example, at scroll index 3, node 0 shows entry 6.
			int offBtn = i + (GetOfsBtnIdx(Offset)*2);
			if(offBtn<_text.Length){
				// After Init's expansion, the ability nodes start at child 3.
				CguiSoFilterAbility script = _childInfo[3+i].gui as CguiSoFilterAbility;
				script.SetText(CguiSoFilterAbility.eFont.abi, _text[offBtn]);
			}
		}
	}
	
	public CguiSoFilterElement GetEleClass(){
		return _childInfo[(int)eChild.ele].gui as CguiSoFilterElement;
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
		UpdateBtn();
		// Resets the scroll to the position of index 0 before the limits are recomputed.
		Offset = GetHeightToIndexInfo(0);
		UpdateSetInfo();
	}
	
	public int GetElePushBtn(){
		int push = -1;

		CguiSoFilterElement script = _childInfo[(int)eChild.ele].gui as CguiSoFilterElement;
		push = script.GetPushBtn();
		
		return push;
	}
	
	public int GetAbiPushBtn(){
		int push = -1;
		
		push = GetMenuCtrl().GetPushBtn();
		
		return push;
	}
	
	protected override void Init(){
		List<sChild> temp = new List<sChild>();

		//アビリティノードを16個に増やす。
		_childInfo[3].posZ = -20f;
		for(int i=0;i<_childInfo.Length;i++){
			temp.Add(_childInfo[i]);
		}
		// Inserting just after the abi entry 15 times leaves 16 consecutive copies of it, so
		// children 3 to 18 are all ability nodes.
		for(int i=0;i<cLIST_ITEM_MAX-1;i++){
			temp.Insert((int)eChild.abi+1, _childInfo[(int)eChild.abi]);
		}
		SetChildInfoArray(temp.ToArray());
		
		base.Init();
		m_objScrType = eScrollType.vertical;
		m_initObjPos = new Vector3(0f, 230f, 0f);
		m_dispSize = new Vector2(640f, 500f);
		m_dispObjRow = 6;
		m_dispObjColumn = 1;
		// The scrolled range is children 1 to 18, covering the element row, the heading and every
		// ability node; the scrollbar child stays fixed.
		m_startScrChildIdx = (int)eChild.ele;
		m_endScrChildIdx = (int)eChild.abi + cLIST_ITEM_MAX - 1;
		m_duplicateChild = true;
		m_scrStartDragOfsX = 2000;
		m_scrStartDragOfsY = 20;
		m_ofsScrEnd = 50f;
	}
	
	protected override void Begin(){
		base.Begin();

		CguiScrollBarBase script = _childInfo[(int)eChild.scrollbar].gui as CguiScrollBarBase;
		SetScrollBar(script);
		script.SetScrollType(false);
		script.SetScrollBarSize(500);
		
		// Only the ability nodes are menu buttons, so a press yields a node index from 0 to 15,
		// not an entry index.
		_menuCtrl.InitSetBtnNum(16);
		for(int i=0;i<16;i++){
			_menuCtrl.SetBtnInfo(i,_childInfo[3+i].gui.GetButtonCtrl(),i);
		}
		
		CguiChangeSprite font = _childInfo[(int)eChild.abi_font].gui as CguiChangeSprite;
		CfontObject obj = font.GetFontObject(0);
		Vector2 outOffset = new Vector2(2,2);
		Vector2 shaOffset = new Vector2(2,-3);
		obj.SetAnchor(eFontAnchor.ml);
		obj.SetOutline(true);
		obj.SetShadow(true);
		obj.SetFontSize((int)30f);
		obj.SetColor(Color.white);
		obj.SetOutlineColor(new Color32(0,119,219,255));
		obj.SetOutlineOffset(outOffset);
		obj.SetShadowColor(Color.black);
		obj.SetShadowOffset(shaOffset);
		obj.SetText(Cserver.GetMasterTextText(313));
	}
	
	private void SettingGuiHeight()
	{
		if(!_guiHeight.setting){
			_guiHeight.textHeight = 90f;
			_guiHeight.eleHeight = 100f;
			_guiHeight.abiHeight = 50f;
			_guiHeight.setting = true;
		}
	}
	
	private float GetGuiHeight(int orderIdx)
	{
		float height = 0;
		switch(orderIdx){
			// Heights are cut to int; with the fixed values 100, 90 and 50 nothing changes.
			case (int)eDispOrder.abi_font:height = (int)_guiHeight.textHeight;break;
			case (int)eDispOrder.ele:height = (int)_guiHeight.eleHeight;break;
			default:height = (int)_guiHeight.abiHeight;break;
		}
		return height;
	}
	
	public override void UpdateSetInfo()
	{
		SettingGuiHeight();
		// Scroll limit is the content height minus the view height plus the end margin. For
		// example, 10 abilities give -500 + 50 + 100 + 90 + 50*10 = 240.
		m_scrollMax = (int)(-m_dispSize.y + m_ofsScrEnd);
		for(int i=0;i<(int)eDispOrder.num;i++){
			if(i!=(int)eDispOrder.abi){
				m_scrollMax += (int)GetGuiHeight(i);
			}else{
				m_scrollMax += (int)GetGuiHeight(i)*_objNum;
			}
		}

		// Content shorter than the view gives 0, which later disables the scrollbar.
		if(m_scrollMax<0){ m_scrollMax = 0; }
		UpdateScrollInfo();
		UpdateScroll(Offset, true);
	}
	
	/// <summary>
	/// Offset of a scrolled child from the first one. From index 2 on it sums all earlier heights
	/// but drops the last one for odd indices, so each pair shares a row. For example, indices 2
	/// and 3 both give 190 (100+90, and 100+90+50-50), and indices 4 and 5 both give 290.
	/// </summary>
	private float GetToThisHeight(int index)
	{
		float sum = 0;
		for(int i=0;i<index;i++){
			if(index<(int)eDispOrder.abi){
				sum += GetGuiHeight(i);
			}else{
				sum += GetGuiHeight(i);
				if(index%2!=0 && i==index-1){
					sum -= GetGuiHeight(i);
				}
			}
		}
		return sum;
	}
	
	/// <summary>
	/// Height scrolled past at a scroll index, with each index being one row of two abilities at
	/// 2*50; for example, index 3 gives 300.
	/// </summary>
	private float GetToThisHeight2(int index)
	{
		float sum = 0;
		for(int i=0;i<index;i++){
				if(index!=0){
					sum += GetGuiHeight((int)eDispOrder.abi)*2;
				}
		}
		return sum;
	}
	
	private int GetGuiNo(int orderIdx)
	{
		int no = 0;
		switch(orderIdx){
			case (int)eDispOrder.abi_font:no = (int)eChild.abi_font;break;
			case (int)eDispOrder.ele:no = (int)eChild.ele;break;
			default:no = (int)eChild.abi;break;
		}
		return no;
	}
	
	protected override void UpdateMenuIdx(){
		UpdateAbiText();
		UpdateBtn();
	}
	
	/// <summary>
	/// Places each scrolled child for the given offset. The scroll index chooses which entries the
	/// nodes show, the residue is the leftover offset inside that index, and GetToThisHeight plus a
	/// 250 column shift gives each node's place. Visibility and button enabling are only recomputed
	/// when the index changes or forcin is set.
	/// </summary>
	protected override void UpdateScroll(float offset, bool forcin=false){
		bool changeMenuIdx = false;
		int i;
	
		int centerShift=0;
		int shiftIndex=0;
		float residue = 0;
		Vector3 initPos = m_initObjPos;
		centerShift = GetOfsBtnIdx(offset);
		float height = GetToThisHeight2(centerShift);
		residue = offset-height;
		
		if(m_objScrType==eScrollType.vertical){
			// Subtracting the leftover offset slides every node together between index steps.
			initPos.x -= residue;
		}else{
			initPos.y += residue;
		}
		
		for(i=0;i<=(m_endScrChildIdx-m_startScrChildIdx);i++){
		
			Vector3 areaPos = initPos;
			float moveFluctuation = 0;
			
			shiftIndex = i;
		
			if(IsDifferentMenuIdx(m_leftEndIdx,centerShift) || forcin){
				changeMenuIdx = true;
				if(i>=(int)eDispOrder.abi){
					// Node i (2 and up) shows entry i-2+2*index. Beyond the list end it is hidden,
					// disabled and not repositioned; for example, with 5 abilities at index 1,
					// node 5 maps to entry 5 and is hidden.
					if(i-(int)eDispOrder.abi+(centerShift*2) >= _objNum){
						UpdateChildDisp(i + m_startScrChildIdx, false);
						_childInfo[i + m_startScrChildIdx].gui.GetButtonCtrl().SetBtnEnable(false);
						continue;
					}else{
						UpdateChildDisp(i + m_startScrChildIdx, true);
						_childInfo[i + m_startScrChildIdx].gui.GetButtonCtrl().SetBtnEnable(true);
					}
				}else{
					// The element row and heading stay shown only at index 0; once scrolled, they
					// are hidden and skipped.
					if(centerShift>0){
						UpdateChildDisp(m_startScrChildIdx, false);
						UpdateChildDisp(1+m_startScrChildIdx, false);
						continue;
					}else{
						UpdateChildDisp(m_startScrChildIdx, true);
						UpdateChildDisp(1+m_startScrChildIdx, true);
					}
				}
			}
			
			// With no abilities, no child is repositioned, but the visibility pass above has still
			// run.
			if(_objNum == 0){
				continue;
			}
		
			float pos = GetToThisHeight(shiftIndex);
			moveFluctuation = pos;
			if(m_objScrType==eScrollType.vertical){
				areaPos.x += moveFluctuation;
			}else{
				areaPos.y -= moveFluctuation;
			}
			
			if(shiftIndex>_objectInfo.Length){
				shiftIndex -= 2;
			}
			if(shiftIndex<0 || shiftIndex>_objectInfo.Length){
				if(shiftIndex<0){
					if((shiftIndex%_objectInfo.Length)==0){
						shiftIndex = 0;
					}else{
						shiftIndex = _objectInfo.Length + (shiftIndex%_objectInfo.Length);
					}
				}else if(shiftIndex>=_objectInfo.Length){
					shiftIndex %= _objectInfo.Length;
				}
			}
			// Nodes from index 2 up are the ability buttons. With m_duplicateChild set in Init,
			// odd nodes move 250 to the right to form the second column.
			if(shiftIndex>1){
				if(m_duplicateChild){
					if(m_objScrType==eScrollType.vertical){
						areaPos.x += 250f * (i%2);
					}else{
						areaPos.y -= _objectInfo[shiftIndex].size.y * (i%m_dispObjColumn);
					}
				}else{
					if(m_objScrType==eScrollType.vertical){
						areaPos.y += _objectInfo[shiftIndex].size.y * (i/m_dispObjColumn);
					}else{
						areaPos.x -= _objectInfo[shiftIndex].size.x * (i/m_dispObjColumn);
					}
				}
			}
			
			areaPos.z = _childInfo[i + m_startScrChildIdx].gui.GetPosition().z;
			_childInfo[i + m_startScrChildIdx].gui.SetPosition(areaPos);
			_childInfo[i + m_startScrChildIdx].gui.UpdateTransform();
		}

		// Saved so the next call can tell whether the index has changed.
		m_leftEndIdx = centerShift;

		if(_objNum>0 && changeMenuIdx){
			UpdateMenuIdx();
		}

		if(m_scrBar != null){
			if(m_scrollMax>0){
				// The rate is the offset as a fraction of m_scrollMax; a zero maximum disables the
				// bar instead.
				m_scrBar.SetScrollRate(offset/m_scrollMax,false);
				m_scrBar.SetEnabled(true);
			}else{
				m_scrBar.SetEnabled(false);
			}
		}
	}
	
	/// <summary>
	/// Turns an offset into a scroll index. The threshold starts at the three base heights,
	/// 100+90+50 = 240, and grows by 100 per index, and the first index whose threshold exceeds the
	/// offset is returned. For example, offsets below 340 give 0, and offsets from 340 up to 440
	/// give 1.
	/// </summary>
	protected override int GetOfsBtnIdx(float offset){
		int i;
		int ret = -1;
		float sum = 0;
		for(i=0;i<(int)eDispOrder.num;i++){
			sum += GetGuiHeight(i);
		}
		for(i=0;;i++){
			sum += GetGuiHeight((int)eDispOrder.abi)*2;
			if(offset<sum){
				ret = i;
				break;
			}
		}
		
		return ret;
	}
	
	protected override void Run(){
		base.Run();

		int push = GetPushBtn();

		if(push!=-1){
			// Turns the pressed node into its entry, two entries per scroll step; for example,
			// node 3 at index 2 toggles entry 7.
			int rqtPush = push + (GetScrIdx()*2);
			_flags[rqtPush] = !_flags[rqtPush];
			UpdateBtn();
			_update = true;
		}
	}
	
	public int GetPushBtn(){
		int push = -1;
		
		push = GetMenuCtrl().GetPushBtn();
		
		return push;
	}
	
	/// <summary>
	/// Shows visible ability nodes white when their entry's flag is set and grey when it is not;
	/// nodes beyond the list end keep their colour.
	/// </summary>
	private void UpdateBtn(){
		int i, rqtBtn;
		for(i=0;i<cLIST_ITEM_MAX;i++){
			rqtBtn = i + (GetScrIdx()*2);
			if(rqtBtn<_flags.Length){
				CguiSoFilterAbility script = _childInfo[i+3].gui as CguiSoFilterAbility;
				if(_flags[rqtBtn]){
					script.SetBtnColor(Color.white);
				}else{
					script.SetBtnColor(Color.gray);
				}
			}
		}
	}
	
	public int GetScrIdx()
	{
		return (GetOfsBtnIdx(Offset));
	}
}
