// Plain stand-in for the Unity engine: Texture2D keeping its pixels (row 0 at the bottom), PNG encoding.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Pixels live in a managed array; the mipmap flag and mip levels are ignored, and Apply and
	/// Compress do nothing, unlike Unity, where they upload and compress the texture; EncodeToPNG
	/// writes 8-bit RGBA even for RGB24.
	/// </summary>
	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int miplevel) { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors, int miplevel) { colors.CopyTo(pixels, 0); }

		Color GetPixel(int x, int y)
		{
			x = ((x % width) + width) % width;
			y = ((y % height) + height) % height;
			return pixels[y * width + x];
		}

		// Bilinear sample at normalised (u, v), repeating at the edges.
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width - 0.5f, fy = v * height - 0.5f;
			int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
			float tx = fx - x, ty = fy - y;
			Color a = Mix(GetPixel(x, y), GetPixel(x + 1, y), tx), b = Mix(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
			return Mix(a, b, ty);
		}

		static Color Mix(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		// Nothing is rendered, so the screen read back is blank (black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height)
						pixels[(destY + y) * width + destX + x] = Color.black;
		}

		public void Apply() { }
		public void Compress(bool highQuality) { }

		public byte[] EncodeToPNG()
		{
			int w = width, h = height;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
					{
						Color c = pixels[y * w + x];
						row[1 + x * 4] = Byte(c.r);
						row[2 + x * 4] = Byte(c.g);
						row[3 + x * 4] = Byte(c.b);
						row[4 + x * 4] = Byte(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, (uint)w);
			Put(ihdr, 4, (uint)h);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}

		static void Put(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
			byte[] tail = new byte[4];
			Put(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}
}
