/*
 * Defines the binary layout of one sprite's animation track. AESpriteDataSimple holds a fixed
 * header followed by AEFrameData keyframes, written with BitConverter in native byte order and
 * read back field by field in the same order. Both Deserialize methods share a ref cursor, so one
 * byte array can be read record after record. AEFrameData.Tween blends two keyframes into an
 * object the caller supplies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace prironor.ae {
	/// <summary>
	/// One keyframe for one sprite. The controller picks one of these by integer frame, and the
	/// layer compares consecutive ones to choose which channels to rewrite.
	/// </summary>
	[Serializable]
	public class AEFrameData
	{
		public int   frameIdx;
		public int   index;     // スプライトのindex
		public Vector3 position;  // スプライトの位置（3D）
		public Vector3 scale;     // スプライトの拡大率（3D）
		public float rotation;  // スプライトの回転（z:2D平面なので）
		public Color color;     // スプライトの色
		public Vector2 offset;   // テクスチャのオフセット値（uv参照の際に）
		public bool enabled; // スプライトが有効か
		
		public const int DATA_SIZE = 65;
		
		public AEFrameData()
		{
			
			
		}

		/// <summary>
		/// Only a negative frameIdx makes a record invalid; no other field is checked.
		/// </summary>
		public bool IsValid
		{
			get {
				if ( frameIdx < 0 ) { return false; }
				return true;
			}
		}		
		
		/// <summary>
		/// Field order here must match Deserialize exactly: two ints, position, scale, rotation,
		/// colour, offset, and a one-byte bool.
		/// </summary>
		public byte[] Serialize()
		{
			byte[] ret;
			List<byte> serialized = new List<byte>();
			serialized.AddRange(BitConverter.GetBytes(frameIdx));
			serialized.AddRange(BitConverter.GetBytes(index));
			serialized.AddRange(CmtBitConverter.GetBytes(position));
			serialized.AddRange(CmtBitConverter.GetBytes(scale));
			serialized.AddRange(BitConverter.GetBytes(rotation));
			serialized.AddRange(CmtBitConverter.GetBytes(color));
			serialized.AddRange(CmtBitConverter.GetBytes(offset));
			serialized.AddRange(BitConverter.GetBytes(enabled));

			ret = serialized.ToArray();
			return ret;
		}
		
		/// <summary>
		/// Reads one record at pos and leaves pos just past it, so repeated calls walk consecutive
		/// records. The fixed steps of 4, 12, 16, 8 and 1 must match the widths Serialize writes.
		/// </summary>
		public static AEFrameData Deserialize(byte[] bytes, ref int pos)
		{
			AEFrameData ret = new AEFrameData();
			ret.frameIdx = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.index = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.position = CmtBitConverter.ToVec3(bytes, pos);
			pos += 12;
			ret.scale = CmtBitConverter.ToVec3(bytes, pos);
			pos += 12;
			ret.rotation = BitConverter.ToSingle(bytes, pos);
			pos += 4;
			ret.color = CmtBitConverter.ToColor(bytes, pos);
			pos += 16;
			ret.offset = CmtBitConverter.ToVec2(bytes, pos);
			pos += 8;
			ret.enabled = BitConverter.ToBoolean(bytes, pos);
			pos += 1;
			return ret;
		}
		
		/// <summary>
		/// Continuous channels are lerped by tween. frameIdx, enabled and index come from whichever
		/// keyframe tween rounds to. The result is written into frameData, which is also returned.
		/// Position and scale go through Vector2.Lerp, so their z comes out 0.
		/// </summary>
		public static AEFrameData Tween(AEFrameData data1, AEFrameData data2, float tween, ref AEFrameData frameData)
		{
			tween = Mathf.Clamp(tween, 0.0f, 1.0f);
			AEFrameData nowData = data1; // 現在位置と0完全一致なら、位置補間を無視する
			// RoundToInt rounds halves to even, so tween 0.5 keeps data1's sprite index, while 0.7
			// takes data2's.
			if (Mathf.RoundToInt(tween) == 1) {
				nowData = data2; // 現在位置と1完全一致なら、位置補間を無視する
			}
			frameData.frameIdx = nowData.frameIdx;
			frameData.position = (Vector3)Vector2.Lerp(data1.position, data2.position, tween);
			frameData.enabled = nowData.enabled;
			frameData.rotation = Mathf.Lerp(data1.rotation, data2.rotation, tween);
			frameData.scale = (Vector3)Vector2.Lerp(data1.scale, data2.scale, tween);
			frameData.color = CmtColor.Lerp(data1.color, data2.color, tween);
			frameData.offset = Vector2.Lerp(data1.offset, data2.offset, tween);
			frameData.index = nowData.index;
			return frameData;
		}
   }
	
	
	
	
	[Serializable]
	public class AESpriteDataSimple
	{
		public const int SOURCE_BYTE_SIZE = 50;
		public const int LABEL_BYTE_SIZE = 50;

		public int     index;
		public int     frameNum;
		
		public int     parent;
		public int     parentData;
		public short       width;
		public short       height;
		public int maxIndex;
		public Vector3 anchor;
		public int mode;
		public int matte;
		
		public AEFrameData[]		frameData;
		
		/// <summary>
		/// The fixed header is 16+4+50+50+4+12 = 136 bytes as read by Deserialize. Serialize writes
		/// zero-filled source and label bytes.
		/// </summary>
		public const int DATA_SIZE = 64;
		
		public AESpriteDataSimple()
		{
				
		}
		
		public Vector2 Size
		{
			get { return new Vector2(width, height); }
		}
		
		#region serialize
		/// <summary>
		/// Source and label are written as fixed-size zero blocks. Frames follow with no count of
		/// their own, so reading back relies on frameNum equalling frameData.Length.
		/// </summary>
		public byte[] Serialize()
		{
			byte[] ret;
			List<byte> serialized = new List<byte>();
			serialized.AddRange(BitConverter.GetBytes(index));
			serialized.AddRange(BitConverter.GetBytes(frameNum));
			serialized.AddRange(BitConverter.GetBytes(parent));
			serialized.AddRange(BitConverter.GetBytes(parentData));
			serialized.AddRange(BitConverter.GetBytes(width));
			serialized.AddRange(BitConverter.GetBytes(height));
			serialized.AddRange(new byte[SOURCE_BYTE_SIZE]);
			serialized.AddRange(new byte[LABEL_BYTE_SIZE]);
			serialized.AddRange(BitConverter.GetBytes(maxIndex));
			serialized.AddRange(CmtBitConverter.GetBytes(anchor));

			for (int i = 0; i < frameData.Length; ++i ) {
				serialized.AddRange(frameData[i].Serialize() );
			}
			
			ret = serialized.ToArray();
			return ret;
		}
		
		/// <summary>
		/// Skips the source and label blocks unread, then reads exactly frameNum frame records. A
		/// negative frameNum throws when the array is created.
		/// </summary>
		public static AESpriteDataSimple Deserialize(byte[] bytes, ref int pos)
		{
			AESpriteDataSimple ret = new AESpriteDataSimple();
			ret.index = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.frameNum = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.parent = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.parentData = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.width = BitConverter.ToInt16(bytes, pos);
			pos += 2;
			ret.height = BitConverter.ToInt16(bytes, pos);
			pos += 2;
			pos += AESpriteDataSimple.SOURCE_BYTE_SIZE;
			pos += AESpriteDataSimple.LABEL_BYTE_SIZE;
			ret.maxIndex = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			ret.anchor = CmtBitConverter.ToVec3(bytes, pos);
			pos += 12;
			
			ret.frameData = new AEFrameData[ret.frameNum];
			for (int i = 0; i < ret.frameNum; ++i ) {
				ret.frameData[i] = AEFrameData.Deserialize(bytes, ref pos);
			}
			return ret;
		}
		#endregion serialize
	}
}
