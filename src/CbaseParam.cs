/*
 * Static lookup of T objects by long key. Each closed type T gets its own dictionary, and
 * Initialize must run before any other call.
 */
using System.Collections.Generic;

public class CbaseParam<T> where T : class
{
	static protected Dictionary<long, T> _dic;

	public CbaseParam()
	{
	}

	static public void Initialize()
	{
		_dic = new Dictionary<long, T>();
	}

	static public void Clear()
	{
		_dic.Clear();
	}

	static public bool IsParam(long KeyId)
	{
		return _dic.ContainsKey(KeyId);
	}

	static public void AddParam(long KeyId, T data)
	{
		// Dictionary.Add throws when the key is already present; GetParam returns null for a
		// missing key.
		_dic.Add(KeyId, data);
	}

	static public T GetParam(long KeyId)
	{
		if (IsParam(KeyId) == false)
		{
			return null;
		}
		return _dic[KeyId];
	}
}
