/*
 * Static 2D intersection helpers for segments, stored as a start point plus an offset vector, and
 * for circles. A segment covers s + v·t for t from 0 to 1. SetSegment and SetCircle fill
 * caller-owned instances from Vector3 input, dropping z. CollSegments and CollLineCircle return
 * hits through out parameters, which are zero when the result is false.
 */
using UnityEngine;

/// <summary>
/// 衝突判定
/// </summary>
public class Ccollision : MonoBehaviour 
{
	public class Csegment
	{
		/// <summary>
		/// Start point; v is the offset to the end, not a unit direction.
		/// </summary>
		public Vector2 s;
		public Vector2 v;
	}

	public class Ccircle
	{
		public Vector2 center;
		public float radius = 0;
	}

	/// <summary>線分をセットする</summary>
	public static void SetSegment(Csegment seg, Vector3 start , Vector3 end)
	{
		Vector3 vec = end - start;
		seg.s.x = start.x;
		seg.s.y = start.y;
		seg.v = vec;
	}
	
	/// <summary>円をセットする</summary>
	public static void SetCircle(Ccircle circle, Vector3 center , float radius)
	{
		circle.center = center;
		circle.radius = radius;
	}

	/// <summary>線分の交差判定</summary>
	public static bool CollSegments(Csegment seg1, Csegment seg2 , out Vector2 pos)
	{
		pos = Vector2.zero;

		Vector2 vec2 = seg2.s - seg1.s;
		float v1xv2 = Vec2Cross(ref seg1.v,ref seg2.v);
		// Parallel or zero-length segments give a zero cross product and count as no hit,
		// including collinear overlaps.
		if(v1xv2==0)
		{
			return false;
		}
		float v2xv = Vec2Cross(ref vec2,ref seg1.v);
		float v1xv = Vec2Cross(ref vec2,ref seg2.v);
		// t2 is the position along seg1 and t1 the position along seg2, each 0 at the start and 1
		// at the end. Example: seg1 from (0,0) with v (2,0) and seg2 from (1,-1) with v (0,2) give
		// a cross of 4, t2 = 2/4 = 0.5 and t1 = 0.5, so the hit is at (1,0).
		float t2 = v1xv / v1xv2;
		float t1 = v2xv / v1xv2;
		
		const float kEps = 0.00001f;
		// The epsilon lets hits exactly at an endpoint count despite rounding.
		if(t2 + kEps < 0 || t2 - kEps > 1 || t1 + kEps < 0 || t1 - kEps > 1)
		{
			return false;
		}
		pos = seg1.s + seg1.v * t2;
		return true;
	}

	/// <summary>直線と円の交点算出</summary>
	public static bool CollLineCircle(Csegment seg ,Ccircle circle , out Vector2 pos1 , out Vector2 pos2)
	{
		pos1 = Vector3.zero;
		pos2 = Vector3.zero;
		
		// radiusが負の場合は当たりなし.
		if (circle.radius < 0)
		{
			return false;
		}
		
		// 方向ベクトルが0の場合は当たりなし.
		if (seg.v.sqrMagnitude == 0)
		{
			return false;
		}
		
		// 当たり判定で使う各種値を求める.
		Vector2 vec2 = seg.s- circle.center;
		Vector2 vn = seg.v.normalized;
		// Solves |vec2 + t·vn|² = r² for the distance t along the unit direction; the roots are
		// -len1 ± √d.
		float len1 = Vector2.Dot(vec2, vn);
		float len2 = Vector2.Dot(vec2, vec2);
		
		// 方程式の判別式.
		float d = len1 * len1 - len2 + circle.radius * circle.radius;
		
		const float kEps = 0.00001f;
		// Near-tangent cases snap to one touching point, with t1 equal to t2.
		if(Mathf.Abs(d) < kEps)
		{
			d = 0;
		}

		// 交点なし.
		if (d < 0)
		{
			return false;
		}
		
		// Example: start (-5,0), v (10,0), centre at the origin and radius 2 give len1 -5, len2
		// 25, d 4, t1 3 and t2 7, so the points are (-2,0) and (2,0).
		float a1 = Mathf.Sqrt(d);
		float t1 = -len1 - a1;
		float t2 = -len1 + a1;

		// 交点は始点より後方にある.
		// （このとき，交点が現在の始点と弾道線が重なってるケースも除外される）
		if (t1 < 0 || t2 < 0)
		{
			return false;
		}

		// 交点は終端より後方にある.
		if (t1 * t1 > seg.v.sqrMagnitude)
		{
			return false;
		}
		
		// 交点の位置を求める.
		pos1 = vec2 + t1 * vn + circle.center;
		pos2 = vec2 + t2 * vn + circle.center;

		return true;
	}

	/// <summary>ベクトルの外積</summary>
	private static float Vec2Cross(ref Vector2 v1, ref Vector2 v2)
	{
		return v1.x * v2.y - v1.y * v2.x;
	}

	/// <summary>点と直線のキョリ</summary>
	public static float DistanceDotAndLine(Vector2 p , Vector2 a , Vector2 b)
	{
		// Distance to the infinite line through a and b, computed as |ab × ap| / |ab|; coincident
		// a and b return 0.
		Vector2 ab = b - a;
		Vector2 p_a = p - a;
		float abSize = ab.magnitude;
		if(abSize <= 0)
		{
			return 0;
		}
		float cross = Mathf.Abs(Vec2Cross(ref ab,ref p_a));
		return cross / abSize;
	}
}
