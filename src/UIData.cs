/*
 * Each class below decodes one fixed-layout record from the byte buffer of a CdataStruct. Parse
 * takes the whole buffer and the start address of record index, then reads each field at a
 * hard-coded offset from that address with BitConverter, so values follow the host byte order.
 * String fields hold a four-byte position that indexes the whole buffer directly rather than being
 * added to the record address. The text runs from that position to the first zero byte and is
 * decoded as UTF-8. Parse returns false before writing any field when the address is negative or
 * the buffer is null. A read past the buffer end throws instead of returning false.
 */
using Arc;
using System;

/// <summary>
/// Eight-byte record made of two string positions: output at +0 and fileName at +4.
/// </summary>
public class ZDS_TSoundTutorial {
    /// <summary>
    /// Null when the stored position is zero or negative, points at a zero byte, or lies at or past
    /// the buffer end; otherwise it holds the UTF-8 text up to the next zero byte. The same rule
    /// applies to every string field in these classes.
    /// </summary>
    public string output;
    public string fileName;
    public ZDS_TSoundTutorial() {
    }
    /// <summary>
    /// Fills both strings from record index, reading them in stored order.
    /// </summary>
    public bool Parse(CdataStruct ds, int index) {

		// arr is the buffer every position below indexes into, and offPos is taken as the first
		// byte of record index.
		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		// Checked before any field is written, so a failed lookup leaves the values from an
		// earlier Parse untouched.
		if (offPos < 0 || arr == null) return false;
			
		int idx;
		// num is an absolute index into arr, not relative to offPos. For example, num = 100 with
		// the bytes 'a', 'b', 0 at 100 to 102 gives output "ab".
		int num = BitConverter.ToInt32(arr, offPos);
		// Cleared first so that a reused instance does not keep the previous record's text when
		// this record has none.
		this.output = null;
		if (num > 0) {
			idx = 0;
			// Counts bytes up to the terminating zero, and if no zero follows, the count stops at
			// the buffer end. A num at or beyond arr.Length skips the loop and leaves idx at 0.
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			// A zero-length run, which happens when num points straight at a zero byte, keeps the
			// field null rather than setting an empty string.
			if (idx > 0) {
				this.output = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// Same scan as above, with the position taken from the record's second word.
		num = BitConverter.ToInt32(arr, offPos + 4);
		this.fileName = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.fileName = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}

		return true;
	}
}
/// <summary>
/// Four-byte record holding one integer.
/// </summary>
public class ZDS_TTextList {
    public int textID;
    public ZDS_TTextList() {
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false;

		// Reads the four bytes at the record address, so arr must hold at least offPos + 4 bytes
		// or BitConverter throws.
		this.textID = BitConverter.ToInt32(arr, offPos);

		return true;
	}
}
/// <summary>
/// 152-byte record: four integer arrays at 0 to 55, three float arrays at 56 to 99, ten integers
/// and two floats at 100 to 147, a byte at 148 and three reserve bytes at 149 to 151.
/// </summary>
public class ZDS_TTutorialList {
    public int[] ikesuId;
    public int[] resourceId;
    public int[] nextTutorial;
    public int[] textID;
    public float[] rect01;
    public float[] rect02;
    public float[] position;
    public int value01;
    public int value02;
    public int tutorialID;
    public int flowID;
    public int cmd;
    public int value03;
    public int rect01Setting;
    public int posSetting;
    public int scenarioId;
    public int rect02Setting;
    public float degree;
    public float delay;
    public byte pause;
    public byte[] reserve0;
    /// <summary>
    /// These lengths set how many elements Parse reads, and they must agree with the hard-coded
    /// base offsets. resourceId's five ints end where nextTutorial begins at 28, so a longer array
    /// would read into the next field.
    /// </summary>
    public ZDS_TTutorialList() {
        ikesuId = new int[2];
        resourceId = new int[5];
        nextTutorial = new int[2];
        textID = new int[5];
        rect01 = new float[4];
        rect02 = new float[4];
        position = new float[3];
        reserve0 = new byte[3];
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;

		// Element i of each array sits at its base offset plus i*4. For example, resourceId[2]
		// comes from offPos + 8 + 8 = offPos + 16.
		for(int i = 0 ; i < this.ikesuId.Length ; ++i){
			this.ikesuId[i] = BitConverter.ToInt32(arr, offPos+(i*4));
		}

		for(int i = 0 ; i < this.resourceId.Length ; ++i){
			this.resourceId[i] = BitConverter.ToInt32(arr, offPos + 8 + (i*4));
		}

		for(int i = 0 ; i < this.nextTutorial.Length ; ++i){
			this.nextTutorial[i] = BitConverter.ToInt32(arr, offPos + 28 + (i*4));
		}

		for(int i = 0 ; i < this.textID.Length ; ++i){
			this.textID[i] = BitConverter.ToInt32(arr, offPos + 36 + (i*4));
		}

		// rect01, rect02 and position use the same contiguous layout but are read as 32-bit
		// floats.
		for(int i = 0 ; i < this.rect01.Length ; ++i){
			this.rect01[i] = BitConverter.ToSingle(arr, offPos + 56 + (i*4));
		}

		for(int i = 0 ; i < this.rect02.Length ; ++i){
			this.rect02[i] = BitConverter.ToSingle(arr, offPos + 72 + (i*4));
		}

		for(int i = 0 ; i < this.position.Length ; ++i){
			this.position[i] = BitConverter.ToSingle(arr, offPos + 88 + (i*4));
		}

		// Scalar integers start right after position's three floats end at 100.
		this.value01 = BitConverter.ToInt32(arr, offPos + 100);
		this.value02 = BitConverter.ToInt32(arr, offPos + 104);
		this.tutorialID = BitConverter.ToInt32(arr, offPos + 108);
		this.flowID = BitConverter.ToInt32(arr, offPos + 112);
		this.cmd = BitConverter.ToInt32(arr, offPos + 116);
		this.value03 = BitConverter.ToInt32(arr, offPos + 120);
		this.rect01Setting = BitConverter.ToInt32(arr, offPos + 124);
		this.posSetting = BitConverter.ToInt32(arr, offPos + 128);
		this.scenarioId = BitConverter.ToInt32(arr, offPos + 132);
		this.rect02Setting = BitConverter.ToInt32(arr, offPos + 136);
		this.degree = BitConverter.ToSingle(arr, offPos + 140);
		this.delay = BitConverter.ToSingle(arr, offPos + 144);
		// Single raw byte, taken without conversion.
		this.pause = arr[offPos + 148];

		// Reserve bytes are copied as they are from 149 to 151, which closes the record at 152
		// bytes.
		for(int i = 0 ; i < this.reserve0.Length ; ++i){
			this.reserve0[i] = arr[offPos + 149 + i];
		}

		return true;
	}
}
/// <summary>
/// 116-byte record: four string positions at 0 to 15, then 25 integers from 16 to 115.
/// </summary>
public class ZDS_TWorkList {
    public string text;
    public string end;
    public string start;
    public string title;
    public int value3;
    public int value1;
    public int value2;
    public int charaID;
    public int enemyID;
    public int value4;
    public int order;
    public int group;
    public int workID;
    public int mission_type;
    public int category;
    public int type;
    public int titleID;
    public int costumeID;
    public int abilityID;
    public int priority;
    public int clear;
    public int enable;
    public int rewardID;
    public int gateID;
    public int ikesuID;
    public int godID;
    public int difficulty;
    public int gemID;
    public int itemID;
    public ZDS_TWorkList() {
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		// Same guard as the other records: nothing is written unless both the address and the
		// buffer are usable.
		if (offPos < 0 || arr == null) return false ;
			
		int idx;
		// text, end, start and title come from the first four words in that order. Each is cleared
		// to null before its own scan.
		int num = BitConverter.ToInt32(arr, offPos);
		this.text = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.text = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// end's position is the second word. As everywhere here, a stored 0 yields null.
		num = BitConverter.ToInt32(arr, offPos + 4);
		this.end = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.end = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 8);
		this.start = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.start = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 12);
		this.title = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.title = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// Integers follow in stored order, which differs from the numbering in the names: value3
		// at 16 comes before value1 at 20 and value2 at 24.
		this.value3 = BitConverter.ToInt32(arr, offPos + 16);
		this.value1 = BitConverter.ToInt32(arr, offPos + 20);
		this.value2 = BitConverter.ToInt32(arr, offPos + 24);
		this.charaID = BitConverter.ToInt32(arr, offPos + 28);
		this.enemyID = BitConverter.ToInt32(arr, offPos + 32);
		this.value4 = BitConverter.ToInt32(arr, offPos + 36);
		this.order = BitConverter.ToInt32(arr, offPos + 40);
		this.group = BitConverter.ToInt32(arr, offPos + 44);
		this.workID = BitConverter.ToInt32(arr, offPos + 48);
		this.mission_type = BitConverter.ToInt32(arr, offPos + 52);
		this.category = BitConverter.ToInt32(arr, offPos + 56);
		this.type = BitConverter.ToInt32(arr, offPos + 60);
		this.titleID = BitConverter.ToInt32(arr, offPos + 64);
		this.costumeID = BitConverter.ToInt32(arr, offPos + 68);
		this.abilityID = BitConverter.ToInt32(arr, offPos + 72);
		this.priority = BitConverter.ToInt32(arr, offPos + 76);
		this.clear = BitConverter.ToInt32(arr, offPos + 80);
		this.enable = BitConverter.ToInt32(arr, offPos + 84);
		this.rewardID = BitConverter.ToInt32(arr, offPos + 88);
		this.gateID = BitConverter.ToInt32(arr, offPos + 92);
		this.ikesuID = BitConverter.ToInt32(arr, offPos + 96);
		this.godID = BitConverter.ToInt32(arr, offPos + 100);
		this.difficulty = BitConverter.ToInt32(arr, offPos + 104);
		this.gemID = BitConverter.ToInt32(arr, offPos + 108);
		// itemID at 112 is the last word, so the record needs offPos + 116 bytes in arr.
		this.itemID = BitConverter.ToInt32(arr, offPos + 112);

		return true;
	}
}
/// <summary>
/// 28-byte record: summary and title positions, four integers at 8 to 23, and an unsigned integer
/// at 24.
/// </summary>
public class ZDS_Tc_sce_001 {
    public string summary;
    public string title;
    public int scenarioID;
    public int attachID;
    public int eventID;
    public int openFlag;
    public uint exp;
    public ZDS_Tc_sce_001() {
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;
			
		int idx;
		int num = BitConverter.ToInt32(arr, offPos);
		this.summary = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.summary = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// title's position is the second word of the record.
		num = BitConverter.ToInt32(arr, offPos + 4);
		this.title = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.title = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		this.scenarioID = BitConverter.ToInt32(arr, offPos + 8);
		this.attachID = BitConverter.ToInt32(arr, offPos + 12);
		this.eventID = BitConverter.ToInt32(arr, offPos + 16);
		this.openFlag = BitConverter.ToInt32(arr, offPos + 20);
		// Read as unsigned so that values above int.MaxValue stay positive. For example, the bytes
		// FF FF FF FF give 4294967295 rather than -1.
		this.exp = BitConverter.ToUInt32(arr, offPos + 24);

		return true;
	}
}
/// <summary>
/// 24-byte record: three string positions at 0 to 11 followed by three integers.
/// </summary>
public class ZDS_Tcos_cad_001 {
    public string output;
    public string model;
    public string costumeFolder;
    public int costumeID;
    public int cosFileID;
    public int motion_home;
    public ZDS_Tcos_cad_001() {
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;
			
		int idx;
		int num = BitConverter.ToInt32(arr, offPos);
		this.output = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.output = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 4);
		this.model = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.model = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// costumeFolder's position is the third word and is scanned the same way.
		num = BitConverter.ToInt32(arr, offPos + 8);
		this.costumeFolder = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.costumeFolder = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// Integers start directly after the third string position, at 12.
		this.costumeID = BitConverter.ToInt32(arr, offPos + 12);
		this.cosFileID = BitConverter.ToInt32(arr, offPos + 16);
		this.motion_home = BitConverter.ToInt32(arr, offPos + 20);

		return true;
	}
}
/// <summary>
/// 268-byte record: thirteen float arrays at 0 to 123, nine string positions at 124 to 159, three
/// integers at 160 to 171, twenty floats at 172 to 251, then the two waveCycle bytes and fourteen
/// single-byte fields up to 267.
/// </summary>
public class ZDS_TPshot_normal_001 {
    public float[] hitOffs;
    public float[] spriteScale01;
    public float[] offs;
    public float[] wave;
    public float[] range;
    public float[] effectScale;
    public float[] effectOffs;
    public float[] spriteOffs02;
    public float[] spriteOffs01;
    public float[] spriteScale02;
    public float[] areaMax;
    public float[] scale;
    public float[] areaMin;
    public string sprite;
    public string laser_born;
    public string se_shot;
    public string laser_hit;
    public string laser;
    public string se_laser;
    public string eff_bomb;
    public string se_bomb;
    public string effect;
    public int debuffID;
    public int lerpScale;
    public int lerp;
    public float degree;
    public float time;
    public float waitTime;
    public float radius;
    public float lifeSpan;
    public float moveLength;
    public float stopTime;
    public float homing_time;
    public float scaleTime;
    public float laser_hit_scale;
    public float hitInterval;
    public float rotate;
    public float homing_deg;
    public float laser_born_scale;
    public float bomb_scale;
    public float bomb_delay;
    public float bomb_radius;
    public float laser_speed;
    public float laser_density;
    public float laser_scale;
    public byte[] waveCycle;
    public byte dirFix;
    public byte homing;
    public byte mow;
    public byte loopCount;
    public byte effFix;
    public byte mine;
    public byte hitCount;
    public byte pierce;
    public byte reflect;
    public byte waveType;
    public byte rotateFix;
    public byte hitStop;
    public sbyte wall;
    public byte reserve0;
    /// <summary>
    /// The 31 floats allocated here fill exactly the 124 bytes before the first string position.
    /// Changing any length would make an array overlap or leave a gap before the next fixed base
    /// offset.
    /// </summary>
    public ZDS_TPshot_normal_001() {
        hitOffs = new float[3];
        spriteScale01 = new float[2];
        offs = new float[3];
        wave = new float[2];
        range = new float[2];
        effectScale = new float[2];
        effectOffs = new float[3];
        spriteOffs02 = new float[3];
        spriteOffs01 = new float[3];
        spriteScale02 = new float[2];
        areaMax = new float[2];
        scale = new float[2];
        areaMin = new float[2];
        waveCycle = new byte[2];
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;

		// hitOffs starts at the record address, and every later array adds its own base. For
		// example, effectOffs[1] is at offPos + 56 + 4.
		for(int i = 0 ; i < this.hitOffs.Length ; ++i){
			this.hitOffs[i] = BitConverter.ToSingle(arr, offPos+(i*4));
		}

		for(int i = 0 ; i < this.spriteScale01.Length ; ++i){
			this.spriteScale01[i] = BitConverter.ToSingle(arr, offPos + 12 + (i*4));
		}

		for(int i = 0 ; i < this.offs.Length ; ++i){
			this.offs[i] = BitConverter.ToSingle(arr, offPos + 20 + (i*4));
		}

		for(int i = 0 ; i < this.wave.Length ; ++i){
			this.wave[i] = BitConverter.ToSingle(arr, offPos + 32 + (i*4));
		}

		for(int i = 0 ; i < this.range.Length ; ++i){
			this.range[i] = BitConverter.ToSingle(arr, offPos + 40 + (i*4));
		}

		for(int i = 0 ; i < this.effectScale.Length ; ++i){
			this.effectScale[i] = BitConverter.ToSingle(arr, offPos + 48 + (i*4));
		}

		for(int i = 0 ; i < this.effectOffs.Length ; ++i){
			this.effectOffs[i] = BitConverter.ToSingle(arr, offPos + 56 + (i*4));
		}

		for(int i = 0 ; i < this.spriteOffs02.Length ; ++i){
			this.spriteOffs02[i] = BitConverter.ToSingle(arr, offPos + 68 + (i*4));
		}

		for(int i = 0 ; i < this.spriteOffs01.Length ; ++i){
			this.spriteOffs01[i] = BitConverter.ToSingle(arr, offPos + 80 + (i*4));
		}

		for(int i = 0 ; i < this.spriteScale02.Length ; ++i){
			this.spriteScale02[i] = BitConverter.ToSingle(arr, offPos + 92 + (i*4));
		}

		for(int i = 0 ; i < this.areaMax.Length ; ++i){
			this.areaMax[i] = BitConverter.ToSingle(arr, offPos + 100 + (i*4));
		}

		for(int i = 0 ; i < this.scale.Length ; ++i){
			this.scale[i] = BitConverter.ToSingle(arr, offPos + 108 + (i*4));
		}

		for(int i = 0 ; i < this.areaMin.Length ; ++i){
			this.areaMin[i] = BitConverter.ToSingle(arr, offPos + 116 + (i*4));
		}

		// num and idx are reused for all nine strings, and num is reloaded from the next word
		// before each scan.
		int idx;
		// sprite's position is the first word after the float arrays.
		int num = BitConverter.ToInt32(arr, offPos + 124);
		this.sprite = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.sprite = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// laser_born, se_shot, laser_hit, laser, se_laser, eff_bomb, se_bomb and effect follow at
		// steps of four up to 156.
		num = BitConverter.ToInt32(arr, offPos + 128);
		this.laser_born = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.laser_born = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 132);
		this.se_shot = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.se_shot = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 136);
		this.laser_hit = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.laser_hit = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 140);
		this.laser = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.laser = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 144);
		this.se_laser = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.se_laser = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 148);
		this.eff_bomb = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.eff_bomb = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 152);
		this.se_bomb = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.se_bomb = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 156);
		this.effect = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.effect = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// Three integers come first, then floats from 172 in stored order.
		this.debuffID = BitConverter.ToInt32(arr, offPos + 160);
		this.lerpScale = BitConverter.ToInt32(arr, offPos + 164);
		this.lerp = BitConverter.ToInt32(arr, offPos + 168);
		this.degree = BitConverter.ToSingle(arr, offPos + 172);
		this.time = BitConverter.ToSingle(arr, offPos + 176);
		this.waitTime = BitConverter.ToSingle(arr, offPos + 180);
		this.radius = BitConverter.ToSingle(arr, offPos + 184);
		this.lifeSpan = BitConverter.ToSingle(arr, offPos + 188);
		this.moveLength = BitConverter.ToSingle(arr, offPos + 192);
		this.stopTime = BitConverter.ToSingle(arr, offPos + 196);
		this.homing_time = BitConverter.ToSingle(arr, offPos + 200);
		this.scaleTime = BitConverter.ToSingle(arr, offPos + 204);
		this.laser_hit_scale = BitConverter.ToSingle(arr, offPos + 208);
		this.hitInterval = BitConverter.ToSingle(arr, offPos + 212);
		this.rotate = BitConverter.ToSingle(arr, offPos + 216);
		this.homing_deg = BitConverter.ToSingle(arr, offPos + 220);
		this.laser_born_scale = BitConverter.ToSingle(arr, offPos + 224);
		this.bomb_scale = BitConverter.ToSingle(arr, offPos + 228);
		this.bomb_delay = BitConverter.ToSingle(arr, offPos + 232);
		this.bomb_radius = BitConverter.ToSingle(arr, offPos + 236);
		this.laser_speed = BitConverter.ToSingle(arr, offPos + 240);
		this.laser_density = BitConverter.ToSingle(arr, offPos + 244);
		this.laser_scale = BitConverter.ToSingle(arr, offPos + 248);

		// waveCycle takes the bytes at 252 and 253, so dirFix begins at 254.
		for(int i = 0 ; i < this.waveCycle.Length ; ++i){
			this.waveCycle[i] = arr[offPos + 252 + i];
		}

		this.dirFix = arr[offPos + 254];
		this.homing = arr[offPos + 255];
		this.mow = arr[offPos + 256];
		this.loopCount = arr[offPos + 257];
		this.effFix = arr[offPos + 258];
		this.mine = arr[offPos + 259];
		this.hitCount = arr[offPos + 260];
		this.pierce = arr[offPos + 261];
		this.reflect = arr[offPos + 262];
		this.waveType = arr[offPos + 263];
		this.rotateFix = arr[offPos + 264];
		this.hitStop = arr[offPos + 265];
		// The cast reads the byte as signed. Under the default unchecked context, 0xFF becomes -1
		// and anything from 0x80 up is negative.
		this.wall = (sbyte)arr[offPos + 266];
		// Last byte of the record. Here reserve0 is a single byte, unlike the three-byte arrays in
		// other records.
		this.reserve0 = arr[offPos + 267];

		return true;
	}
}
/// <summary>
/// 84-byte record: three floats at 0 to 11, eight string positions at 12 to 43, three integers,
/// three floats, two 16-bit values at 68 and 70, two four-byte colour arrays, a byte at 80 and
/// three reserve bytes.
/// </summary>
public class ZDS_Tevent_data {
    public float[] pos;
    public string automouth;
    public string target;
    public string who;
    public string face;
    public string text;
    public string name;
    public string motion;
    public string sound;
    public int type;
    public int idx;
    public int command;
    public float delay;
    public float time;
    public float size;
    public short costume;
    public short pose;
    public byte[] bgColor;
    public byte[] color;
    public byte nonWait;
    public byte[] reserve0;
    public ZDS_Tevent_data() {
        pos = new float[3];
        bgColor = new byte[4];
        color = new byte[4];
        reserve0 = new byte[3];
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;

		// pos fills the first twelve bytes, so the string positions start at 12.
		for(int i = 0 ; i < this.pos.Length ; ++i){
			this.pos[i] = BitConverter.ToSingle(arr, offPos+(i*4));
		}
			
		// This local hides the idx field for the rest of Parse, so the field is set through
		// this.idx further down.
		int idx;
		// automouth, target, who, face, text, name, motion and sound are read from 12 to 40 in
		// that order.
		int num = BitConverter.ToInt32(arr, offPos + 12);
		this.automouth = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.automouth = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 16);
		this.target = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.target = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 20);
		this.who = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.who = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 24);
		this.face = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.face = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 28);
		this.text = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.text = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 32);
		this.name = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.name = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 36);
		this.motion = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.motion = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 40);
		this.sound = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.sound = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		this.type = BitConverter.ToInt32(arr, offPos + 44);
		// Written through this so that it reaches the field rather than the local counter.
		this.idx = BitConverter.ToInt32(arr, offPos + 48);
		this.command = BitConverter.ToInt32(arr, offPos + 52);
		this.delay = BitConverter.ToSingle(arr, offPos + 56);
		this.time = BitConverter.ToSingle(arr, offPos + 60);
		this.size = BitConverter.ToSingle(arr, offPos + 64);
		// costume and pose are signed 16-bit values of two bytes each.
		this.costume = BitConverter.ToInt16(arr, offPos + 68);
		this.pose = BitConverter.ToInt16(arr, offPos + 70);

		// Colour bytes are copied raw, four per array: bgColor from 72 to 75 and color from 76 to
		// 79.
		for(int i = 0 ; i < this.bgColor.Length ; ++i){
			this.bgColor[i] = arr[offPos + 72 + i];
		}

		for(int i = 0 ; i < this.color.Length ; ++i){
			this.color[i] = arr[offPos + 76 + i];
		}

		// nonWait sits at 80, and reserve0 then takes 81 to 83 to end the record.
		this.nonWait = arr[offPos + 80];

		for(int i = 0 ; i < this.reserve0.Length ; ++i){
			this.reserve0[i] = arr[offPos + 81 + i];
		}

		return true;
	}
}
/// <summary>
/// 24-byte record with the same two leading string positions as ZDS_Tc_sce_001. Its four integers
/// come in a different order, and it has no unsigned field.
/// </summary>
public class ZDS_Tsce_main {
    public string summary;
    public string title;
    public int eventID;
    public int scenarioID;
    public int attachID;
    public int openGateID;
    public ZDS_Tsce_main() {
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;
			
		int idx;
		int num = BitConverter.ToInt32(arr, offPos);
		this.summary = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.summary = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		num = BitConverter.ToInt32(arr, offPos + 4);
		this.title = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.title = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		// eventID is read first here, at 8, while ZDS_Tc_sce_001 stores scenarioID at that offset.
		this.eventID = BitConverter.ToInt32(arr, offPos + 8);
		this.scenarioID = BitConverter.ToInt32(arr, offPos + 12);
		this.attachID = BitConverter.ToInt32(arr, offPos + 16);
		this.openGateID = BitConverter.ToInt32(arr, offPos + 20);

		return true;
	}
}
/// <summary>
/// 64-byte record: two three-float arrays, one string position at 24, three integers, three floats,
/// five unsigned and four signed bytes at 52 to 60, and three reserve bytes.
/// </summary>
public class ZDS_Tseq_TAR001 {
    public float[] counterOffs;
    public float[] offs;
    public string filename;
    public int boneID;
    public int motionID;
    public int seqID;
    public float degree;
    public float start;
    public float time;
    public byte place;
    public byte drawCount;
    public byte target;
    public byte kill;
    public byte eye;
    public sbyte shotNo;
    public sbyte modelNo;
    public sbyte count;
    public sbyte regionNo;
    public byte[] reserve0;
    public ZDS_Tseq_TAR001() {
        counterOffs = new float[3];
        offs = new float[3];
        reserve0 = new byte[3];
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;

		for(int i = 0 ; i < this.counterOffs.Length ; ++i){
			this.counterOffs[i] = BitConverter.ToSingle(arr, offPos+(i*4));
		}

		for(int i = 0 ; i < this.offs.Length ; ++i){
			this.offs[i] = BitConverter.ToSingle(arr, offPos + 12 + (i*4));
		}
			
		int idx;
		// filename's position follows the two float arrays, at 24.
		int num = BitConverter.ToInt32(arr, offPos + 24);
		this.filename = null;
		if (num > 0) {
			idx = 0;
			for (int i = num; i < arr.Length; i++) {
				if (arr[i] == 0) break;
				idx++;
			}

			if (idx > 0) {
				this.filename = System.Text.Encoding.UTF8.GetString(arr, num, idx);
			}
		}
		this.boneID = BitConverter.ToInt32(arr, offPos + 28);
		this.motionID = BitConverter.ToInt32(arr, offPos + 32);
		this.seqID = BitConverter.ToInt32(arr, offPos + 36);
		this.degree = BitConverter.ToSingle(arr, offPos + 40);
		this.start = BitConverter.ToSingle(arr, offPos + 44);
		this.time = BitConverter.ToSingle(arr, offPos + 48);
		this.place = arr[offPos + 52];
		this.drawCount = arr[offPos + 53];
		this.target = arr[offPos + 54];
		this.kill = arr[offPos + 55];
		this.eye = arr[offPos + 56];
		// shotNo, modelNo, count and regionNo are cast to sbyte, so bytes from 0x80 up read as
		// negative numbers under the default unchecked context.
		this.shotNo = (sbyte)arr[offPos + 57];
		this.modelNo = (sbyte)arr[offPos + 58];
		this.count = (sbyte)arr[offPos + 59];
		this.regionNo = (sbyte)arr[offPos + 60];

		// reserve0 copies 61 to 63, which brings the record to 64 bytes.
		for(int i = 0 ; i < this.reserve0.Length ; ++i){
			this.reserve0[i] = arr[offPos + 61 + i];
		}

		return true;
	}
}
/// <summary>
/// 36-byte record with no strings: two integers, two floats, two more integers, x and y floats, and
/// four single bytes at 32 to 35.
/// </summary>
public class ZDS_Tw_parts_001 {
    public int[] moveTurn;
    public float[] scale;
    public int gimmickID;
    public int enemyID;
    public float x;
    public float y;
    public byte level;
    public byte moveType;
    public byte target;
    public byte debuffLevel;
    public ZDS_Tw_parts_001() {
        moveTurn = new int[2];
        scale = new float[2];
    }
    public bool Parse(CdataStruct ds, int index) {

		byte[] arr = ds.GetDataBytes();
		int offPos = ds.GetDataAddr(index);

		if (offPos < 0 || arr == null) return false ;

		// moveTurn holds integers and scale holds floats, two elements each, at 0 to 7 and 8 to
		// 15.
		for(int i = 0 ; i < this.moveTurn.Length ; ++i){
			this.moveTurn[i] = BitConverter.ToInt32(arr, offPos+(i*4));
		}

		for(int i = 0 ; i < this.scale.Length ; ++i){
			this.scale[i] = BitConverter.ToSingle(arr, offPos + 8 + (i*4));
		}

		this.gimmickID = BitConverter.ToInt32(arr, offPos + 16);
		this.enemyID = BitConverter.ToInt32(arr, offPos + 20);
		this.x = BitConverter.ToSingle(arr, offPos + 24);
		this.y = BitConverter.ToSingle(arr, offPos + 28);
		// The four trailing bytes are taken raw, so the record needs offPos + 36 bytes in arr.
		this.level = arr[offPos + 32];
		this.moveType = arr[offPos + 33];
		this.target = arr[offPos + 34];
		this.debuffLevel = arr[offPos + 35];

		return true;
	}
}
