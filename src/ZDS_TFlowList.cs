/*
 * Decodes an 88-byte flow record. It starts with two three-int arrays and a four-float color,
 * followed by four string references, six 32-bit ints, six single-byte values and two spare bytes.
 * String references are absolute positions of zero-terminated UTF-8 text in the same buffer. Each
 * string field becomes null when its position is not positive or its text is empty.
 */
using System;
using System.Text;

public class ZDS_TFlowList {

	public int[]	res_state;
	public int[]	res_bg;
	/// <summary>
	/// Four floats at offsets 24-39; beginBgColor[3] is read from data_top + 36.
	/// </summary>
	public float[]	beginBgColor;
	public string	scene;
	public string	res_useSoundGroup;
	public string	noticeTextCol;
	/// <summary>
	/// Held as text decoded through the string reference at offset 52, not as a number.
	/// </summary>
	public string	noticeTextID;
	public int		beginBGM;
	public int		beginBgIndex;
	public int		flowID;
	public int		subTutorialID;
	public int		bgType;
	public int		prevFlow;
	public byte		touchEff;
	public byte		contain;
	public byte		sideBlack;
	public byte		same;
	public byte		parameter;
	public byte		menu;
	public byte[]	reserve0;
	
	/// <summary>
	/// Array lengths equal the counts Parse reads, since Parse fills them element by element
	/// without reallocating.
	/// </summary>
	public	ZDS_TFlowList () {
		this.res_state = new int[3];
		this.res_bg = new int[3];
		this.beginBgColor = new float[4];
		this.reserve0 = new byte[2];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		for (int i=0 ; i < 3 ; i++) {
			this.res_state[i] = System.BitConverter.ToInt32(data, data_top + (i * 4));
		}
		
		for (int i=0 ; i < 3 ; i++) {
			// res_bg follows the three res_state ints, so res_bg[i] is at data_top + 12 + 4*i;
			// res_bg[2], for example, is at +20.
			this.res_bg[i] = System.BitConverter.ToInt32(data, data_top + 12 + (i * 4));
		}
		
		for (int i=0 ; i < 4 ; i++) {
			this.beginBgColor[i] = System.BitConverter.ToSingle(data, data_top + 24 + (i * 4));
		}
		
		int base_top;
		int str_size;
		
		// The four string slots occupy 40-55.
		base_top = System.BitConverter.ToInt32(data, (data_top + 40));
		this.scene = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.scene = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 44));
		this.res_useSoundGroup = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.res_useSoundGroup = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 48));
		this.noticeTextCol = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.noticeTextCol = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 52));
		this.noticeTextID = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.noticeTextID = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		// Six ints run from 56 to 79 in four-byte steps.
		this.beginBGM = System.BitConverter.ToInt32(data,data_top + 56);
		
		
		this.beginBgIndex = System.BitConverter.ToInt32(data,data_top + 60);
		
		
		this.flowID = System.BitConverter.ToInt32(data,data_top + 64);
		
		
		this.subTutorialID = System.BitConverter.ToInt32(data,data_top + 68);
		
		
		this.bgType = System.BitConverter.ToInt32(data,data_top + 72);
		
		
		this.prevFlow = System.BitConverter.ToInt32(data,data_top + 76);
		
		
		// Each of the six flags is a single raw byte at 80-85, kept as 0-255 with no boolean
		// conversion.
		this.touchEff = data[(data_top + 80)];
		
		
		this.contain = data[(data_top + 81)];
		
		
		this.sideBlack = data[(data_top + 82)];
		
		
		this.same = data[(data_top + 83)];
		
		
		this.parameter = data[(data_top + 84)];
		
		
		this.menu = data[(data_top + 85)];
		
		for (int i=0 ; i < 2 ; i++) {
			// The last two bytes, 86-87, close the 88-byte record.
			this.reserve0[i] = data[data_top + 86 + i];
		}
		
		return (true);
	}
}
