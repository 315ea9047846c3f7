/*
 * Decodes a 28-byte record: four ints, then a reference to a name string stored elsewhere in the
 * same buffer, then two more ints at 20 and 24.
 */
using System;
using System.Text;

public class ZDS_TCosmosList {

	public int[]	ikesuID;
	public string	name;
	public int		cosmosID;
	public int		res_icon;
	
	public	ZDS_TCosmosList () {
		this.ikesuID = new int[4];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		for (int i=0 ; i < 4 ; i++) {
			this.ikesuID[i] = System.BitConverter.ToInt32(data, data_top + (i * 4));
		}
		
		int base_top;
		int str_size;
		
		// The value at offset 16 is a position counted from the start of the whole buffer, not
		// from data_top. Zero or a negative value means no name; otherwise the text runs up to the
		// next zero byte or the buffer end.
		base_top = System.BitConverter.ToInt32(data, (data_top + 16));
		this.name = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.name = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.cosmosID = System.BitConverter.ToInt32(data,data_top + 20);
		
		
		this.res_icon = System.BitConverter.ToInt32(data,data_top + 24);
		
		return (true);
	}
}
