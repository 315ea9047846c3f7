/*
 * Reply that carries the title list and the updated user status beside the common and error
 * blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class TitleResponse
	{
		public Common common;
		public Error error;

		public List<TitleData> titleData;
		public UserStatusData updateUserStatusData;
	}
}
