/*
 * Plays one-shot effects at world positions. Each call takes a dynamic pool slot, moves it to the
 * matching screen point and opens it, then returns the slot index, or -1 when CreateDynamic gives
 * none. Explosion uses the enum value as the slot kind, while Popup and Item use kinds 2 and 3 and
 * set sprites on their effect.
 */
using UnityEngine;

public class CexplosionManager : CguiPool
{
	private static CexplosionManager _explosionMgr;

	public static CexplosionManager Instance => _explosionMgr;

	public int Explosion(Vector3 pos, eExplosion explosion)
	{
		int num = CreateDynamic((int)explosion);
		if (num != -1)
		{
			pos = CwtsCtrl.WorldToScreen(pos);
			// The slot's own z replaces the converted depth, so layering follows the pool rather
			// than the world position.
			pos.z = _obj[num].z;
			_gui[num].SetPosition(pos);
			_gui[num].UpdateTransform();
			Open(num, force: false);
		}
		return num;
	}

	public int Popup(Vector3 pos, Sprite sprite)
	{
		int num = CreateDynamic(2);
		if (num != -1)
		{
			pos = CwtsCtrl.WorldToScreen(pos);
			pos.z = _obj[num].z;
			_gui[num].SetPosition(pos);
			_gui[num].UpdateTransform();
			(_gui[num] as CguiChangeSprite).SetSprite(0, sprite);
			(_gui[num] as CguiChangeSprite).SetSprite(1, sprite);
			Open(num, force: false);
		}
		return num;
	}

	public int Item(Vector3 pos, Sprite sprite, bool bad = false)
	{
		int num = CreateDynamic(3);
		if (num != -1)
		{
			pos = CwtsCtrl.WorldToScreen(pos);
			pos.z = _obj[num].z;
			_gui[num].SetPosition(pos);
			_gui[num].UpdateTransform();
			(_gui[num] as CguiGaBitEffect).SetSprite(sprite, !bad);
			Open(num, force: false);
		}
		return num;
	}

	protected override void Init()
	{
		if (_explosionMgr != null)
		{
			Debug.LogWarning("CexplosionManagerは複数作成できません");
			return;
		}
		_explosionMgr = this;
		base.Init();
		// Pool of 32 swap pairs filled on demand by CreateDynamic.
		InitObjectPool(32, -30f, -30f, true, true);
	}

	protected override void Term()
	{
		if (_explosionMgr == this) _explosionMgr = null;
		base.Term();
	}
}
