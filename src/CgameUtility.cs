/*
 * Static helpers for 2D game math on the XY plane: random points between or around positions, a
 * moving-point-versus-circle test that fills an sColl, vector reflection, and the direction from
 * one position to another as a cosine or a signed angle. CollCircle reuses the static segment and
 * circle shapes, so Initialize must run before it and Terminate releases them.
 */
using UnityEngine;

public class CgameUtility
{
	/// <summary>
	/// Scratch shapes reused by every CollCircle call instead of allocating new ones for each test.
	/// </summary>
	private static Ccollision.Csegment		_seg;
	private static Ccollision.Ccircle		_circle;

	public CgameUtility()
	{
	}

	public static void Initialize()
	{
		_seg		= new Ccollision.Csegment();
		_circle		= new Ccollision.Ccircle();
	}

	public static void Terminate()
	{
		_seg		= null;
		_circle		= null;
	}

	/// <summary>
	/// 2点から乱数で位置をセットする
	/// </summary>
	public static Vector3 GetRandomPos(Vector3 begin, Vector3 end, int dev)
	{
		float str;
		Vector3 pos = Vector3.zero;

		// Random.Range with ints excludes the upper bound, so str is one of dev+1 evenly spaced
		// steps from 0 to 1; with dev 4 it is 0, 0.25, 0.5, 0.75 or 1. The returned z stays 0.
		str = (float)UnityEngine.Random.Range(0, dev + 1) / (float)dev;
		pos.x = (end.x - begin.x) * str + begin.x;

		str = (float)UnityEngine.Random.Range(0, dev + 1) / (float)dev;
		pos.y = (end.y - begin.y) * str + begin.y;

		return pos;
	}

	public static bool CollCircle(Vector3 start, Vector3 end, Vector3 center, float radius, ref sColl coll, bool inner)
	{
		Vector3 move	= end - start;
		Vector3 relative= center - start;
		move.z			= 0f;
		relative.z		= 0f;
		center.z		= 0f;

		float dot = 0f;

		// dot stays 0 when start sits on the center or the move is zero, so those cases fall
		// through to the distance checks.
		if((relative.sqrMagnitude > 0f) && (move.sqrMagnitude > 0f)){
			dot = Vector3.Dot(relative.normalized, move.normalized);
		}

		bool flg = false;

		// A negative dot means the circle center lies behind the move direction, so no hit is
		// reported.
		if(dot < 0f){
		}
		else if( relative.magnitude < radius){
			// Starting inside the circle counts as a hit only when inner is true, and the contact
			// is the start point itself.
			if(inner){
				// 円よりも内部にいたら
				coll.pos = start;
				coll.pos.z = 0f;
				coll.hit = coll.pos;
				coll.normal = coll.pos - center;
				coll.normal.z = 0f;
				if(coll.normal.sqrMagnitude > 0f){
					coll.normal.Normalize();
				}else{
					coll.normal = Vector3.up;
				}
				coll.flg = true;
				flg = true;
			}
		}else{
			// coll is written only on a hit; on a miss its previous contents, including flg, stay
			// as they were.
			if(move.sqrMagnitude > 0f){
				Ccollision.SetSegment(_seg, start, end);
				Ccollision.SetCircle(_circle, center, radius);

				// 線分と円の当たり判定
				Vector2 v1, v2;
				if(Ccollision.CollLineCircle(_seg, _circle, out v1, out v2)){
				
					// Only the first intersection point, v1, is used as the contact.
					coll.pos = new Vector3(v1.x, v1.y, 0f);
					coll.hit = coll.pos;
					// The normal points from the center out to the contact, and Vector3.up stands
					// in when the two coincide.
					coll.normal = coll.pos - center;
					coll.normal.z = 0f;
					if(coll.normal.sqrMagnitude > 0f){
						coll.normal.Normalize();
					}else{
						coll.normal = Vector3.up;
					}
					coll.flg = true;
					flg = true;
				}
			}
		}
		return flg;
	}

	/// <summary> ベクトル反射 </summary>
	public static Vector3 VecReflect(Vector3 move, Vector3 normal)
	{
		// Mirrors move about a plane with the given normal, which is expected to be unit length:
		// move (1,-1) with normal (0,1) gives dot -1 and the result (1,1).
		float dot = Vector3.Dot(move, normal);
		return move - normal * 2f * dot;
	}

	/// <summary> ベクトルのランダムな位置。 </summary>
	public static Vector3 VecRandomPos(Vector3 pos, float radiusMin, float radiusMax)
	{
		float randAngle = UnityEngine.Random.Range(  0f, 360f);
		float randRange = UnityEngine.Random.Range(radiusMin, radiusMax);

		if(randRange > 0f){

			// Rotating the right vector about the z axis keeps the offset in the XY plane, so only
			// pos.x and pos.y change.
			Quaternion q = Quaternion.AngleAxis(randAngle, Vector3.forward);
			Vector3 newPos = q * Vector3.right * randRange;

			pos += newPos;
		}

		return pos;
	}

	/// <summary> ターゲットへのの内積 </summary> 
	public static float GetTargetDot(Vector3 pos, Vector3 target)
	{
		float dot = 0;

		pos.z		= 0f;
		target.z	= 0f;

		// Returns the cosine of the angle between the direction to target and +x; equal positions
		// give 0.
		if(Vector3.Distance(target,pos) > 0){
			dot = Vector3.Dot((target-pos).normalized, Vector3.right);
			dot = Mathf.Clamp(dot, -1f, 1f);
		}
		return dot;
	}

	/// <summary> ターゲットへのの角度取得 </summary> 
	public static float GetTargetDegree(Vector3 pos, Vector3 target)
	{
		// 90 is returned when both points coincide in XY.
		float degree = 90f;

		pos.z		= 0f;
		target.z	= 0f;

		if(Vector3.Distance(target,pos) > 0f){
			Vector3 move = target - pos;
			float dot = Vector3.Dot(move.normalized, Vector3.right);
			dot = Mathf.Clamp(dot, -1f, 1f);
			float rad = Mathf.Acos(dot);
			// Acos only yields 0 to 180 degrees, so the sign comes from the z of the cross
			// product: a target straight below gives dot 0, 90 degrees, cross z -1, and so -90.
			// Results range from -180 to 180.
			if(Vector3.Cross(Vector3.right, move).z < 0){
				rad = -rad;
			}
			degree = rad * Mathf.Rad2Deg;
		}
		return degree;
	}

	/// <summary> 衝突情報 </summary> 
	public struct sColl
	{
		/// <summary>
		/// CollCircle sets hit and pos to the same point and does not set type.
		/// </summary>
		public Vector3		hit;
		public Vector3		pos;
		public Vector3		normal;
		public bool			flg;
		public Chit.eType	type;
	}
}
