/*
 * Fills one scenario record of 28 bytes: five string offsets at +0 to +16, three 16-bit values at
 * +20, and two raw bytes at +26. Both arrays are created with the object and overwritten in place
 * by each successful Parse.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TScenarioList { //シナリオリスト
	public string haps_tex;
	public string body_tex;
	public string output;
	public string sub_board_tex;
	public string board_tex;
	public short[] text_color = new short[3];
	public byte[] reserve0 = new byte[2];

	public ZDS_TScenarioList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// Offsets count from the start of buf. Each string is set to null first, so a string
		// missing from a new record does not keep the old text.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		haps_tex = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) haps_tex = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		body_tex = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) body_tex = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 8);
		output = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) output = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 12);
		sub_board_tex = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) sub_board_tex = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 16);
		board_tex = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) board_tex = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		for (int i = 0; i < 3; i++) {
			// Entries are 2 bytes apart, so text_color[2] comes from toptbl + 24. Stored values
			// above 32767 come out negative.
			text_color[i] = BitConverter.ToInt16(buf, toptbl +  20 + i * 2);
		}

		for (int i = 0; i < 2; i++) {
			// These two bytes are copied as they are and bring the record to 28 bytes.
			reserve0[i] = buf[toptbl +  26 + i];
		}

		return true;
	}

}
