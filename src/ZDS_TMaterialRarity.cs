/*
 * Fills one rarity record of three 4-byte values, 12 bytes from the record start. exp is read
 * unsigned, so it can go past the int range.
 */
using UnityEngine;
using System;


public class ZDS_TMaterialRarity { //素材レアリティ
	public int matRarityID; //素材レアリティID
	public int star;
	public uint exp; //経験値

	public ZDS_TMaterialRarity(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		matRarityID = BitConverter.ToInt32(buf, toptbl + 0);
		star = BitConverter.ToInt32(buf, toptbl + 4);
		exp = BitConverter.ToUInt32(buf, toptbl + 8);

		return true;
	}

}
