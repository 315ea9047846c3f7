/*
 * Training background whose effect child (index 1) is shown or hidden by a stored flag. The flag
 * is true after Init and is reapplied on each Open, so the choice survives reopening.
 */
using System;

public class CguiBgTraining : CguiAe
{
	[Serializable]
	private enum eChild
	{
		bg = 0,
		effect = 1
	}

	private bool _effect;

	public void SetEffect(bool effect)
	{
		_effect = effect;
		if (_childInfo != null && _childInfo.Length > 1)
		{
			_childInfo[1].gui.gameObject.SetActive(effect);
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		if (_childInfo != null && _childInfo.Length > 1)
		{
			_childInfo[1].gui.gameObject.SetActive(_effect);
		}
	}

	protected override void Init()
	{
		base.Init();
		_effect = true;
	}
}
