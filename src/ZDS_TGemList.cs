/*
 * Reads one 12-byte gem record from a CdataStruct buffer: the gemID integer at byte 0 and two
 * floats at bytes 4 and 8. Parse returns false for a negative address or a null buffer.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGemList
{
	public int gemID;
	public float texOffsX;
	public float texOffsY;

	public ZDS_TGemList()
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
		this.gemID = BitConverter.ToInt32(buffer, bin_ptr + 0);
		this.texOffsX = BitConverter.ToSingle(buffer, bin_ptr + 4);
		this.texOffsY = BitConverter.ToSingle(buffer, bin_ptr + 8);
		return(true);
	}
}
