/*
 * Reads one 16-byte item record from a CdataStruct buffer. It holds two 32-bit positions of
 * zero-terminated UTF-8 strings, the itemID integer at byte 8, one eff_type byte at 12 and three
 * bytes copied raw into reserve0.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TItemList
{
	public string output;
	public string game_icon;
	public int itemID;
	public byte eff_type;
	public byte[] reserve0;

	public ZDS_TItemList()
	{
		reserve0 = new byte[3];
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
		// A non-positive position, or a zero byte at the position, leaves output null.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 4);
		this.game_icon = null;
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
				this.game_icon = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.itemID = BitConverter.ToInt32(buffer, bin_ptr + 8);
		this.eff_type = buffer[bin_ptr + 12];
		// reserve0 takes bytes 13 to 15, filling the record out to 16 bytes; the array itself
		// comes from the constructor.
		for(i = 0; i < 3; i ++)
		{
			this.reserve0[i] = buffer[bin_ptr + 13 + i];
		}
		return(true);
	}
}
