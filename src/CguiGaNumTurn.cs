/*
 * Number display whose two layers change with the value. At 2 they turn yellow and grow to 1.2. At
 * 1 or less they turn red, and at 1 Run pulses their scale. Other values give white at scale 1.
 * StartAnim starts a three-stage punch of the scale, which Run plays only while the value is not
 * 1.
 */
using UnityEngine;

public class CguiGaNumTurn : CguiNumberBase
{
	//
	// 自クラスの静的メンバ変数
	//
    static readonly Color cMiddle = new Color(255f/255f, 224f/255f, 0f);

    /// <summary>
    /// Length of stage 1 of the punch, also used as the end test of stage 2.
    /// </summary>
    const float cStateTime = 0.4f;

	//
	// 自クラスのメンバ変数
	//


	private float _time=0f;


	/// <summary>
	/// True while the punch runs; _attackState is its stage, 0 to 2.
	/// </summary>
	private bool _attack = false;
	private int _attackState=0;
	//
	// 自クラスのパブリックメソッド
	//
	public void StartAnim()
	{
		// Restarts the punch from stage 0 even if one is running.
		_attack = true;
		_time = 0f;
		_attackState = 0;
	}
	//
	// 自クラスのプロテクテッド/プライベートメソッド
	//
	/// <summary>
	/// 値が変わった際に描画物を変更する用の仮想関数
	/// </summary>
	protected override void UpdateNumber(int val)
	{
		base.UpdateNumber(val);
		if (val == 2) {
			_ae.SetLayerColor(ConvLayerIdx(0), cMiddle);
			_ae.SetLayerScale(ConvLayerIdx(0), new Vector3(1.2f, 1.2f, 1.2f));
			_ae.SetLayerColor(ConvLayerIdx(1), cMiddle);
			_ae.SetLayerScale(ConvLayerIdx(1), new Vector3(1.2f, 1.2f, 1.2f));
		} else if (val <= 1) {
			_ae.SetLayerColor(ConvLayerIdx(0), Color.red);
			_ae.SetLayerColor(ConvLayerIdx(1), Color.red);
		} else {
			// Shared timer is reset here, so leaving 1 or 2 restarts both the pulse and the punch
			// stage timing.
			_time =0f;
			_ae.SetLayerScale(ConvLayerIdx(0),Vector3.one);
			_ae.SetLayerColor(ConvLayerIdx(0), Color.white);
			_ae.SetLayerScale(ConvLayerIdx(1), Vector3.one);
			_ae.SetLayerColor(ConvLayerIdx(1), Color.white);
		}
	}


	protected override void Run ()
	{
		base.Run();

		if (m_value == 1) {
			Vector3 scale = Vector3.one;
			// Sin gives -1 to 1, so the scale runs from 1.25 to about 1.583.
			float scaleFloat = (UnityEngine.Mathf.Sin(_time) + 1f) / 6f+ 1.25f;

			scale.x = scaleFloat;
			scale.y = scaleFloat;

			_ae.SetLayerScale(ConvLayerIdx(0), scale);
			_ae.SetLayerScale(ConvLayerIdx(1), scale);
			_time += Ctime.GetUpdate() * 12f;
			if(_time > 360f){
				_time -= 360f;
			}
		} else if(_attack){
			Vector3 scale = Vector3.one;
			float scaleMul=1f;


			switch(_attackState){
			case 0:
				// Stage 0 grows from 1.25 by 0.75 of the Clerp.LerpAdd result over 0.1 and
				// switches after 0.12.
				scaleMul = 1.25f + Clerp.LerpAdd(_time,0.1f)*0.75f;
				if (_time > 0.120000005f ) {
					_attackState=1;
					_time = 0f;
				}
				break;
			case 1:
				// Stage 1 shrinks from 1.85 by 0.8 of the Clerp.Lerp result, so a result of 1
				// gives 1.05, where stage 2 starts.
				scaleMul = 1.85f - Clerp.Lerp(_time,cStateTime)*0.8f;
				if (_time > cStateTime) {
					_attackState=2;
					_time = 0f;
				}
				break;
			case 2:
				scaleMul = 1.05f + Clerp.Lerp(_time,0.16000001f)*0.2f;
				// Stage 2 eases over 0.16 but ends only once cStateTime has passed.
				if (_time >cStateTime) {
					_attack = false;
				}
				break;
			}

			scale.x = scaleMul;
			scale.y = scaleMul;
			_ae.SetLayerScale(ConvLayerIdx(0), scale);
			_ae.SetLayerScale(ConvLayerIdx(1), scale);

			// Time advances after the scale is set, so each stage's first frame uses time 0.
			_time += Ctime.GetUpdate();
		}
	}
}
