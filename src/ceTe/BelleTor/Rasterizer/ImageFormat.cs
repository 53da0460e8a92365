/*
 * Base type for output formats. It holds a per-instance AntiAliasing flag, process-wide dithering
 * and palette defaults, static shortcuts that build preset formats, and the abstract members each
 * format supplies to describe its bitmap layout, MIME type and kind. The static defaults are read
 * by constructors and factory properties when a format is created, so changing them affects only
 * formats made afterwards. GetEncoderInfo looks up a GDI+ encoder by MIME string.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
    public abstract class ImageFormat
    {
        /// <summary>
        /// Each shortcut builds a new object on every read, so callers can change the result
        /// without touching the preset. Jpeg passes 60 to JpegImageFormat, Bmp and Png use RGB
        /// colour formats, Gif uses the defaults, and the TIFF presets pick CcitGroup3, CcitGroup4
        /// or an RGB colour format.
        /// </summary>
        public static JpegImageFormat Jpeg => new JpegImageFormat(60);

        public static BmpImageFormat Bmp => new BmpImageFormat(new BmpRgbColorFormat());

        public static GifImageFormat Gif => new GifImageFormat();

        public static PngImageFormat Png => new PngImageFormat(new PngRgbColorFormat());

        public static TiffImageFormat TiffWithCcitGroup3 => new TiffImageFormat(new TiffMonochromeColorFormat(TiffMonochromeCompressionType.CcitGroup3));

        public static TiffImageFormat TiffWithCcitGroup4 => new TiffImageFormat(new TiffMonochromeColorFormat(TiffMonochromeCompressionType.CcitGroup4));

        public static TiffImageFormat TiffWithLzw => new TiffImageFormat(new TiffRgbColorFormat());

        /// <summary>
        /// False unless something sets it; BmpImageFormat and GifImageFormat set it to true in
        /// their constructors.
        /// </summary>
        private bool antiAliasing;

        public bool AntiAliasing
        {
            get
            {
                return this.antiAliasing;
            }
            set
            {
                this.antiAliasing = value;
            }

        }


        private static int defaultDitheringPercent = 25;
        public static int DefaultDitheringPercent
        {
            get
            {
                return ImageFormat.defaultDitheringPercent;
            }
            set
            {
                // This uses the same uint test as the format setters: negative values wrap above
                // 100, so only 0..100 is accepted.
                if ((uint)value <= 100u)
                {
                    defaultDitheringPercent = value;
                    return;
                }
                else
                {
                    throw new PdfRasterizerException("Invalid default dithering percentage.");
                }
            }
        }

        private static DitheringAlgorithm defaultDitheringAlgorithm = DitheringAlgorithm.FloydSteinberg;
        public static DitheringAlgorithm DefaultDitheringAlgorithm
        {
            get
            {
                return ImageFormat.defaultDitheringAlgorithm;
            }
            set
            {
                ImageFormat.defaultDitheringAlgorithm = value;
            }
        }

        private static Palette defaultColorPalette = new AutoPalette();
        public static Palette DefaultColorPalette
        {
            get
            {
                return ImageFormat.defaultColorPalette;
            }
            set
            {
                ImageFormat.defaultColorPalette = value;
            }
        }

        /// <summary>
        /// Scans every installed GDI+ encoder and returns the first one whose MimeType equals the
        /// argument exactly, using a case-sensitive comparison. Returns null when none matches.
        /// </summary>
        internal virtual ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int i;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }
            return null;
        }


        internal abstract EncoderParameters GetParameterDictionary();

        internal abstract string MimeType
        {
            get;
        }

        internal abstract int BytesPerPixel
        {
            get;
        }

        internal abstract PixelFormat GdiPixelFormat
        {
            get;
        }

        internal abstract int FPDFImageType
        {
            get;
        }

        internal abstract ImageKind ImageType
        {
            get;
        }
    }
}
