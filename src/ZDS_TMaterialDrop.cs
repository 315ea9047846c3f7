/*
 * Reads one 24-byte material drop record from a CdataStruct buffer. It holds three 32-bit
 * materialID values and matDropID at byte 12, then three rainbow bytes at 16 to 18, three gold
 * bytes at 19 to 21 and two reserve0 bytes at 22 and 23. The constructor allocates every array,
 * and Parse writes into them by index.
 */
using System;
using System.Text;		//	UTF8を使用する場合

public class ZDS_TMaterialDrop
{
	public int[] materialID;
	public int matDropID;
	public byte[] rainbow;
	public byte[] gold;
	public byte[] reserve0;

	public ZDS_TMaterialDrop()
	{
		materialID = new int[3];
		rainbow = new byte[3];
		gold = new byte[3];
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
		for( i = 0; i < 3; i ++)
		{
			materialID[i] = BitConverter.ToInt32(buffer, bin_ptr + i * 4);
		}
		this.matDropID = BitConverter.ToInt32(buffer, bin_ptr + 12);
		for(i = 0; i < 3; i ++)
		{
			this.rainbow[i] = buffer[bin_ptr + 16 + i];
		}
		for(i = 0; i < 3; i ++)
		{
			this.gold[i] = buffer[bin_ptr + 19 + i];
		}
		for(i = 0; i < 2; i ++)
		{
			this.reserve0[i] = buffer[bin_ptr + 22 + i];
		}
		return(true);
	}
}
