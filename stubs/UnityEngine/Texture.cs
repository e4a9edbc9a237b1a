// Stand-in for Unity's engine (UnityEngine): Texture, Texture2D (real pixels, real PNG encoding), RenderTexture,
// Graphics and GL (plain renderer stand-in that draws nothing). Stand-in written for this project, not Unity's code.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get; set; }
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		/// <summary>
		/// format and mipChain are ignored in this stub, and every texture keeps float Color pixels
		/// with alpha. Unity stores pixels in the given format, so RGB24 there has no alpha.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Resize(width, height); }

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public bool Resize(int width, int height)
		{
			w = Math.Max(width, 0);
			h = Math.Max(height, 0);
			pixels = new Color[w * h];
			return true;
		}

		/// <summary>
		/// Apply does nothing here, while Unity uploads the pixels to the GPU. In this stub,
		/// GetPixels and EncodeToPNG read the stored pixels directly.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
				throw new ArgumentException("Texture2D.GetPixels: block is out of the texture's bounds");
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * w + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[pixels.Length];
			for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i].To32();
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i].ToColor();
		}

		/// <summary>
		/// ReadPixels leaves the pixels unchanged in this stub, unlike Unity, which copies them
		/// from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		// PNG, RGBA 8 bit; rows go top first, Unity's pixel rows bottom first.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			byte[] row = new byte[1 + 4 * w];
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
					{
						Color32 c = pixels[y * w + x].To32();
						row[1 + 4 * x] = c.r; row[2 + 4 * x] = c.g; row[3 + 4 * x] = c.b; row[4 + 4 * x] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, w);
			BigEndian(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			BigEndian(b, 8 + data.Length, (int)Crc32(b, 4, 4 + data.Length));
			s.Write(b, 0, b.Length);
		}

		static uint Crc32(byte[] b, int start, int count)
		{
			uint crc = 0xFFFFFFFF;
			for (int i = start; i < start + count; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}

		// Size from a PNG, GIF or JPEG header; 8x8 when unknown.
		internal static Texture2D FromImageHeader(byte[] d)
		{
			int width = 0, height = 0;
			if (d.Length >= 24 && d[0] == 137 && d[1] == 80 && d[2] == 78 && d[3] == 71)
			{
				width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			}
			else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
			{
				width = d[6] | (d[7] << 8);
				height = d[8] | (d[9] << 8);
			}
			else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					int marker = d[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (d[i + 5] << 8) | d[i + 6];
						width = (d[i + 7] << 8) | d[i + 8];
						break;
					}
					i += 2 + ((d[i + 2] << 8) | d[i + 3]);
				}
			}
			if (width <= 0 || height <= 0 || width > 16384 || height > 16384) width = height = 8;
			return new Texture2D(width, height);
		}
	}

	public class RenderTexture : Texture
	{
		readonly int w, h;

		public RenderTexture(int width, int height, int depth) { w = width; h = height; }

		public override int width { get { return w; } }
		public override int height { get { return h; } }
	}

	public static class Graphics
	{
		public static void SetRenderTarget(RenderTexture rt) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
	}

	public static class GL
	{
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}
