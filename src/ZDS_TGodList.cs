/*
 * Reads one 72-byte god record from a CdataStruct buffer into this instance. Fourteen 32-bit slots
 * at bytes 0 to 52 give buffer positions of zero-terminated UTF-8 strings. The godID integer
 * follows at byte 56, then three floats at 60, 64 and 68. Parse returns false without changing any
 * field when the record address is negative or the buffer is null, and returns true after every
 * field has been written.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGodList
{
	public string game_icon;
	public string body;
	public string skill_emitter;
	public string emitter;
	public string talk_support01;
	public string output;
	public string talk_support03;
	public string talk_support02;
	public string skill_main;
	public string skill_name;
	public string skill_effect;
	public string voice_skill;
	public string se_skill;
	public string skill_body;
	public int godID;
	public float eff_frame;
	public float fadeTime;
	public float zOffs;

	public ZDS_TGodList()
	{
	}
	/// <summary>
	/// Offsets are written out for each field separately. Changing the record layout means editing
	/// each constant here; the order in which fields are declared has no effect.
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
		// The first slot is at bin_ptr. Its value counts from the start of buffer, not from the
		// start of the record.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr);
		// Reset before decoding so that a reused instance shows null, not old text, when the slot
		// is empty.
		this.game_icon = null;
		if(text_ptr > 0)
		{
			tx_len = 0;
			// Walks forward until a zero byte or the buffer's end; with text_ptr 300 and a zero at
			// 304, tx_len ends at 4.
			for(i = text_ptr; i < buffer.Length; i ++)
			{
				if(buffer[i] == 0)
				{
					break;
				}
				tx_len ++;
			}
			// Zero length keeps the field null. This happens with a zero byte right at text_ptr or
			// a position past the buffer.
			if(tx_len > 0)
			{
				// Decodes exactly tx_len bytes with Encoding.UTF8, which substitutes replacement
				// characters for malformed sequences instead of throwing.
				this.game_icon = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// Every later slot uses the same loop, each four bytes further on, ending with skill_body
		// at byte 52.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 4);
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 8);
		this.skill_emitter = null;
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
				this.skill_emitter = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 12);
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
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 16);
		this.talk_support01 = null;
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
				this.talk_support01 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 20);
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
		// talk_support03 sits before talk_support02 in the record, at byte 24 versus 28, so the
		// numbered names do not follow byte order.
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 24);
		this.talk_support03 = null;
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
				this.talk_support03 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 28);
		this.talk_support02 = null;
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
				this.talk_support02 = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 32);
		this.skill_main = null;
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
				this.skill_main = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 36);
		this.skill_name = null;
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
				this.skill_name = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 40);
		this.skill_effect = null;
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
				this.skill_effect = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 44);
		this.voice_skill = null;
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
				this.voice_skill = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 48);
		this.se_skill = null;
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
				this.se_skill = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		text_ptr = BitConverter.ToInt32(buffer, bin_ptr + 52);
		this.skill_body = null;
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
				this.skill_body = Encoding.UTF8.GetString(buffer, text_ptr, tx_len);
			}
		}
		// The numeric fields follow the last string slot. If the buffer ends before byte 72 of the
		// record, BitConverter throws rather than Parse returning false.
		this.godID = BitConverter.ToInt32(buffer, bin_ptr + 56);
		// eff_frame, fadeTime and zOffs are single-precision floats read in the platform's byte
		// order.
		this.eff_frame = BitConverter.ToSingle(buffer, bin_ptr + 60);
		this.fadeTime = BitConverter.ToSingle(buffer, bin_ptr + 64);
		this.zOffs = BitConverter.ToSingle(buffer, bin_ptr + 68);
		return(true);
	}
}
