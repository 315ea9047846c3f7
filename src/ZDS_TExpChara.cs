/*
 * Decodes an 8-byte record of two unsigned 32-bit values, exp at offset 0 and exp_next at 4,
 * returning false only for a negative record address or no buffer.
 */
using System;

public class ZDS_TExpChara {

	public uint		exp;
	public uint		exp_next;
	
	public	ZDS_TExpChara () {
		
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		this.exp = System.BitConverter.ToUInt32(data,data_top + 0);
		
		
		this.exp_next = System.BitConverter.ToUInt32(data,data_top + 4);
		
		return (true);
	}
}
