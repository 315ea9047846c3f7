/*
 * One-shot effect. Open plays the lock icon's open animation, plays sound 101 and sets _play. Run
 * closes the effect once the main animation stops, and clears _play so that Close runs once per
 * Open.
 */
using UnityEngine;

public class CguiReChEffScenario : CguiAe
{
	private enum eAe
	{
		main = 0,
		num
	}

	private enum eChild
	{
		icon_lock = 0,
		num,
	}

	private enum eLayer
	{
		chara = 0,
		num,
	}

	private bool _play;

	public CguiReChEffScenario()
	{
		
	}

	public void SetLockTex(Sprite tex)
	{
		// Unlike the overload below, this sets the sprite on this object's own chara layer.
		_ae.SetLayerSprite(ConvLayerIdx( (int)eLayer.chara), tex);
	}

	public void SetLockTex(Sprite body, Sprite haps)
	{
		CguiReChIcnLock lockObj = _childInfo[ (int)eChild.icon_lock].gui as CguiReChIcnLock;
		lockObj.SetLockTex( body , haps);
	}

	protected override void Init()
	{
		base.Init();
		_play = false;
	}

	public override void Open(float time)
	{
		base.Open(time);

		CguiReChIcnLock lock_icon = _childInfo[(int)eChild.icon_lock].gui as CguiReChIcnLock;

		lock_icon.Play((int)CguiReChIcnLock.eAe.open);

		_play = true;


		CsoundManagerCri.Instance.Play( 101, false, 0.0f, 8,0,5);
	}

	protected override void Run()
	{
		base.Run();

		if (_play && !IsPlaying( (int)eAe.main))
		{
			Close();
			_play = false;
		}

	}
}
