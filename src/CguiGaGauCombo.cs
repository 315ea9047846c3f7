/*
 * Drives a combo gauge whose fill, colour and effects follow a rate value. SetRate picks one of
 * five colours by the rate's whole-number band, moves the gauge layers by the fractional part, and
 * starts effects when a new whole step is reached. Run then flashes the gauge colour while the
 * _time countdown armed by SetRate is running. _rate caches the last value, _diff holds the last
 * whole step that fired an effect, and _loop records whether the looping effect has started since
 * the last Open.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//
// Gameï.ÒÃÂÛ{
// ÞÀ[Îî¸Ý¬©ç¾çg_ø÷Å\¦·éàÌ
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaGauCombo : CguiAe {
    enum eChild {
        gauge,  // Q[W
    };
    //-------------------------------------------------------------------------
    // ècOÊ
    //-------------------------------------------------------------------------
    const float c_gaugeOfsY = -390.0f;	// Q[WÌãÊu
    float _rate;
    Color _color;
    bool _loop;
    int _diff;
    int _eff1;
    int _eff2;
    float _time;
    float _time2;
    /// <summary>
    /// Colour per rate band: up to 1 uses this one, then one more colour for each band above 1, 2,
    /// 3 and 4.
    /// </summary>
    static readonly Color Default_c = new Color(0.0f,180.0f/255.0f,1.0f);
    static readonly Color Step2_c = new Color(0.0f,230.0f/255.0f,0.0f);	
    static readonly Color Step3_c = new Color(1.0f,246.0f/255.0f,0.0f);
    static readonly Color Step4_c = new Color(1.0f,134.0f/255.0f,36.0f/255.0f);	
    static readonly Color Step5_c = new Color(1.0f,0.0f,48.0f/255.0f);
    const float cTime = 3.3f;
    /// <summary>
    /// Flash interval: _time2 accumulates frame time and, once it reaches this, the lighter colour
    /// is drawn for one frame and _time2 restarts.
    /// </summary>
    const float cAnim = 1.0f/30.0f;
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public void SetRate( float rate ){
        // Init sets _rate to -1, so the first call always passes this check.
        if( _rate == rate ){ return; }
        _rate = rate;

        CguiAe gauge = _childInfo[(int)eChild.gauge].gui as CguiAe;

        // Comparisons are strict, so exactly 2.0 takes Step2_c while 2.5 takes Step3_c.
        if     ( rate > 4f ){ _color = Step5_c; }
        else if( rate > 3f ){ _color = Step4_c; }
        else if( rate > 2f ){ _color = Step3_c; }
        else if( rate > 1f ){ _color = Step2_c; }
        else { _color = Default_c; }
        gauge.GetAe().SetLayerColor( gauge.GetLayerIdx(0), _color );

        // Splits the rate into a whole step and a remaining fill: 2.5 gives val 2, rate 0.5 and
        // flg true; exactly 2.0 gives flg false and a fill clamped to 1; 0.4 gives val 0 and fill
        // 0.4.
        int val = (int)rate;
        bool flg = false;
        if( rate - val > 0f ){ 
            rate -= val;
            flg = true;
        }else if( rate > 1f ){ rate = 1f; }
        Debug.Log(rate);
        // The flash is armed only when no flash is running and the whole step is at least one
        // above _diff.
        if( _time <= 0f ){
            if( val-_diff >= 1 ){
                _time = 3.3f;
            }
        }

        if( val >= 1 ){
            // On a new whole step that has a fractional remainder, plays effect 123 at a fixed
            // position under this object, records the step in _diff and clears both flash timers.
            if( flg && val != _diff ){
                _eff1 = CeffectManager.Instance.Play( 123, 0f, 0, 0 );
                CeffectManager.Instance.SetPosition( _eff1, new Vector3( -261.3f, 184.6f, -100.0f ) );
                CeffectManager.Instance.SetParent( _eff1, gameObject );
                
                _diff = val;
                _time = 0f;
                _time2 = 0f;
            }
            
            // Effect 124 starts once per Open; Open clears _loop so it can start again.
            if( !_loop ){
                _eff2 = CeffectManager.Instance.Play( 124, 0f, 0, 0 );
                CeffectManager.Instance.SetPosition( _eff2, new Vector3( -261.3f, 184.6f, -100.0f ) );
                CeffectManager.Instance.SetParent( _eff2, gameObject );
                _loop = true;
            }
        }


        Vector3 pos = Vector3.zero;
        pos.y = c_gaugeOfsY - c_gaugeOfsY*rate;
        
        // Both gauge layers receive the same position.
        gauge.GetAe().SetLayerPosition( gauge.GetLayerIdx(0), pos );
        gauge.GetAe().SetLayerPosition( gauge.GetLayerIdx(1), pos );
    }
    
    /// <summary>
    /// Clears the effect handles and _diff so the next SetRate treats every step as new.
    /// </summary>
    public override void Close() {
        base.Close();
        if( _eff1 >= 0 ){
            _eff1 = -1;
        }

        if( _eff2 >= 0 ){
        	CeffectManager.Instance.Kill( _eff2 );
        	_eff2 = -1;
        }
        _diff = 0;
    }
    /// <summary>
    /// Clearing _loop lets the next SetRate with a rate of 1 or more restart effect 124.
    /// </summary>
    public override void Open(float time = 0.0f) {
        base.Open(time);
        _loop = false;
    }
    //-------------------------------------------------------------------------
    // ¢¿èEæÊ
    //-------------------------------------------------------------------------
    protected override void Init() {
        base.Init();
        // -1 in each effect handle means no effect is held; -1 in _rate keeps the first SetRate
        // from being skipped.
        _rate = -1f;
        _eff1 = -1;
        _eff2 = -1;
    }
    protected override void Run() {
        base.Run();

        // Flashing runs only while the countdown set by SetRate is above zero.
        if( _time > 0f ){
            CguiAe gauge = _childInfo[(int)eChild.gauge].gui as CguiAe;

            float time = Ctime.GetUpdate();
            _time2 += time;
            if( _time2 >= cAnim ){
                gauge.GetAe().SetLayerColor( gauge.GetLayerIdx(0), Color.Lerp( _color, Color.white, 0.5f ) );
                _time2 = 0f;
            }else{
                gauge.GetAe().SetLayerColor( gauge.GetLayerIdx(0), _color );
            }

            // When the countdown runs out, the plain colour is put back and both timers return to
            // zero.
            _time -= time;
            if( _time <= 0f ){
                gauge.GetAe().SetLayerColor( gauge.GetLayerIdx(0), _color );
                _time = 0f;
                _time2 = 0f;
            }
        }
    }
}
