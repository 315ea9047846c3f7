// 描画系>フォント:定義
public enum eSortOrder{
	/// <summary>
	/// non is -1, outside the zero-based real sort orders.
	/// </summary>
	non = -1,
	ascending = 0,
	descending,
}

public enum eFontAnchor
{
	ul		,
	uc		,
	ur		,
	ml		,	
	mc		,
	mr		,
	ll		,
	lc		,
	lr		,
}
