/*
 * Reads and writes a packed binary animation format: AEData holds canvas-wide values and an array
 * of sprites, and each AESpriteData holds a fixed-size header followed by its AEFrameData records.
 * Serialize and Deserialize handle the fields in exactly the same order, so a field added to one
 * must be added to the other at the same place. Deserialize passes one shared read offset through
 * every nested call. AEData.Deserialize then shifts frame positions in a second pass, after all
 * sprites exist, because a sprite may refer to any other sprite by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// 個別オブジェクトデータ
	/// </summary>
	[System.Serializable]
	public class AESpriteData
	{
		/// <summary>
		/// The fixed header is laid out in this order: four ints, two shorts, 50 bytes each of
		/// source and label, maxIndex, then the three floats of anchor, making 136 bytes before the
		/// frames.
		/// </summary>
		public int index;
		public int frameNum;
		/// <summary>
		/// When this is -1 and origin shifting is requested, this sprite's frames are moved by half
		/// the canvas size.
		/// </summary>
		public int parent;
		/// <summary>
		/// This is the index of another sprite in the same AEData array, whose anchor is subtracted
		/// from this sprite's frame positions; -1 means none.
		/// </summary>
		public int parentData;
		public short width;
		public short height;
		public string source;
		public string label;
		public int maxIndex;
		public Vector3 anchor;
		/// <summary>
		/// mode and matte are not part of the binary layout read and written below.
		/// </summary>
		public int mode;
		public int matte;

		public AEFrameData[] frameData;

		public const int SOURCE_BYTE_SIZE = 50;
		public const int LABEL_BYTE_SIZE = 50;
		public const int DATA_SIZE = 64;

		public Vector2 Size {
			get
			{
				return new Vector2( width, height );
			}
		}

		/// <summary>
		/// バイナリシリアライズ
		/// </summary>
		public byte[] Serialize()
		{
			byte[] ret;

			List<byte> _list = new List<byte>();

			_list.AddRange( System.BitConverter.GetBytes( index ) );
			_list.AddRange( System.BitConverter.GetBytes( frameNum ) );
			_list.AddRange( System.BitConverter.GetBytes( parent ) );
			_list.AddRange( System.BitConverter.GetBytes( parentData ) );
			_list.AddRange( System.BitConverter.GetBytes( width ) );
			_list.AddRange( System.BitConverter.GetBytes( height ) );
			_list.AddRange( CmtBitConverter.GetBytes( source, SOURCE_BYTE_SIZE ) );
			_list.AddRange( CmtBitConverter.GetBytes( label, LABEL_BYTE_SIZE ) );
			_list.AddRange( System.BitConverter.GetBytes( maxIndex ) );
			_list.AddRange( CmtBitConverter.GetBytes( anchor ) );

			// This writes frameData.Length records, while Deserialize reads frameNum records, so
			// the two must match for the bytes to read back.
			for ( int i = 0; i < frameData.Length; ++i )
			{
				_list.AddRange( frameData[i].Serialize() );
			}

			ret = _list.ToArray();

			return ret;
		}

		/// <summary>
		/// バイナリデシリアライズ
		/// </summary>
		static public AESpriteData Deserialize( byte[] bytes, ref int pos )
		{
			AESpriteData ret = new AESpriteData();

			ret.index = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.frameNum = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.parent = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.parentData = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.width = System.BitConverter.ToInt16( bytes, pos ); pos += sizeof( short );
			ret.height = System.BitConverter.ToInt16( bytes, pos ); pos += sizeof( short );

			// Source and label text is decoded only outside play mode, and in play mode both stay
			// null. The offset still advances by the full fixed width, so later fields stay
			// aligned.
			if ( !Application.isPlaying )
			{
				ret.source = CmtBitConverter.ToString( bytes, pos, SOURCE_BYTE_SIZE );
			}
			pos += SOURCE_BYTE_SIZE;

			if ( !Application.isPlaying )
			{
				ret.label = CmtBitConverter.ToString( bytes, pos, LABEL_BYTE_SIZE );
			}
			pos += LABEL_BYTE_SIZE;

			ret.maxIndex = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.anchor = CmtBitConverter.ToVec3( bytes, pos ); pos += sizeof( float ) * 3;

			// pos is passed by ref, so each frame record moves the caller's offset past its own
			// bytes.
			ret.frameData = new AEFrameData[ret.frameNum];
			for ( int i = 0; i < ret.frameNum; ++i )
			{
				ret.frameData[i] = AEFrameData.Deserialize( bytes, ref pos );
			}


			return ret;
		}
	}

	/// <summary>
	/// 全体データ
	/// </summary>
	[System.Serializable]
	public class AEData
	{
		public int frameNum;
		public int frameRate;
		public int spriteNum;
		public short width;
		public short height;
		public AESpriteData[] spriteData;
		public AESpriteDataSimple[] spriteDataSimple;

		/// <summary>
		/// バイナリシリアライズ
		/// </summary>
		public byte[] Serialize()
		{
			byte[] ret;

			List<byte> _list = new List<byte>();

			// The header is 16 bytes, three ints then two shorts, followed by spriteNum sprite
			// records; the loop uses spriteNum, so spriteData must hold at least that many
			// entries.
			_list.AddRange( System.BitConverter.GetBytes( frameNum ) );
			_list.AddRange( System.BitConverter.GetBytes( frameRate ) );
			_list.AddRange( System.BitConverter.GetBytes( spriteNum ) );
			_list.AddRange( System.BitConverter.GetBytes( width ) );
			_list.AddRange( System.BitConverter.GetBytes( height ) );
			for ( int aeSprite = 0; aeSprite < spriteNum; ++aeSprite )
			{
				_list.AddRange( spriteData[aeSprite].Serialize() );
			}

			ret = _list.ToArray();

			return ret;
		}

		/// <summary>
		/// バイナリデシリアライズ
		/// </summary>
		static public AEData Deserialize( byte[] bytes, bool simple = false, bool origin = false )
		{
			AEData ret = new AEData();

			int pos = 0;
			ret.frameNum = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.frameRate = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.spriteNum = System.BitConverter.ToInt32( bytes, pos ); pos += sizeof( int );
			ret.width = System.BitConverter.ToInt16( bytes, pos ); pos += sizeof( short );
			ret.height = System.BitConverter.ToInt16( bytes, pos ); pos += sizeof( short );

			// simple selects which array is filled while the other stays null, and the position
			// pass below follows the same choice.
			if ( simple )
			{
				ret.spriteDataSimple = new AESpriteDataSimple[ret.spriteNum];
			}
			else
			{
				ret.spriteData = new AESpriteData[ret.spriteNum];
			}

			for ( int aeSprite = 0; aeSprite < ret.spriteNum; ++aeSprite )
			{
				if ( simple )
				{
					ret.spriteDataSimple[aeSprite] = AESpriteDataSimple.Deserialize( bytes, ref pos );
				}
				else
				{
					ret.spriteData[aeSprite] = AESpriteData.Deserialize( bytes, ref pos );
				}
			}

			// position調整
			for ( int aeSprite = 0; aeSprite < ret.spriteNum; ++aeSprite )
			{
				if ( simple )
				{
					for ( int aeFrame = 0; aeFrame < ret.spriteDataSimple[aeSprite].frameNum; aeFrame++ )
					{
						// Root sprites are recentred on the canvas: with width 640 and height 480,
						// a frame at (320, 240) becomes (0, 0).
						if ( origin && ( ret.spriteDataSimple[aeSprite].parent == -1 ) )
						{
							ret.spriteDataSimple[aeSprite].frameData[aeFrame].position.x -= ret.width / 2.0f;
							ret.spriteDataSimple[aeSprite].frameData[aeFrame].position.y -= ret.height / 2.0f;
						}

						// parentData is used as an index into the same array, so it must be below
						// spriteNum. The referenced sprite's anchor is subtracted from each frame
						// position, and because all sprites are read before this pass, the index
						// may point forward as well as back.
						if ( ret.spriteDataSimple[aeSprite].parentData != -1 )
						{
							AESpriteDataSimple ref_aESpriteData = ret.spriteDataSimple[ ret.spriteDataSimple[aeSprite].parentData ];
							ret.spriteDataSimple[aeSprite].frameData[aeFrame].position.x -= ref_aESpriteData.anchor.x;
							ret.spriteDataSimple[aeSprite].frameData[aeFrame].position.y -= ref_aESpriteData.anchor.y;
						}
					}
				}
				else
				{
					for ( int aeFrame = 0; aeFrame < ret.spriteData[aeSprite].frameNum; aeFrame++ )
					{
						// This applies the same two shifts as the simple branch above, to the full
						// sprite records.
						if ( origin && ( ret.spriteData[aeSprite].parent == -1 ) )
						{
							ret.spriteData[aeSprite].frameData[aeFrame].position.x -= ret.width / 2.0f;
							ret.spriteData[aeSprite].frameData[aeFrame].position.y -= ret.height / 2.0f;
						}

						if ( ret.spriteData[aeSprite].parentData != -1 )
						{
							AESpriteData ref_aESpriteData = ret.spriteData[ ret.spriteData[aeSprite].parentData ];
							ret.spriteData[aeSprite].frameData[aeFrame].position.x -= ref_aESpriteData.anchor.x;
							ret.spriteData[aeSprite].frameData[aeFrame].position.y -= ref_aESpriteData.anchor.y;
						}
					}
				}
			}

			return ret;
		}
	}
}
