/*
 * Fills one mission record of 48 bytes: three int arrays of three entries each, one string offset
 * at +36, then two integers.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TMissionList { //ミッションリスト
	public int[] variable;
	public int[] comp = new int[3];
	public int[] value = new int[3];
	public string name; //名前
	public int missionID; //ミッションID
	public int mission_type; //ミッションタイプ

	public ZDS_TMissionList(){
		variable = new int [3];

	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		// The arrays are filled in place, so a reference to variable, comp or value taken before
		// Parse sees the new entries. Entry i of each array sits 4*i bytes past that array's
		// start.
		for (int i = 0; i < 3; i++) {
			variable[i] = BitConverter.ToInt32(buf, toptbl +  0 + i * 4);
		}

		for (int i = 0; i < 3; i++) {
			comp[i] = BitConverter.ToInt32(buf, toptbl +  12 + i * 4);
		}

		for (int i = 0; i < 3; i++) {
			value[i] = BitConverter.ToInt32(buf, toptbl +  24 + i * 4);
		}

		int offset, len;
		// This offset counts from the start of buf. Zero or a negative value leaves name null.
		offset = BitConverter.ToInt32(buf, toptbl + 36);
		name = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) name = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		missionID = BitConverter.ToInt32(buf, toptbl + 40);
		mission_type = BitConverter.ToInt32(buf, toptbl + 44);

		return true;
	}

}
