/// <summary>
/// Reads one banner record from a CdataStruct's byte blob, starting at the address given for the
/// index. The record holds three 4-byte string offsets, followed by four 4-byte integers at bytes
/// 12 to 24. Parse returns false, changing no field, when that address is negative or the blob is
/// missing.
/// </summary>
public class ZDS_TBannerList
{
	public string disp_start;
	
	public string address;
	
	public string disp_end;
	
	public int fileID;
	
	public int bannerID;
	
	public int disp_enable;
	
	public int order;
	
	public bool Parse( CdataStruct ds, int index )
	{
		byte[] bytes = ds.GetDataBytes();
		int top = ds.GetDataAddr( index );
		if(top < 0 || bytes == null)
		{
			return false;
		}

		// Each offset points into the same blob at zero-terminated UTF-8 text. An offset of 0 or
		// less, or an empty string, gives null, and text with no zero byte runs to the end of the
		// blob.
		int any = System.BitConverter.ToInt32( bytes, top );
		disp_start = null;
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
				disp_start = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 4 );
		address = null;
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
				address = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		any = System.BitConverter.ToInt32( bytes, top + 8 );
		disp_end = null;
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
				disp_end = System.Text.Encoding.UTF8.GetString(bytes, any, num);
			}
		}
		
		fileID = System.BitConverter.ToInt32( bytes, top + 12 );
		bannerID = System.BitConverter.ToInt32( bytes, top + 16 );
		disp_enable = System.BitConverter.ToInt32( bytes, top + 20 );
		order = System.BitConverter.ToInt32( bytes, top + 24 );
		
		return true;
	}
}
