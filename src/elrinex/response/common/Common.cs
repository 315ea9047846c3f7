/*
 * Shared block that most replies carry, holding the session key.
 */
using System;
using UnityEngine;

using elrinex.entity;

namespace elrinex.response.common
{
	[System.Serializable]
	public class Common
	{
		public string sessionKey;
	}
}
