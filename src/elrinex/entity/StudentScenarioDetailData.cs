/*
 * Scenario detail id with openItemId and openItemNum.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentScenarioDetailData
	{
		public long scenarioDetailId;

		public long openItemId;

		public int openItemNum;
	}
}
