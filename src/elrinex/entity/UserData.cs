/*
 * Full account record: name, rank, AP and exp, title, three gem balances, in-game currency with
 * its max, friend counts and friend points by source, date strings, inherit and friend codes,
 * tutorial progress, main deck, messages, orb counts and user id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class UserData
	{
		public string playerName;

		public int rank;

		public int maxAp;

		public int currentAp;

		public int exp;

		public long titleId;

		public int chargedGem;

		public int freeGem;

		public int bonusGem;

		public int ingameCurrency;

		public int friendCount;

		public int maxFriendCount;

		public int receivedFriend;

		public string birthday;

		public string registDatetime;

		public string lastLoginDatetime;

		public string lastConsumeAp;

		public string inheritCode;

		public string inheritPassword;

		public string friendCode;

		public string authority;

		public bool pushSend;

		public int friendPoint;

		public int progress;

		public int tutorialVer;

		public int mainDeck;

		/// <summary>
		/// tutorialFinishFlag starts null, so index it only after a null check.
		/// </summary>
		public bool[] tutorialFinishFlag = null;

		public string message;

		public int orbCount;

		public int maxOrbCount;

		public long userId;

		public string multiMessage;

		public int continueGemCount;

		public int maxIngameCurrency;

		/// <summary>
		/// These four friend point fields sit beside the friendPoint total; nothing in this class
		/// derives one from the others.
		/// </summary>
		public int friendUserFriendPoint;

		public int normalUserFriendPoint;

		public int npcFriendPoint;

		public int useItemNpcFriendPoint;
	}
}
