/*
 * Decodes a 16-byte friend record: a user name string reference at offset 0 and three 32-bit ints
 * at 4, 8 and 12.
 */
using System;
using System.Text;

public class ZDS_TFriendList {

	public string	userName;
	public int		charaID;
	public int		godID;
	public int		godLevel;
	
	public	ZDS_TFriendList () {
		
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}
		
		int base_top;
		int str_size;
		
		// The slot is a position in the whole buffer. A value of 0 or less, or text that starts
		// with a zero byte, leaves userName null.
		base_top = System.BitConverter.ToInt32(data, (data_top + 0));
		this.userName = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.userName = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.charaID = System.BitConverter.ToInt32(data,data_top + 4);
		
		
		this.godID = System.BitConverter.ToInt32(data,data_top + 8);
		
		
		this.godLevel = System.BitConverter.ToInt32(data,data_top + 12);
		
		return (true);
	}
}
