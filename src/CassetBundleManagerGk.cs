/*
 * Creates a GK bundle for each request and starts its load. Only asynchronous bundles are kept in
 * the inherited _list, because synchronous ones finish inside Load.
 */
using UnityEngine;

public class CassetBundleManagerGk : CassetBundleManager
{
	public CassetBundleManagerGk():base()
	{
	}

	public override CassetBundle Load(ePath path, string filename, bool async)
	{
		CassetBundleGk bundle = new CassetBundleGk();
		bundle.Load(path, filename, async);		
		if (async == true)
		{
			_list.Add(bundle);
		}
		return bundle;
	}
}
