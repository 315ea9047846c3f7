using System;

/// <summary>
/// The player's own data as the client holds it (CuserStatus.GetUserData()); Cserver fills it from
/// PlayerResponse and UserStatusData. Also built by hand for another player's profile.
/// </summary>
public class CuserData
{
	/// <summary>
	/// Indices into tutorialFinishFlag.
	/// </summary>
	public enum eFinishTutorial
	{
		// Flag 0: the main tutorial (ids 101 to 10001), which ends on the home screen. The first
		// gacha step lies inside it.
		HOME		= 0,
		gacha1Step	= 0,
	}

	public long		userID;
	public string	name;
	public DateTime	birth;
	public int		rank;
	public uint		exp;
	public long		titleId;

	public int		maxAp;
	public int		currentAp;
	public int		nextRecoverApSec;
	public int		allRecoverApSec;

	// Gems: charged, free and bonus.
	public int		payDia;
	public int		freeDia;
	public int		bonusDia;
	public int		allDia { get { return payDia + freeDia + bonusDia; } }

	public uint		money;
	public int		maxIngameCurrency;

	public int		friendCount;
	public int		maxFriendCount;
	public int		receivedFriend;
	public int		friendPoint;
	public string	friendCode;

	public DateTime	registDatetime;
	public DateTime	lastLoginDatetime;
	public DateTime	lastConsumeAp;

	public string	inheritCode;
	public string	inheritPassword;
	public string	authority;
	public bool		pushSend;

	public int		progress;
	public int		tutorialVer;
	public long		tutorialID;
	public bool[]	tutorialFinishFlag;

	public int		mainDeck;
	public string	message;
	public string	multiMessage;
	public int		orbCount;
	public int		maxOrbCount;
	public int		continueGemCount;
}
