/*
 * Routes status data from callers to child GUIs: one sum-status child and one of two attack-status
 * children, chosen by eChild index. InitUseConfirm picks the attack child (index 2 when confirm is
 * true, 1 otherwise), and every attack Set method forwards to that child, so it has to be called
 * before those Set calls for data to reach the right child. SetDspIdx turns a running index into
 * one of three display modes, passing a hide flag to the sum child and a display type to the
 * attack child. Open clears both attack children to non, then reapplies the stored mode.
 */
using UnityEngine;

public class CguiDsPrmStatus : CguiAe
{
	enum eDspType
	{
		sumStatus,
		attack,
		virtue,
		num,
	};

	enum eChild
	{
		sumStatus,
		// 為替なし
		atkStatus_ds,
		// 為替あり
		atkStatus_ic,
		num,
	};

	private int _dspIdx;
	/// <summary>
	/// Index into _childInfo for the attack child in use; 1 matches eChild.atkStatus_ds and 2
	/// matches eChild.atkStatus_ic.
	/// </summary>
	private int _atkGuiNo = 1;

	
	// Use this for initialization
	public CguiDsPrmStatus()
	{

	}

	/// <summary>
	/// 使用確認Initを呼んだ時のみ
	/// </summary>
	public void InitUseConfirm( bool confirm)
	{
		if( confirm == true)
		{
			_atkGuiNo = 2;
		}
		else
		{
			_atkGuiNo = 1;
		}
	}

	public void SetDspIdx( int dspIdx )
	{
		// Wraps any index into the three modes, e.g. 4 % 3 = 1 gives attack. A negative index
		// leaves a negative remainder, such as -1, which matches no case, so the sum child gets
		// true and the attack child gets non.
		_dspIdx = dspIdx % (int)eDspType.num;

		// Stays true for the attack and virtue modes; only the sum mode sets it to false before it
		// is passed to Hide.
		bool dspSumFlg = true;
		CguiDsPrmAttackAll.eDispType dspStatusType = CguiDsPrmAttackAll.eDispType.non;
		switch ( _dspIdx )
		{
			case (int)eDspType.sumStatus:
				dspSumFlg = false;
				break;
			case (int)eDspType.attack:
				dspStatusType = CguiDsPrmAttackAll.eDispType.attack;
				break;
			case (int)eDspType.virtue:
				dspStatusType = CguiDsPrmAttackAll.eDispType.virtue;
				break;
		}

		// Uses _atkGuiNo rather than a fixed eChild value, so the child changed here depends on
		// the last InitUseConfirm call.
		CguiDsPrmAttackAll atkStatusGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		CguiDsPrmSumStatus sumStatusGui = _childInfo[(int)eChild.sumStatus].gui as CguiDsPrmSumStatus;

		sumStatusGui.Hide( dspSumFlg );
		atkStatusGui.SetDispType( dspStatusType );
	}

	public void SetSumStatusInfo( int	hp		,
								  int	defence	,
								  int	luck	)
	{
	}

	public void SetAtkStatusInfo( int			index		,
								  int			shotAtk		,
								  int			shotElem	,
								  int			rotAtk		,
								  int			rotElem		,
								  int			throwAtk	,
								  int			throwElem	,
								  Sprite		element		)
	{
		// Like the forwarding methods below, it writes only to the attack child chosen by
		// InitUseConfirm; the other attack child is left as it was.
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;

		attackAllGui.SetStatusInfo( index, shotAtk, shotElem, rotAtk, rotElem, throwAtk, throwElem, element);
	}

	public void SetDeckInfo( int hp, int virtue )
	{
		CguiDsPrmSumStatus sumStatusGui = _childInfo[(int)eChild.sumStatus].gui as CguiDsPrmSumStatus;
		sumStatusGui.SetDeckInfo( hp, virtue);
	}

	public void SetAttackInfo( int	index	,
							   int	mainAtk	,
							   int	subAtk	,
							   int	mainHit	,
							   int	subHit	)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetAttackInfo( index, mainAtk, subAtk, mainHit, subHit);
	}

	public void SetAtkMainIcon( int index, Sprite spr)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetAtkMainIcon( index, spr);
	}

	public void SetAtkSubIcon( int index, Sprite spr)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetAtkSubIcon( index, spr);
	}

	public void SetVirtueInfo( int index, float speed, int virtue, bool reflect)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetVirtueInfo( index, speed, virtue, reflect);
	}

	public void SetSkillInfo( int index, string name)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetSkillInfo( index, name);
	}

	public void SetElementSpr( int index, Sprite spr)
	{
		CguiDsPrmAttackAll attackAllGui = _childInfo[_atkGuiNo].gui as CguiDsPrmAttackAll;
		attackAllGui.SetElementSpr( index, spr);
	}


	public override void Open( float time = 0 )
	{
		// Passes 0 to the base Open whatever time the caller gave.
		base.Open( 0);

		// Both attack children are reset, not just the selected one, so the unselected child shows
		// nothing after opening.
		CguiDsPrmAttackAll atkAll_ds = _childInfo[(int)eChild.atkStatus_ds].gui as CguiDsPrmAttackAll;
		atkAll_ds.SetDispType( CguiDsPrmAttackAll.eDispType.non);
		CguiDsPrmAttackAll atkAll_ic = _childInfo[(int)eChild.atkStatus_ic].gui as CguiDsPrmAttackAll;
		atkAll_ic.SetDispType( CguiDsPrmAttackAll.eDispType.non);

		// Reapplies the stored mode to the selected child after the reset above.
		SetDspIdx( _dspIdx );
	}
	
	protected override void Init()
	{
		base.Init();
		// Each Init starts again in the sum mode.
		_dspIdx = 0;
	}
}
