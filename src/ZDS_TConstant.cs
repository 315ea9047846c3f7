/*
 * Decodes one fixed 236-byte record of tuning values from the shared byte buffer of a CdataStruct
 * into public fields. Parse asks the struct for the whole buffer and for where record index
 * starts, then reads each field at a fixed offset from that start. Because the offsets are fixed,
 * the order of the statements does not matter, and several groups are read in a different order
 * from their layout. Floats and 32-bit ints take four bytes, the motivation entries two, and the
 * trailing rate tables one byte each. Multi-byte values go through BitConverter, so they follow
 * the byte order of the running machine.
 */
using System;

public class ZDS_TConstant {

	/// <summary>
	/// Ten floats at offsets 0-39; pendulumGaugeTime[3], for example, comes from data_top + 12.
	/// </summary>
	public float[]	pendulumGaugeTime;
	public float[]	pendulumGaugeStepupDistance;
	public float[]	enemyMoveSpeed;
	public float[]	clapTime;
	public float[]	linkColor01;
	public float[]	bossZoom;
	public float[]	decelerateRate;
	public float[]	linkColor02;
	public float[]	linkColor03;
	/// <summary>
	/// The three bun counts are signed 32-bit ints at offsets 116, 120 and 124, between the third
	/// color array and the god floats.
	/// </summary>
	public int		bunAddSelf;
	public int		bunAddLock;
	public int		bunAddOther;
	public float	godCollTime;
	public float	godCollSpeed;
	public float	godCollSub;
	public float	enemyRange;
	public float	godMoveSub;
	public float	godMoveTime;
	public float	godRefSpeed;
	public float	godRefSub;
	public float	godRefTime;
	public float	enemyMoveTime;
	public float	throwSpeedMin;
	public float	throwSub;
	public float	bunTimeCancel;
	public float	bossMaxZoom;
	public float	clapTimeLimit;
	public float	enemyRefSpeed;
	public float	enemyMoveSub;
	public float	enemyRefTime;
	public float	throwTime;
	public float	enemyRefSub;
	/// <summary>
	/// Five unsigned 16-bit values at offsets 208-217.
	/// </summary>
	public ushort[]		motivation;
	/// <summary>
	/// Eleven raw bytes at 218-228, followed by the two three-byte tables at 229 and 232 and one
	/// spare byte at 235, which ends the record.
	/// </summary>
	public byte[]	bitRate;
	public byte[]	expRate01;
	public byte[]	expRate02;
	public byte		reserve0;
	
	/// <summary>
	/// Allocates each array at the length Parse fills. Parse then writes into these arrays instead
	/// of replacing them, so a caller holding one of them sees the values of the latest parse.
	/// </summary>
	public	ZDS_TConstant () {
		this.pendulumGaugeTime = new float[10];
		this.pendulumGaugeStepupDistance = new float[2];
		this.enemyMoveSpeed = new float[2];
		this.clapTime = new float[2];
		this.linkColor01 = new float[3];
		this.bossZoom = new float[2];
		this.decelerateRate = new float[2];
		this.linkColor02 = new float[3];
		this.linkColor03 = new float[3];
		this.motivation = new ushort[5];
		this.bitRate = new byte[11];
		this.expRate01 = new byte[3];
		this.expRate02 = new byte[3];
	}
	
	/// <summary>
	/// Returns false when the struct gives a negative address for index or no buffer, leaving all
	/// fields as they were; otherwise it fills every field and returns true. Offsets past the end
	/// of the buffer are not checked here, so a short buffer makes BitConverter or the array
	/// indexer throw rather than return false.
	/// </summary>
	public bool Parse (CdataStruct ds,int	index) {

		byte[] data = ds.GetDataBytes();
		int data_top = ds.GetDataAddr(index);
		
		if(data_top<0 || data == null) {
			return false;
		}

		for (int i=0 ; i < 10 ; i++) {
			this.pendulumGaugeTime[i] = System.BitConverter.ToSingle(data, data_top + (i * 4));
		}
		
		for (int i=0 ; i < 2 ; i++) {
			this.pendulumGaugeStepupDistance[i] = System.BitConverter.ToSingle(data, data_top + (40 + i * 4));
		}
		
		
		// The scalar floats fill 128-207 in four-byte steps, but they are read here in a different
		// order from their layout.
		this.godCollTime = System.BitConverter.ToSingle(data,data_top + 128);
		
		
		this.godCollSpeed = System.BitConverter.ToSingle(data,data_top + 132);
		
		
		this.godCollSub = System.BitConverter.ToSingle(data,data_top + 136);
		
		
		this.enemyRange = System.BitConverter.ToSingle(data,data_top + 140);
		
		
		this.godMoveSub = System.BitConverter.ToSingle(data,data_top + 144);
		
		
		this.godMoveTime = System.BitConverter.ToSingle(data,data_top + 148);
		
		
		this.godRefSpeed = System.BitConverter.ToSingle(data,data_top + 152);
		
		
		this.godRefSub = System.BitConverter.ToSingle(data,data_top + 156);
		
		
		this.godRefTime = System.BitConverter.ToSingle(data,data_top + 160);
		
		// Reads 48-55, the slot right after pendulumGaugeStepupDistance, even though it appears
		// after the god values in the code.
		for (int i=0 ; i < 2 ; i++) {
			this.enemyMoveSpeed[i] = System.BitConverter.ToSingle(data, data_top + (48 + i * 4));
		}
		
		
		this.enemyMoveTime = System.BitConverter.ToSingle(data,data_top + 164);
		
		for (int i=0 ; i < 2 ; i++) {
			this.clapTime[i] = System.BitConverter.ToSingle(data, data_top + (56 + i * 4));
		}
		
		
		this.throwSpeedMin = System.BitConverter.ToSingle(data,data_top + 168);
		
		
		this.throwSub = System.BitConverter.ToSingle(data,data_top + 172);
		
		
		this.bunTimeCancel = System.BitConverter.ToSingle(data,data_top + 176);
		
		for (int i=0 ; i < 3 ; i++) {
			this.linkColor01[i] = System.BitConverter.ToSingle(data, data_top + (64 + i * 4));
		}
		
		
		this.bunAddSelf = System.BitConverter.ToInt32(data,data_top + 116);
		
		
		this.bunAddLock = System.BitConverter.ToInt32(data,data_top + 120);
		
		
		this.bunAddOther = System.BitConverter.ToInt32(data,data_top + 124);
		
		for (int i=0 ; i < 2 ; i++) {
			this.bossZoom[i] = System.BitConverter.ToSingle(data, data_top + (76 + i * 4));
		}
		
		
		this.bossMaxZoom = System.BitConverter.ToSingle(data,data_top + 180);
		
		
		this.clapTimeLimit = System.BitConverter.ToSingle(data,data_top + 184);
		
		for (int i=0 ; i < 2 ; i++) {
			this.decelerateRate[i] = System.BitConverter.ToSingle(data, data_top + (84 + i * 4));
		}
		
		
		this.enemyRefSpeed = System.BitConverter.ToSingle(data,data_top + 188);
		
		
		this.enemyMoveSub = System.BitConverter.ToSingle(data,data_top + 192);
		
		
		this.enemyRefTime = System.BitConverter.ToSingle(data,data_top + 196);
		
		
		this.throwTime = System.BitConverter.ToSingle(data,data_top + 200);
		
		
		this.enemyRefSub = System.BitConverter.ToSingle(data,data_top + 204);
		
		for (int i=0 ; i < 3 ; i++) {
			this.linkColor02[i] = System.BitConverter.ToSingle(data, data_top + (92 + i * 4));
		}
		
		for (int i=0 ; i < 3 ; i++) {
			this.linkColor03[i] = System.BitConverter.ToSingle(data, data_top + (104 + i * 4));
		}
		
		for (int i=0 ; i < 5 ; i++) {
			// Two bytes per entry: motivation[4] spans data_top + 216 and 217.
			this.motivation[i] = System.BitConverter.ToUInt16(data, data_top + (208 + i * 2));
		}
		
		for (int i=0 ; i < 11 ; i++) {
			this.bitRate[i] = data[data_top + 218 + i];
		}
		
		for (int i=0 ; i < 3 ; i++) {
			this.expRate01[i] = data[data_top + 229 + i];
		}
		
		for (int i=0 ; i < 3 ; i++) {
			this.expRate02[i] = data[data_top + 232 + i];
		}
		
		this.reserve0 = data[(data_top + 235)];
		
		return (true);
	}
}
