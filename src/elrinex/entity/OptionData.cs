/*
 * User option settings: vibration, push and timer flags, with timer start and end times held as
 * int arrays.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class OptionData
	{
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
