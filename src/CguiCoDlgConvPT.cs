/*
 * Shows a scrolling text dialog with up to three buttons, a frame that resizes to the text, and a
 * title that is either a text string or a sprite. SetText splits the message into lines and stores
 * them in _info. It then sizes the scroll bar, frame and text layer from the line count, capped at
 * cLengthMax. UpdateMenuIdx copies the lines into at most cTextNum reused row children, starting
 * from the current scroll offset. SetButtonNum sets _num and _hideBtn: ButtonSetting refuses any
 * index at or above _num, and Open reads _hideBtn to hide and disable buttons. Init and Begin set
 * up the child list, the scroll parameters and the button registration in a fixed order.
 */
using UnityEngine;

public class CguiCoDlgConvPT : CguiScrollBase
{
	private const int cBtnNum = 3;
	private const int cTextNum = 24;

	/// <summary>
	/// Cap on the line count used for frame, scroll bar and layer sizing; at or above this many
	/// lines, scroll input is enabled.
	/// </summary>
	private const int cLengthMax = 21;

	/// <summary>
	/// Button count from SetButtonNum. It starts at 0, so ButtonSetting does nothing until
	/// SetButtonNum has been called.
	/// </summary>
	private int _num;

	protected const float cFrameSize = 345.0f;
	protected const float cFrameAdd = 32.0f;

	/// <summary>
	/// Per-button hidden flags, one per cBtnNum button. They are applied only when Open runs.
	/// </summary>
	private bool[] _hideBtn;
	/// <summary>
	/// True after a text title is set. Open then deactivates the title texture layer.
	/// </summary>
	private bool _hideTitle;

	private struct sInfo
	{
		public string text;
	}
	private sInfo[] _info;

	////////////////////////////////////////////////
	public enum eButton
	{
		left = 0,
		middle,
		right,

	}

	/// <summary>
	/// Indices into _childInfo after ScrollInitBe: three buttons, the frame, the scroll bar, then
	/// the first of cTextNum text rows.
	/// </summary>
	private enum eChild
	{
		btn1 = 0,
		btn2,
		btn3,
		frame,
		scrBar,

		text,

	}

	protected enum eFont
	{
		title = 0,
		text,
	}

	private enum eLayer
	{
		btn = 0,
		title,
		text,
		texture,
		dummy,
	}

	[SerializeField]
	private CbuttonCtrl _pad;
	/// <summary>
	/// Centres the visible buttons on x = 0: one button at 0, two at ±125, three at -225/0/225. Any
	/// other count hides all three. Buttons that are not shown keep their old positions.
	/// </summary>
	public void SetButtonNum(int num)
	{
		switch (num)
		{
			case 1:
				_childInfo[0].gui.SetPositionXY(new Vector3(0.0f, 0.0f));
				_hideBtn[0] = false;
				_hideBtn[1] = true;
				_hideBtn[2] = true;
				break;
			case 2:
				_childInfo[0].gui.SetPositionXY(new Vector3(-125.0f, 0.0f));
				_childInfo[1].gui.SetPositionXY(new Vector3(125.0f, 0.0f));
				_hideBtn[0] = false;
				_hideBtn[1] = false;
				_hideBtn[2] = true;
				break;
			case 3:
				_childInfo[0].gui.SetPositionXY(new Vector3(-225.0f, 0.0f));
				_childInfo[1].gui.SetPositionXY(new Vector3(0.0f, 0.0f));
				_childInfo[2].gui.SetPositionXY(new Vector3(225.0f, 0.0f));
				_hideBtn[0] = false;
				_hideBtn[1] = false;
				_hideBtn[2] = false;
				break;
			default:
				_hideBtn[0] = true;
				_hideBtn[1] = true;
				_hideBtn[2] = true;
				break;
		}

		_num = num;
	}

	public void SetSize(float x, float y)
	{

	}

	/// <summary>
	/// A null string leaves the dialog unchanged. The size basis frameSyo is the line count,
	/// clamped to 3..21. For example, 5 lines give frameSyo 5, a scroll bar of 160 and a frame of
	/// 345 + 2 × 32 = 409. 30 lines give frameSyo 21 and a scroll bar of 672.
	/// </summary>
	public virtual void SetText(string str)
	{
		if (str == null)
		{
			return;
		}

		//リサイズ
		int frameSyo = 3;
		string[] token = str.Split('\n');

		int newLength = token.Length;
		if (newLength > frameSyo)
		{
			frameSyo = newLength;
			if (frameSyo > cLengthMax)
			{
				frameSyo = cLengthMax;
			}
		}

		// Resizes _info to the line count, so the loop below fills every entry.
		InitSetObjectNum(newLength);
		for (int i = 0; i < token.Length; i++)
		{
			_info[i].text = token[i];
		}

		var scr = _childInfo[(int)eChild.scrBar].gui as CguiScrollBarBase;
		scr.SetScrollBarSize((int)(frameSyo * cFrameAdd));
		scr.SetScrollType(false);
		scr.SetPositionXY(new Vector3(270.0f, 0.0f));

		SetScrollBar(scr);

		// Resets the scroll position to the top before the rows are refreshed from the new text.
		Offset = 0f;

		UpdateSize(frameSyo);

		UpdateSetInfo();

		UpdateMenuIdx();

		// Shifts the text layer up by half the height of the lines after the first. For example, 3
		// lines give (3 − 1) × 32 × 0.5 = 32. Lines beyond 22 add nothing.
		int layerOffset = _info.Length - 1;
		if (layerOffset > cLengthMax)
		{
			layerOffset = cLengthMax;
		}
		float ofs = (layerOffset * cFrameAdd) * 0.5f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.text), new Vector3(0f, ofs));

		// The scroll pad and scroll bar only take input when there are at least cLengthMax lines.
		bool enable = (_info.Length >= cLengthMax);
		_pad.SetBtnEnable(enable);
		_childInfo[(int)eChild.scrBar].gui.GetButtonCtrl().SetBtnEnable(enable);
	}

	public override void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);
		_info = new sInfo[num];
	}

	/// <summary>
	/// Fills rows from the first visible line index onward. It stops at cTextNum rows or at the end
	/// of _info, so rows past the end keep whatever text they last had.
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		int n;

		int startIdx = GetOfsBtnIdx(Offset);

		// テキスト
		for (n = 0; n < cTextNum; n++)
		{
			int idx = startIdx + n;
			if (idx >= _info.Length)
			{
				break;
			}

			CguiChangeSprite child = _childInfo[(int)eChild.text + n].gui as CguiChangeSprite;

			CfontObject font = child.GetFontObject((int)eFont.title);

			font.SetText(_info[idx].text);

			if (child.GetAe().GetMasterColor() == Color.white)
			{
				child.SetMasterColor(new Color32(255, 255, 254, 255));
			}
		}
	}

	/// <summary>
	/// Same height rule as UpdateSize(int), but it counts lines itself. A null string logs a
	/// message and falls back to 3 lines.
	/// </summary>
	protected virtual void UpdateSize(string str)
	{
		int frameSyo = 3;

		if (str != null)
		{
			frameSyo = str.Split('\n').Length;
		}
		else
		{
			Debug.Log("ダイアログに設定するstringがNULLです");
		}

		float sizeY = cFrameSize;
		if (frameSyo > 3)
		{
			sizeY += (frameSyo - 3) * cFrameAdd;
		}

		var scr = _childInfo[(int)eChild.frame].gui as CguiCoDlgFrame;
		scr.SetSize(600f, sizeY);
	}

	/// <summary>
	/// The frame is 345 tall for up to 3 lines, plus 32 per extra line; the width is always
	/// requested as 600. For example, 21 lines give 345 + 18 × 32 = 921.
	/// </summary>
	protected virtual void UpdateSize(int length)
	{
		float sizeY = cFrameSize;
		if (length > 3)
		{
			sizeY += (length - 3) * cFrameAdd;
		}

		var scr = _childInfo[(int)eChild.frame].gui as CguiCoDlgFrame;
		scr.SetSize(600f, sizeY);
	}

	/// <summary>
	/// Sets the title as text, centred at size 36. The flag makes Open hide the title sprite layer.
	/// </summary>
	public void SetTitle(string str)
	{
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.title);

		font.SetAnchor(eFontAnchor.mc);
		font.SetFontSize(36f);

		font.SetText(str);

		_hideTitle = true;

	}

	/// <summary>
	/// Uses the title enum as an index into _changeSprite. The value non keeps the current sprite.
	/// It clears any text title, so Open shows the sprite layer.
	/// </summary>
	public void SetTitle(CguiCoDlgConv.eTitle title)
	{
		if (title != CguiCoDlgConv.eTitle.non)
		{
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.texture), _changeSprite[(int)title]);
		}

		CfontObject font = _fontCtrl.GetFontObject((int)eFont.title);

		font.SetText(string.Empty);

		_hideTitle = false;
	}

	/// <summary>
	/// After the base close, scroll pad and scroll bar input are disabled so the closed dialog no
	/// longer scrolls.
	/// </summary>
	public override void Close()
	{
		base.Close();

		if (_pad != null)
		{
			_pad.SetBtnEnable(false);
			_childInfo[(int)eChild.scrBar].gui.GetButtonCtrl().SetBtnEnable(false);
		}
	}

	/// <summary>
	/// Indices at or above _num are logged and ignored. The button gets a colour texture, a caption
	/// texture and an enabled state.
	/// </summary>
	public void ButtonSetting(int idx, CguiGaBtnDlg.eTexture color, CguiGaBtnDlg.eTexture moji, bool enabled = true)
	{
		if (idx >= _num)
		{
			Debug.Log("ボタン数こえてます");
			return;
		}

		CguiGaBtnDlg ctrl = _childInfo[idx].gui as CguiGaBtnDlg;

		ctrl.SetTextureButton(color);
		ctrl.SetTextureMoji(moji);
		ctrl.SetBtnEnabled(enabled);
	}

	/// <summary>
	/// Sets the caption texture to non so that the plain text caption is shown instead.
	/// </summary>
	public void ButtonSetting(int idx, CguiGaBtnDlg.eTexture color, string text, bool enabled = true)
	{
		if (idx >= _num)
		{
			Debug.Log("ボタン数こえてます");
			return;
		}

		CguiGaBtnDlg ctrl = _childInfo[idx].gui as CguiGaBtnDlg;

		ctrl.SetTextureButton(color);
		ctrl.SetTextureMoji(CguiGaBtnDlg.eTexture.non);
		ctrl.SetText(text);
		ctrl.SetBtnEnabled(enabled);
	}

	/// <summary>
	/// Does nothing when the child at idx is not a CguiGaBtnDlg.
	/// </summary>
	public void SetSE(int idx, int seNo)
	{
		CguiGaBtnDlg ctrl = _childInfo[idx].gui as CguiGaBtnDlg;

		if (ctrl != null)
		{
			ctrl.SetSE(seNo);
		}

	}

	public void SetPadEventSystem(prironor.ui.CmtUIEventSystem eventSystem)
	{
		_pad.SetEventSystem(eventSystem);
	}

	/// <summary>
	/// Hidden buttons are also disabled. Shown buttons are only unhidden, so their enabled state
	/// stays as ButtonSetting left it. The title sprite layer is active only when no text title was
	/// set, and the dummy layer is always turned off.
	/// </summary>
	public override void Open(float time = 0)
	{
		base.Open(time);

		for (int n = 0; n < cBtnNum; n++)
		{
			CguiAe child = _childInfo[n].gui as CguiAe;

			if (_hideBtn[n])
			{
				child.Hide(true);
				child.GetButtonCtrl().SetBtnEnable(false);
			}
			else
			{
				child.Hide(false);
			}
		}

		_menuCtrl.ClearBtnAll();

		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.texture), !_hideTitle);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.dummy), false);
	}

	/// <summary>
	/// Fades rows at the edges of the visible list by scroll progress, where rate = (y − start y) /
	/// 32. With one column and 23 rows, endIdx is 22. Index 0 fades out with alpha 1 − 1.2 × rate,
	/// index 22 fades in with alpha 1.3 × rate, and later indices get alpha 0. At rate 0.5 those
	/// alphas are 0.4 and 0.65.
	/// </summary>
	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		int idx = childIdx - m_startScrChildIdx;
		int row = m_dispObjColumn * m_dispObjRow;
		int column = m_dispObjColumn;
		int endIdx = row + m_startSetBtn - 1;

		float rate = (ofsVec.y - m_initObjPos.y) / m_objSize.y;
		float A = 1.0f;

		if (idx < column)
		{
			A = 1.0f - rate * 1.2f;
		}
		else if (endIdx == idx)
		{
			A = rate * 1.3f;
		}
		else if (endIdx < idx)
		{
			A = 0.0f;
		}

		_childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, A));
	}

	/// <summary>
	/// The scroll bar thumb ratio is visible size ÷ (scroll range + visible size). For example, a
	/// visible size of 640 with a range of 320 gives 0.667. With no scroll range the thumb fills
	/// the bar.
	/// </summary>
	protected override void UpdateScrollInfo()
	{
		if (m_scrBar != null)
		{
			if (m_scrollMax > 0)
			{
				float obj_size = (m_objScrType == eScrollType.vertical) ? m_dispSize.y : m_dispSize.x;
				m_scrBar.SetBrockSizeRate(obj_size / (m_scrollMax + obj_size));
			}
			else
			{
				m_scrBar.SetBrockSizeRate(1.0f);
			}
		}
	}

	/// <summary>
	/// The child array is rebuilt before base.Init and the scroll parameters are set after it. The
	/// frame receives the button, title, text and texture layers so its layout can place them.
	/// </summary>
	protected override void Init()
	{
		ScrollInitBe();

		base.Init();

		ScrollInitAf();

		_hideBtn = new bool[cBtnNum];

		CguiCoDlgFrame frame = _childInfo[(int)eChild.frame].gui as CguiCoDlgFrame;
		frame.SetLayout(_ae.GetLayer(ConvLayerIdx((int)eLayer.btn)),
										_ae.GetLayer(ConvLayerIdx((int)eLayer.title)),
										_ae.GetLayer(ConvLayerIdx((int)eLayer.text)),
										_ae.GetLayer(ConvLayerIdx((int)eLayer.texture)));
	}


	/// <summary>
	/// Registers each of the three buttons with the menu controller, using its own index as the id.
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		_menuCtrl.InitSetBtnNum(cBtnNum);
		for (int n = 0; n < cBtnNum; n++)
		{
			_menuCtrl.SetBtnInfo(n, _childInfo[n].gui.GetButtonCtrl(), n);
		}

		ScrollBegin();
	}

	#region --- private/protected Method ---
	/// <summary>
	/// Builds the child list: five fixed entries, then the same text entry added cTextNum times.
	/// The rows take indices 5 to 28.
	/// </summary>
	protected virtual void ScrollInitBe()
	{
		var data = new System.Collections.Generic.List<CguiObject.sChild>();
		data.Add(_childInfo[(int)eChild.btn1]);
		data.Add(_childInfo[(int)eChild.btn2]);
		data.Add(_childInfo[(int)eChild.btn3]);
		data.Add(_childInfo[(int)eChild.frame]);
		data.Add(_childInfo[(int)eChild.scrBar]);
		for (int n = 0; n < cTextNum; n++)
		{
			data.Add(_childInfo[(int)eChild.text]);
		}

		SetChildInfoArray(data.ToArray());
	}

	/// <summary>
	/// Sets up a vertical list, one column wide, showing 23 rows of 32 units each. Scrollable
	/// children run from the first text row to index 4 + cTextNum.
	/// </summary>
	protected virtual void ScrollInitAf()
	{
		m_startSetBtn = 0;
		m_initObjPos = new Vector3(0.0f, 0.0f, 0.0f);
		m_objScrType = eScrollType.vertical;
		m_dispObjRow = 23;
		m_dispObjColumn = 1;
		m_objSize = new Vector2(90.0f, cFrameAdd);

		m_duplicateChild = true;

		m_startScrChildIdx = (int)eChild.text;
		m_endScrChildIdx = 4 + cTextNum;

		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;

		m_ofsScrEnd = cFrameAdd;
	}

	/// <summary>
	/// Gives every row the same centred 22-point font, colour and offset, then attaches the pad for
	/// scroll input.
	/// </summary>
	protected virtual void ScrollBegin()
	{
		for (int n = 0; n < cTextNum; n++)
		{
			CguiChangeSprite child = _childInfo[(int)eChild.text + n].gui as CguiChangeSprite;

			CfontObject font = child.GetFontObject((int)eFont.title);

			font.SetAnchor(eFontAnchor.mc);
			font.SetFontSize(22f);
			font.SetColor(new Color(85.0f / 255.0f, 85.0f / 255.0f, 0.33320266f));
			font.transform.localPosition = new Vector3(-320f, 568f);
		}

		SetScrollPad(_pad);
	}
	#endregion
}
