// Stand-in for Unity's textures: real pixels, decoded and encoded as PNG through StbImageSharp / StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		protected int w;
		protected int h;

		public virtual int width
		{
			get { return w; }
			set { w = value; }
		}

		public virtual int height
		{
			get { return h; }
			set { h = value; }
		}
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format = TextureFormat.RGBA32;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			// The mipmap flag is ignored and no mip levels are kept.
			w = width;
			h = height;
			this.format = format;
			pixels = new Color32[width * height];
			name = string.Empty;
		}

		// Rows from the bottom, as Unity keeps them.
		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try
			{
				img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			w = img.Width;
			h = img.Height;
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int i = ((h - 1 - y) * w + x) * 4;
					pixels[y * w + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					int i = ((h - 1 - y) * w + x) * 4;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					data[i + 3] = c.a;
				}
			}
			using (MemoryStream ms = new MemoryStream())
			{
				new ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
			{
				pixels[y * w + x] = color;
			}
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * w - 0.5f;
			float fy = v * h - 0.5f;
			int x0 = Mathf.FloorToInt(fx);
			int y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		/// <summary>
		/// Empty here: pixels are read straight from the array, while Unity uploads them to the
		/// GPU.
		/// </summary>
		public void Apply()
		{
		}
	}
}
