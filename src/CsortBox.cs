/*
 * Holds entries keyed by a long unique ID together with a cached sorted list of them, and
 * subclasses supply the ordering through CompareSort. Create must run before any other call. Sort
 * rebuilds the list only when the entry count or sort type has changed, and otherwise just
 * reverses it when the order flips. GetParam(long) looks up by ID and GetParam(int) indexes the
 * sorted list, so an int argument selects the sorted view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CsortBox<T> where T : class {

	public CsortBox(){
	}

	// ディクショナリー本体.	
	protected Dictionary<long, T>	_dic		;
	// ソート済みリスト.	
	protected List<T>				_sort		;

	// 生成UniqueID最終値.
	protected	long			_uniqueCount;
	// ソートの仕方.
	protected eSortOrder		_orderID	;
	protected int				_sortType	;
	protected int				_sortCount	;

	public long uniqueCount{
		get{
			return _uniqueCount;
		}
		set {
			_uniqueCount = value;
		}
	}

	/// <summary>
	/// A _sortType of -1 and an order of non mark that no sort has run yet.
	/// </summary>
	public virtual void Create(){
		_dic			= new Dictionary<long, T> ();
		_sort			= new List<T> ();
		_orderID		= eSortOrder.non;
		_sortType		= -1;
		_sortCount		= 0;
		_uniqueCount	= 0;
	}

	public void Destroy(){
		_dic		= null;
		_sort		= null;
	}

	public void Clear(){
		_orderID		= eSortOrder.non;
		_sortType		= -1;
		_sortCount		= 0;
		_uniqueCount	= 0;
		if( _dic != null ){		_dic.Clear();}
		if( _sort != null ){	_sort.Clear();}
	}
	
	public virtual void AddParam( T param, long uniqueID){
		// 重複する場合はthrowException.
		_dic.Add(uniqueID,param);
	}
	// パラメータ数取得.
	public int GetParamCount(){
		return _dic.Count;
	}

	// ソート後パラメータ数取得.
	public int GetSortParamCount(){
		return _sort.Count;
	}

	public T GetParam(long uniqueID){
		T param = null;
		if( _dic.ContainsKey(uniqueID) ){
			param = _dic[uniqueID];
		}
		return param;
	}

	/// <summary>
	/// Removing an entry leaves the sorted list as it is until a later Sort or UpdateSort rebuilds
	/// it.
	/// </summary>
	public void RemoveParam(long uniqueID){
		if( _dic.ContainsKey(uniqueID) ){
			_dic.Remove(uniqueID);
		}
	}

	/// ソート（ソートタイプ＆ソートオーダー）.
	/// 
	public void Sort(int sortType, eSortOrder orderID){
		if( sortType == -1 || orderID == eSortOrder.non ){
			Debug.Log("CsortBox.Sort() : 不正な値");
			return ;
		}
		if( _sortCount == _dic.Count && _sortType == sortType ){
			if( _orderID != orderID ){
				_orderID = orderID;
				_sort.Reverse();
			}
		}else if( _sortCount != _dic.Count || _sortType != sortType ){
			_sortType	= sortType;
			_orderID	= orderID;
			_sortCount	= _dic.Count;

			UpdateSort();
		}
	}

	// ソートの仕方.
	protected virtual int CompareSort( T param1, T param2, int sortType ){
		return 0;
	}

	/// <summary>
	/// Always rebuilds: sorts ascending by CompareSort, then reverses for descending. The base
	/// CompareSort returns 0 for every pair, so the order is then unspecified.
	/// </summary>
	public void UpdateSort(){
		// ソート実行.
		_sort.Clear();
		foreach( long id in _dic.Keys ){
			_sort.Add(_dic[id]);	
		}

		_sort.Sort(delegate(T param1, T param2) {
			return CompareSort( param1, param2, _sortType );
		});
		if( _orderID == eSortOrder.descending ){
			_sort.Reverse();
		}
	}

	public T GetParam(int sortNo){
		T param = null;
		if( sortNo >= 0 && sortNo < _sort.Count ){
			param = _sort[sortNo];
		}
		return param;
	}
	
	/// すべてのパラメータを取得する.
	/// 
	public Dictionary<long, T> GetDictionary(){
		return _dic;
	}
	
	/// 現在内保持しているどのディクショナリすべてを 引数の_dicに置き換える.
	/// 
	public void Replace( Dictionary<long, T> dic, long uniqueCount ){
		if( dic == null ){
			return;
		}
		// Clear also zeroes _uniqueCount before the passed value replaces it; entries are re-added
		// into this box's own dictionary.
		Clear();
		foreach( long id in dic.Keys ){
			// 重複する場合はthrowException.
			_dic.Add(id,dic[id]);
		}
		_uniqueCount = uniqueCount;
	}
}
