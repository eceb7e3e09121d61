// Part of the engine stand-in: stands in for UnityEngine.Texture, Texture2D and TextureFormat.
// Pixels are real and kept in memory, row 0 at the bottom as in the engine; LoadImage decodes with
// StbImageSharp, EncodeToPNG/EncodeToJPG encode with StbImageWriteSharp. Wrap mode is Repeat (the default).
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		private int FWidth;
		private int FHeight;
		private Color[] FPixels;

		public Texture2D(int width, int height)
		{
			FWidth = width;
			FHeight = height;
			FPixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
		}

		public override int width { get { return FWidth; } }
		public override int height { get { return FHeight; } }

		private static int Repeat(int i, int n)
		{
			i %= n;
			return i < 0 ? i + n : i;
		}

		public void SetPixel(int x, int y, Color color)
		{
			FPixels[Repeat(y, FHeight) * FWidth + Repeat(x, FWidth)] = color;
		}

		// Bilinear sample at normalized (u, v); texel centres sit at (i + 0.5) / size.
		public Color GetPixelBilinear(float u, float v)
		{
			float _x = u * FWidth - 0.5f;
			float _y = v * FHeight - 0.5f;
			int _x0 = Mathf.FloorToInt(_x);
			int _y0 = Mathf.FloorToInt(_y);
			float _fx = _x - _x0;
			float _fy = _y - _y0;
			Color _c00 = Texel(_x0, _y0), _c10 = Texel(_x0 + 1, _y0);
			Color _c01 = Texel(_x0, _y0 + 1), _c11 = Texel(_x0 + 1, _y0 + 1);
			return Mix(Mix(_c00, _c10, _fx), Mix(_c01, _c11, _fx), _fy);
		}

		private Color Texel(int x, int y)
		{
			return FPixels[Repeat(y, FHeight) * FWidth + Repeat(x, FWidth)];
		}

		private static Color Mix(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		// Pixels are used directly, so there is nothing to upload.
		public void Apply()
		{
		}

		// Replaces size and pixels with the decoded PNG/JPG; false (texture unchanged) when it cannot be read.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult _img;
			try
			{
				_img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (System.Exception)
			{
				return false;
			}
			if (_img == null || _img.Data == null) return false;
			FWidth = _img.Width;
			FHeight = _img.Height;
			FPixels = new Color[FWidth * FHeight];
			for (int y = 0; y < FHeight; ++y)
			{
				int _row = (FHeight - 1 - y) * FWidth * 4;
				for (int x = 0; x < FWidth; ++x)
				{
					int i = _row + x * 4;
					FPixels[y * FWidth + x] = new Color(_img.Data[i] / 255f, _img.Data[i + 1] / 255f, _img.Data[i + 2] / 255f, _img.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		private static byte ToByte(float f)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
		}

		// RGBA bytes, top row first, as image files store them.
		private byte[] TopDownBytes()
		{
			var _data = new byte[FWidth * FHeight * 4];
			for (int y = 0; y < FHeight; ++y)
			{
				int _row = (FHeight - 1 - y) * FWidth * 4;
				for (int x = 0; x < FWidth; ++x)
				{
					Color c = FPixels[y * FWidth + x];
					int i = _row + x * 4;
					_data[i] = ToByte(c.r);
					_data[i + 1] = ToByte(c.g);
					_data[i + 2] = ToByte(c.b);
					_data[i + 3] = ToByte(c.a);
				}
			}
			return _data;
		}

		public byte[] EncodeToPNG()
		{
			using (var _stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(TopDownBytes(), FWidth, FHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, _stream);
				return _stream.ToArray();
			}
		}

		// Quality 75, the engine's default.
		public byte[] EncodeToJPG()
		{
			using (var _stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownBytes(), FWidth, FHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, _stream, 75);
				return _stream.ToArray();
			}
		}
	}
}
