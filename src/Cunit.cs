using System;
using UnityEngine;

[Serializable]
public class Cunit
{
	private long _charaNo;
	
	private CcharaParam _cp;
	
	private long _godNo;
	
	private CgodParam _gp;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Cunit()
	{
		_charaNo = 0;
		_cp = null;
		_godNo = 0;
		_gp = null;
	}
	
	/// <summary>
	/// キャラNO
	/// </summary>
	public long charaNo
	{
		get {
			return _charaNo;
		}
		// Setting the number also reloads cp from the box, so cp always matches the number unless
		// it is set directly afterwards.
		set {
			_charaNo = value;
			_cp = CcharaBox.Instance.GetParam(_charaNo);
		}
	}

	/// <summary>
	/// 帯NO
	/// </summary>
	public long godNo
	{
		get {
			return _godNo;
		}
		// Setting the number also reloads gp from the box, in the same way as charaNo.
		set {
			_godNo = value;
			_gp = CgodBox.Instance.GetParam(_godNo);
		}
	}

	/// <summary>
	/// キャラパラメータ
	/// 表示役割用
	/// </summary>
	public CcharaParam cp
	{
		get {
			return _cp;
		}
		set {
			_cp = value;
		}
	}
	
	/// <summary>
	/// 帯パラメータ
	/// 表示役割用
	/// </summary>
	public CgodParam gp
	{
		get {
			return _gp;
		}
		set {
			_gp = value;
		}
	}
}
