/*
 * A wipe effect that plays its animation at one speed when opening and another when closing, and
 * plays sound 115 when it opens.
 */
using _TIT02;
using UnityEngine;

public class CguiCoWipeWave : CguiAe
{
	/// <summary>
	/// Animation speed while opening; it can be set per instance in the Unity inspector.
	/// </summary>
	[SerializeField]
	protected float _openScale = 2.25f;

	[SerializeField]
	protected float _closeScale = 3f;

	public override void Open(float time = 0f)
	{
		base.Open(time);
		_ae.SetTimeScale(_openScale);
		CsoundManagerCri.Instance.Play(115, false, 0f, 8, 0, 5);
	}

	public override void Close()
	{
		base.Close();
		// The close speed is applied after base.Close.
		_ae.SetTimeScale(_closeScale);
	}
}
