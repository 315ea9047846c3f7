/*
 * Fills one shop record of 44 bytes: three string offsets, seven 32-bit integers from +12 to +36,
 * a signed byte at +40 and three raw bytes at +41.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TShopList { //ショップリスト
	public string end;
	public string start;
	public string name; //名称
	public int price; //値段
	public int pieces; //支払いアイテムタイプID
	public int shopID; //マスターID
	public int appleID; //Apple課金用ID
	public int icon_fileID; //アイコンファイルID
	public int times; //ガチャチケの場合は回数
	public int googleID; //Googl課金用ID
	public sbyte enable;
	public byte[] reserve0 = new byte[3];

	public ZDS_TShopList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// end is at +0 and start at +4. The layout order, not the field names, decides which text
		// each field gets.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		end = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) end = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		start = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) start = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 8);
		name = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) name = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Each integer is read as signed, so a value stored with the top bit set comes out
		// negative.
		price = BitConverter.ToInt32(buf, toptbl + 12);
		pieces = BitConverter.ToInt32(buf, toptbl + 16);
		shopID = BitConverter.ToInt32(buf, toptbl + 20);
		appleID = BitConverter.ToInt32(buf, toptbl + 24);
		icon_fileID = BitConverter.ToInt32(buf, toptbl + 28);
		times = BitConverter.ToInt32(buf, toptbl + 32);
		googleID = BitConverter.ToInt32(buf, toptbl + 36);
		// The cast keeps the bit pattern, so a stored 255 becomes -1 and 128 becomes -128.
		enable = (sbyte)buf[toptbl + 40];

		for (int i = 0; i < 3; i++) {
			// Three bytes are copied unchanged, filling the record out to 44 bytes.
			reserve0[i] = buf[toptbl +  41 + i];
		}

		return true;
	}

}
