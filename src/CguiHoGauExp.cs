/*
 * Draws an experience or AP gauge. SetGaugeType swaps the gauge layer's sprite, and SetRate slides
 * the mask layer sideways to reveal the fill.
 */
using UnityEngine;

public class CguiHoGauExp : CguiAe {
  enum eSprite
  {
    exp = 0,

    ap,

    num,
  };

  enum eLayer
  {
    mask = 0,

    gauge,
  };

  public enum eGaugeType
  {
    exp = 0,  //経験値

    ap,       //AP
  };

  const float c_initOfs = 27.5f;
  const float gaugeX = 218.5f;

	public CguiHoGauExp()
	{
	}


	/**
	 * @breif 獲得ゲージ設定
	 */
	public void SetGaugeType( eGaugeType type ) 
	{
    Sprite sprite = null; 
    switch( type ) {
      case eGaugeType.exp:
        sprite = _changeSprite[(int)eSprite.exp];
        break;

      case eGaugeType.ap:
        sprite = _changeSprite[(int)eSprite.ap];
        break;
    }

    _ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.gauge ), sprite );
  }

  public void SetRate( float rate )
  {
    // Mask x = 27.5 + 218.5·rate: rate 0 gives 27.5, 0.5 gives 136.75, and 1 gives 246.
    Vector3 ofs = new Vector3( c_initOfs + gaugeX * rate, 0.0f, 0.0f );
    _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mask), ofs);
  }
}
