/*
 * Holds a StudentData list and a GodData list, both null until assigned.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class EventUserDetailData
	{
		public List<StudentData> studentData;

		public List<GodData> godData;
	}
}
