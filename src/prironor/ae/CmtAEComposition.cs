/*
 * Plain data holder whose properties each read and write only their own private field, with no
 * checks or side effects, so values such as transform stay null until assigned.
 */
using UnityEngine;

namespace prironor.ae
{
	public class CmtAEComposition
	{
		public Transform transform
		{
			get
			{
				return this._transform;
			}
			set
			{
				this._transform = value;
			}
		}

		public Vector3 anchor
		{
			get
			{
				return this._anchor;
			}
			set
			{
				this._anchor = value;
			}
		}

		public Color color
		{
			get
			{
				return this._color;
			}
			set
			{
				this._color = value;
			}
		}

		public Vector3 size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
			}
		}

		public int updateSprite
		{
			get
			{
				return this._updateSprite;
			}
			set
			{
				this._updateSprite = value;
			}
		}

		public float zz
		{
			get
			{
				return this._zz;
			}
			set
			{
				this._zz = value;
			}
		}

		private Transform _transform;

		private Vector3 _anchor;

		/// <summary>
		/// Until assigned this is (0,0,0,0), transparent black, and the Vector3 fields are zero.
		/// </summary>
		private Color _color;

		private Vector3 _size;

		private int _updateSprite;

		private float _zz;
	}
}
