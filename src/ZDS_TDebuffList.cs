/*
 * Decodes a 36-byte record: seven string references at offsets 0-27, a 32-bit debuffID at 28, one
 * kill byte at 32 and three spare bytes at 33-35. Each string is resolved the same way, from an
 * absolute buffer position to zero-terminated UTF-8 text. A string field is null when its position
 * is not positive or its text is empty. Parse returns false only for a negative record address or
 * a missing buffer.
 */
using System;
using System.Text;

public class ZDS_TDebuffList {

	public string	output;
	public string	eff_loop;
	public string	eff_born;
	public string	eff_end;
	public string	icon;
	public string	se_end;
	public string	se_born;
	public int		debuffID;
	public byte		kill;
	public byte[]	reserve0;
	
	public	ZDS_TDebuffList () {
		// Sized to match the three bytes Parse copies from offsets 33-35.
		this.reserve0 = new byte[3];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}
		
		int base_top;
		int str_size;
		
		// Example: if the slot holds 500 and bytes 500-503 are nonzero with a zero at 504,
		// str_size ends at 4 and output is those four bytes decoded as UTF-8.
		base_top = System.BitConverter.ToInt32(data, (data_top + 0));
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
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 4));
		this.eff_loop = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_loop = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 8));
		this.eff_born = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_born = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 12));
		this.eff_end = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.eff_end = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 16));
		this.icon = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.icon = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 20));
		this.se_end = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.se_end = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 24));
		this.se_born = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.se_born = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.debuffID = System.BitConverter.ToInt32(data,data_top + 28);
		
		
		// kill is copied as a raw byte, so any value from 0 to 255 is kept unchanged, with no
		// boolean test applied.
		this.kill = data[(data_top + 32)];
		
		for (int i=0 ; i < 3 ; i++) {
			this.reserve0[i] = data[data_top + 33 + i];
		}
		
		return (true);
	}
}
