/*
 * Reads one 8-byte text record from a CdataStruct buffer: a 32-bit position of a zero-terminated
 * UTF-8 string, then textID at byte 4.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TLocalTextList
{
	public string text;
	public int textID;

	public ZDS_TLocalTextList()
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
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
			// An empty string at the position keeps text null, so callers cannot tell it apart
			// from an absent one.
			if(tx_len > 0)
			{
				this.text = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.textID = BitConverter.ToInt32(buffer, bin_ptr + 4);
		return(true);
	}
}
