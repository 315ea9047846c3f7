using UnityEngine;

namespace ResourceRepository
{
	/// <summary>
	/// The hit outlines of an object, made at size scale (the object scales it by its own base
	/// scale over this one). The outlines are never drawn, so SetAlways has no effect.
	/// </summary>
	public class ChitRes : MonoBehaviour
	{
		[SerializeField] private Chit[]	_hit;
		[SerializeField] private float	_scale = 1.0f;

		public float scale {
			get { return _scale; }
		}

		public int GetHitCount()
		{
			return (_hit != null) ? _hit.Length : 0;
		}

		public Chit GetHit(int no)
		{
			return _hit[no];
		}

		public void SetAlways(bool always)
		{
		}
	}
}
