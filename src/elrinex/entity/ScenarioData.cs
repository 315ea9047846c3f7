/*
 * Scenario progress: scenario id, a ScenarioDetailData list and the next
 * StudentScenarioDetailData.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioData
	{
		public long id;

		public long scenarioId;

		public List<ScenarioDetailData> detailData;

		public StudentScenarioDetailData nextStudentDetailData;
	}
}
