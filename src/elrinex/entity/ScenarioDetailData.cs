/*
 * State of one scenario detail, its ScenarioSelectData list and a play-possible flag.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioDetailData
	{
		public long id;

		public long scenarioDetailId;

		public int state;

		public List<ScenarioSelectData> selectData;

		public bool playPossibleFlag;
	}
}
