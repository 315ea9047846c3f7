/*
 * Master record for one wave of a group: rate fields, wave number and id, a needed item count and
 * a gate id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class EventSonarWaveMasterData
	{
		public long id;

		public long groupId;

		public int rateDeno;

		public int silverCanRate;

		public int goldCanRate;

		public int partsCrashCanRate;

		public int waveNo;

		public long waveId;

		public int needItemNum;

		public long gateId;
	}
}
