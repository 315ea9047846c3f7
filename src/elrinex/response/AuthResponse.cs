/*
 * Authentication result, giving the session key, password and public user ID beside the common and
 * error blocks.
 */
using System;
using UnityEngine;

using elrinex.response.common;

namespace elrinex.response
{
	[System.Serializable]
	public class AuthResponse
	{
		public Common common;
		public Error error;

		public string sessionKey;
		public string password;
		public string publicUserId;
	}
}
