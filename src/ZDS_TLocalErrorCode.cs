/*
 * Reads one 12-byte error code record from a CdataStruct buffer. code and text are zero-terminated
 * UTF-8 strings found through 32-bit buffer positions at bytes 0 and 4, and type is a 32-bit
 * integer at byte 8.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TLocalErrorCode
{
	public string code;
	public string text;
	public int type;

	public ZDS_TLocalErrorCode()
	{
	}
	public bool Parse(CdataStruct ds, int index)
	{
		byte[] buffer;
		int bin_ptr;
		int text_ptr;
		int tx_len;
		int	i;

		buffer = ds.GetDataBytes();
		bin_ptr = ds.GetDataAddr(index);
		if((bin_ptr < 0)||(buffer == null))
		{
			return(false);
		}
		// Positions are absolute in buffer. A position that is zero, negative or points at an
		// empty string yields null for code.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
		this.code = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			for(i = text_ptr; i < buffer.Length; i ++)
			{
				if(buffer[i] == 0)
				{
					break;
				}
				tx_len ++;
			}
			if(tx_len > 0)
			{
				this.code = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 4);
		this.text = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			for(i = text_ptr; i < buffer.Length; i ++)
			{
				if(buffer[i] == 0)
				{
					break;
				}
				tx_len ++;
			}
			if(tx_len > 0)
			{
				this.text = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.type = BitConverter.ToInt32(buffer, bin_ptr + 8);
		return(true);
	}
}
