// Stand-in for the game's CDN files under /asset: the data lists in CdataStruct's binary format, blank placeholders for art.
using System.IO;
using System.Text;

public partial class GameServer
{
	/// <summary>
	/// A bundle or CRI file by name. The data lists are bundles whose bytes are the list itself,
	/// the rows written below; anything else is art and comes blank.
	/// </summary>
	static byte[] Asset(string name)
	{
		switch (name.ToLowerInvariant()) {
		case "filelist.unity3d":
			// filename, ext, fileID, pathID, error, ver, downloadNo, assetbundle, fullRect, fileType, reserve
			return Table(
				new object[] { "SoundList", "bytes", 3277, 0, 0, 1, 2, (byte)1, (byte)0, (byte)0xFF, (byte)0 },
				new object[] { "EventSoundList", "bytes", 3278, 0, 0, 1, 2, (byte)1, (byte)0, (byte)0xFF, (byte)0 },
				new object[] { "MovieList", "bytes", 3279, 0, 0, 1, 2, (byte)1, (byte)0, (byte)0xFF, (byte)0 },
				// the title's default background (Ctitle's cDEFAULT_BG_ID)
				new object[] { "BgTitle", "prefab", 2937, 0, 0, 1, 2, (byte)1, (byte)0, (byte)0xFF, (byte)0 });
		case "soundlist.unity3d":
			// filename, groupName, ver, seNo, streaming, criData, download, reserve
			return Table(new object[] { "se_title_jingle", "title", 1, 153, (byte)1, (byte)1, (byte)0, (byte)0 });
		case "eventsoundlist.unity3d":
			return Table();
		case "movielist.unity3d":
			// filename, fileID, ver: the opening movie (CtitleMovie's MovieResourceID 1)
			return Table(new object[] { "opening", 1, 1 });
		}
		return new byte[0];
	}

	/// <summary>
	/// Writes rows in CdataStruct's format: a 32-byte header ("struct" tag, row count, row size,
	/// no params, data address), fixed-size rows packed field by field (a string is the absolute
	/// offset of its zero-terminated UTF-8 text, an int 4 bytes, a byte 1), then the texts.
	/// </summary>
	static byte[] Table(params object[][] rows)
	{
		int size = 0;
		if (rows.Length > 0) {
			foreach (object v in rows[0]) {
				size += v is byte ? 1 : 4;
			}
		}
		const int head = 32;
		MemoryStream texts = new MemoryStream();
		MemoryStream data = new MemoryStream();
		BinaryWriter w = new BinaryWriter(data);
		int textBase = head + size * rows.Length;
		foreach (object[] row in rows) {
			foreach (object v in row) {
				if (v is string s) {
					w.Write(textBase + (int)texts.Length);
					byte[] b = Encoding.UTF8.GetBytes(s + "\0");
					texts.Write(b, 0, b.Length);
				} else if (v is byte b1) {
					w.Write(b1);
				} else {
					w.Write((int)v);
				}
			}
		}
		MemoryStream all = new MemoryStream();
		BinaryWriter h = new BinaryWriter(all);
		h.Write(Encoding.ASCII.GetBytes("struct\0\0"));
		h.Write(1.0f);
		h.Write(new byte[] { 0, 4, 0, 0 });
		h.Write((uint)rows.Length);
		h.Write((ushort)size);
		h.Write((ushort)0);
		h.Write((uint)head);
		h.Write((uint)head);
		h.Write(data.ToArray());
		h.Write(texts.ToArray());
		return all.ToArray();
	}
}
