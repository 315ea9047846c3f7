/*
 * Decodes a 16-byte record holding three string references and an ID at offset 12. Each string
 * slot is a 32-bit position in the buffer where zero-terminated UTF-8 text begins, so the text
 * itself lives outside the record.
 */
using System;
using System.Text;

public class ZDS_TCostumeList {

	public string	output;
	public string	model;
	public string	costumeFolder;
	public int		costumeID;
	
	public	ZDS_TCostumeList () {
		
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
		// Cleared first so that a reused instance ends up null, rather than keeping the previous
		// record's text, when the slot is zero, negative or past the end, or points at an empty
		// string.
		this.output = null;
		if(base_top>0) {
			str_size = 0;
			// Counts bytes up to the first zero. If no zero is found, the count stops at the
			// buffer end and the string takes everything left.
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.output = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 4));
		this.model = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.model = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 8));
		this.costumeFolder = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.costumeFolder = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.costumeID = System.BitConverter.ToInt32(data,data_top + 12);
		
		return (true);
	}
}
