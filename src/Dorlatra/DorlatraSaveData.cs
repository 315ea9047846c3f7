/*
 * Stores the player's ids in two files under the app's external files directory. The numeric user
 * id is written as plain decimal text and cached in _user_id. The uuid and public user id share
 * one EncryptData record, which is packed with MsgPack, XORed byte by byte with the ASCII key and
 * written as three-digit decimal numbers. Every save rewrites the whole record from the static
 * encryptData. Updating one field therefore keeps the other only if encryptData already holds it,
 * as it does after a Get call has run Decryption.
 */
using UnityEngine;
using System.IO;
using System.Text;
using MsgPack;

namespace Dorlatra
{
	public class DorlatraSaveData : MonoBehaviour
	{
		private class EncryptData
		{
			public ulong? user_id = null;
			public string uuid = string.Empty;
			public string public_user_id = string.Empty;
		}

		/// <summary>
		/// Evaluated once, when the class is first used, which is also when the Wi-Fi lookup in
		/// DorlatraKey runs.
		/// </summary>
		static readonly string EncryptKey = DorlatraKey.GetEncryptKey();
		static readonly string SaveDirectory = DorlatraSavePath.externalFilesPath + "/dorlatra";
		static readonly string SaveBytesPath = SaveDirectory + "/dorlatra_save.bytes";
		static readonly string SaveTxtPath = SaveDirectory + "/dorlatra_save.txt";
		static readonly ObjectPacker Packer = new ObjectPacker();
		static EncryptData encryptData = new EncryptData();
		static ulong? _user_id = null;

		public static string GetUuid(){
			try
			{
				EncryptData ed = Decryption();
				return ed.uuid;
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static bool SaveUuid(string uuid)
		{
			encryptData.uuid = uuid;
			return Encryption(encryptData);
		}

		public static bool RemoveUuid()
		{
			encryptData.uuid = string.Empty;
			return Encryption(encryptData);
		}

		public static ulong GetUserId()
		{
			if (_user_id == null)
			{
				// A missing or unreadable file gives null, which is cached as 0, so 0 stands for
				// no saved user.
				_user_id = GetSaveData();
				if(_user_id == null)
				{
					_user_id = 0;
				}
			}
			return (ulong)_user_id;
		}

		public static bool SaveUserId(ulong user_id)
		{
			return SaveTxtData(user_id);
		}

		public static bool RemoveUserId()
		{
			// With no argument, SaveTxtData writes an empty file. GetSaveData later fails to parse
			// it, so the id reads back as 0.
			_user_id = null;
			return SaveTxtData();
		}

		public static string GetPublicUserId()
		{
			try
			{
				EncryptData ed = Decryption();
				return ed.public_user_id;
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static bool SavePublicUserId(string publicUserId)
		{
			encryptData.public_user_id = publicUserId;
			return Encryption(encryptData);
		}

		public static bool RemovePublicUserId()
		{
			encryptData.public_user_id = string.Empty;
			return Encryption(encryptData);
		}

		static ulong? GetSaveData(){
			try
			{
				string writeData = string.Empty;
				using (FileStream fs = new FileStream(SaveTxtPath, FileMode.Open, FileAccess.Read))
				using (StreamReader sr = new StreamReader(fs))
				{
					writeData = sr.ReadToEnd();
				}
				return System.Convert.ToUInt64(writeData);
			}
			catch (System.Exception e)
			{
				Debug.Log("Error(DorlatraSaveData::GetSaveData)");
				Debug.Log(e.Message);
				return null;
			}
		}

		static bool SaveTxtData(ulong? user_id = null)
		{
			try
			{
				Directory.CreateDirectory(SaveDirectory);
				using (FileStream fs = new FileStream(SaveTxtPath, FileMode.Create, FileAccess.Write))
				using (StreamWriter sw = new StreamWriter(fs))
				{
					sw.Write(user_id.ToString());
				}
				// The cache is updated only after the write succeeds.
				_user_id = user_id;
				return true;
			}
			catch (System.Exception e)
			{
				Debug.Log("Error(DorlatraSaveData::SaveTxtData)");
				Debug.Log(e.Message);
				return false;
			}
		}

		static bool Encryption(EncryptData obj) {
			try
			{
				byte[] bytes = Packer.Pack(obj);
				byte[] key   = Encoding.ASCII.GetBytes(EncryptKey);
				int keyIdx = 0;
				string writeData = string.Empty;
				for (int i=0; i < bytes.Length; i++)
				{
					// keyIdx cycles from 1 to key.Length, so byte i uses key[i % key.Length]; with
					// a 17-character key, byte 17 uses key[0] again.
					if (keyIdx < key.Length)
					{
						keyIdx++;
					}
					else
					{
						keyIdx = 1;
					}
					bytes[i] = (byte)(bytes[i] ^ key[keyIdx-1]); 
					// Each byte becomes exactly three digits (7 becomes "007"), so Decryption can
					// split the text at fixed width.
					writeData += string.Format("{0:000}", bytes[i]);
				}

				Directory.CreateDirectory(SaveDirectory);
				using (FileStream fs = new FileStream(SaveBytesPath, FileMode.Create, FileAccess.Write))
				using (StreamWriter sw = new StreamWriter(fs))
				{
					sw.Write(writeData);
				}
				return true;

			}
			catch (System.Exception e)
			{
				// 書き込みエラー
				Debug.Log("Error(DorlatraSaveData::Encryption)");
				Debug.Log(e.Message);
				return false;
			}
		}

		static EncryptData Decryption()
		{
			try
			{
				string readData = string.Empty;

				if (!File.Exists(SaveBytesPath))
				{
					// With no file, the in-memory record is returned unchanged.
					return encryptData;
				}

				using (FileStream fs = new FileStream(SaveBytesPath, FileMode.Open, FileAccess.Read))
				using (StreamReader sr = new StreamReader(fs))
				{
					readData = sr.ReadToEnd();
				}

				if (string.IsNullOrEmpty(readData))
				{
					return encryptData;
				}
				byte[] key = Encoding.ASCII.GetBytes(EncryptKey);
				// Digits past the last full group of three are ignored. A group that is not a
				// number makes byte.Parse throw, which is logged and rethrown.
				byte[] buf = new byte[ readData.Length / 3 ];
				for (int i = 0; i < readData.Length / 3; i ++ )
				{
					buf[i] = byte.Parse(readData.Substring(i * 3, 3));
				}

				int keyIdx = 0;
				for (int i=0; i < buf.Length; i++)
				{
					if (keyIdx < key.Length)
					{
						keyIdx++;
					}
					else
					{
						keyIdx = 1;
					}
					// XOR with the same key bytes in the same order restores the packed bytes.
					buf[i] = (byte) (buf[i] ^ key[keyIdx-1]); 
				}


				// This replaces the shared record, so later saves carry the loaded fields forward.
				encryptData = Packer.Unpack<EncryptData>(buf);
			}
			catch (System.Exception e)
			{
				// 読み込みエラー
				Debug.Log("Error(DorlatraSaveData::Decryption)");
				Debug.Log(e.Message);
				throw e;
			}
			return encryptData;
		}

	}
}
