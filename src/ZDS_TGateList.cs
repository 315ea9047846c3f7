/*
 * Reads one 60-byte gate record from a CdataStruct buffer into this instance. The layout is three
 * 32-bit integers for bg_color, three floats for bg_scale, seven 32-bit string positions at bytes
 * 24 to 48, the gateID integer at 52 and a float at 56. Strings are zero-terminated UTF-8 and can
 * sit anywhere in the shared buffer. The constructor allocates both three-element arrays, and
 * Parse fills them in place.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGateList
{
	public int[] bg_color;
	public float[] bg_scale;
	public string bg;
	public string fixed_bg;
	public string output;
	public string water;
	public string expected01;
	public string expected02;
	public string bg_object;
	public int gateID;
	public float fixed_bg_pos;

	public ZDS_TGateList()
	{
		// Allocated here because Parse writes into these arrays by index and never creates them.
		bg_color = new int[3];
		bg_scale = new float[3];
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
		// A negative record address or a null buffer returns false and leaves every field as it
		// was.
		if((bin_ptr < 0)||(buffer == null))
		{
			return(false);
		}
		for( i = 0; i < 3; i ++)
		{
			// bg_color[i] is a whole 32-bit integer read at bin_ptr + 4*i; with bin_ptr 0 the
			// three values come from bytes 0, 4 and 8.
			bg_color[i] = BitConverter.ToInt32(buffer, bin_ptr + i * 4);
		}
		for( i = 0; i < 3; i ++)
		{
			bg_scale[i] = BitConverter.ToSingle(buffer, bin_ptr + 12 + i * 4);
		}
		// A position of 0 or below means no string. A zero byte at the target also gives null, so
		// the field is never an empty string.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 24);
		this.bg = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			// Scanning stops at the first zero byte or at the buffer's end. Text at the very end
			// of the buffer with no terminator is still read up to the last byte.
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
				this.bg = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 28);
		this.fixed_bg = null;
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
				this.fixed_bg = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 32);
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 36);
		this.water = null;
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
				this.water = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 40);
		this.expected01 = null;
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
				this.expected01 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 44);
		this.expected02 = null;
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
				this.expected02 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 48);
		this.bg_object = null;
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
				this.bg_object = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.gateID = BitConverter.ToInt32(buffer, bin_ptr + 52);
		this.fixed_bg_pos = BitConverter.ToSingle(buffer, bin_ptr + 56);
		return(true);
	}
}
