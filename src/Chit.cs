using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hit outline of an object: a closed loop of control points (each edge runs from a point to
/// the next and carries its normal and direction). type main is the body, region a breakable
/// part with regionNo. A broken part no longer exists for hits.
/// </summary>
public class Chit : MonoBehaviour
{
	public enum eType
	{
		main	= 0,	// 本体
		region	= 1,	// 部位
	}

	[System.Serializable]
	public class Cctrl
	{
		public GameObject	obj;
		public Vector3		normal;
		public Vector3		dir;
	}

	public eType				type;
	public CmodelCtrl.eRegion	regionNo = CmodelCtrl.eRegion.non;
	public List<Cctrl>			ctrl = new List<Cctrl>();
	public bool					broken;

	public bool IsExist()
	{
		return !broken && ctrl != null && ctrl.Count > 0;
	}
}
