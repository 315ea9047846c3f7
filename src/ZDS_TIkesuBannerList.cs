/*
 * Reads one 52-byte banner record from a CdataStruct buffer into this instance. Six 32-bit slots
 * at bytes 0 to 20 hold buffer positions of zero-terminated UTF-8 strings, and seven 32-bit
 * integers follow at bytes 24 to 48. The display and free start and end values are kept as raw
 * decoded strings; Parse does not convert them to numbers or times.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TIkesuBannerList
{
	public string disp_start;
	public string disp_end;
	public string address1;
	public string address2;
	public string free_start;
	public string free_end;
	public int fileID1;
	public int type;
	public int bannerID;
	public int fileID2;
	public int free_enable1;
	public int free_enable2;
	public int order;

	public ZDS_TIkesuBannerList()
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
			// A negative address or a null buffer returns false with every field untouched.
			return(false);
		}
		// A value of zero or less leaves disp_start null. Positive values index the whole buffer,
		// not the record.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
		this.disp_start = null;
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
			// A terminator right at text_ptr gives tx_len 0, so an empty string also ends up as
			// null.
			if(tx_len > 0)
			{
				this.disp_start = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// The next five slots repeat this pattern at bytes 4 to 20, one every four bytes.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 4);
		this.disp_end = null;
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
				this.disp_end = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 8);
		this.address1 = null;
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
				this.address1 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 12);
		this.address2 = null;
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
				this.address2 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 16);
		this.free_start = null;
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
				this.free_start = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 20);
		this.free_end = null;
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
				this.free_end = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// With bin_ptr 208, fileID1 is read from bytes 208 to 211 and order from bytes 256 to 259.
		this.fileID1 = BitConverter.ToInt32(buffer, bin_ptr + 24);
		this.type = BitConverter.ToInt32(buffer, bin_ptr + 28);
		this.bannerID = BitConverter.ToInt32(buffer, bin_ptr + 32);
		this.fileID2 = BitConverter.ToInt32(buffer, bin_ptr + 36);
		this.free_enable1 = BitConverter.ToInt32(buffer, bin_ptr + 40);
		this.free_enable2 = BitConverter.ToInt32(buffer, bin_ptr + 44);
		this.order = BitConverter.ToInt32(buffer, bin_ptr + 48);
		return(true);
	}
}
