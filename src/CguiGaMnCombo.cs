///////////////////////////////////////////////////////////////////////////////
//
// [UIRe\¦R
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaMnCombo : CguiAe {

    /// <summary>
    /// Values overlap on purpose: number children are indices 1 to 4 (numberStart to numberEnd -
    /// 1), and attack equals numberEnd, so the attack child is index 5.
    /// </summary>
    enum eChild {
        exChr = 0,   // EXtOÌC

        numberStart,    // 

        normalNum = 1,    // 
        exNum,            // EX
        normalNum_add,    // 
        exNum_add,        // EX

        numberEnd,        // 

        numberNum = 4,    // VXeÌ

        attack = numberEnd,    // U®
        num
    };

    enum eAnimIdx {
        open,
        wait,
    }
    /// <summary>
    /// Unchanged counts are skipped; Init sets _combo to -1 so the first call always writes the
    /// value.
    /// </summary>
    public void SetCombo( int combo ){
        if( _combo == combo ){ return; }
        _combo = combo;
        SetVal( combo );
    }
    public void SetPower( float power ){
        // Power is kept as a truncated tenth-step integer: 1.25 becomes 12 and 1.09 becomes 10.
        float p = power * 10.0f;
        int p2 = (int)p;

        // The attack child and visibility are updated only when the scaled value changes.
        if( _power != p2 ){
            _power = p2;

            // U®ÛÌÖÀÅèÎ(s©úÙcÈÜ^½Ü­Ä Ë
            _atk.SetPower( p2 );
            UpdateActive();
        }
    }

    /// <summary>
    /// Repeated calls with the same flag do nothing.
    /// </summary>
    public void SetExEnable( bool enable ){
        if( _exEnable == enable ){ return; }
        _exEnable = enable;

        _atk.SetExEnable( enable );

        // U®ÛÌÖÀÅèÎ(s©úÙcÈÜ^½Ü­Ä Ë
        UpdateActive();
    }

    int _combo;
    int _power;
    bool _exEnable;
    CguiGaComboAtk _atk;                // æÌU®ñ

    /// <summary>
    /// Scaled power below 11, meaning power below 1.1, hides the attack display; Init starts at 10,
    /// so it starts hidden.
    /// </summary>
    private const int c_dispPowMin = 11;      // \¦ÅèÎèAjnÇÝ

    //-------------------------------------------------------------------------
    // ­Ô
    //-------------------------------------------------------------------------
    protected override void Init() {
	    base.Init();
        _combo = -1;
        _power = 1 * 10;
        _exEnable = false;

        // The attack child is cached here, so SetPower and SetExEnable depend on Init having run.
        _atk = _childInfo[(int)eChild.attack].gui as CguiGaComboAtk;

    }
    //-----------------------------------------------------------------------
    // NÇÝ
    //-----------------------------------------------------------------------
    void SetVal( int val ){
        // Writes the same value to all four number children; children that are not numbers are
        // skipped.
        for( int i=(int)eChild.numberStart; i<(int)eChild.numberEnd; ++i ){
            CguiNumberBase ptr = _childInfo[i].gui as CguiNumberBase;
            if( ptr != null ){
                ptr.SetValue( val, 0.0f );
            }            
        }
    }

    /// <summary>
    /// state 0 shows the normal numbers and state 1 shows the ex numbers.
    /// </summary>
    private void UpdateActive(){
        int state = 0;
        // exÌ
        if( _exEnable ){
            state = 1;
        }

        // U®MRÎo±
        if( _power < c_dispPowMin ){
            _atk.Hide(true);
        }else{
            // Opens the attack child only on a change from hidden to visible, so an animation
            // already playing is not restarted.
            if( !_atk.GetAe().Visible ){
                _atk.Hide(false);
                _atk.Open(0);
            }
        }


        for( int i = 0; i < 4; ++i ){
            // ÁÄ¢¢»ÌÔÅ½çæל
            bool isEnable = false;

            // i runs 0 to 3 over children 1 to 4; with state 0, i 0 and 2 (normalNum,
            // normalNum_add) are shown, and with state 1, i 1 and 3 (exNum, exNum_add) are shown.
            CguiAe ptr = _childInfo[i + (int)eChild.numberStart].gui as CguiAe;
            // æÈçXL big
            if( i%2 == state ){
                isEnable = true;
            }

            if( !isEnable ){
                ptr.Hide(true);
            }else{
                // \¦É·é
                if( isEnable && !ptr.GetAe().Visible ){
                    ptr.Hide(false);
                    ptr.Open( 0 );
                }
            }
        }


        // exª`
        CguiAe ptrExChr = _childInfo[(int)eChild.exChr].gui as CguiAe;
        // The ex label is reopened only when it becomes visible and hidden whenever ex is off.
        if( _exEnable && !ptrExChr.GetAe().Visible ){
            ptrExChr.Hide(false);
            ptrExChr.Open(0);
        }else if( !_exEnable  ){
            ptrExChr.Hide(true);
        }
    }

    public override void Open(float time)
    {
        base.Open(time);
        // Applies the current ex and power state to the children each time the panel opens.
        UpdateActive();
    }

    protected override void Run(){
        base.Run ();

        // Once the panel is idle, the wait animation is started, and only when it is not already
        // the current one.
        if( GetState() == eGuiState.idle ){
            if( GetPlayNo() != (int)eAnimIdx.wait ){
                Play( (int)eAnimIdx.wait, true, 0f, false );
            }
        }
    }
};
