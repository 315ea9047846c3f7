/*
 * Decodes a 24-byte record of two three-int arrays, charaID from offsets 0-11 and godID from
 * 12-23, filling in place the arrays the constructor made.
 */
using System;

public class ZDS_TDeckList {

	public int[]	charaID;
	public int[]	godID;
	
	public	ZDS_TDeckList () {
		this.charaID = new int[3];
		this.godID = new int[3];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		for (int i=0 ; i < 3 ; i++) {
			this.charaID[i] = System.BitConverter.ToInt32(data, data_top + (i * 4));
		}
		
		for (int i=0 ; i < 3 ; i++) {
			this.godID[i] = System.BitConverter.ToInt32(data, data_top + 12 + (i * 4));
		}
		
		return (true);
	}
}
