/*
 * Subset of the UserData fields: rank, AP, exp, title, gems, currency, friend counts and points,
 * progress, tutorial, deck, messages and orb counts. Unlike UserData, titleId here is an int, and
 * there is no name, date or code field.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class UserStatusData
	{
		public int rank;

		public int maxAp;

		public int currentAp;

		public int exp;

		public int titleId;

		public int chargedGem;

		public int freeGem;

		public int bonusGem;

		public int ingameCurrency;

		public int friendCount;

		public int maxFriendCount;

		public int receivedFriend;

		public int friendPoint;

		public int progress;

		public int tutorialVer;

		public int mainDeck;

		public bool[] tutorialFinishFlag;

		public string message;

		public int orbCount;

		public int maxOrbCount;

		public string multiMessage;
	}
}
