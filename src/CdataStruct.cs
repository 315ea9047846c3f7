/*
 * Reads fixed-layout binary records from a TextAsset's bytes by marshalling byte ranges into
 * structs. ImportData parses a header at offset 0, rejects data whose type tag does not start with
 * "struct", and loads a parameter table from paramAddr. After that, GetData, GetDataAddr and
 * GetDataStr read records and null-terminated UTF-8 strings at absolute byte offsets. ClearData or
 * a failed import makes these readers report no data.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// 構造体データ（TextAsset）を扱いやすくするクラス
/// </summary>
public class CdataStruct
{
	private struct sDataStructHeader
	{
		/// <summary>
		/// Fields are marshalled in declared order, so this layout must match the bytes at the
		/// start of the asset.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public szanStructInfo header;
		[MarshalAs(UnmanagedType.U4)]
		public UInt32 count;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 size;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 elemCount;
		[MarshalAs(UnmanagedType.U4)]
		public UInt32 paramAddr;
		[MarshalAs(UnmanagedType.U4)]
		public UInt32 dataAddr;
	}

	/// <summary>Param, Addr</summary>
	private struct sDataStructParam
	{
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 param;
		[MarshalAs(UnmanagedType.U2)]
		public UInt16 addr;
	}
	private struct szanStructInfo
	{
		/// <summary>
		/// The type tag is a fixed 8-character field.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = _InfoFileTypeMaxLen)]
		public string type;
		[MarshalAs(UnmanagedType.R4)]
		public float version;
		[MarshalAs(UnmanagedType.U1)]
		public Byte platform;
		[MarshalAs(UnmanagedType.U1)]
		public Byte alignment;
		[MarshalAs(UnmanagedType.U1)]
		public Byte reserve0;
		[MarshalAs(UnmanagedType.U1)]
		public Byte reserve1;
	}

	private const int _DataStructParamAddress = 0x01;
	private const int _DataStructParamArray   = 0x02;

	private const int _InfoFileTypeMaxLen = 8;

	/// <summary>TextAssetの構造体データ</summary>
	private TextAsset				m_data;
	/// <summary>
	/// Byte array that every reader indexes into; all offsets count from its start.
	/// </summary>
	private byte[]					m_dataBytes;
	private Int32					m_dataCount;
	private sDataStructHeader		m_header;
	private sDataStructParam[]		m_param;

	public CdataStruct()
	{
		m_dataCount = 0;
	}
	
	/// <summary>データをインポートする</summary>
	public bool ImportData(TextAsset data)
	{
		bool ret = true;
		
		m_data = data;
		m_dataBytes = m_data.bytes;

		// ヘッダを取得
		GetStructData<sDataStructHeader>(out m_header,m_dataBytes,0);
		
		// Only a type tag beginning with "struct" is accepted; otherwise m_data is cleared so
		// every reader sees no data.
		if(!m_header.header.type.StartsWith("struct"))
		{
			m_data = null;
			m_dataCount = 0;
			ret = false;
		}

		// データ数取得
		if(ret)
		{
			m_dataCount		= (Int32)m_header.count;

			// パラメータ取得
			m_param = new sDataStructParam[m_header.elemCount];
			// Parameter entries lie back to back from paramAddr. Example: with 4-byte entries and
			// paramAddr 0x40, entry 2 is read at 0x48.
			int size = Marshal.SizeOf(typeof(sDataStructParam));
			for(int i=0;i<m_header.elemCount;i++)
			{
				GetStructData<sDataStructParam>(out m_param[i],m_dataBytes,(int)(m_header.paramAddr+i*size));
			}

		}

		return ret;
	}

	/// <summary>データをクリアする</summary>
	public void ClearData()
	{
		m_data = null;
		m_dataCount = 0;
		m_param = null;
	}

	/// <summary>データカウント数を取得する</summary>
	public int GetDataCount(){return m_dataCount;}

	/// <summary>データを取得</summary>
	public bool GetData<T>(out T dst , int index)
	{
		if( m_data != null && m_param != null && index >= 0 && index < m_dataCount )
		{
			// On success, the record at GetDataAddr's offset is marshalled into dst.
			int dataAddr = GetDataAddr(index);
			GetStructData<T>(out dst,m_dataBytes,dataAddr);
			return true;
		}
		
		// On failure, dst is still assigned from a zeroed buffer of T's size, and false is
		// returned.
		int size = Marshal.SizeOf(typeof(T));
		byte[] buf = new byte[size];
		GetStructData<T>(out dst,buf,0);
		return false;
	}
	
	/// <summary>Index番目のデータアドレスを取得する</summary>
	public int GetDataAddr(int index)
	{
		if( m_data != null && m_param != null && index >= 0 && index < m_dataCount )
		{
			// Records lie m_header.size bytes apart from dataAddr. Example: dataAddr 0x100, size
			// 24 and index 3 give 0x148.
			int addr = (int)(m_header.dataAddr+(index * m_header.size));
			return addr;
		}

		// -1 marks missing data or an index outside 0..count-1.
		return -1;
	}

	/// <summary>データバイトを取得する</summary>
	public byte[] GetDataBytes()
	{
		if( m_data != null )
		{
			return m_dataBytes;
		}
		return null;
	}
	
	/// <summary>文字列を取得</summary>
	public string GetDataStr(Int32 istr)
	{
		if( m_data != null && m_param != null)
		{
			Int32 size = 0;
			{
				// istr is an absolute byte offset. The scan stops at the first zero byte, which
				// must occur before the array ends.
				Int32 step = (Int32)istr;
				while(m_dataBytes[step] != '\0')
				{
					++size;
					++step;
				}
			}
			
			// An empty string at the offset returns null.
			if( size > 0 )
			{
				return System.Text.Encoding.UTF8.GetString(m_dataBytes , istr , size);
			}
		}
		
		return null;
	}

	public static void GetStructData<T>( out T dst , byte[] src , int srcStartIndex)
	{
		// Copies exactly SizeOf(T) bytes from srcStartIndex into unmanaged memory, then marshals
		// them into T, so the range must lie within src.
		int src_size = Marshal.SizeOf(typeof(T));
		IntPtr src_ptr = Marshal.AllocHGlobal( src_size );
		Marshal.Copy( src , srcStartIndex , src_ptr , src_size );
		dst = (T)Marshal.PtrToStructure( src_ptr, typeof(T) );
		Marshal.FreeHGlobal( src_ptr );
	}
}
