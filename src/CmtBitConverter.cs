/*
 * Packs strings, vectors and colours into byte arrays and reads them back from a given offset.
 * Floats go through BitConverter in the machine's byte order at four bytes each, so a Vector3
 * takes 12 bytes and a Color 16. Strings use one byte per character in a fixed-length field padded
 * with zeros.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CmtBitConverter 
{
	/// <summary>
	/// Writes exactly length bytes: for each character, the first byte BitConverter gives (the low
	/// byte on little-endian machines), then zeros once str runs out. Longer strings are cut off.
	/// "Hi" with length 4 gives 48 69 00 00 in hex.
	/// </summary>
	public static byte[] GetBytes(string str, int length)
	{
		byte[] bytes = new byte[length];
		for(int i = 0; i < length ; i++)
		{
			if(i >= str.Length)
				bytes[i] = BitConverter.GetBytes('\0')[0];
			else
				bytes[i] = BitConverter.GetBytes(str[i])[0];
		}
		
		return bytes;
	}
	
	public static byte[] GetBytes(Vector3 vec)
	{
		List<byte> list = new List<byte>();
		
		list.AddRange(BitConverter.GetBytes(vec.x));
		list.AddRange(BitConverter.GetBytes(vec.y));
		list.AddRange(BitConverter.GetBytes(vec.z));
		
		return list.ToArray();
	}
	
	public static byte[] GetBytes(Vector2 vec)
	{
		List<byte> list = new List<byte>();
		
		list.AddRange(BitConverter.GetBytes(vec.x));
		list.AddRange(BitConverter.GetBytes(vec.y));
		
		return list.ToArray();
	}
	
	public static byte[] GetBytes(Color color)
	{
		List<byte> list = new List<byte>();
		
		list.AddRange(BitConverter.GetBytes(color.r));
		list.AddRange(BitConverter.GetBytes(color.g));
		list.AddRange(BitConverter.GetBytes(color.b));
		list.AddRange(BitConverter.GetBytes(color.a));
		
		return list.ToArray();
	}
	
	public static Vector2 ToVec2(byte[] bytes, int pos)
	{
		Vector2 vec = new Vector2();
		
		vec.x = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		vec.y = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		return vec;
	}
	
	/// <summary>
	/// Reads x, y and z from pos, pos+4 and pos+8, so the array needs at least pos+12 bytes.
	/// </summary>
	public static Vector3 ToVec3(byte[] bytes, int pos)
	{
		Vector3 vec = new Vector3();
		
		vec.x = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		vec.y = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		vec.z = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		return vec;
	}
	
	public static Color ToColor(byte[] bytes, int pos)
	{
		Color cl = new Color();
		
		cl.r = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		cl.g = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		cl.b = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		cl.a = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		
		return cl;
	}
	
	/// <summary>
	/// Stops at the first zero byte or after length bytes and casts each byte to a char. A field
	/// written by GetBytes(string, int) therefore comes back without its padding: 48 69 00 00 gives
	/// "Hi".
	/// </summary>
	public static string ToString(byte[] bytes, int pos, int length)
	{
		int terminator = length;
		char[] cs = new char[length];
		
		for (int i = 0; i < length; i++) 
		{
			if(bytes[pos + i] == BitConverter.GetBytes('\0')[0])
			{
				terminator = i;
				break;
			}
			cs[i] = (char)bytes[pos + i];
		}
		
		string str = new string(cs, 0, terminator);
		
		return str;
	}
}
