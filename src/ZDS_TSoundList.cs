/*
 * Fills one sound record of 20 bytes: filename and groupName through string offsets, ver and seNo
 * as 32-bit integers, then four single bytes at +16 to +19.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TSoundList { //サウンドリスト
	public string filename; //ファイル名
	public string groupName; //グループ名（CRI）
	public int ver; //バージョン
	public int seNo; //SENo（CRI）
	public byte streaming; //ストリーマー使用
	public byte criData; //CriAtomデータ
	public byte download; //ダウンロード
	public byte reserve0;

	public ZDS_TSoundList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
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

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		// groupName stays null when its offset is zero or less or its text is empty, the same rule
		// filename follows.
		groupName = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) groupName = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		ver = BitConverter.ToInt32(buf, toptbl + 8);
		seNo = BitConverter.ToInt32(buf, toptbl + 12);
		// The flag bytes are kept as raw values from 0 to 255; nothing here maps them to true or
		// false.
		streaming = buf[toptbl + 16];
		criData = buf[toptbl + 17];
		download = buf[toptbl + 18];
		reserve0 = buf[toptbl + 19];

		return true;
	}

}
