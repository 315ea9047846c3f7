/*
 * Reads one 68-byte gimmick record from a CdataStruct buffer into this instance. Three floats for
 * interval come first, then twelve 32-bit positions of zero-terminated UTF-8 strings at bytes 12
 * to 56. The gimmickID integer follows at byte 60, and four raw bytes for draw sit at 64 to 67.
 * Each string slot is decoded the same way: a positive position is scanned to its terminator and
 * decoded, while a non-positive position or an empty string leaves the field null.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGimmickList
{
	public float[] interval;
	public string eff_wall;
	public string se_wall_born;
	public string eff_born;
	public string output;
	public string body;
	public string se_area_born;
	public string se_area_in;
	public string emitter;
	public string hit;
	public string se_crush01;
	public string se_damage;
	public string se_crush02;
	public int gimmickID;
	public byte[] draw;

	public ZDS_TGimmickList()
	{
		// These sizes match the loops in Parse, which write exactly three floats and four bytes.
		interval = new float[3];
		draw = new byte[4];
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
		// Returns false before any field is touched, so a failed call keeps the previous record's
		// values.
		if((bin_ptr < 0)||(buffer == null))
		{
			return(false);
		}
		for( i = 0; i < 3; i ++)
		{
			// With bin_ptr 40, interval takes the floats at bytes 40, 44 and 48.
			interval[i] = BitConverter.ToSingle(buffer, bin_ptr + i * 4);
		}
		// The position is absolute within buffer: a value of 900 means byte 900 of the whole
		// table, whatever bin_ptr is.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 12);
		// Cleared before the check so that stale text from an earlier Parse call on this instance
		// cannot survive an empty slot.
		this.eff_wall = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			// If no zero byte follows, counting stops at buffer.Length. A position at or beyond
			// buffer.Length skips the loop entirely, gives tx_len 0 and leaves the field null.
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
				this.eff_wall = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// Each following slot sits four bytes after the previous one, up to se_crush02 at byte 56.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 16);
		this.se_wall_born = null;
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
				this.se_wall_born = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 20);
		this.eff_born = null;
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
				this.eff_born = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 24);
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 28);
		this.body = null;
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
				this.body = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 32);
		this.se_area_born = null;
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
				this.se_area_born = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 36);
		this.se_area_in = null;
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
				this.se_area_in = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 40);
		this.emitter = null;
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
				this.emitter = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 44);
		this.hit = null;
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
				this.hit = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 48);
		this.se_crush01 = null;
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
				this.se_crush01 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 52);
		this.se_damage = null;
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
				this.se_damage = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 56);
		this.se_crush02 = null;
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
				this.se_crush02 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		this.gimmickID = BitConverter.ToInt32(buffer, bin_ptr + 60);
		// draw holds bytes 64 to 67 copied unchanged; with bin_ptr 40 these are buffer[104] to
		// buffer[107].
		for(i = 0; i < 4; i ++)
		{
			this.draw[i] = buffer[bin_ptr + 64 + i];
		}
		return(true);
	}
}
