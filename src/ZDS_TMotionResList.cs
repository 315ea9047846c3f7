/*
 * Fills one motion resource record of 60 bytes: two 32-bit floats for scale, then thirteen 4-byte
 * string offsets at +8 through +56. Each string is reset to null and then decoded as UTF-8 from
 * its offset in buf up to a zero byte, so missing or empty text stays null. The scale array is
 * made once per object and overwritten in place on each successful Parse.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TMotionResList { //モーションリソースリスト
	public float[] scale; //モデルスケール
	public string state; //リップシンク用モデル情報
	public string face; //リップシンク用モデル情報
	public string body; //リップシンク用モデル情報
	public string faceFolderName; //リップシンク用モデルフォルダ名
	public string bodyFolderName; //リップシンク用モデルフォルダ名
	public string output; //リップシンク用モデル情報
	public string rate; //リップシンク用モデル情報
	public string padInfo; //リップシンク再生スピード関連
	public string padDegree; //リップシンク再生スピード関連
	public string autoMouth; //リップシンク再生スピード関連
	public string voice; //リップシンク用モデル情報
	public string mouthForm; //リップシンク用モデル情報
	public string mouthSpeed; //リップシンク用モデル情報

	public ZDS_TMotionResList(){
		// The array has two entries to match the two floats read at +0 and +4. Parse writes into
		// it rather than replacing it.
		scale = new float [2];

	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		// On a false return, scale keeps its old values and no string is reset.
		if (toptbl < 0 || buf == null) {
			return false;
		}

		for (int i = 0; i < 2; i++) {
			// ToSingle reads the four bytes as an IEEE float in the platform's byte order. Values
			// such as NaN pass through unchanged.
			scale[i] = BitConverter.ToSingle(buf, toptbl +  0 + i * 4);
		}

		int offset, len;
		// The string slots start right after the floats, at +8. Offsets count from the start of
		// buf.
		offset = BitConverter.ToInt32(buf, toptbl + 8);
		state = null;
		if (offset > 0) {
			len = 0;
			// Three bytes followed by a zero give len 3. A len of 0 leaves state null.
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) state = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 12);
		face = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) face = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 16);
		body = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) body = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// faceFolderName and bodyFolderName are read at +20 and +24, after face and body at +12
		// and +16.
		offset = BitConverter.ToInt32(buf, toptbl + 20);
		faceFolderName = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) faceFolderName = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 24);
		bodyFolderName = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) bodyFolderName = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 28);
		output = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) output = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// rate at +32 is kept as text like every string here; nothing turns it into a number.
		offset = BitConverter.ToInt32(buf, toptbl + 32);
		rate = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) rate = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// padInfo, padDegree and autoMouth take the consecutive slots from +36 to +44.
		offset = BitConverter.ToInt32(buf, toptbl + 36);
		padInfo = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) padInfo = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 40);
		padDegree = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) padDegree = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 44);
		autoMouth = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) autoMouth = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 48);
		voice = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) voice = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 52);
		mouthForm = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mouthForm = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// mouthSpeed at +56 is the last slot, so the record must reach toptbl + 60 within buf.
		offset = BitConverter.ToInt32(buf, toptbl + 56);
		mouthSpeed = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mouthSpeed = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// A true result only means a record address existed. It says nothing about how many
		// strings were found.
		return true;
	}

}
