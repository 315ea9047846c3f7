/*
 * Reply that holds a list of enemy records beside the common and error blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class EnemyResponse
	{
		public Common common;
		public Error error;
		public List<EnemyData> data;

	}
}
