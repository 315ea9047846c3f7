/*
 * Fills one wave record from the byte buffer of a CdataStruct, starting at the address that
 * GetDataAddr gives for the index. The record is 40 bytes long. The first five 32-bit values are
 * buffer offsets to zero-terminated UTF-8 strings, followed by three 32-bit integers and eight
 * single bytes. Parse returns false only when the address is negative or the buffer is null.
 */
using System;

public class ZDS_Twaves_001
{
    public string wave_parts1;
    public string wave_parts0;
    public string wave_parts2;
    public string wave_parts4;
    public string wave_parts3;
    public int enemyBorn;
    public int enemyMax;
    public int bitBoxGroupID;
    public byte[] probability = new byte[5];
    public byte boss;
    public byte escapeTurn;
    public byte reserve0;

    public bool Parse(CdataStruct ds, int index)
	{
		Byte[] buff = ds.GetDataBytes();
		int offset = ds.GetDataAddr(index);

		// Both checks come before any read, so a missing record leaves all fields as they were.
		if (offset < 0 || buff == null) return false;

		Int32 strOffset;
		int strLen;
		

		// An offset of zero or less means the string is absent, and the field stays null.
		strOffset = BitConverter.ToInt32(buff, offset + 0);
		wave_parts1 = null;
		if(strOffset > 0)
		{
			// Scans up to the first zero byte or the end of the buffer; the bytes 'a','b',0 at
			// strOffset give strLen 2.
			for(strLen = 0; strLen < buff.Length - strOffset; strLen++)
			{
				if(buff[strOffset + strLen] == (byte) 0)
				{
					break;
				}
			}

			// An immediate zero byte gives length 0, so an empty string is also stored as null.
			if(strLen > 0)
			{
				wave_parts1 = System.Text.Encoding.UTF8.GetString(buff, strOffset, strLen);
			}
		}

		// Slot order differs from field order: offset 4 holds wave_parts0, 12 holds wave_parts4
		// and 16 holds wave_parts3.
		strOffset = BitConverter.ToInt32(buff, offset + 4);
		wave_parts0 = null;
		if(strOffset > 0)
		{
			for(strLen = 0; strLen < buff.Length - strOffset; strLen++)
			{
				if(buff[strOffset + strLen] == (byte) 0)
				{
					break;
				}
			}

			if(strLen > 0)
			{
				wave_parts0 = System.Text.Encoding.UTF8.GetString(buff, strOffset, strLen);
			}
		}

		strOffset = BitConverter.ToInt32(buff, offset + 8);
		wave_parts2 = null;
		if(strOffset > 0)
		{
			for(strLen = 0; strLen < buff.Length - strOffset; strLen++)
			{
				if(buff[strOffset + strLen] == (byte) 0)
				{
					break;
				}
			}

			if(strLen > 0)
			{
				wave_parts2 = System.Text.Encoding.UTF8.GetString(buff, strOffset, strLen);
			}
		}

		strOffset = BitConverter.ToInt32(buff, offset + 12);
		wave_parts4 = null;
		if(strOffset > 0)
		{
			for(strLen = 0; strLen < buff.Length - strOffset; strLen++)
			{
				if(buff[strOffset + strLen] == (byte) 0)
				{
					break;
				}
			}

			if(strLen > 0)
			{
				wave_parts4 = System.Text.Encoding.UTF8.GetString(buff, strOffset, strLen);
			}
		}

		strOffset = BitConverter.ToInt32(buff, offset + 16);
		wave_parts3 = null;
		if(strOffset > 0)
		{
			for(strLen = 0; strLen < buff.Length - strOffset; strLen++)
			{
				if(buff[strOffset + strLen] == (byte) 0)
				{
					break;
				}
			}

			if(strLen > 0)
			{
				wave_parts3 = System.Text.Encoding.UTF8.GetString(buff, strOffset, strLen);
			}
		}

		enemyBorn = (Int32) BitConverter.ToInt32(buff, offset + 20);
		enemyMax = (Int32) BitConverter.ToInt32(buff, offset + 24);
		bitBoxGroupID = (Int32) BitConverter.ToInt32(buff, offset + 28);
		// Bytes 32 to 36 are written into the existing five-element array rather than a new one.
		for(int i = 0; i < 5; i++)
		{
			this.probability[i] = (byte) (buff[offset + 32 + i]);
		}
		// Bytes 37, 38 and 39 complete the 40-byte record.
		boss = (byte) (buff[offset + 37]);
		escapeTurn = (byte) (buff[offset + 38]);
		reserve0 = (byte) (buff[offset + 39]);

		return true;
	}
}
