// Stand-in for Unity's Texture2D (headless engine replacement): a real pixel store with a PNG encoder and decoder.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	// Pixels are kept as Color32, row by row from the bottom (y = 0 is the bottom row, the last row of a PNG).
	public class Texture2D : Texture
	{
		int w, h;
		TextureFormat fmt;
		Color32[] pixels;

		// Used by Resources.Load<Texture2D> for a texture that has no registered builder.
		Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		// Unity fills a new texture with grey at alpha 205 (0.804). An unsaved fog mask therefore reads as unexplored.
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			fmt = format;
			pixels = new Color32[w * h];
			Color32 fill = new Color32(205, 205, 205, format == TextureFormat.RGB24 ? (byte)255 : (byte)205);
			for (int i = 0; i < pixels.Length; i++) pixels[i] = fill;
		}

		public int width => w;

		// Reads wrap round as with Unity's default wrap mode, Repeat.
		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0) return new Color(0f, 0f, 0f, 0f);
			x %= w;
			y %= h;
			if (x < 0) x += w;
			if (y < 0) y += h;
			return pixels[y * w + x];
		}

		// Writes outside the texture are ignored.
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = Store(color);
		}

		public Color32[] GetPixels32(int miplevel)
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]);
		}

		public void Apply()
		{
		}

		// Nothing is rendered, so the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		Color32 Store(Color32 c)
		{
			if (fmt == TextureFormat.RGB24) c.a = 255;
			return c;
		}

		internal override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.pixels = (Color32[])pixels.Clone();
			return copy;
		}

		// 8-bit PNG: RGB (colour type 2) for an RGB24 texture, RGBA (colour type 6) otherwise.
		public byte[] EncodeToPNG()
		{
			int ch = fmt == TextureFormat.RGB24 ? 3 : 4, stride = w * ch;
			byte[] raw = new byte[h * stride];
			for (int r = 0; r < h; r++)
				for (int x = 0; x < w; x++)
				{
					Color32 p = pixels[(h - 1 - r) * w + x];
					int o = r * stride + x * ch;
					raw[o] = p.r;
					raw[o + 1] = p.g;
					raw[o + 2] = p.b;
					if (ch == 4) raw[o + 3] = p.a;
				}
			// Each row gets the filter whose output has the smallest sum of absolute values.
			byte[] filtered = new byte[h * (stride + 1)];
			byte[] best = new byte[stride], trial = new byte[stride];
			for (int r = 0; r < h; r++)
			{
				long bestSum = long.MaxValue;
				int bestType = 0;
				for (int ft = 0; ft < 5; ft++)
				{
					long sum = 0;
					for (int i = 0; i < stride; i++)
					{
						int o = r * stride + i;
						int a = i >= ch ? raw[o - ch] : 0, b = r > 0 ? raw[o - stride] : 0, c = r > 0 && i >= ch ? raw[o - stride - ch] : 0;
						trial[i] = (byte)(raw[o] - Predict(ft, a, b, c));
						sum += Math.Abs((int)(sbyte)trial[i]);
					}
					if (sum < bestSum)
					{
						bestSum = sum;
						bestType = ft;
						byte[] t = best; best = trial; trial = t;
					}
				}
				filtered[r * (stride + 1)] = (byte)bestType;
				Buffer.BlockCopy(best, 0, filtered, r * (stride + 1) + 1, stride);
			}
			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, 8);
			byte[] ihdr = new byte[13];
			PutBE(ihdr, 0, (uint)w);
			PutBE(ihdr, 4, (uint)h);
			ihdr[8] = 8;
			ihdr[9] = (byte)(ch == 4 ? 6 : 2);
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", Deflate(filtered));
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Decodes a non-interlaced PNG of any colour type (bit depths 1-16) and takes over its size.
		// Returns false, leaving the texture unchanged, when the data is not such a PNG.
		public bool LoadImage(byte[] data)
		{
			try
			{
				Color32[] px;
				int pw, ph;
				if (!DecodePng(data, out pw, out ph, out px)) return false;
				w = pw;
				h = ph;
				pixels = px;
				fmt = TextureFormat.ARGB32;
				return true;
			}
			catch (Exception e) when (e is InvalidDataException || e is IOException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
			{
				return false;
			}
		}

		static bool DecodePng(byte[] d, out int w, out int h, out Color32[] px)
		{
			w = h = 0;
			px = null;
			if (d == null || d.Length < 8) return false;
			for (int i = 0; i < 8; i++) if (d[i] != Signature[i]) return false;
			int bd = 0, ct = -1, interlace = 0, pos = 8;
			byte[] plte = null, trns = null;
			MemoryStream idat = new MemoryStream();
			while (pos + 12 <= d.Length)
			{
				int len = (int)GetBE(d, pos), s = pos + 8;
				if (len < 0 || (long)s + len + 4 > d.Length) return false;
				string type = Encoding.ASCII.GetString(d, pos + 4, 4);
				if (type == "IEND") break;
				if (type == "IHDR" && len >= 13)
				{
					w = (int)GetBE(d, s);
					h = (int)GetBE(d, s + 4);
					bd = d[s + 8];
					ct = d[s + 9];
					if (d[s + 10] != 0 || d[s + 11] != 0) return false;
					interlace = d[s + 12];
				}
				else if (type == "PLTE") plte = Sub(d, s, len);
				else if (type == "tRNS") trns = Sub(d, s, len);
				else if (type == "IDAT") idat.Write(d, s, len);
				pos = s + len + 4;
			}
			int channels = ct == 0 || ct == 3 ? 1 : ct == 2 ? 3 : ct == 4 ? 2 : ct == 6 ? 4 : 0;
			bool depthOk = bd == 8 || (bd == 16 && ct != 3) || ((bd == 1 || bd == 2 || bd == 4) && (ct == 0 || ct == 3));
			if (channels == 0 || !depthOk || interlace != 0 || w <= 0 || h <= 0 || (ct == 3 && plte == null)) return false;
			int bpp = Math.Max(1, channels * bd / 8), stride = (int)(((long)w * channels * bd + 7) / 8);
			byte[] raw = Inflate(idat.ToArray(), h * (stride + 1));
			if (raw == null) return false;
			byte[] img = new byte[h * stride];
			for (int r = 0; r < h; r++)
			{
				int ft = raw[r * (stride + 1)], src = r * (stride + 1) + 1, o = r * stride;
				if (ft > 4) return false;
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? img[o + i - bpp] : 0, b = r > 0 ? img[o - stride + i] : 0, c = r > 0 && i >= bpp ? img[o - stride + i - bpp] : 0;
					img[o + i] = (byte)(raw[src + i] + Predict(ft, a, b, c));
				}
			}
			px = new Color32[w * h];
			int max = (1 << Math.Min(bd, 8)) - 1;
			for (int r = 0; r < h; r++)
			{
				int o = r * stride;
				// Sample k of the row, as a byte (16-bit samples keep their high byte).
				Func<int, int> S = k => bd == 8 ? img[o + k] : bd == 16 ? img[o + 2 * k] : (img[o + k * bd / 8] >> (8 - bd - k * bd % 8)) & max;
				for (int x = 0; x < w; x++)
				{
					Color32 c;
					int s = x * channels;
					if (ct == 0)
					{
						byte g = (byte)(S(s) * 255 / max);
						c = new Color32(g, g, g, 255);
					}
					else if (ct == 2) c = new Color32((byte)S(s), (byte)S(s + 1), (byte)S(s + 2), 255);
					else if (ct == 3)
					{
						int k = S(s);
						if (k * 3 + 2 >= plte.Length) return false;
						c = new Color32(plte[k * 3], plte[k * 3 + 1], plte[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255);
					}
					else if (ct == 4) c = new Color32((byte)S(s), (byte)S(s), (byte)S(s), (byte)S(s + 1));
					else c = new Color32((byte)S(s), (byte)S(s + 1), (byte)S(s + 2), (byte)S(s + 3));
					px[(h - 1 - r) * w + x] = c;
				}
			}
			return true;
		}

		static int Predict(int ft, int a, int b, int c)
		{
			switch (ft)
			{
				case 1: return a;
				case 2: return b;
				case 3: return (a + b) >> 1;
				case 4:
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
				default: return 0;
			}
		}

		// zlib stream = 2-byte header + raw deflate + Adler-32 (big-endian); net48 only has the raw deflate part.
		static byte[] Deflate(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(0x78);
			ms.WriteByte(0x9C);
			using (DeflateStream ds = new DeflateStream(ms, CompressionLevel.Optimal, true)) ds.Write(data, 0, data.Length);
			uint s1 = 1, s2 = 0;
			foreach (byte b in data)
			{
				s1 = (s1 + b) % 65521;
				s2 = (s2 + s1) % 65521;
			}
			byte[] adler = new byte[4];
			PutBE(adler, 0, (s2 << 16) | s1);
			ms.Write(adler, 0, 4);
			return ms.ToArray();
		}

		static byte[] Inflate(byte[] z, int size)
		{
			if (z.Length < 2 || (z[0] & 0x0F) != 8 || ((z[0] << 8) | z[1]) % 31 != 0 || (z[1] & 0x20) != 0) return null;
			byte[] result = new byte[size];
			using (DeflateStream ds = new DeflateStream(new MemoryStream(z, 2, z.Length - 2), CompressionMode.Decompress))
			{
				int n = 0, k;
				while (n < size && (k = ds.Read(result, n, size - n)) > 0) n += k;
				return n == size ? result : null;
			}
		}

		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBE(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			if (crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			byte[] tail = new byte[4];
			PutBE(tail, 0, crc ^ 0xFFFFFFFFu);
			s.Write(tail, 0, 4);
		}

		static void PutBE(byte[] b, int o, uint v)
		{
			b[o] = (byte)(v >> 24);
			b[o + 1] = (byte)(v >> 16);
			b[o + 2] = (byte)(v >> 8);
			b[o + 3] = (byte)v;
		}

		static uint GetBE(byte[] b, int o)
		{
			return ((uint)b[o] << 24) | ((uint)b[o + 1] << 16) | ((uint)b[o + 2] << 8) | b[o + 3];
		}

		static byte[] Sub(byte[] d, int s, int len)
		{
			byte[] r = new byte[len];
			Buffer.BlockCopy(d, s, r, 0, len);
			return r;
		}
	}
}
