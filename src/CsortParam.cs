/*
 * Stores one list kind's chosen sort and its element and ability filter flags; CsortState keeps
 * one per list kind, and Csort reads and writes it.
 */
using UnityEngine;

[System.Serializable]
public class CsortParam{

	private int _sortNo;
	private int[] _sortTable;
	private bool[]	_filterAbiTable;
	private bool[]	_filterEleTable;

	public CsortParam(){
	}

	// ソート対象.
	public int sortNo{
		get{ return _sortNo; }
		set{ _sortNo = value; }
	}

	// ソート対象保持テーブル（小）.
	public int[] sortTable{
		get{ return _sortTable; }
		set{ _sortTable = value; }
	}

	// 能力絞り込みフラグ.
	public bool[] filterAbiTable{
		get{ return _filterAbiTable; }
		set{ _filterAbiTable = value; }
	}

	// 属性絞り込みフラグ.
	public bool[] filterEleTable{
		get{ return _filterEleTable; }
		set{ _filterEleTable = value; }
	}

	/// <summary>
	/// Resets to the first sort entry with only element flag 0 on and every ability flag off; null
	/// tables are skipped.
	/// </summary>
	public void ClearFlag(){
		_sortNo = 0;
		if (_filterEleTable != null) {
			for (int i = 0; i < _filterEleTable.Length; i++) {
				if (i == 0)
					_filterEleTable [i] = true;
				else
					_filterEleTable [i] = false;
			}
		}
		if (_filterAbiTable != null) {
			for (int i = 0; i < _filterAbiTable.Length; i++) {
				_filterAbiTable [i] = false;
			}
		}
	}
}
