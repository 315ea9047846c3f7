/*
 * Shared error block with a code and a message, both held as strings.
 */
using System;
using UnityEngine;

namespace elrinex.response.common
{
	[System.Serializable]
	public class Error
	{
		public string code;
		public string message;
	}
}
