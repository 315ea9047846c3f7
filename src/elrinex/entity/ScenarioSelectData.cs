/*
 * Selection state held twice, as four named flags and a selectFlag array that starts null; nothing
 * here keeps the two in step.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioSelectData
	{
		public long id;

		public long scenarioSelectId;

		public bool selectFlagA;

		public bool selectFlagB;

		public bool selectFlagC;

		public bool selectFlagD;

		public bool[] selectFlag = null;
	}
}
