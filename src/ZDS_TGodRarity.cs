/*
 * Reads one 8-byte rarity record from a CdataStruct buffer: godRarityID at byte 0 and star at byte
 * 4, both 32-bit integers.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TGodRarity
{
	public int godRarityID;
	public int star;

	public ZDS_TGodRarity()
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
		this.godRarityID = BitConverter.ToInt32(buffer, bin_ptr + 0);
		this.star = BitConverter.ToInt32(buffer, bin_ptr + 4);
		return(true);
	}
}
