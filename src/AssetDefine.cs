/// <summary>
/// State of a CassetBundle task (load, download or asset load).
/// </summary>
public enum eAssetState
{
	non		= -1,	// not started
	load	= 0,	// running
	success,
	failure,
	cancel,
}

/// <summary>
/// Download set: a file or sound is fetched when its downloadNo (ZDS_TFileList.downloadNo,
/// ZDS_TSoundList.download) is at or below the set asked for.
/// </summary>
public enum eDownload
{
	tutorial	= 1,	// what the tutorial needs
	download	= 2,	// everything
}
