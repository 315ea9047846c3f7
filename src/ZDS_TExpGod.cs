/*
 * Decodes a 40-byte record: exp_next at 0 and exp at 4 as unsigned 32-bit values, then three
 * tables of five unsigned 16-bit values and two spare bytes at 38-39.
 */
using System;

public class ZDS_TExpGod {

	public uint		exp_next;
	public uint		exp;
	public ushort[]		normal;
	public ushort[]		slow;
	public ushort[]		fast;
	public byte[]	reserve0;
	
	public	ZDS_TExpGod () {
		this.normal = new ushort[5];
		this.slow = new ushort[5];
		this.fast = new ushort[5];
		this.reserve0 = new byte[2];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		// exp_next comes first here, the reverse of the order in the character experience record.
		this.exp_next = System.BitConverter.ToUInt32(data,data_top + 0);
		
		
		this.exp = System.BitConverter.ToUInt32(data,data_top + 4);
		
		for (int i=0 ; i < 5 ; i++) {
			// Two bytes per entry: normal spans 8-17, slow 18-27 and fast 28-37, so slow[2] is
			// read at data_top + 22.
			this.normal[i] = System.BitConverter.ToUInt16(data, data_top + 8 + (i * 2));
		}
		
		for (int i=0 ; i < 5 ; i++) {
			this.slow[i] = System.BitConverter.ToUInt16(data, data_top + 18 + (i * 2));
		}
		
		for (int i=0 ; i < 5 ; i++) {
			this.fast[i] = System.BitConverter.ToUInt16(data, data_top + 28 + (i * 2));
		}
		
		for (int i=0 ; i < 2 ; i++) {
			this.reserve0[i] = data[data_top + 38 + i];
		}
		
		return (true);
	}
}
