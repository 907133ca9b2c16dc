// Stands in for the game's server (not rebuilt): its in-memory state (seeded from seed.json) and
// the blank PNG that a held asset bundle carries.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer {

public partial class Server {
	/// <summary>The server's state. Properties come from seed.json; fields are filled by requests.</summary>
	public class State {
		public bool Maintenance { get; set; }	// every API, login and game page answers maintenance
		public string MaintenanceMessage { get; set; }
		public string VerImg { get; set; }
		public int VerAssetBundle { get; set; }
		public string VerApp { get; set; }
		public List<string> AppVersions { get; set; } = new List<string>();	// APPLI_VER of the pages
		public List<string> Bundles { get; set; } = new List<string>();	// held asset bundles, by name
		public string ShopStatus { get; set; }
		public List<Item> Items { get; set; } = new List<Item>();
		public Dictionary<string, List<Dictionary<string, string>>> Commands { get; set; } = new Dictionary<string, List<Dictionary<string, string>>>();

		public List<Session> Sessions = new List<Session>();
		public List<Rating> Ratings = new List<Rating>();
		public List<string> Purchases = new List<string>();	// bodies posted to JsonShops/callback
		public List<Seen> Requests = new List<Seen>();
	}

	public class Item {
		public int Id { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string Price { get; set; }
		public string Rating { get; set; }
	}

	public class Session {
		public string Sid;	// the SessionKey cookie, sent back by Connect as CakeCookie[sid]
		public string Hash;	// the nexturl's hash: part (the game's AccessHash)
		public string Osid;	// the UniqueId cookie
		public string Key;
		public string AppVer;
	}

	public class Rating {
		public string Osid;
		public string Sid;
		public string Value;
	}

	public class Seen {
		public string Method;
		public string Url;
		public string Cookie;
		public string UserAgent;
		public string AppVersion;	// SHOPAPP-VERSION header
		public string Body;
		public int Status;
		public override string ToString() { return Method + " " + Url + " " + Status; }
	}
}

static class Png {
	/// <summary>A w x h RGBA PNG of one colour (rgba as 0xRRGGBBAA).</summary>
	public static byte[] Blank(int w, int h, uint rgba) {
		byte[] raw = new byte[h * (w * 4 + 1)];	// each row: filter byte 0, then pixels
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) BinaryPrimitives.WriteUInt32BigEndian(raw.AsSpan(y * (w * 4 + 1) + 1 + x * 4), rgba);
		}
		MemoryStream z = new MemoryStream();
		using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
		byte[] ihdr = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
		BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
		ihdr[8] = 8;	// bit depth
		ihdr[9] = 6;	// RGBA
		MemoryStream o = new MemoryStream();
		o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(o, "IHDR", ihdr);
		Chunk(o, "IDAT", z.ToArray());
		Chunk(o, "IEND", new byte[0]);
		return o.ToArray();
	}

	static void Chunk(Stream o, string type, byte[] data) {
		byte[] b = new byte[data.Length + 12];
		BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
		data.CopyTo(b, 8);
		uint c = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++) {
			c ^= b[i];
			for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1));
		}
		BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(8 + data.Length), ~c);
		o.Write(b, 0, b.Length);
	}
}

}
