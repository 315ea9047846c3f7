/*
 * Fills an info panel for one entry. Asset IDs give the element icon layers and a type icon, text
 * fields hold the number, name, reading, type, size and hunt count, and a child shows an ability
 * list. Callers set the data first, then Open picks the starting page. While the panel runs, each
 * press on the change child cycles the pages, and SetPhase controls how much is revealed.
 */
using System;
using UnityEngine;

public class CguiBsPanel : CguiAe
{
	struct sAbility
	{
		public string name;

		public string explain;
	}

	[Serializable]
	private enum eLayer
	{
		element = 0,
		element_end = 6,
		change = 6,
		type = 7,
		king = 8
	}

	[Serializable]
	private enum eFont
	{
		num = 0,
		name = 1,
		phonetic = 2,
		type = 3,
		size = 4,
		hunt = 5
	}

	[Serializable]
	private enum eAbFont
	{
		order = 0,
		colon = 1,
		text = 2,
		num = 3
	}

	[Serializable]
	private enum eChild
	{
		change = 0,
		ability = 1,
		explain = 2
	}

	private static readonly Color cFontColor = new Color(85f / 255f, 85f / 255f, 85f / 255f);

	private int[] _fileID;

	private int _iconFileID;

	private int _page;

	private int _num;

	private int _phase;

	private int _count;

	private sAbility[] _ability;

	/// <summary>
	/// A phase below 2 hides the change layer (6) and makes SetAbility show placeholders. Phase 0
	/// also replaces the name and the reading with master text 20.
	/// </summary>
	public void SetPhase(int phase)
	{
		_phase = phase;
		if (_phase < 2)
		{
			_ae.SetLayerActive(ConvLayerIdx(6), false);
		}
		else
		{
			_ae.SetLayerActive(ConvLayerIdx(6), true);
		}
		if (_phase == 0)
		{
			SetFishName(Cserver.GetMasterTextText(20L));
			SetFishPhonetic(Cserver.GetMasterTextText(20L));
		}
	}

	public void SetID(int[] ID)
	{
		_fileID = ID;
	}

	/// <summary>
	/// idx must be 0..7, and Init must already have built the eight-slot array. _count counts calls
	/// so Open can tell whether any ability was given; repeating an idx still adds one.
	/// </summary>
	public void SetAbility(int idx, string name, string explain)
	{
		_ability[idx].name = name;
		_ability[idx].explain = explain;
		_count++;
	}

	public void SetNum(int num)
	{
		_num = num;
	}

	public void SetFishNum(int num)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(0);
		fontObject.SetFontSize(20f);
		fontObject.SetText(num.ToString());
		fontObject.SetAnchor(eFontAnchor.ml);
		fontObject.SetOutline(true);
		fontObject.SetOutlineColor(new Color(31f / 255f, 100f / 255f, 1f));
		fontObject.SetOutlineOffset(Vector2.one);
		fontObject.SetShadow(true);
		fontObject.SetShadowColor(new Color(31f / 255f, 100f / 255f, 1f));
		fontObject.SetShadowOffset(new Vector2(2f, -1f));
		fontObject.transform.localPosition = new Vector3(0f, 2f);
	}

	public void SetFishName(string name)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(1);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(cFontColor);
		fontObject.SetText(name);
	}

	public void SetFishPhonetic(string phonetic)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(2);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(cFontColor);
		fontObject.SetText(phonetic);
	}

	public void SetFishType(string type)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(3);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(cFontColor);
		fontObject.SetText(type);
	}

	public void SetTypeIcon(int fileID)
	{
		_iconFileID = fileID;
	}

	public void SetSize(float size)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(4);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(cFontColor);
		fontObject.SetText(string.Format("{0:f2}", size));
	}

	public void SetKingIcon(bool enable)
	{
		_ae.SetLayerActive(ConvLayerIdx(8), enable);
	}

	public void SetHunt(int hunt)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(5);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(cFontColor);
		fontObject.SetText(hunt.ToString());
	}

	public void SetExplain(string explain)
	{
		CguiChangeSprite cguiChangeSprite = _childInfo[2].gui as CguiChangeSprite;
		CfontObject fontObject = cguiChangeSprite.GetFontObject(0);
		fontObject.SetFontSize(16f);
		fontObject.SetAnchor(eFontAnchor.ul);
		fontObject.SetColor(cFontColor);
		fontObject.SetLineSpacing(0.584f);
		fontObject.SetText(explain);
	}

	/// <summary>
	/// With no abilities set, the panel opens on the explanation page (2) instead of the ability
	/// names.
	/// </summary>
	public override void Open(float time = 0f)
	{
		base.Open(time);
		_page = 0;
		if (_count == 0)
		{
			_page = 2;
		}
		SetPage();
	}

	/// <summary>
	/// Pages 0 and 1 show the ability child (1) and refill its rows; page 2 shows only the
	/// explanation child (2).
	/// </summary>
	private void SetPage()
	{
		switch (_page)
		{
		case 0:
		case 1:
			_childInfo[1].gui.Hide(false);
			_childInfo[1].gui.Play(0, 0f);
			_childInfo[2].gui.Hide(true);
			SetAbility();
			break;
		case 2:
			_childInfo[1].gui.Hide(true);
			_childInfo[2].gui.Hide(false);
			_childInfo[2].gui.Play(0, 0f);
			break;
		}
	}

	/// <summary>
	/// Writes all eight rows, each through three font objects: i*3 for the order number, i*3+1 for
	/// the separator (master text 13) and i*3+2 for the content. Rows at or past _num get empty
	/// strings, so old text is cleared. Below phase 2, only the content column shows a placeholder.
	/// </summary>
	private void SetAbility()
	{
		for (int i = 0; i < 8; i++)
		{
			CguiChangeSprite cguiChangeSprite = _childInfo[1].gui as CguiChangeSprite;
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			// Stays 0 for blank rows, so the content font is sized 0.
			float fontSize = 0f;
			if (i < _num)
			{
				if (_phase < 2)
				{
					text3 = "？？？";
					fontSize = 18f;
				}
				else
				{
					text = (i + 1).ToString();
					text2 = Cserver.GetMasterTextText(13L);
					if (_page == 0)
					{
						text3 = _ability[i].name;
						fontSize = 18f;
					}
					else if (_page == 1)
					{
						text3 = _ability[i].explain;
						fontSize = 18f;
					}
				}
			}
			CfontObject fontObject = cguiChangeSprite.GetFontObject(i * 3);
			fontObject.SetFontSize(18f);
			fontObject.SetColor(cFontColor);
			fontObject.SetText(text);
			CfontObject fontObject2 = cguiChangeSprite.GetFontObject(i * 3 + 1);
			fontObject2.SetFontSize(18f);
			fontObject2.SetColor(cFontColor);
			fontObject2.SetText(text2);
			CfontObject fontObject3 = cguiChangeSprite.GetFontObject(i * 3 + 2);
			fontObject3.SetAnchor(eFontAnchor.ml);
			fontObject3.SetFontSize(fontSize);
			fontObject3.SetColor(cFontColor);
			fontObject3.SetText(text3);
		}
	}

	protected override void Init()
	{
		base.Init();
		_ability = new sAbility[8];
	}

	protected override void Begin()
	{
		base.Begin();
	}

	/// <summary>
	/// A press on the change child steps the page. With _num 0 there is nothing on page 1, so the
	/// page toggles between 0 and 2; otherwise it goes 0 to 1 to 2 and back to 0.
	/// </summary>
	protected override void Run()
	{
		if (_childInfo[0].gui.GetMenuCtrl().GetPushBtn() != -1)
		{
			if (_num == 0)
			{
				if (_page == 0)
				{
					_page = 2;
				}
				else
				{
					_page = 0;
				}
			}
			else
			{
				_page++;
				if (_page > 2)
				{
					_page = 0;
				}
			}
			SetPage();
		}
		// Reapplied every frame. Each nonzero ID turns on element layer i with that sprite, and
		// each zero hides the layer; for example {5, 0} shows layer 0 and hides layer 1.
		if (_fileID != null)
		{
			for (int i = 0; i < _fileID.Length; i++)
			{
				if (_fileID[i] != 0)
				{
					_ae.SetLayerActive(ConvLayerIdx(i), true);
					_ae.SetLayerSprite(ConvLayerIdx(i), CresourceManager.Instance.GetAsset(_fileID[i]) as Sprite);
					continue;
				}
				_ae.SetLayerActive(ConvLayerIdx(i), false);
			}
		}
		// The type icon goes on layer 7 once an ID is given; zero leaves the layer as it is.
		if (_iconFileID != 0)
		{
			_ae.SetLayerSprite(ConvLayerIdx(7), CresourceManager.Instance.GetAsset(_iconFileID) as Sprite);
		}
	}
}
