using UnityEngine;

[System.Serializable]
public class Cdeck
{
	private Cunit[] _units;

	/// <summary>
	/// チーム名
	/// </summary>
	private string _teamName;

	/// <summary>
	/// UniqueID
	/// サーバーパラメータ時のみ
	/// </summary>
	private long _uniqueID;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Cdeck()
	{
		// Every deck holds four units, all created here so slots are never null; this screen uses
		// only the first three.
		_units = new Cunit[4];
		for (int i=0; i<_units.Length; ++i) {
			_units[i] = new Cunit();
		}
	}

	/// <summary>
	/// Cunit
	/// </summary>
	public Cunit[] units
	{
		get {
			return _units;
		}
	}

	/// <summary>
	/// teamName
	/// </summary>
	public string teamName
	{
		get {
			return _teamName;
		}
		set {
			_teamName = value;
		}
	}

	/// <summary>
	/// uniqueID
	/// </summary>
	public long uniqueID
	{
		get {
			return _uniqueID;
		}
		set {
			_uniqueID = value;
		}
	}
}
