/*
 * Decodes a 16-byte record: exp_next at 0 and exp at 4 as unsigned 32-bit values, three unsigned
 * 16-bit limits at 8, 10 and 12, and two spare bytes at 14-15.
 */
using System;

public class ZDS_TExpUser {

	public uint		exp_next;
	public uint		exp;
	public ushort		friend_max;
	public ushort		accessory_max;
	public ushort		jewel_max;
	/// <summary>
	/// Allocated by the constructor because Parse writes into it one element at a time.
	/// </summary>
	public byte[]	reserve0;
	
	public	ZDS_TExpUser () {
		this.reserve0 = new byte[2];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		this.exp_next = System.BitConverter.ToUInt32(data,data_top + 0);
		
		
		this.exp = System.BitConverter.ToUInt32(data,data_top + 4);
		
		
		this.friend_max = System.BitConverter.ToUInt16(data,data_top + 8);
		
		
		this.accessory_max = System.BitConverter.ToUInt16(data,data_top + 10);
		
		
		this.jewel_max = System.BitConverter.ToUInt16(data,data_top + 12);
		
		for (int i=0 ; i < 2 ; i++) {
			this.reserve0[i] = data[data_top + 14 + i];
		}
		
		return (true);
	}
	
}
