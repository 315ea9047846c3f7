/// <summary>
/// How a mission condition compares its value (MissionMasterData.mission*CompType).
/// </summary>
public enum eComp
{
	less	= 0,	// <
	lequal,			// <=
	equal,			// ==
	gequal,			// >=
	greater,		// >
}
