/*
 * Fills one movie record of 12 bytes: a filename offset, then fileID and ver as 32-bit integers.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TMovieList { //ムービーリスト
	public string filename; //ファイル名
	public int fileID; //ファイルID
	public int ver; //ファイルバージョン

	public ZDS_TMovieList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// The offset points into buf from its start. A value of zero or less, or a zero byte right
		// at the offset, leaves filename null.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		filename = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) filename = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		fileID = BitConverter.ToInt32(buf, toptbl + 4);
		ver = BitConverter.ToInt32(buf, toptbl + 8);

		return true;
	}

}
