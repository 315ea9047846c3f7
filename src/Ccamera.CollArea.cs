using UnityEngine;

public partial class Ccamera
{
	/// <summary>
	/// カメラエリアとの当たり判定
	/// Sweeps start→end against the four edges of the camera area (GetPoint order, top right
	/// going round anticlockwise), each moved inward by radius. Only a movement going out through
	/// an edge counts. Returns the edge number of the nearest crossing or -1; hit is the crossing
	/// point and wall the inward unit normal of that edge.
	/// </summary>
	private int CollArea(ref Vector3 start, ref Vector3 end, out Vector3 hit, out Vector3 wall, float radius, float scale)
	{
		int		result = -1;
		float	nearest = 0.0f;

		hit		= end;
		wall	= Vector3.zero;

		Vector3	move = end - start;
		move.z = 0.0f;
		if(move.sqrMagnitude <= 0.0f || _point == null) {
			return result;
		}

		Ccollision.SetSegment(_seg1, start, end);

		for(int i = 0; i < _point.Length; i++)
		{
			Vector3	p0 = GetPoint(i, scale);
			Vector3	p1 = GetPoint((i + 1) % _point.Length, scale);
			Vector3	edge = p1 - p0;
			edge.z = 0.0f;
			if(edge.sqrMagnitude <= 0.0f){ continue; }

			// Left of an anticlockwise edge is inside.
			Vector3	normal = new Vector3(-edge.y, edge.x, 0.0f).normalized;
			if(Vector3.Dot(move, normal) >= 0.0f){ continue; }

			p0 += normal * radius;
			p1 += normal * radius;
			Ccollision.SetSegment(_seg2, p0, p1);

			Vector2	pos;
			if(!Ccollision.CollSegments(_seg1, _seg2, out pos)){ continue; }

			float	dist = (pos - new Vector2(start.x, start.y)).sqrMagnitude;
			if(result == -1 || dist < nearest)
			{
				result	= i;
				nearest	= dist;
				hit		= new Vector3(pos.x, pos.y, end.z);
				wall	= normal;
			}
		}

		return result;
	}
}
