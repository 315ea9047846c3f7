/*
 * Converts values to and from bytes and XML text, loads and saves XML files, and builds
 * platform-dependent paths for a Unity app. Structs are copied through unmanaged memory with
 * Marshal, other objects go through BinaryFormatter, and XML goes through XmlSerializer with
 * readers from SafeReaderSettings. LoadXML and SaveXML both resolve names under DataPath, so a
 * file saved under a name loads back under the same name. Parse failures in the XML readers and
 * XMLSerialize are caught and come back as null or default(T).
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;

using prironor.ui;

public class CmtDataUtils
{
	public const string PATH_ANDROID_RESOURCE = "android.resource://";
	public const string PATH_ANDROID_RAW = "/raw/";

	/// <summary>
	/// Copies the struct's marshalled layout into a temporary unmanaged buffer of Marshal.SizeOf
	/// bytes, then into the managed array, and frees the buffer before returning.
	/// </summary>
	public static byte[] StructToByte<T> (T msg) where T : struct
	{
		int size = Marshal.SizeOf(typeof(T));
		byte[] data = new byte[size];
		IntPtr buffer = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(msg, buffer, false);
		Marshal.Copy(buffer, data, 0, size);
		Marshal.FreeHGlobal(buffer);
		return data;
	}
	
	/// <summary>
	/// Reads only the first Marshal.SizeOf(T) bytes, so data must be at least that long; any extra
	/// bytes are ignored.
	/// </summary>
	public static T ByteToStruct<T> (byte[] data) where T : struct
	{
		int size = Marshal.SizeOf(typeof(T));
		
		Debug.Log("SIZE : " + size + " data : " + data.Length);
		
		IntPtr buffer = Marshal.AllocHGlobal(size);
		Marshal.Copy(data, 0, buffer, size);
		T obj = (T)Marshal.PtrToStructure(buffer, typeof(T));
		Marshal.FreeHGlobal(buffer);
		return obj;
	}
	
	
	/// <summary>
	/// A null object gives null rather than an empty array.
	/// </summary>
	public static byte[] ObjToByte<T>(T obj)
	{
		if(obj == null) return null;
		
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		using (MemoryStream memoryStream = new MemoryStream())
		{
			binaryFormatter.Serialize(memoryStream, obj);
			return memoryStream.ToArray();
		}
	}
	
	/// <summary>
	/// The stream is rewound to the start after writing, because Deserialize reads from the current
	/// position; the cast throws if the stored object is not a T.
	/// </summary>
	public static T ByteToObj<T>(byte[] bytes)
	{
		// Convert your byte[] array to your type here
		MemoryStream mem = new MemoryStream();
		BinaryFormatter bf = new BinaryFormatter();
		mem.Write(bytes,0,bytes.Length);
		mem.Seek(0,SeekOrigin.Begin);
		T res = (T)bf.Deserialize(mem);
		return res;
	}
	
	public static string XMLSerialize<T>(T input)
	{
		using (StringWriter writer = new StringWriter())
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(writer, input);
				return writer.ToString();
			}
			catch
			{
				return null;
			}
		}
	}
	
	/// <summary>
	/// On malformed XML or a type mismatch, this logs the input string and returns default(T).
	/// </summary>
	public static T XMLDeserialize<T>(string str)
	{
		using(StringReader reader = new StringReader(str))
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				using(XmlReader xmlReader = XmlReader.Create(reader, SafeReaderSettings()))
				{
					return (T)serializer.Deserialize(xmlReader);
				}
			}
			catch
			{
				Debug.Log("Error deserializing string " + str);
				return default(T);
			}
		}
	}
	
	/// <summary>
	/// filename is a path inside a Resources folder without its extension. The text asset is
	/// unloaded after parsing because only the deserialized object is kept.
	/// </summary>
	public static T LoadXMLFromResource<T>(string filename)
	{
		TextAsset resource = Resources.Load(filename) as TextAsset;
		
		if(resource == null)
		{
			Debug.Log("Resource file not found: " + filename);
			return default(T);
		}
		
		T data = XMLDeserialize<T>(resource.text);
		
		Resources.UnloadAsset(resource);
		
		return data;
	}
	
	public static T LoadXML<T>(string filename)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		
		string path = DataPath() + filename;
		
		// A missing file is logged and gives default(T) instead of an exception.
		if(!File.Exists(path))
		{
			Debug.Log("File : " + path + " does not exist");
			return default(T);
		}
		
		FileStream  file = new FileStream (path, FileMode.Open);
		
		T result = default(T);
		try
		{
			using(XmlReader xmlReader = XmlReader.Create(file, SafeReaderSettings()))
			{
				result = (T)serializer.Deserialize(xmlReader);
			}
		}
		catch
		{
			Debug.Log("Deserialize Error");
		}
		file.Close();
		return result;
	}
	
	public static void SaveXML <T>(string filename, T obj)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));

		string path = DataPath() + filename;
		
		// Creates the persistent data folder on the first save if it is missing, because
		// StreamWriter does not create directories.
		if(!System.IO.Directory.Exists(DataPath()))
		{
			Debug.Log("Data directory does not exist, creating...");
			System.IO.Directory.CreateDirectory(DataPath());
		}
		
		StreamWriter stream = new StreamWriter(path);
		serializer.Serialize(stream, obj);
		stream.Close();
		Debug.Log("Data saved : " + filename);
	}
	
	
	public static string GetURLPath(string url)
	{
        string str;
        if( Application.platform == RuntimePlatform.Android )
		{
            str = url;
		}
        else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
            str = "file://" + url;
		}
        else
		{
            str = "file://" + url;
		}

		return str;
	}
	
    public static string StreamingAssetsPath()
	{
		string ret = string.Empty;

		if( Application.platform == RuntimePlatform.Android )
		{
			ret = Application.streamingAssetsPath+"/";
		}
        else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
            ret = Application.streamingAssetsPath+"/";
		}
		else
		{
			// Outside Android and iOS, the folder is taken directly under Application.dataPath.
			ret = Application.dataPath + "/StreamingAssets/";
		}

		return ret;
	}
	
    public static string DataPath()
	{
		string path;
		
        if( Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer )
        {
			path = Application.persistentDataPath + "/";
		}
		else
		{
			path = Application.persistentDataPath + "/";
		}
		
		return path;
	}
	
	public static string GetPackageName()
	{
        if( Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			return jo.Call<string>("getPackageName");
		}
		return null;
	}
	
	/// <summary>
	/// Pins obj with a GCHandle and returns the address of its data; null gives IntPtr.Zero.
	/// </summary>
	public static IntPtr GetIntPtr<T>(T obj)
	{
		if(obj == null) return IntPtr.Zero;
		
		IntPtr ptr = IntPtr.Zero;
		GCHandle inst = GCHandle.Alloc(obj, GCHandleType.Pinned);
		ptr		= inst.AddrOfPinnedObject();
		
		return ptr;
	}
	
	public static T GetObject<T>(IntPtr ptr)
	{
		if(ptr == IntPtr.Zero) return default(T);
		
		return (T)Marshal.PtrToStructure(ptr, typeof(T));
	}
	
	/// <summary>
	/// Readers built with these settings have no XmlResolver, so resources referenced from the XML
	/// are not fetched.
	/// </summary>
	private static XmlReaderSettings SafeReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		return settings;
	}
}
