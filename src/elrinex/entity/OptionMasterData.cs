/*
 * Option master record: float arrays for game, event and menu volume, a sensitivity value, and the
 * same flags and timer arrays that OptionData carries.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class OptionMasterData
	{
		public long id;

		/// <summary>
		/// The three volume arrays have no initializer and stay null until assigned.
		/// </summary>
		public float[] gameVolume;

		public float[] eventVolume;

		public float[] menuVolume;

		public int sensitivity;

		public bool vibrationFlag;

		public bool apPushFlag;

		public bool bpPushFlag;

		public bool areaPushFlag;

		public bool eventPushFlag;

		public bool notificationPushFlag;

		public bool timerEnableFlag;

		public int[] timerStartTime;

		public int[] timerEndTime;
	}
}
