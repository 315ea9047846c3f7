/*
 * Decodes a 92-byte enemy record from a CdataStruct buffer. The record begins with five route
 * times, then fifteen four-byte slots that each hold the buffer position of a zero-terminated
 * UTF-8 string, then an ID, five signed attack bytes and three spare bytes. Parse resolves each
 * string slot with the same scan, leaving the field null for a non-positive position or empty
 * text. Everything else is read at fixed offsets from the record start. Parse returns false only
 * when the record address is negative or there is no buffer.
 */
using System;
using System.Text;

public class ZDS_TEnemyList {

	/// <summary>
	/// Five floats at offsets 0-19; routeTime[i] sits at data_top + 4*i.
	/// </summary>
	public float[]	routeTime;
	/// <summary>
	/// The route string slots are not in numeric order: route3 is at 20, route5 at 24, route4 at
	/// 28, route2 at 32 and route1 at 44.
	/// </summary>
	public string	route3;
	public string	route5;
	public string	route4;
	public string	route2;
	public string	output;
	public string	emitter;
	public string	route1;
	public string	seq;
	public string	name_tex;
	public string	ikesu_motion;
	public string	hit;
	public string	model;
	public string	body;
	public string	material;
	public string	game_motion;
	public int		enemyID;
	/// <summary>
	/// Five signed bytes at 84-88, each cast from the raw byte, so values above 127 come out
	/// negative.
	/// </summary>
	public sbyte[]		attackType;
	public byte[]	reserve0;
	
	/// <summary>
	/// Array lengths match the element counts Parse reads, and Parse fills these arrays in place.
	/// </summary>
	public	ZDS_TEnemyList () {
		this.routeTime = new float[5];
		this.attackType = new sbyte[5];
		this.reserve0 = new byte[3];
	}
	
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}
		
		for (int i=0 ; i < 5 ; i++) {
			this.routeTime[i] = System.BitConverter.ToSingle(data, data_top + (i * 4));
		}
		
		// base_top is reused for each string slot and str_size is reset before each scan, so each
		// string is measured on its own.
		int base_top;
		int str_size;
		
		// Slot values are buffer positions, not offsets from data_top, so the string for a record
		// at 1000 can sit anywhere in the buffer.
		base_top = System.BitConverter.ToInt32(data, (data_top + 20));
		this.route3 = null;
		if(base_top>0) {
			str_size = 0;
			// The scan stops at the first zero byte or at data.Length, so text without a
			// terminator runs to the end of the buffer.
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.route3 = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 24));
		this.route5 = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.route5 = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 28));
		this.route4 = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.route4 = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 32));
		this.route2 = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.route2 = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 36));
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
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 40));
		this.emitter = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.emitter = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 44));
		this.route1 = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.route1 = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 48));
		this.seq = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.seq = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 52));
		this.name_tex = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.name_tex = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 56));
		this.ikesu_motion = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.ikesu_motion = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 60));
		this.hit = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.hit = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 64));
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
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 68));
		this.body = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.body = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 72));
		this.material = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.material = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		base_top = System.BitConverter.ToInt32(data, (data_top + 76));
		this.game_motion = null;
		if(base_top>0) {
			str_size = 0;
			for(int i=base_top; i<data.Length; i++) {
				if(data[i] == (byte)0) break;
				str_size++;
			}
			if(str_size>0) {
				this.game_motion = System.Text.Encoding.UTF8.GetString(data, base_top, str_size);
			}
		}
		
		// enemyID comes right after the last string slot, which ends at 79.
		this.enemyID = System.BitConverter.ToInt32(data,data_top + 80);
		
		for (int i=0 ; i < 5 ; i++) {
			// In the default unchecked context, a byte of 255 becomes -1 and 128 becomes -128.
			this.attackType[i] = (sbyte)data[data_top + 84 + i];
		}
		
		for (int i=0 ; i < 3 ; i++) {
			// Bytes 89-91 are the last three of the record and are copied unchanged.
			this.reserve0[i] = data[data_top + 89 + i];
		}
		
		return (true);
	}
}
