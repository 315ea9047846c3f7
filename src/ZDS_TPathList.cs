/*
 * Fills one path record of 8 bytes: an offset to zero-terminated UTF-8 text, then pathID.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TPathList { //パスリスト
	public string path; //パス
	public int pathID; //パスヘッダーファイルID

	public ZDS_TPathList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		path = null;
		// An offset of zero or less means there is no text, so path stays null. An offset past the
		// end of buf gives len 0 and also leaves it null.
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) path = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		pathID = BitConverter.ToInt32(buf, toptbl + 4);

		return true;
	}

}
