/*
 * Draws one shot either as two sprite layers (shot and additive) or as a laser on a third
 * renderer, chosen by the ammo type. Run advances a local timer each frame. For sprites it sets
 * alpha and scale from the _anim bits; for a laser it scrolls the texture and stretches the quad
 * to the set length. Close resets the timer, and IsCloseEnd ends closing after _fadeTime, or after
 * 0.5 for a laser.
 */
using System;
using UnityEngine;

public class CguiShot : CguiSprite
{
	[Serializable]
	public enum eAnim
	{
		alpha = 0,
		small = 1,
		big = 2
	}

	[Serializable]
	public enum eSprite
	{
		spriteBegin = 0,
		shot = 0,
		shot_add = 1,
		spriteEnd = 2,
		spriteNum = 2,
		laser = 2,
		num = 3
	}

	struct sLaser
	{
		public float offset;

		public float length;

		public float scale;

		public float density;
	}

	[SerializeField]
	private Renderer[] _r;

	private Cshot.eAmmo _ammoID;

	private sLaser _laser;

	private float _time;

	private float _fadeTime;

	/// <summary>
	/// Bit flags used by Run: bit 1 sets alpha to 1 - num3, bit 2 sets the scale to 1 - num3 and
	/// bit 4 sets it to 1 + num3. Bit 2 takes precedence over bit 4.
	/// </summary>
	private int _anim;

	private sShotResize[] _spriteInfo;

	private static readonly float cLaserTexSize = 128f;

	public void SetAnim(int anim)
	{
		_anim = anim;
	}

	public void SetFadeTime(float fadeTime)
	{
		_fadeTime = fadeTime;
	}

	public override void Close()
	{
		_time = 0f;
		base.Close();
	}

	protected override bool IsCloseEnd()
	{
		if (_ammoID == Cshot.eAmmo.laser)
		{
			return _time >= 0.5f;
		}
		return _time >= _fadeTime;
	}

	public void SetAmmoID(Cshot.eAmmo ammoID)
	{
		_ammoID = ammoID;
	}

	public void SetShotSprite(Sprite sprite)
	{
		for (int i = 0; i < _sr.Length; i++)
		{
			_sr[i].sprite = sprite;
			_transform[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Applies at most the first three entries (shot, additive, laser). Run later reads entries 0
	/// and 1 as scale multipliers.
	/// </summary>
	public void SetSpriteInfo(sShotResize[] spriteInfo)
	{
		if (spriteInfo != null)
		{
			_spriteInfo = spriteInfo;
			for (int i = 0; i < spriteInfo.Length && i < 3; i++)
			{
				_transform[i].SetScale(spriteInfo[i].scale);
				_transform[i].SetOffset(spriteInfo[i].offs);
			}
		}
	}

	public void SetLaserMaterial(Material material)
	{
		_r[2].material = material;
		_transform[2].gameObject.SetActive(true);
		_transform[2].SetPivot(new Vector3(0f, -0.5f, 0f), false);
	}

	public void SetLaserScale(float scale)
	{
		_laser.scale = scale;
	}

	public void SetLaserDensity(float density)
	{
		_laser.density = density;
	}

	public void SetLaserLength(float length)
	{
		_laser.length = length;
	}

	protected override void Init()
	{
		base.Init();
		if (_r != null && _r.Length > 0)
		{
			// Rebuilds the transform list from the renderers so its indices match _r. Entries 0
			// and 1 are cast to SpriteRenderer for colour and sprite work.
			_transform = new Ctransform[_r.Length];
			for (int i = 0; i < _r.Length; i++)
			{
				_transform[i] = _r[i].gameObject.GetComponent<Ctransform>();
			}
		}
		_sr = new SpriteRenderer[2];
		_sr[0] = _r[0] as SpriteRenderer;
		_sr[1] = _r[1] as SpriteRenderer;
		_laser = default(sLaser);
		_laser.scale = 1f;
		_anim = 0;
		_spriteInfo = null;
	}

	protected override void Term()
	{
		base.Term();
		_transform = null;
		_sr = null;
		_spriteInfo = null;
	}

	protected override void Run()
	{
		base.Run();
		// The frame step is scaled by the animation speed and is zero while paused, so the close
		// timer also stops.
		float num = Ctime.GetUpdate() * _animSpeed;
		if (_pause)
		{
			num = 0f;
		}
		if (_ammoID == Cshot.eAmmo.laser)
		{
			float x = 1f;
			if (_guiState == eGuiState.close)
			{
				x = 1f - Clerp.LerpSub(_time, 0.5f);
			}
			// Scrolls at three texture lengths per time unit, then removes whole multiples of 128;
			// for example, 300 becomes 44.
			_laser.offset += cLaserTexSize * 3f * num;
			_laser.offset -= cLaserTexSize * (int)(_laser.offset / cLaserTexSize);
			_r[2].material.SetTextureOffset("_MainTex", new Vector2(0f, _laser.offset));
			// The scale splits into a uniform factor and a y stretch. Length 256 with scale 2
			// gives 128 and a final scale of (2x, 256, 2); a density of 4 then tiles the texture
			// 32 times along y.
			float num2 = _laser.length / _laser.scale;
			Vector3 scale = new Vector3(x, num2, 1f) * _laser.scale;
			_transform[2].SetScale(scale);
			if (_laser.density > 0f)
			{
				num2 /= _laser.density;
			}
			_r[2].material.SetTextureScale("_MainTex", new Vector2(1f, num2));
		}
		else
		{
			float num3 = 1f;
			if (_guiState == eGuiState.close && _fadeTime > 0f)
			{
				num3 = Clerp.LerpSub(_time, _fadeTime);
			}
			float a = 1f;
			if ((_anim & 1) != 0)
			{
				a = 1f - num3;
			}
			_sr[0].color = new Color(1f, 1f, 1f, a);
			_sr[1].color = new Color(1f, 1f, 1f, a);
			Vector3 vector = Vector3.one;
			if ((_anim & 2) != 0)
			{
				vector = new Vector3(1f - num3, 1f - num3, 1f);
			}
			else if ((_anim & 4) != 0)
			{
				vector = new Vector3(1f + num3, 1f + num3, 1f);
			}
			Vector3 scale2 = vector;
			Vector3 scale3 = vector;
			if (_spriteInfo != null)
			{
				scale2.x *= _spriteInfo[0].scale.x;
				scale2.y *= _spriteInfo[0].scale.y;
				scale2.z *= _spriteInfo[0].scale.z;
				scale3.x *= _spriteInfo[1].scale.x;
				scale3.y *= _spriteInfo[1].scale.y;
				scale3.z *= _spriteInfo[1].scale.z;
			}
			_transform[0].SetScale(scale2);
			_transform[1].SetScale(scale3);
		}
		_time += num;
	}
}
