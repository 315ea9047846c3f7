/*
 * Fills one schedule record of 68 bytes: four godID integers, six string offsets at +16 to +36,
 * then seven 32-bit integers at +40 to +64. Strings are decoded as UTF-8 up to a zero byte and
 * stay null when their offset is zero or less or their text is empty. The godID array is allocated
 * once in the constructor and refilled in place.
 */
using UnityEngine;
using System;
using System.Text;


public class ZDS_TScheduleList { //神様ルームスケジュールリスト
	public int[] godID;
	public string date_list; //一覧に表示する日付
	public string date_detail; //詳細に表示する日付
	public string text;
	public string start;
	public string end;
	public string date;
	public int group; //グループ番号
	public int type; //タイプ
	public int scheduleID; //スケジュールID
	public int drop; //レアドロップ案内ラベル
	public int bossID; //ボスドロップ案内ラベル
	public int res_banner; //詳細考えダイアログ用の画像ファイルのID
	public int initClear; //イベント開始時にスケジュールをクリア

	public ZDS_TScheduleList(){
		// The array is sized to the four entries Parse reads, and Parse never resizes it.
		godID = new int [4];

	}

	public bool Parse (CdataStruct ds, int index) {
		byte[] buf = ds.GetDataBytes();
		int toptbl = ds.GetDataAddr(index);
			
		if (toptbl < 0 || buf == null) {
			return false;
		}

		for (int i = 0; i < 4; i++) {
			// Entry i comes from toptbl + 4*i, so godID[3] is read at +12.
			godID[i] = BitConverter.ToInt32(buf, toptbl +  0 + i * 4);
		}

		int offset, len;
		// All six date and text fields stay as strings; nothing here parses the dates.
		offset = BitConverter.ToInt32(buf, toptbl + 16);
		date_list = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) date_list = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 20);
		date_detail = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) date_detail = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 24);
		text = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) text = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 28);
		start = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) start = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// start and end, at +28 and +32, are read separately, and no order between them is
		// checked.
		offset = BitConverter.ToInt32(buf, toptbl + 32);
		end = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) end = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		offset = BitConverter.ToInt32(buf, toptbl + 36);
		date = null;
		if (offset > 0) {
			len = 0;
			for (int i = offset; i < buf.Length; i++) {
				if (buf[i] == 0) break;
					len++;
			}
			if (len > 0) date = System.Text.Encoding.UTF8.GetString(buf, offset, len);
		}

		// The integer block begins right after the last string slot at +36.
		group = BitConverter.ToInt32(buf, toptbl + 40);
		type = BitConverter.ToInt32(buf, toptbl + 44);
		scheduleID = BitConverter.ToInt32(buf, toptbl + 48);
		drop = BitConverter.ToInt32(buf, toptbl + 52);
		bossID = BitConverter.ToInt32(buf, toptbl + 56);
		res_banner = BitConverter.ToInt32(buf, toptbl + 60);
		// initClear is the last field, at +64, so the record reaches toptbl + 68.
		initClear = BitConverter.ToInt32(buf, toptbl + 64);

		return true;
	}

}
