/*
 * Digit display for either a clock-style time or a plain number. SetTime writes minutes and
 * seconds to four layers, plus two lower digits when the display has six layers, taking sprites
 * from a table with eleven entries per colour state. SetValue writes a zero-padded number using
 * the first ten sprites. Init chooses six-digit mode only when there are at least six layers.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//
// ÔÌU¯¶C^[tF[XÌ\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaTimer : CguiAe{

    enum eDigitType{
        digit6,
        digit4
    }

    enum eColorState{
        def,        // ³íFîF
        yellow,     // x³yF
        red,        // xyFÔ
    }

    enum eSprite{
        n00 = 0, n01,
        begin4digits = 2, n02 = begin4digits, n03, n04, n05,
        colon1, colon2,
    };

    int _value = -1;
    eColorState _colorState;
    eDigitType _digitType;

	public void SetTime( int time, bool color = false ){
        // Clamping 5999990 traces to 99:59 with 99 in the two low digits.
        if( time > 5999990 ){
            time = 5999990;
        }

        // When color is false, the colour state returns to def; otherwise the stored state is
        // kept.
        if( color == false ){
            _colorState = eColorState.def;
        }

        // \¦æªE³Å·
        int i=2;
        // Example 754320: after /10 it is 75432, and six-digit mode writes 2 and 3 to layers 0 and
        // 1; after /100 it is 754, giving 4, 3, 2 and 1, which reads 12:34.
        time /= 10;
        // In four-digit mode i stays 2, so the minute and second digits land on layers 0 to 3.
        if( _digitType == eDigitType.digit6 ){
            i = 0;
            // Each colour state owns a block of eleven sprites, so yellow digits start at index 11
            // and red digits at 22.
            _ae.SetLayerSprite( ConvLayerIdx(0), _changeSprite[time%10 + (int)_colorState*11] );        // /1
            _ae.SetLayerSprite( ConvLayerIdx(1), _changeSprite[time%100 / 10 + (int)_colorState*11] );   // /10
        }


        time /= 100;
        _ae.SetLayerSprite( ConvLayerIdx(2-i), _changeSprite[time%10 + (int)_colorState*11] );    // /1
        // %60 gives the seconds, so 754 has 34 seconds and its tens digit is 3; /60 gives 12
        // minutes.
        _ae.SetLayerSprite( ConvLayerIdx(3-i), _changeSprite[time%60 / 10 + (int)_colorState*11] );    // /10
        _ae.SetLayerSprite( ConvLayerIdx(4-i), _changeSprite[time/60 % 10 + (int)_colorState*11] );    // /60
        _ae.SetLayerSprite( ConvLayerIdx(5-i), _changeSprite[time/600 % 10 + (int)_colorState*11] );    // /600
	}

    public void SetValue( int value ){
        // Values above six nines are clamped to six nines.
        if( value > 999999 ){
            value = 999999;
        }

        // _value starts at -1, so the first call always writes its digits.
        if( value != _value ){
            _value = value;
            string str = value.ToString();
            // Pads with zeros to the layer count. Values with more digits than layers are clamped
            // to all nines for the layer count.
            str = str.PadLeft( _layerIdx.Length, '0' );
            // Example with four layers: 12345 stays five characters after padding and becomes
            // "9999".
            if( str.Length > _layerIdx.Length ){
                str = new string( '9', _layerIdx.Length );
            }

            for( int i=0; i<str.Length; i++ ){
                // '0'õ®ÉÇéÌÅ'0'òÁÄ¢½HHH
                _ae.SetLayerSprite( ConvLayerIdx(i), _changeSprite[str[i]-'0'] );
            }
        }
    }
    protected override void Init() {
        base.Init();
        _colorState = eColorState.def;
        // Fewer than six layers selects digit4 (enum value 1); six or more selects digit6.
        _digitType = (eDigitType)( (_layerIdx.Length < 6)? 1:0);
    }
};
