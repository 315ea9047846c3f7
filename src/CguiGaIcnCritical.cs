/*
 * Shows a critical icon that closes itself after 29/30 seconds of animation time. Run adds frame
 * time scaled by _animSpeed, adds nothing while paused, and resets the timer before Close so the
 * next opening starts counting from zero.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// íU³Â»ÌACRð¶¬·é
//
// ã³Â»ÍÔÅ¢µÄô·
//
///////////////////////////////////////////////////////////////////////////////

public class CguiGaIcnCritical : CguiAe
{
    const float     c_playTime  = 29f/30f;          // Äsn
    float           m_timer     = 0;                // ^CPÂÆ

    protected override void Run(){
        base.Run ();
        float time = Ctime.GetUpdate() * _animSpeed;

        if( _pause ){
            time = 0;
        }

        m_timer += time;
        if( m_timer > c_playTime ){
            m_timer = 0;
            Close();
        }
    }
}
