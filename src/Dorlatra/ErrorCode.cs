/*
 * Serializable shapes for the authentication server's success and error responses, plus the SDK
 * version string.
 */
using UnityEngine;
using System;

namespace Dorlatra
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	[Serializable]
	public class ResponseData
	{
		public string userUuid;
		public ulong userId;
		public string sessionId;
		public string expireDatetime;
		public string publicUserId;
		/// <summary>
		/// Defaults to "0", which MESSAGE.GetMessage maps to SUCCESS.
		/// </summary>
		public string statusCode = "0";
	}

	[Serializable]
	public class ErrorResponseData
	{
		public int		status;
		public string	code;
		public string	message;
		public int		gameServerResponseCode;
		public string	gameServerResponseMessage;
	}


	public static class DorlatraAuthVersion
	{
		public static string SDK_VERSION = "1.0.0";
	}
}
