/*
 * Reads one fixed-layout record out of a shared byte buffer into a flat object of 81 string fields
 * and one integer. Parse asks a CdataStruct for the whole buffer and for the start address of
 * record number index. It then walks 82 four-byte slots in order: slots 0 through 80 each hold the
 * byte position of a zero-terminated UTF-8 string elsewhere in the same buffer, and slot 81 holds
 * charaID directly. Every string slot goes through the same steps: clear the field, follow a
 * positive position, measure up to the first zero byte or the buffer's end, and decode only a
 * non-empty run. The instance keeps nothing but the values from the last parse, so a successful
 * call for another index replaces every field.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Fields are declared in the same order as their slots in the record, so the field declared nth
/// (counting from zero) is read from dataAddr + 4 × n. For example, cutin_clap02 is slot 0 at
/// offset 0 and game_face01 is slot 80 at offset 320. That order only mirrors the layout for
/// reading: what ties a field to a slot is the constant offset written beside it in Parse, so
/// moving a declaration changes nothing, while changing an offset there does.
/// </summary>
public class ZDS_TCharaList
{
	/// <summary>
	/// Slot 0, read from the four bytes at dataAddr itself. Like every string field here, after a
	/// successful Parse it is null when its slot position is zero or negative, lies past the end of
	/// the buffer, or points straight at a zero byte.
	/// </summary>
	public string cutin_clap02;

	public string cutin_clap01;

	public string voice_t_start01;

	public string voice_t_damage01;

	public string voice_t_start02;

	public string cutin_danger01;

	public string cutin_win02;

	public string cutin_danger02;

	public string cutin_death02;

	public string cutin_death01;

	public string voice_t_bunStart02;

	public string voice_t_bunStart01;

	public string voice_c_throw01;

	public string voice_c_wave01;

	public string voice_c_throw02;

	public string voice_t_bunMax01;

	public string voice_t_damage02;

	public string voice_t_bunMax02;

	public string voice_t_bunPush02;

	public string voice_t_bunPush01;

	public string talk_bunMax02;

	public string talk_bunMax01;

	public string talk_bunPush01;

	public string talk_bunStart01;

	public string talk_bunPush02;

	public string talk_start01;

	/// <summary>
	/// Slot 26, read from offset 104. Parse fills it with the same clear, scan and decode steps as
	/// every other string slot.
	/// </summary>
	public string output;

	public string talk_start02;

	public string talk_damage02;

	public string talk_damage01;

	public string cutin_boss02;

	public string cutin_boss01;

	public string cutin_rare01;

	public string cutin_win01;

	public string cutin_rare02;

	public string cutin_throw01;

	public string talk_bunStart02;

	public string cutin_throw02;

	public string cutin_wave02;

	public string cutin_wave01;

	public string voice_c_wave02;

	public string cutin_sonarLv1_01;

	public string cutin_sonarLv2_02;

	public string cutin_sonarLv1_02;

	public string voice_t_sonar02;

	public string voice_t_sonar01;

	public string cutin_sonarLv4_02;

	public string cutin_sonarLv4_01;

	public string cutin_sonarLv3_01;

	public string cutin_sonarLv2_01;

	public string cutin_sonarLv3_02;

	public string voice_c_sonarLv2_01;

	public string voice_c_sonarLv3_02;

	public string voice_c_sonarLv2_02;

	public string voice_c_sonarLv1_02;

	public string voice_c_sonarLv1_01;

	public string voice_c_sonarLv5_02;

	public string voice_c_sonarLv5_01;

	public string voice_c_sonarLv4_01;

	public string voice_c_sonarLv3_01;

	public string voice_c_sonarLv4_02;

	public string voice_c_danger01;

	public string voice_c_win02;

	public string voice_c_danger02;

	public string voice_c_death02;

	public string voice_c_death01;

	public string voice_c_boss02;

	public string voice_c_boss01;

	public string voice_c_rare01;

	public string voice_c_win01;

	public string voice_c_rare02;

	public string talk_sonar01;

	/// <summary>
	/// Slot 72, read from offset 288. It sits between talk_sonar01 and talk_sonar02 in the record,
	/// matching its place in this declaration list.
	/// </summary>
	public string game_face04;

	public string talk_sonar02;

	public string cutin_sonarLv5_02;

	public string cutin_sonarLv5_01;

	public string voice_c_clap02;

	public string voice_c_clap01;

	public string voice_skill;

	public string game_face02;

	/// <summary>
	/// Slot 80, read from offset 320, the last string position in the record. The four bytes after
	/// it are not a string position but the integer kept in charaID.
	/// </summary>
	public string game_face01;

	/// <summary>
	/// Read from offset 324 as a raw Int32, not as a string position, so zero and negative values
	/// are stored as they are. Because it is read last, a complete record needs bytes up to
	/// dataAddr + 327 to exist in the buffer.
	/// </summary>
	public int charaID;

	/// <summary>
	/// Fills this object from record index of ds and returns true. It returns false, leaving every
	/// field as it was, when ds reports a negative address or has no byte array. Exceptions are not
	/// caught. If any slot read runs past the end of the buffer, BitConverter.ToInt32 throws.
	/// Fields handled before that point then hold new values and the rest keep old ones.
	/// </summary>
	public bool Parse(CdataStruct ds, int index)
	{
		// The buffer is fetched once and shared by every slot below. String positions read from
		// the slots are used as indexes into this same array, counted from its start, not from
		// dataAddr.
		byte[] dataBytes = ds.GetDataBytes();
		// Start of record index within dataBytes. This method only relies on the sign of this
		// value; which indexes are valid is left to CdataStruct.
		int dataAddr = ds.GetDataAddr(index);
		// Both checks run before any field is touched, so a rejected call leaves the previous
		// record's values intact. A dataAddr of zero passes, and the record is then read from the
		// buffer's first byte.
		if (dataAddr < 0 || dataBytes == null)
		{
			return false;
		}
		// Slot 0. Each slot is a four-byte Int32 in the machine's byte order. On a little-endian
		// machine, bytes 64 00 00 00 here give a string position of 100.
		int strAddr = BitConverter.ToInt32(dataBytes, dataAddr);
		// Clearing before the checks means a missing or empty string replaces an earlier record's
		// value with null instead of leaving it stale.
		cutin_clap02 = null;
		// Zero and negative positions both mean no string. As a result, byte 0 of the buffer is
		// never decoded as text by any slot.
		if (strAddr > 0)
		{
			int strLen = 0;
			// Counts bytes up to, but not including, the first zero byte. The bound on
			// dataBytes.Length ends the scan at the buffer's end when no terminator is found, so
			// an unterminated string runs to the last byte. A position at or beyond the end gives
			// a length of zero. Example: for position 100 with bytes 41 42 43 00 at indexes 100 to
			// 103, the loop counts 3 and breaks at 103.
			for (int i = strAddr; i < dataBytes.Length; i++)
			{
				if (dataBytes[i] == 0)
				{
					break;
				}
				strLen++;
			}
			// A zero length comes from a terminator right at strAddr or from a position past the
			// buffer. In both cases the field stays null rather than becoming an empty string.
			if (strLen > 0)
			{
				// Decodes exactly strLen bytes, so the terminator is never included. In the
				// example above this yields "ABC". Encoding.UTF8 replaces invalid byte sequences
				// with replacement characters instead of throwing.
				cutin_clap02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 1. Each block from here on repeats slot 0's steps with the read position moved 4
		// bytes on, so slot n is read from dataAddr + 4n. Blocks do not depend on each other: a
		// missing string in one slot does not stop the next from being read.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 4);
		cutin_clap01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int j = strAddr; j < dataBytes.Length; j++)
			{
				if (dataBytes[j] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_clap01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 2, offset 8 = 2 × 4. Each block declares its own strLen and loop index, so nothing
		// carries over from the previous slot's scan.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 8);
		voice_t_start01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int k = strAddr; k < dataBytes.Length; k++)
			{
				if (dataBytes[k] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_start01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 12);
		voice_t_damage01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int l = strAddr; l < dataBytes.Length; l++)
			{
				if (dataBytes[l] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_damage01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 16);
		voice_t_start02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int m = strAddr; m < dataBytes.Length; m++)
			{
				if (dataBytes[m] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_start02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 20);
		cutin_danger01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int n = strAddr; n < dataBytes.Length; n++)
			{
				if (dataBytes[n] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_danger01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 6, offset 24. Two slots holding the same position both decode the same bytes, so
		// their fields end up with equal strings.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 24);
		cutin_win02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_win02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 28);
		cutin_danger02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_danger02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 32);
		cutin_death02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_death02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 36);
		cutin_death01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_death01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 10, offset 40. A position that lands in the middle of another string reads only
		// from that point on, up to that string's terminator.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 40);
		voice_t_bunStart02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunStart02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 44);
		voice_t_bunStart01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunStart01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 48);
		voice_c_throw01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_throw01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 52);
		voice_c_wave01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_wave01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 56);
		voice_c_throw02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_throw02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 15, offset 60. Its check and scan run the same way as for slot 0; only the target
		// field differs.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 60);
		voice_t_bunMax01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunMax01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 64);
		voice_t_damage02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_damage02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 68);
		voice_t_bunMax02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunMax02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 72);
		voice_t_bunPush02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunPush02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 76);
		voice_t_bunPush01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_bunPush01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 20, offset 80. From this point the record has read 84 bytes of slots, counting from
		// dataAddr.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 80);
		talk_bunMax02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunMax02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 84);
		talk_bunMax01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunMax01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 88);
		talk_bunPush01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunPush01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 92);
		talk_bunStart01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunStart01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 96);
		talk_bunPush02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunPush02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 100);
		talk_start01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_start01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 26, offset 104 = 26 × 4, the slot that fills output.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 104);
		output = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				output = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 108);
		talk_start02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_start02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 112);
		talk_damage02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_damage02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 116);
		talk_damage01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_damage01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 30, offset 120. If the buffer ended before dataAddr + 124, this read would throw,
		// with slots 0 to 29 already replaced.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 120);
		cutin_boss02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_boss02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 124);
		cutin_boss01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_boss01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 128);
		cutin_rare01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_rare01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 132);
		cutin_win01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_win01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 136);
		cutin_rare02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_rare02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 35, offset 140. The slot only gives where the text starts; its length always comes
		// from the zero-byte scan.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 140);
		cutin_throw01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_throw01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 144);
		talk_bunStart02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_bunStart02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 148);
		cutin_throw02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_throw02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 152);
		cutin_wave02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_wave02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 156);
		cutin_wave01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_wave01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 160);
		voice_c_wave02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_wave02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 41, offset 164, the first of the slots whose fields carry a sonarLv suffix.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 164);
		cutin_sonarLv1_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv1_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 168);
		cutin_sonarLv2_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv2_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 172);
		cutin_sonarLv1_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv1_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 176);
		voice_t_sonar02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_sonar02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 180);
		voice_t_sonar01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_t_sonar01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 46, offset 184. Its field is cutin_sonarLv4_02, and slot 47 holds
		// cutin_sonarLv4_01. The slot order is fixed by these offsets, not by the numbers in the
		// field names.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 184);
		cutin_sonarLv4_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv4_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 188);
		cutin_sonarLv4_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv4_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 192);
		cutin_sonarLv3_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv3_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 196);
		cutin_sonarLv2_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv2_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 200);
		cutin_sonarLv3_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv3_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 51, offset 204. The blocks from here through slot 60 fill the voice_c_sonarLv
		// fields, again in the order the offsets give.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 204);
		voice_c_sonarLv2_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv2_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 208);
		voice_c_sonarLv3_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv3_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 212);
		voice_c_sonarLv2_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv2_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 216);
		voice_c_sonarLv1_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv1_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 220);
		voice_c_sonarLv1_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv1_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 56, offset 224. Like every string slot, its field is cleared to null before the
		// position is checked, even when the position is valid.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 224);
		voice_c_sonarLv5_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv5_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 228);
		voice_c_sonarLv5_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv5_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 232);
		voice_c_sonarLv4_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv4_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 236);
		voice_c_sonarLv3_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv3_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 240);
		voice_c_sonarLv4_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_sonarLv4_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 61, offset 244. A negative value here, such as bytes FF FF FF FF giving -1, is
		// treated like zero and leaves the field null.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 244);
		voice_c_danger01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_danger01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 248);
		voice_c_win02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_win02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 252);
		voice_c_danger02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_danger02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 256);
		voice_c_death02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_death02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 260);
		voice_c_death01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_death01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 66, offset 264. String data may sit anywhere in the buffer, before or after the
		// record, since positions are whole-buffer indexes.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 264);
		voice_c_boss02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_boss02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 268);
		voice_c_boss01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_boss01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 272);
		voice_c_rare01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_rare01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 276);
		voice_c_win01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_win01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 280);
		voice_c_rare02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_rare02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 284);
		talk_sonar01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_sonar01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 72, offset 288 = 72 × 4, which fills game_face04.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 288);
		game_face04 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				game_face04 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 292);
		talk_sonar02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				talk_sonar02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 296);
		cutin_sonarLv5_02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv5_02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 300);
		cutin_sonarLv5_01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				cutin_sonarLv5_01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 304);
		voice_c_clap02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_clap02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 308);
		voice_c_clap01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_c_clap01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 78, offset 312, which fills voice_skill with the same steps as the other string
		// fields.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 312);
		voice_skill = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				voice_skill = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 316);
		game_face02 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				game_face02 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Slot 80, offset 320, the final string slot. After this block all 81 string fields have
		// been replaced.
		strAddr = BitConverter.ToInt32(dataBytes, dataAddr + 320);
		game_face01 = null;
		if (strAddr > 0)
		{
			int strLen = 0;
			for (int pos = strAddr; pos < dataBytes.Length; pos++)
			{
				if (dataBytes[pos] == 0)
				{
					break;
				}
				strLen++;
			}
			if (strLen > 0)
			{
				game_face01 = Encoding.UTF8.GetString(dataBytes, strAddr, strLen);
			}
		}
		// Offset 324, one slot past the last string. It is stored without any sign or range check,
		// and it is the last read that can throw on a short buffer.
		charaID = BitConverter.ToInt32(dataBytes, dataAddr + 324);
		// True only means all 82 slots were read without an exception. It does not mean any string
		// was found: a record whose 81 positions are all zero still returns true, with every
		// string field null.
		return true;
	}
}
