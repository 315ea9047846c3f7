/*
 * Reads one 12-byte gift record: a 32-bit giftID followed by two floats at bytes 4 and 8. It
 * returns false when the CdataStruct gives a negative address or a null buffer.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGiftList
{
	public int giftID;
	public float texOffsX;
	public float texOffsY;

	public ZDS_TGiftList()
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
		this.giftID = BitConverter.ToInt32(buffer, bin_ptr + 0);
		this.texOffsX = BitConverter.ToSingle(buffer, bin_ptr + 4);
		this.texOffsY = BitConverter.ToSingle(buffer, bin_ptr + 8);
		return(true);
	}
}
