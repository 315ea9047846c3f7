/*
 * Decodes a 20-byte record: an output string reference at offset 0, resolved to zero-terminated
 * UTF-8 text elsewhere in the buffer, followed by four 32-bit IDs at offsets 4, 8, 12 and 16.
 */
using System;
using System.Text;

public class ZDS_TEventList {

	public string	output;
	public int		eventID;
	public int		fileID;
	public int		soundResourceID;
	public int		resourceID;
	
	public	ZDS_TEventList () {
		
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}
		
		int base_top;
		int str_size;
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 0));
		// Reset first so that a non-positive slot or empty text leaves null instead of the
		// previous value.
		this.output = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.output = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.eventID = System.BitConverter.ToInt32(data,data_top + 4);
		
		
		this.fileID = System.BitConverter.ToInt32(data,data_top + 8);
		
		
		this.soundResourceID = System.BitConverter.ToInt32(data,data_top + 12);
		
		
		this.resourceID = System.BitConverter.ToInt32(data,data_top + 16);
		
		return (true);
	}
}
