// Sound numbers (resource numbers of CsoundManager.Play), sound-set indices and layers.
// Menu sounds 94..101 are the boot sheet's (97 decide, 98 cancel); event voices are registered at
// CeventCtrl.cSoundResourceOffset.

/// <summary>
/// Gimmick sounds, as indices into a gimmick's own sound set, and the catapult gauge's SE numbers.
/// </summary>
public enum eSe
{
	damage			= 0,
	death			= 1,
	deathFade		= 2,
	hitWall			= 3,
	fireWall		= 4,
	fireAreaStart	= 5,

	charge			= 30,	// ループ
	drag			= 31,
	max				= 32,
	bounce			= 33,
}

// Skill SE number.
public static class eSE
{
	public const int skill = 39;
}

public enum eSE_BTL
{
	turn = 43,
}

/// <summary>
/// Sound-set indices of a skill (CskillRes.sound) and the result reward SE numbers (the count-up
/// loop is 1046 as on the result screen; the rest follow in order).
/// </summary>
public static class eSound
{
	public const int voice		= 0;
	public const int gimmick	= 1;

	public enum voiceId
	{
		RewSeA01	= 1042,
		RewSeA03	= 1044,
		RewSeA05	= 1046,	// カウントアップ(ループ)
	}
}

public enum eSoundSe
{
	SE_094 = 94,
}

public enum eSoundSeList
{
	ok1		= 97,
	cancel1	= 98,
}

/// <summary>
/// The checkFrame argument of Play for SEs.
/// </summary>
public enum eCueSheet
{
	active = 5,
}

/// <summary>
/// Boot sheet SEs of the scenario player.
/// </summary>
public static class CsoundBootSheet
{
	public enum eSe
	{
		OPEN_MENU			= 97,
		CLOSE_MENU			= 98,
		EV_SELECT_TIMELIMIT	= 95,	// ループ
		EV_SELECT_TIMEUP	= 99,
	}
}

/// <summary>
/// Scenario sound layers (eSoundLayer numbers). The log voice replays on the event voice layer.
/// </summary>
public static class CsoundLayer
{
	public const int EV_SE		= (int)eSoundLayer.eventSe;
	public const int EV_VOICE2	= (int)eSoundLayer.eventVoice;
}

public enum eEventVoicePlayId
{
	SE = (int)eSoundLayer.eventSe,
}

/// <summary>
/// The scenario's voice set is registered from this number on, so LOG0 + n plays its voice n.
/// </summary>
public enum eCriVoiceBase
{
	LOG0 = CeventCtrl.cSoundResourceOffset,
}

// Index into OptionMasterData's volume triples
public enum eOptVoice
{
	bgm		= 0,
	se		= 1,
	voice	= 2,
}
