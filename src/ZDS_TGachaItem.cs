/*
 * Reads one 16-byte gacha item record from a CdataStruct buffer. It holds three 32-bit integers,
 * an unsigned 16-bit weight at byte 12, and two bytes copied raw into reserve0, which the
 * constructor allocates. Parse returns false only for a negative address or a null buffer.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGachaItem
{
	public int godID;
	public int gachaID;
	public int godLv;
	public ushort weight;
	public byte[] reserve0;

	public ZDS_TGachaItem()
	{
		reserve0 = new byte[2];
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
		this.godID = BitConverter.ToInt32(buffer, bin_ptr + 0);
		this.gachaID = BitConverter.ToInt32(buffer, bin_ptr + 4);
		this.godLv = BitConverter.ToInt32(buffer, bin_ptr + 8);
		this.weight = BitConverter.ToUInt16(buffer, bin_ptr + 12);
		for(i = 0; i < 2; i ++)
		{
			this.reserve0[i] = buffer[bin_ptr + 14 + i];
		}
		return(true);
	}
}
