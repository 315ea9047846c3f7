/*
 * Fills one gacha animation record from a binary table held by a CdataStruct. Parse takes the
 * shared byte buffer and the start address of record index, then reads a fixed 96-byte layout in
 * order. Two three-float vectors come first, then eight 32-bit positions of zero-terminated UTF-8
 * strings, then eight 32-bit integers, two 16-bit integers and four single bytes. The constructor
 * creates the vector arrays that Parse writes into.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGachaAnim
{
	public float[] scale;
	public float[] offset;
	public string rare1_par;
	public string rare2_par;
	public string command;
	public string name;
	public string state;
	public string rare5_par;
	public string rare4_par;
	public string rare3_par;
	public int type;
	public int live2dCostume;
	public int end_time;
	public int anim_type;
	public int not_underIdx;
	public int orderNo;
	public int live2dchara;
	public int start_time;
	public short lot_group;
	public short rot_z;
	public byte loop;
	public byte end_active;
	public sbyte trigger;
	public byte reserve0;

	public ZDS_TGachaAnim()
	{
		scale = new float[3];
		offset = new float[3];
	}
	/// <summary>
	/// Returns false when the record address is negative or the buffer is null, and leaves all
	/// fields unchanged in that case. Otherwise it overwrites every field and returns true. A
	/// record that runs past the buffer's end makes BitConverter or the indexer throw instead of
	/// returning false.
	/// </summary>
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
		for( i = 0; i < 3; i ++)
		{
			// Element i sits at bin_ptr + 4*i, read in the platform's byte order; with bin_ptr 100
			// the values come from bytes 100, 104 and 108.
			scale[i] = BitConverter.ToSingle(buffer, bin_ptr + i * 4);
		}
		for( i = 0; i < 3; i ++)
		{
			offset[i] = BitConverter.ToSingle(buffer, bin_ptr + 12 + i * 4);
		}
		// A string slot holds a position in the whole buffer, not an offset from bin_ptr; zero or
		// negative means no string.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 24);
		// Reset first so that a reused instance never keeps the previous record's text.
		this.rare1_par = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			// Counts bytes up to the first zero or the buffer's end: with text_ptr 500, three
			// nonzero bytes and a zero at 503, tx_len becomes 3.
			for(i = text_ptr; i < buffer.Length; i ++)
			{
				if(buffer[i] == 0)
				{
					break;
				}
				tx_len ++;
			}
			// An empty string leaves the field null, so missing text and empty text look alike to
			// callers.
			if(tx_len > 0)
			{
				this.rare1_par = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// The other seven string slots repeat these steps at record bytes 28 to 52, four bytes
		// apart.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 28);
		this.rare2_par = null;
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
				this.rare2_par = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 32);
		this.command = null;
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
				this.command = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 36);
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
			if(tx_len > 0)
			{
				this.name = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 40);
		this.state = null;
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
				this.state = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 44);
		this.rare5_par = null;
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
				this.rare5_par = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 48);
		this.rare4_par = null;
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
				this.rare4_par = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 52);
		this.rare3_par = null;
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
				this.rare3_par = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.type = BitConverter.ToInt32(buffer, bin_ptr + 56);
		this.live2dCostume = BitConverter.ToInt32(buffer, bin_ptr + 60);
		this.end_time = BitConverter.ToInt32(buffer, bin_ptr + 64);
		this.anim_type = BitConverter.ToInt32(buffer, bin_ptr + 68);
		this.not_underIdx = BitConverter.ToInt32(buffer, bin_ptr + 72);
		this.orderNo = BitConverter.ToInt32(buffer, bin_ptr + 76);
		this.live2dchara = BitConverter.ToInt32(buffer, bin_ptr + 80);
		this.start_time = BitConverter.ToInt32(buffer, bin_ptr + 84);
		this.lot_group = BitConverter.ToInt16(buffer, bin_ptr + 88);
		this.rot_z = BitConverter.ToInt16(buffer, bin_ptr + 90);
		this.loop = buffer[bin_ptr + 92];
		this.end_active = buffer[bin_ptr + 93];
		// Reinterprets the raw byte as signed, so 0xFF reads as -1.
		this.trigger = (sbyte)buffer[bin_ptr + 94];
		this.reserve0 = buffer[bin_ptr + 95];
		return(true);
	}
}
