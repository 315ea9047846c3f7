/*
 * Forwards ex-skill and power settings to its first child, a CguiGaPtComboAtk. Both setters rely
 * on Init having fetched that child.
 */
using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaComboAtk.cs
/// </summary>

public class CguiGaComboAtk : CguiAe
{
// CONST & STRUCT --------------------------------------

	private enum eChild
	{
		attack = 0,
	}



// MEMBER VARIABLE -----------------------------------

	CguiGaPtComboAtk  _attack = null;


// MEMBER FUNCTION -----------------------------------

	// exスキルなら
	public void  SetExEnable( bool enable )
	{
		_attack.SetExEnable( enable );
	}

	public void  SetPower( int power )
	{
		_attack.SetPower( power );
	}


	
    protected override void Init()
    {
        base.Init();
		// The as cast leaves _attack null if child 0 is some other type.
		_attack = _childInfo[0].gui as CguiGaPtComboAtk;
	}

}
