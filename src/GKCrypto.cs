/*
 * Static wrapper that builds one Cytatro cipher from a fixed key and IV, wraps it in an ODF codec,
 * and encodes or decodes byte arrays in TAKESHI mode. Initialize must run before Encode or Decode,
 * which otherwise throw OyoyoException. Calling Initialize again keeps the existing objects and
 * only logs warnings.
 */
using UnityEngine;
using Selsavio;

public class GKCrypto {

	public class OyoyoException : System.Exception {
		public OyoyoException() : base("ODF not found.") {}
	}
	
	//【秘密鍵】
	static private readonly byte[] key = new byte[16];
	static private readonly byte[] iv  = new byte[16];

	private static Cytatro _cytatro = null;
	private static ODF		_odf = null;
	
	public static void Initialize () {
		if (_cytatro == null) {
			_cytatro = new Cytatro (key, KEY_REQUEST.TAKESHI);
			_cytatro.IV = iv;
		} else
			UnityEngine.Debug.LogWarning("cytatro already initialized.");
		
		if (_odf == null)
			_odf = new ODF (_cytatro);
		else
			UnityEngine.Debug.LogWarning("odf already initialized.");
		
		UnityEngine.Debug.Log ("GK initialized.");
	}
	
	public static byte[] Encode(byte[] target) {
		if (_odf == null)
			throw new OyoyoException();
		
		ODF.Result result = _odf.Encode(target, ENCODE.TAKESHI);
		return result.Data;
	}

	public static byte[] Decode (byte[] target) {
		if (_odf == null)
			throw new OyoyoException();
		
		ODF.Result result = _odf.Decode(target);
		return result.Data;
	}
}
