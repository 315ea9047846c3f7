/*
 * Reads one record holding a single 32-bit ikesuID at its start. It returns false when the
 * CdataStruct gives a negative address or no buffer.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TIkesuList
{
	public int ikesuID;

	public ZDS_TIkesuList()
	{
	}
	public bool Parse(CdataStruct ds, int index)
	{
		byte[] buffer;
		int bin_ptr;
		int	i;

		buffer = ds.GetDataBytes();
		bin_ptr = ds.GetDataAddr(index);
		if((bin_ptr < 0)||(buffer == null))
		{
			return(false);
		}
		this.ikesuID = BitConverter.ToInt32(buffer, bin_ptr + 0);
		return(true);
	}
}
