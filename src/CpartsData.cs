using UnityEngine;

/// <summary>
/// The parts (enemies, gimmicks) that one wave places, made from the parts master by CwaveData.
/// </summary>
public class CpartsData
{
	/// <summary>
	/// One placed part. enemyType: 0 random zako, 1 escort, 2 attacking escort, 3 boss, 4 boss
	/// camera target, 5 rare boss (in a rare round). scale and moveTurn are min/max pairs.
	/// </summary>
	public class Cparts
	{
		public int			enemyID;
		public int			gimmickID;
		public int			level;
		public int			debuffLevel;
		public int			enemyType;
		public Vector3[]	pos;
		public float[]		scale;
		public int[]		moveTurn;
		public int			moveType;
		public int[]		ban;
		public int[]		wall;
	}

	public Cparts[]		parts;
}
