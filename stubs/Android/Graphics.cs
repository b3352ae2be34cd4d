// Stand-in for Mono.Android's Android.Graphics: bitmaps decode, transform and encode for real
// through Mono's System.Drawing (libgdiplus).
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using Gdi = System.Drawing;

namespace Android.Graphics
{
	public struct Color
	{
		private readonly int _argb;

		public Color(int r, int g, int b) : this(255, r, g, b) { }

		public Color(int a, int r, int g, int b)
		{
			_argb = (a << 24) | (r << 16) | (g << 8) | b;
		}

		public int ToArgb()
		{
			return _argb;
		}

		/// <summary>Parses #RRGGBB or #AARRGGBB; anything else throws, as on Android.</summary>
		public static Color ParseColor(string colorString)
		{
			// Colour names such as "red", which Android's parseColor accepts, throw here.
			if (colorString == null || colorString.Length < 7 || colorString[0] != '#')
			{
				throw new ArgumentException("Unknown color");
			}
			uint value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			if (colorString.Length == 7)
			{
				value |= 0xFF000000;
			}
			return new Color((int)(value >> 24), (int)(value >> 16) & 255, (int)(value >> 8) & 255, (int)value & 255);
		}
	}

	public class Matrix : IDisposable
	{
		internal readonly Gdi.Drawing2D.Matrix Gdi = new Gdi.Drawing2D.Matrix();

		/// <summary>Rotation applied before what the matrix already does.</summary>
		public bool PreRotate(float degrees)
		{
			Gdi.Rotate(degrees, MatrixOrder.Prepend);
			return true;
		}

		/// <summary>Scaling applied after what the matrix already does.</summary>
		public bool PostScale(float sx, float sy)
		{
			Gdi.Scale(sx, sy, MatrixOrder.Append);
			return true;
		}

		public void Dispose()
		{
			Gdi.Dispose();
		}
	}

	public class Bitmap : IDisposable
	{
		private readonly Gdi.Bitmap _image;

		private Bitmap(Gdi.Bitmap image)
		{
			_image = image;
		}

		/// <summary>
		/// Android also offers WEBP formats, which this stub lacks.
		/// </summary>
		public enum CompressFormat
		{
			Jpeg,
			Png
		}

		public int Width { get { return _image.Width; } }

		public int Height { get { return _image.Height; } }

		internal static Bitmap Decode(byte[] data, int offset, int length)
		{
			try
			{
				using (var stream = new MemoryStream(data, offset, length))
				using (var decoded = new Gdi.Bitmap(stream))
				{
					return new Bitmap(new Gdi.Bitmap(decoded));
				}
			}
			catch (ArgumentException)
			{
				// Android answers null for data it cannot decode.
				return null;
			}
		}

		/// <summary>
		/// The source rectangle drawn through the matrix into a bitmap that just holds the
		/// transformed bounds, as Android's createBitmap does.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			// Unlike Android, which throws when x, y, width and height fall outside the source,
			// this stub does not check the rectangle.
			var transform = m == null ? new Gdi.Drawing2D.Matrix() : m.Gdi.Clone();
			var corners = new[] { new Gdi.PointF(0, 0), new Gdi.PointF(width, 0), new Gdi.PointF(0, height), new Gdi.PointF(width, height) };
			transform.TransformPoints(corners);
			float left = corners.Min(p => p.X), top = corners.Min(p => p.Y);
			int newWidth = (int)Math.Round(corners.Max(p => p.X) - left);
			int newHeight = (int)Math.Round(corners.Max(p => p.Y) - top);
			transform.Translate(-left, -top, MatrixOrder.Append);

			// The result has no alpha channel, so transparent pixels are lost; Android keeps alpha
			// in the new bitmap.
			var result = new Gdi.Bitmap(Math.Max(newWidth, 1), Math.Max(newHeight, 1), PixelFormat.Format24bppRgb);
			using (Gdi.Graphics graphics = Gdi.Graphics.FromImage(result))
			{
				graphics.InterpolationMode = filter ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics.Transform = transform;
				graphics.DrawImage(source._image, new Gdi.Rectangle(0, 0, width, height), x, y, width, height, Gdi.GraphicsUnit.Pixel);
			}
			transform.Dispose();
			return new Bitmap(result);
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			if (format == CompressFormat.Png)
			{
				_image.Save(stream, ImageFormat.Png);
				return true;
			}
			ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
			using (var parameters = new EncoderParameters(1))
			{
				parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
				_image.Save(stream, jpeg, parameters);
			}
			return true;
		}

		public void Dispose()
		{
			_image.Dispose();
		}
	}

	public static class BitmapFactory
	{
		/// <summary>Decodes an image; null when the bytes are not one.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			return Bitmap.Decode(data, offset, length);
		}
	}
}
