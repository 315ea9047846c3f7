/*
 * Plays a shadow animation for a background fish when opened, chosen by the shadow type. The
 * eShadowType value doubles as the animation index, and non skips playback. Init defaults the type
 * to groupp. Opening counts as finished only after the base reports done and that animation has
 * stopped.
 */
using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaBgFish.cs
/// </summary>

public class CguiGaBgFish : CguiAe
{
// CONST & STRUCT --------------------------------------

	public enum eShadowType
	{
		groupp = 0,
		one,
		non = -1,
	}


// MEMBER VARIABLE -----------------------------------

	eShadowType  _shadowType;


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------

	public void  SetShadowType( eShadowType type )
	{
		_shadowType = type;
	}


    //================================
    // アニメ系
    //================================
    public override void Open( float time = 0f )
    {
        // The time argument is not passed on; the open always starts at 0.
        base.Open(0f);
        
        if( _shadowType != eShadowType.non ) {
			Play((int)_shadowType, 0f);
        }
    }

    protected override bool IsOpenEnd()
    {
        bool  is_end = base.IsOpenEnd();
        if( is_end == true )
        {
            is_end = !_ae.IsPlaying();
        }

        return is_end;
    }

	protected override void Init()
	{
		base.Init();
		_shadowType = eShadowType.groupp;
	}
}
