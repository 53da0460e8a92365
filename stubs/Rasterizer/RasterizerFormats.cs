/*
 * The PDF rasterizer library's declarations that its managed part (src/ceTe/BelleTor/Rasterizer) and the
 * registration's page splitter (COCSourceSplitter) use and that part does not hold: the option
 * enums, PixelSize, the JPEG, PNG and TIFF image formats and the PNG and TIFF colour formats, in
 * the shape of the BMP and GIF formats beside them.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Describes the JPEG, PNG and TIFF output formats: each reports bytes per pixel, a GDI+ pixel
	/// format, an image type number, GDI+ encoder parameters (none for PNG) and a MIME type; for
	/// PNG and TIFF these follow the colour format's kind, so RgbA gives 4 bytes and
	/// Format32bppArgb, Rgb gives 3 and Format24bppRgb, and any other kind gives 1 and
	/// Format8bppIndexed. The JPEG quality and the PNG monochrome dithering percentage are checked
	/// to lie in 0 to 100 through an unsigned cast, so -1 becomes 4294967295 and throws.
	/// </summary>
	public enum DitheringAlgorithm { FloydSteinberg }

	public enum QuantizationAlgorithm { }

	public enum PaletteKind { Auto, Web, Windows }

	public enum ImageKind { Bmp, Gif, Jpeg, Png, Tiff }

	public enum BmpColorKind { Monochrome, Rgb }

	public enum PngColorKind { Grayscale, Monochrome, Rgb, RgbA, Indexed }

	public enum TiffColorKind { Grayscale, Monochrome, Rgb, RgbA, Indexed }

	public enum TiffMonochromeCompressionType { CcitGroup3, CcitGroup4 }

	public enum UnitType { Centimeter, Inch, Point }

	public enum BitmapColorFormat { Rgba }

	public struct PixelSize
	{
		private int width;
		private int height;

		public PixelSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int Width { get { return this.width; } }

		public int Height { get { return this.height; } }
	}

	public class JpegImageFormat : ImageFormat
	{
		private int quality;

		public JpegImageFormat(int quality)
		{
			if ((uint)quality > 100u)
				throw new PdfRasterizerException("Invalid quality.");
			this.quality = quality;
			this.AntiAliasing = true;
		}

		public int Quality { get { return this.quality; } }

		internal override int BytesPerPixel { get { return 3; } }

		internal override PixelFormat GdiPixelFormat { get { return PixelFormat.Format24bppRgb; } }

		internal override int FPDFImageType { get { return 2; } }

		internal override EncoderParameters GetParameterDictionary()
		{
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)this.quality);
			return parameters;
		}

		internal override string MimeType { get { return "image/jpeg"; } }

		internal override ImageKind ImageType { get { return ImageKind.Jpeg; } }
	}

	public class PngImageFormat : ImageFormat
	{
		private PngColorFormat colorFormat;

		public PngImageFormat(PngColorFormat colorFormat)
		{
			this.colorFormat = colorFormat;
			this.AntiAliasing = true;
		}

		public PngColorFormat ColorFormat { get { return this.colorFormat; } set { this.colorFormat = value; } }

		private bool IsRgb { get { return this.colorFormat.ColorType == PngColorKind.Rgb || this.colorFormat.ColorType == PngColorKind.RgbA; } }

		internal override int BytesPerPixel { get { return this.colorFormat.ColorType == PngColorKind.RgbA ? 4 : IsRgb ? 3 : 1; } }

		internal override PixelFormat GdiPixelFormat { get { return this.colorFormat.ColorType == PngColorKind.RgbA ? PixelFormat.Format32bppArgb : IsRgb ? PixelFormat.Format24bppRgb : PixelFormat.Format8bppIndexed; } }

		internal override int FPDFImageType { get { return this.colorFormat.ColorType == PngColorKind.RgbA ? 4 : IsRgb ? 2 : 1; } }

		internal override EncoderParameters GetParameterDictionary() { return null; }

		internal override string MimeType { get { return "image/png"; } }

		internal override ImageKind ImageType { get { return ImageKind.Png; } }
	}

	public class TiffImageFormat : ImageFormat
	{
		private TiffColorFormat colorFormat;

		public TiffImageFormat(TiffColorFormat colorFormat)
		{
			this.colorFormat = colorFormat;
			this.AntiAliasing = true;
		}

		public TiffColorFormat ColorFormat { get { return this.colorFormat; } set { this.colorFormat = value; } }

		private bool IsRgb { get { return this.colorFormat.ColorType == TiffColorKind.Rgb || this.colorFormat.ColorType == TiffColorKind.RgbA; } }

		internal override int BytesPerPixel { get { return this.colorFormat.ColorType == TiffColorKind.RgbA ? 4 : IsRgb ? 3 : 1; } }

		internal override PixelFormat GdiPixelFormat { get { return this.colorFormat.ColorType == TiffColorKind.RgbA ? PixelFormat.Format32bppArgb : IsRgb ? PixelFormat.Format24bppRgb : PixelFormat.Format8bppIndexed; } }

		internal override int FPDFImageType { get { return this.colorFormat.ColorType == TiffColorKind.RgbA ? 4 : IsRgb ? 2 : 1; } }

		internal override EncoderParameters GetParameterDictionary()
		{
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)this.colorFormat.GdiCompressionType);
			return parameters;
		}

		internal override string MimeType { get { return "image/tiff"; } }

		internal override ImageKind ImageType { get { return ImageKind.Tiff; } }
	}

	public class PngGrayscaleColorFormat : PngColorFormat
	{
		internal override PngColorKind ColorType { get { return PngColorKind.Grayscale; } }
	}

	public class PngMonochromeColorFormat : PngColorFormat
	{
		private DitheringAlgorithm ditheringAlgorithm;
		private int ditheringPercent;

		public PngMonochromeColorFormat(DitheringAlgorithm ditheringAlgorithm, int ditheringPercent)
		{
			if ((uint)ditheringPercent > 100u)
				throw new PdfRasterizerException("Invalid dithering percentage.");
			this.ditheringAlgorithm = ditheringAlgorithm;
			this.ditheringPercent = ditheringPercent;
		}

		public DitheringAlgorithm DitheringAlgorithm { get { return this.ditheringAlgorithm; } }

		public int DitheringPercent { get { return this.ditheringPercent; } }

		internal override PngColorKind ColorType { get { return PngColorKind.Monochrome; } }
	}

	public class PngRgbColorFormat : PngColorFormat
	{
		internal override PngColorKind ColorType { get { return PngColorKind.Rgb; } }
	}

	public class PngRgbAColorFormat : PngColorFormat
	{
		internal override PngColorKind ColorType { get { return PngColorKind.RgbA; } }
	}

	public class PngIndexedColorFormat : PngColorFormat
	{
		internal override PngColorKind ColorType { get { return PngColorKind.Indexed; } }
	}

	public class TiffGrayscaleColorFormat : TiffColorFormat
	{
		internal override TiffColorKind ColorType { get { return TiffColorKind.Grayscale; } }
	}

	public class TiffMonochromeColorFormat : TiffColorFormat
	{
		private TiffMonochromeCompressionType compressionType;

		public TiffMonochromeColorFormat(TiffMonochromeCompressionType compressionType)
		{
			this.compressionType = compressionType;
		}

		public TiffMonochromeCompressionType CompressionType { get { return this.compressionType; } }

		internal override TiffColorKind ColorType { get { return TiffColorKind.Monochrome; } }

		internal override EncoderValue GdiCompressionType
		{
			get { return this.compressionType == TiffMonochromeCompressionType.CcitGroup3 ? EncoderValue.CompressionCCITT3 : EncoderValue.CompressionCCITT4; }
		}
	}

	public class TiffRgbColorFormat : TiffColorFormat
	{
		internal override TiffColorKind ColorType { get { return TiffColorKind.Rgb; } }
	}

	public class TiffRgbAColorFormat : TiffColorFormat
	{
		internal override TiffColorKind ColorType { get { return TiffColorKind.RgbA; } }
	}

	public class TiffIndexedColorFormat : TiffColorFormat
	{
		internal override TiffColorKind ColorType { get { return TiffColorKind.Indexed; } }
	}
}
