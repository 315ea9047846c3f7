/*
 * Fills one material record from a byte buffer with two UTF-8 strings reached through 4-byte
 * offsets, then three 32-bit integers, 20 bytes in all from the record start. When Parse returns
 * false, no field is changed.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TMaterialList { //素材リスト
	public string name; //名前
	public string explain; //説明
	public int materialID; //素材ID
	public int matRarityID; //素材レアリティID
	public int elementID; //属性ID

	public ZDS_TMaterialList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// The offset counts from the start of buf, not from toptbl. Zero or a negative value
		// leaves name null.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		name = null;
		if (offset > 0) {
			len = 0;
			// The scan stops at the first zero byte or at the end of buf. With three bytes and
			// then a zero at the offset, len is 3. When len is 0, name stays null rather than
			// becoming an empty string.
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) name = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		explain = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) explain = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		materialID = BitConverter.ToInt32(buf, toptbl + 8);
		matRarityID = BitConverter.ToInt32(buf, toptbl + 12);
		elementID = BitConverter.ToInt32(buf, toptbl + 16);

		return true;
	}

}
