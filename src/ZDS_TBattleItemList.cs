/// <summary>
/// Reads one battle item record from a CdataStruct's byte blob. Five 4-byte offsets at bytes 0 to
/// 16 locate the texture and output strings, and bitID is the integer at byte 20. Parse returns
/// false, changing no field, when the record address is negative or the blob is missing.
/// </summary>
public class ZDS_TBattleItemList
{
	public string tex_icon1;
	
	public string output;
	
	public string tex_icon2;
	
	public string tex_effect;
	
	public string tex_icon3;
	
	public int bitID;
	
	public bool Parse( CdataStruct ds, int index )
	{
		byte[] bytes = ds.GetDataBytes();
		int top = ds.GetDataAddr( index );
		if(top < 0 || bytes == null)
		{
			return false;
		}

		// The offset is a position in the same blob where zero-terminated UTF-8 text starts. An
		// offset of 0 or less, or an empty string, leaves the field null, and each of the five
		// strings is read the same way.
		int any = System.BitConverter.ToInt32( bytes, top );
		tex_icon1 = null;
		if(any > 0)
		{
			int num = 0;
			for(int i = any; i < bytes.Length; ++i)
			{
				if(bytes[i] == 0)
				{
					break;
				}
				num++;
			}
			if(num > 0)
			{
				tex_icon1 = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 4 );
		output = null;
		if(any > 0)
		{
			int num = 0;
			for(int i = any; i < bytes.Length; ++i)
			{
				if(bytes[i] == 0)
				{
					break;
				}
				num++;
			}
			if(num > 0)
			{
				output = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 8 );
		tex_icon2 = null;
		if(any > 0)
		{
			int num = 0;
			for(int i = any; i < bytes.Length; ++i)
			{
				if(bytes[i] == 0)
				{
					break;
				}
				num++;
			}
			if(num > 0)
			{
				tex_icon2 = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 12 );
		tex_effect = null;
		if(any > 0)
		{
			int num = 0;
			for(int i = any; i < bytes.Length; ++i)
			{
				if(bytes[i] == 0)
				{
					break;
				}
				num++;
			}
			if(num > 0)
			{
				tex_effect = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 16 );
		tex_icon3 = null;
		if(any > 0)
		{
			int num = 0;
			for(int i = any; i < bytes.Length; ++i)
			{
				if(bytes[i] == 0)
				{
					break;
				}
				num++;
			}
			if(num > 0)
			{
				tex_icon3 = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		bitID = System.BitConverter.ToInt32( bytes, top + 20 );
		
		return true;
	}
}
