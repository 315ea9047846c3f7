/*
 * Reads one 20-byte gacha list record from a CdataStruct buffer. Four 32-bit slots give buffer
 * positions of zero-terminated UTF-8 strings, and the gachaID integer follows at byte 16. Parse
 * returns false, without changing anything, for a negative record address or a null buffer.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGachaList
{
	public string name;
	public string output;
	public string text_pic;
	public string top_pic;
	public int gachaID;

	public ZDS_TGachaList()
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
		// The first slot is at bin_ptr itself. A positive value is an absolute buffer position;
		// anything else leaves the string null.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
		this.name = null;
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
			// A zero byte right at text_ptr gives tx_len 0, which leaves name null rather than
			// empty.
			if(tx_len > 0)
			{
				this.name = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// Slots two to four follow at bytes 4, 8 and 12 and are handled the same way.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 4);
		this.output = null;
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
				this.output = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 8);
		this.text_pic = null;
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
				this.text_pic = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 12);
		this.top_pic = null;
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
				this.top_pic = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.gachaID = BitConverter.ToInt32(buffer, bin_ptr + 16);
		return(true);
	}
}
