/*
 * Links an offering user id to a target user id, with type, cooperation count, favorite flag and a
 * nested FriendDetailData; its dates are strings and are never parsed in this class.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class FriendData
	{
		public long id;

		public long offerUserId;

		public long targetUserId;

		public int type;

		public string confirmDate;

		public string offerDate;

		public int coopNum;

		public string coopDate;

		public bool favoriteFlag;

		public FriendDetailData detailFriendData;
	}
}
