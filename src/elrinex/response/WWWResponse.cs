using elrinex.response.common;
using System;

namespace elrinex.response
{	[System.Serializable]
	public class WWWResponse<T>     //現在のレスポンスを汎用的に
    {
		/// <summary>
		/// Carries no meaning in C#.
		/// </summary>
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Defaults to false when absent from the reply.
		/// </summary>
		public bool success;	// null になるとき用
    	/// <summary>
    	/// Null when the server omits it.
    	/// </summary>
    	public string message;	// null になるとき用
		/// <summary>
		/// Only some replies fill the credential fields.
		/// </summary>
		public string password;	//種類により使う
    	/// <summary>
    	/// Session key for replies that send it.
    	/// </summary>
    	public string sessionKey;	//種類により使う
    	/// <summary>
    	/// Payload typed by the caller.
    	/// </summary>
    	public T resObject;		// Generic型でいいかと思われる
		/// <summary>
		/// Changed user records.
		/// </summary>
		public UpdateData updateData;	//種類により使う
		/// <summary>
		/// Set when the call fails.
		/// </summary>
		public Error error;
    }
}
