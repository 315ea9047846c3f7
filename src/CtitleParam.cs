using System.Collections.Generic;
using elrinex.entity;

/// <summary>
/// Owned titles (TitleData keyed by titleId), filled by Cserver.
/// </summary>
public class CtitleParam : CbaseParam<TitleData>
{
	/// <summary>
	/// Tab of the title list; other than all, the value is TitleMasterData.category.
	/// </summary>
	public enum eCategory
	{
		all				= 0,
		playRecord		= 1,
		hunterRecord	= 2,
	}

	/// <summary>
	/// Masters of the owned titles in the category, in orderNo order. Titles without a master are
	/// left out.
	/// </summary>
	public static List<TitleMasterData> GetTitleList(eCategory category)
	{
		List<TitleMasterData> list = new List<TitleMasterData>();
		if( _dic == null ) return list;

		foreach( TitleData data in _dic.Values )
		{
			TitleMasterData master = Cserver.GetMasterTitle(data.titleId);
			if( master == null ) continue;
			if( category != eCategory.all && master.category != (int)category ) continue;
			list.Add(master);
		}
		list.Sort((a, b) => {
			if( a.orderNo != b.orderNo ) return a.orderNo.CompareTo(b.orderNo);
			return a.id.CompareTo(b.id);
		});
		return list;
	}
}
