// Stand-in for the engine's geometry value types (Rect, Bounds, Plane, Ray), with their real arithmetic.
namespace UnityEngine
{
	public struct Rect
	{
		float m_x, m_y, m_width, m_height;

		public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_width = width; m_height = height; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } }
		public float height { get { return m_height; } }

		// setting a min or max edge keeps the opposite edge where it is
		public float xMin { get { return m_x; } set { float max = xMax; m_x = value; m_width = max - m_x; } }
		public float yMin { get { return m_y; } set { float max = yMax; m_y = value; m_height = max - m_y; } }
		public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
		public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

		public Vector2 center { get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); } }
		public Vector2 size { get { return new Vector2(m_width, m_height); } }

		// works for negative width/height too, as the engine's does
		public bool Contains(Vector2 point)
		{
			return point.x >= Mathf.Min(xMin, xMax) && point.x < Mathf.Max(xMin, xMax)
				&& point.y >= Mathf.Min(yMin, yMax) && point.y < Mathf.Max(yMin, yMax);
		}

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height); }
	}

	public struct Bounds
	{
		internal Bounds(Vector3 size) { this.size = size; }

		public Vector3 size { get; }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 origin { get; }
		public Vector3 direction { get; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane
	{
		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			normal = Vector3.Cross(b - a, c - a).normalized;
			distance = -Vector3.Dot(normal, a);
		}

		Vector3 normal;
		float distance;

		// enter: distance along the ray to the plane; false when parallel or behind the origin
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, normal);
			float ndot = -Vector3.Dot(ray.origin, normal) - distance;
			if (Mathf.Approximately(vdot, 0f)) {
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
