/// <summary>
/// AreaMasterData.type (the area type that ReceiveAreaList takes: 1 normal, 3 day of week,
/// 4 limited time, 5 event).
/// </summary>
public enum eAreaType
{
	GameTime	= 4,	// open for a limited time
}

/// <summary>
/// AreaTopMasterData.type: the area type of the carousel entry, plus the boss event.
/// </summary>
public enum eAreaTopType
{
	IkesuEvent	= 5,
	BossEvent	= 6,	// goes to the ikesu_event flow
}

/// <summary>
/// Index into AreaTopMasterData.bannerType.
/// </summary>
public enum eAreaTopBannerIndex
{
	Normal	= 0,
	Limit	= 1,	// shown while no limited-time area is playable
}
