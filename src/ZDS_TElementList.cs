/*
 * Decodes a 16-byte record of three string references and an elementID at offset 12. Each
 * reference is an absolute position in the CdataStruct buffer, and its string runs from there to
 * the next zero byte.
 */
using System;
using System.Text;

public class ZDS_TElementList {

	public string	eff_status;
	public string	eff_bun;
	public string	eff_ex;
	public int		elementID;
	
	public	ZDS_TElementList () {
		
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}
		
		int base_top;
		int str_size;
		
		// A slot of 0 or below skips the scan entirely. A slot at or past the buffer length also
		// gives null, because the counting loop never runs and str_size stays 0.
		base_top = System.BitConverter.ToInt32(data, (data_top + 0));
		this.eff_status = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_status = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 4));
		this.eff_bun = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_bun = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 8));
		this.eff_ex = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_ex = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.elementID = System.BitConverter.ToInt32(data,data_top + 12);
		
		return (true);
	}
}
