/*
 * Fills one model record that holds only strings: 25 consecutive 4-byte offsets from the record
 * start, 100 bytes in all, each pointing into the same buffer at zero-terminated UTF-8 text. Each
 * field is first set to null and stays null when its offset is zero or negative or its text is
 * empty. A second Parse on the same object therefore drops strings left from the earlier record.
 * The slot order comes from the data layout, not the field names: the attack motions appear as 05,
 * 04, 03 first and as 02, 01 later.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TModelList { //モデルデータの情報
	public string mot_attack05;
	public string mot_attack04;
	public string mot_attack03;
	public string draw_born;
	public string hide_default;
	public string mot_rise;
	public string mot_death;
	public string mot_born;
	public string model;
	public string mot_attack02;
	public string mot_attack01;
	public string mot_wait;
	public string draw_death;
	public string region02;
	public string region01;
	public string draw_rise;
	public string region05;
	public string region04;
	public string region03;
	public string draw_attack02;
	public string draw_attack01;
	public string draw_wait;
	public string draw_attack05;
	public string draw_attack04;
	public string draw_attack03;

	public ZDS_TModelList(){
	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		// A false return happens before any field is touched, so the object keeps whatever an
		// earlier Parse left.
		if (toptbl < 0 || buf == null) {
			return false;
		}

		int offset, len;
		// This is slot 0, and each later slot sits 4 bytes further on. The offset counts from the
		// start of buf, not from toptbl.
		offset = BitConverter.ToInt32(buf, toptbl + 0);
		mot_attack05 = null;
		if (offset > 0) {
			len = 0;
			// The length counts bytes up to the first zero or the end of buf. With a zero at
			// offset+5, len is 5 and GetString decodes those 5 bytes.
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_attack05 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 4);
		mot_attack04 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_attack04 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 8);
		mot_attack03 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_attack03 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slot 3 at +12. In the layout, draw_born falls between the first attack motions and
		// hide_default.
		offset = BitConverter.ToInt32(buf, toptbl + 12);
		draw_born = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_born = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 16);
		hide_default = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) hide_default = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slot 5 at +20, followed by mot_death at +24 and mot_born at +28.
		offset = BitConverter.ToInt32(buf, toptbl + 20);
		mot_rise = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_rise = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 24);
		mot_death = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_death = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 28);
		mot_born = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_born = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slot 8 at +32 holds model, partway through the record.
		offset = BitConverter.ToInt32(buf, toptbl + 32);
		model = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) model = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slots 9 and 10 hold the lower attack motions, 02 before 01. They are kept apart from 05
		// to 03, which sit at slots 0 to 2.
		offset = BitConverter.ToInt32(buf, toptbl + 36);
		mot_attack02 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_attack02 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 40);
		mot_attack01 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_attack01 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// mot_wait at slot 11 is the last mot_ string. From slot 12 at +48 on, the draw_ and
		// region strings are interleaved.
		offset = BitConverter.ToInt32(buf, toptbl + 44);
		mot_wait = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) mot_wait = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 48);
		draw_death = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_death = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// The region strings come in the order 02 and 01 at +52 and +56, then 05, 04 and 03 at +64
		// to +72, with draw_rise at +60 between them.
		offset = BitConverter.ToInt32(buf, toptbl + 52);
		region02 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) region02 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 56);
		region01 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) region01 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 60);
		draw_rise = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_rise = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 64);
		region05 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) region05 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 68);
		region04 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) region04 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 72);
		region03 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) region03 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// draw_attack02 and draw_attack01 at +76 and +80 come right before draw_wait at +84.
		offset = BitConverter.ToInt32(buf, toptbl + 76);
		draw_attack02 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_attack02 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 80);
		draw_attack01 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_attack01 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 84);
		draw_wait = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_wait = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slots 22 to 24 read draw_attack05, 04 and 03, in the same descending order the motion
		// strings use at slots 0 to 2.
		offset = BitConverter.ToInt32(buf, toptbl + 88);
		draw_attack05 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_attack05 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 92);
		draw_attack04 = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_attack04 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// Slot 24 at +96 is the last one, so a record needs 100 bytes available from toptbl for
		// every BitConverter read to stay inside buf.
		offset = BitConverter.ToInt32(buf, toptbl + 96);
		draw_attack03 = null;
		if (offset > 0) {
			len = 0;
			// Each scan stops at the end of buf, so text that runs to the buffer end without a
			// zero byte is still decoded in full.
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) draw_attack03 = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// The result only reports that a record address was found. Missing or empty strings still
		// give true.
		return true;
	}

}
