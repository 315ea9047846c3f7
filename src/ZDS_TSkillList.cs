/*
 * Fills one skill record of 28 bytes: explain and name through string offsets, four 32-bit
 * integers from +8 to +20, then four single bytes at +24 to +27.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TSkillList { //スキルリスト
	public string explain; //説明分
	public string name; //名称
	public int mp; //消費MP
	public int skillID; //マスターID
	public int value; //効果値
	public int debuffID; //付与異常ID
	public byte target; //対象の種類
	public byte level; //倍率
	public sbyte type; //接地いbuffskillタイプ  未使用+
	public byte reserve0;

	public ZDS_TSkillList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// explain is at +0 and name at +4, as the layout fixes them. Both offsets count from the
		// start of buf.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		explain = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) explain = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		name = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) name = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		mp = BitConverter.ToInt32(buf, toptbl + 8);
		skillID = BitConverter.ToInt32(buf, toptbl + 12);
		value = BitConverter.ToInt32(buf, toptbl + 16);
		debuffID = BitConverter.ToInt32(buf, toptbl + 20);
		// target and level are taken as unsigned values from 0 to 255, while type is cast to
		// sbyte, so a stored 255 reads as -1.
		target = buf[toptbl + 24];
		level = buf[toptbl + 25];
		type = (sbyte)buf[toptbl + 26];
		reserve0 = buf[toptbl + 27];

		return true;
	}

}
