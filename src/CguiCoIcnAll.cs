/*
 * Shows one icon as one of four child views (item, character, god, enemy) selected by _iconType.
 * The setters send their data to the relevant children whatever the current type. UpdateDisp then
 * opens the child for the current type and hides the others; a costume shows the god child, and
 * non hides all four. Open and UpdateAnim run UpdateDisp again. Run also runs it whenever the disp
 * bit in _updateFlg is set, then clears the bit.
 */
using UnityEngine;

public class CguiCoIcnAll : CguiAe {

	private enum eChild
	{
		item = 0,
		chara, 
		god,	
		enemy,
		
		num
	}

	public enum eIconType
	{
		non = -1,
		item = 0,
		god,
		chara,
		enemy,
		charaTrust,
		charaExp,
		gift,
		gem,
		costume,
		
		num
	}

	private enum eUpdateFlg
	{
		disp = (1 << 0),
	}

	private Sprite _mainSpr;
	private long _masterId;

	private eIconType _iconType;

	private int _updateFlg;

	public CguiCoIcnAll() {}

	/// <summary>
	/// Only redraws when the type changes. Init sets non, so the first real type always triggers
	/// UpdateDisp.
	/// </summary>
	public void SetIconType(eIconType type)
	{
		if (_iconType != type)
		{
			_iconType = type;
			UpdateDisp();
		}
	}

	/// <summary>
	/// アニメの更新
	/// </summary>
	public void UpdateAnim()
	{
		// Toggles its own visibility and hides every child, then UpdateDisp reopens only the child
		// for the current type.
		Hide(true);
		Hide(false);

		for (int n = 0; n < _childInfo.Length; n++)
		{
			_childInfo[n].gui.Hide(true);
		}

		UpdateDisp();
	}

	/// <summary>
	/// メイン部分のスプライトを登録
	/// spr 画像
	/// id マスタのmngId
	/// どのタイプで指定してもそのidのスプライトが登録される
	/// </summary>
	public void SetMainIcon(Sprite main, long masterId = 0)
	{
		// The id is cast to int for every child. The item category depends on the type at call
		// time (gift, gem, otherwise mat); UpdateDisp sends it again if the type changes later.
		_mainSpr = main;
		_masterId = masterId;

		var enemy = _childInfo[(int)eChild.enemy].gui as CguiCoIcnEnemy;
		enemy.SetBossIcon(main, false, 0);

		var chara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
		chara.SetMainIcon((int)masterId, main);

		var god = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		god.SetGod(main, (int)masterId, false, false);

		var item = _childInfo[(int)eChild.item].gui as CguiCoItemSet;
		eItemCategory cate = eItemCategory.mat;

		//スプライトのみ
		switch (_iconType)
		{
			case eIconType.gift:
				cate = eItemCategory.gift;
				break;

			case eIconType.gem:
				cate = eItemCategory.gem;
				break;
		}

		item.SetItem(main, (int)masterId, cate);
	}

	public void SetSubIcon(Sprite sub)
	{
		var enemy = _childInfo[(int)eChild.enemy].gui as CguiCoIcnEnemy;
		enemy.SetItemIcon(sub);

		var chara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
		chara.SetSubIcon(sub);
	}

	public void SetElement(Sprite element)
	{
		var chara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
		chara.SetElement(element);

		var god = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		god.SetElement(element);
	}

	public void SetRuiIcon(params Sprite[] ruiIcon)
	{
		var god = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		god.SetRuiIcon(ruiIcon);

		var enemy = _childInfo[(int)eChild.enemy].gui as CguiCoIcnEnemy;
		enemy.SetRuiIcon(ruiIcon);
	}

	public void SetItemNum(int num)
	{
		var item = _childInfo[(int)eChild.item].gui as CguiCoItemSet;
		item.SetValue(num, false);
	}

	public void SetItemStarNum(int starNum, bool dispStar = true)
	{
		var iconGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		iconGod.SetRare(starNum, dispStar);
	}
	
	public void SetItemLv(int lv)
	{
		var iconGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		iconGod.SetLevel(lv);
	}

	/// <summary>
	/// 全てのオブジェクトの更新処理を再度行う
	/// </summary>
	void UpdateDisp()
	{
		bool del_item = true;
		bool del_chara = true;
		bool del_god = true;
		bool del_enemy = true;
		bool costume = false;

		CguiCoIcnChara.eDispType charaType = CguiCoIcnChara.eDispType.normal;

		switch (_iconType)
		{
			case eIconType.item:
			case eIconType.gift:
			case eIconType.gem:
				del_item = false;
				// Sends the stored sprite again with the category for the current type, because
				// SetMainIcon may have run under a different type.
				if (_mainSpr != null)
				{
					var item = _childInfo[(int)eChild.item].gui as CguiCoItemSet;
					eItemCategory cate = eItemCategory.mat;

					//スプライトのみ
					switch (_iconType)
					{
						case eIconType.gift:
							cate = eItemCategory.gift;
							break;

						case eIconType.gem:
							cate = eItemCategory.gem;
							break;
					}

					item.SetItem(_mainSpr, (int)_masterId, cate);
				}
				break;

			case eIconType.chara:
				del_chara = false;
				break;

			case eIconType.charaTrust:
				charaType = CguiCoIcnChara.eDispType.trust;
				del_chara = false;
				break;

			case eIconType.charaExp:
				charaType = CguiCoIcnChara.eDispType.exp;
				del_chara = false;
				break;
			case eIconType.god:
				del_god = false;
				break;

			case eIconType.enemy:
				del_enemy = false;
				break;

			case eIconType.costume:
				del_god = false;
				costume = true;
				break;
		}

		//消しちゃダメなオブジェクトは復活させる
		if (del_item)
		{
			_childInfo[(int)eChild.item].gui.Hide(del_item);
		}
		else
		{
			_childInfo[(int)eChild.item].gui.Open();
		}

		if (del_enemy)
		{
			_childInfo[(int)eChild.enemy].gui.Hide(del_enemy);
		}
		else
		{
			_childInfo[(int)eChild.enemy].gui.Open();
		}

		if (del_chara)
		{
			_childInfo[(int)eChild.chara].gui.Hide(del_chara);
		}
		else
		{
			_childInfo[(int)eChild.chara].gui.Open();
		}

		if (del_god)
		{
			_childInfo[(int)eChild.god].gui.Hide(del_god);
		}
		else
		{
			_childInfo[(int)eChild.god].gui.Open();
		}

		// The character display mode and the god costume flag are set even when those children are
		// hidden.
		var chara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
		chara.SetDispType(charaType);

		var god = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
		god.SetCostume(costume);

	}

	public void SetBtnUse(bool use)
	{
		_buttonCtrl.SetBtnEnable(use);
	}

	public override void Open(float time = 0)
	{
		base.Open(time);

		UpdateDisp();
	}

	protected override void Init()
	{
		base.Init();

		// Starts at non so the first SetIconType call always refreshes the display. The button
		// starts disabled.
		_iconType = eIconType.non;

		SetBtnUse(false);
	}

	protected override void Run()
	{
		base.Run();

		if ((_updateFlg & (int)eUpdateFlg.disp) != 0)
		{
			UpdateDisp();
			_updateFlg &= ~(int)eUpdateFlg.disp;
		}
	}

	#region 他のゲッター

	public CguiCoIcnGod GetIconGod()
	{
		return _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
	}

	public CguiCoIcnChara GetIconChara()
	{
		return _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
	}

	public CguiCoIcnEnemy GetIconEnemy()
	{
		return _childInfo[(int)eChild.enemy].gui as CguiCoIcnEnemy;
	}

	public CguiCoItemSet GetIconItem()
	{
		return _childInfo[(int)eChild.item].gui as CguiCoItemSet;
	}

	#endregion
}
