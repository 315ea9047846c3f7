/*
 * Decodes a 32-byte file entry: two string references at offsets 0 and 4, five 32-bit ints from 8
 * to 27, and four single bytes at 28-31. Each string reference is the absolute buffer position of
 * zero-terminated UTF-8 text. It resolves to null when the position is not positive or the text is
 * empty.
 */
using System;
using System.Text;

public class ZDS_TFileList {

	public string	filename;
	public string	ext;
	public int		fileID;
	public int		pathID;
	public int		error;
	public int		ver;
	public int		downloadNo;
	public byte		assetbundle;
	public byte		fullRect;
	/// <summary>
	/// Read as a signed byte, unlike the neighbouring byte fields, so stored values above 127
	/// become negative.
	/// </summary>
	public sbyte		fileType;
	public byte		reserve0;
	
	public	ZDS_TFileList () {
		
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
		this.filename = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.filename = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 4));
		this.ext = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.ext = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		this.fileID = System.BitConverter.ToInt32(data,data_top + 8);
		
		
		this.pathID = System.BitConverter.ToInt32(data,data_top + 12);
		
		
		this.error = System.BitConverter.ToInt32(data,data_top + 16);
		
		
		this.ver = System.BitConverter.ToInt32(data,data_top + 20);
		
		
		this.downloadNo = System.BitConverter.ToInt32(data,data_top + 24);
		
		
		// assetbundle and fullRect are raw bytes with no boolean conversion, so any nonzero value
		// is kept as it is.
		this.assetbundle = data[(data_top + 28)];
		
		
		this.fullRect = data[(data_top + 29)];
		
		
		this.fileType = (sbyte)data[(data_top + 30)];
		
		
		this.reserve0 = data[(data_top + 31)];
		
		return (true);
	}
}
