// Stand-in for the crypto library's native part (Cytatro key context and ODF codec): AES-CBC on System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace Selsavio
{
	// Key context: the key and the IV the caller hands it.
	public class Cytatro
	{
		internal readonly byte[] key;

		public byte[] IV { get; set; }

		// request is the caller's KEY_REQUEST value (that enum lives in the game's assembly); one AES key serves all.
		public Cytatro(byte[] key, Enum request)
		{
			this.key = (byte[])key.Clone();
		}
	}

	// Codec over a key context. Every ENCODE variant maps to AES-CBC with PKCS7 padding, so Decode needs no type.
	public class ODF
	{
		public class Result
		{
			public byte[] Data;
		}

		readonly Cytatro _cytatro;

		public ODF(Cytatro cytatro)
		{
			_cytatro = cytatro;
		}

		Aes Create()
		{
			Aes aes = Aes.Create();
			aes.Key = _cytatro.key;
			return aes;
		}

		// encode is the caller's ENCODE value.
		public Result Encode(byte[] data, Enum encode)
		{
			using (Aes aes = Create()) {
				return new Result { Data = aes.EncryptCbc(data, _cytatro.IV, PaddingMode.PKCS7) };
			}
		}

		// Data is null when the input is not a valid stream for this key and IV.
		public Result Decode(byte[] data)
		{
			using (Aes aes = Create()) {
				try {
					return new Result { Data = aes.DecryptCbc(data, _cytatro.IV, PaddingMode.PKCS7) };
				} catch (CryptographicException) {
					return new Result();
				}
			}
		}
	}
}
