using UnityEngine;

namespace ResourceRepository
{
	/// <summary>
	/// The hit outlines of an object, made at size scale (the object scales it by its own base
	/// scale over this one). With SetAlways the scene view draws the outlines as gizmos.
	/// </summary>
	public class ChitRes : MonoBehaviour
	{
		[SerializeField] private Chit[]	_hit;
		[SerializeField] private float	_scale = 1.0f;
		[SerializeField] private bool	_always;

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
			_always = always;
		}

		// Each outline that still exists, point to point as a closed loop.
		void OnDrawGizmos()
		{
			if(!_always || _hit == null) {
				return;
			}
			foreach(Chit hit in _hit) {
				if(hit == null || !hit.IsExist()) {
					continue;
				}
				for(int i = 0; i < hit.ctrl.Count; i++) {
					Gizmos.DrawLine(hit.ctrl[i].obj.transform.position, hit.ctrl[(i + 1) % hit.ctrl.Count].obj.transform.position);
				}
			}
		}
	}
}
