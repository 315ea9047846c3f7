/*
 * Maps a status code string to a fixed message name: "0" means SUCCESS, and the U-prefixed codes
 * name SDK failures such as timeout, parse, save, network and initialization errors.
 */
using UnityEngine;

namespace ObteVik
{
	public static class MESSAGE
    {
        public static string GetMessage(string statusCode)
        {
            string message = string.Empty;

            switch (statusCode)
            {
                case "0":
                    message = "SUCCESS";
                    break;
                case "U408":
                    message = "ERROR_TIMEOUT";
                    break;
                case "U9000":
                    message = "ERROR_JSON_PARSE";
                    break;
                case "U9001":
                    message = "ERROR_SAVE_ID";
                    break;
                case "U9002":
                    message = "ERROR_DECRYOTION_UUID";
                    break;
                case "U9008":
                    message = "ERROR_NOT_CONNECTED_NETWORK";
                    break;
                case "U9009":
                    message = "ERROR_NOT_INITIALIZED_DORLATRA_SDK";
                    break;
                case "U9006":
                    message = "ERROR_EMPTY_SESSIONID";
                    break;
                case "U9007":
                    message = "ERROR_EMPTY_PARAMS";
                    break;
                // Any unlisted code, including null, falls through to ERROR_UNKNOWN. Matching is
                // exact and case-sensitive, so "u408" is unknown.
                default:
                    message = "ERROR_UNKNOWN";
                    break;
            }

            return message;
        }
    }
}
