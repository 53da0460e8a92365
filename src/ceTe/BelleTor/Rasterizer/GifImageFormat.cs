/*
 * Configures GIF output, which is rendered as a 24-bit RGB bitmap with three bytes per pixel and
 * carries a colour palette, a dithering percentage and a dithering algorithm. Four constructors
 * fill in whatever the caller omits from ImageFormat's static defaults, read at construction time.
 * Each constructor checks the percentage against 0..100 and turns AntiAliasing on. The percentage
 * is checked again by its setter, while the palette and algorithm are accepted as given, with no
 * null check on the palette.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
    public class GifImageFormat : ImageFormat
    {
        private int ditheringPercent;

        private DitheringAlgorithm ditheringAlgorithm;

        private Palette colorPalette;
        public GifImageFormat(Palette colorPalette, int ditheringPercent, DitheringAlgorithm ditheringAlgorithm)
        {
            this.colorPalette = colorPalette;
            // The uint cast makes negative percentages wrap to huge values, so this single test
            // admits only 0 through 100. On an invalid value nothing is assigned and the
            // constructor throws.
            if ((uint)ditheringPercent <= 100u)
            {
                this.ditheringPercent = ditheringPercent;
                this.ditheringAlgorithm = ditheringAlgorithm;
                this.AntiAliasing = true;
            }
            else
            {
                throw new PdfRasterizerException("Invalid dithering percentage.");
            }
        }

        public GifImageFormat(Palette colorPalette, int ditheringPercent)
        {
            this.colorPalette = colorPalette;
            if ((uint)ditheringPercent <= 100u)
            {
                this.ditheringPercent = ditheringPercent;
                this.ditheringAlgorithm = ImageFormat.DefaultDitheringAlgorithm;
                this.AntiAliasing = true;
            }
            else
            {
                throw new PdfRasterizerException("Invalid dithering percentage.");
            }
        }

        /// <summary>
        /// Uses the caller's palette with the current DefaultDitheringPercent and
        /// DefaultDitheringAlgorithm.
        /// </summary>
        public GifImageFormat(Palette colorPalette)
        {
            this.colorPalette = colorPalette;
            int defaultDitheringPercent = ImageFormat.DefaultDitheringPercent;
            if ((uint)defaultDitheringPercent <= 100u)
            {
                this.ditheringPercent = defaultDitheringPercent;
                this.ditheringAlgorithm = ImageFormat.DefaultDitheringAlgorithm;
                this.AntiAliasing = true;
            }
            else
            {
                throw new PdfRasterizerException("Invalid dithering percentage.");
            }
        }

        /// <summary>
        /// Takes the palette, percentage and algorithm from ImageFormat's defaults as they stand
        /// when the object is created. Changing the defaults later does not alter the stored
        /// percentage or algorithm.
        /// </summary>
        public GifImageFormat()
        {
            Palette defaultColorPalette = ImageFormat.DefaultColorPalette;
            this.colorPalette = defaultColorPalette;
            int defaultDitheringPercent = ImageFormat.DefaultDitheringPercent;
            if ((uint)defaultDitheringPercent <= 100u)
            {
                this.ditheringPercent = defaultDitheringPercent;
                this.ditheringAlgorithm = ImageFormat.DefaultDitheringAlgorithm;
                this.AntiAliasing = true;
                return;
            }
            else
            {
                throw new PdfRasterizerException("Invalid dithering percentage.");
            }
        }

        public int DitheringPercent
        {
            get
            {
                return this.ditheringPercent;
            }
            set
            {
                if ((uint)value <= 100u)
                {
                    this.ditheringPercent = value;
                }
                else
                {
                    throw new PdfRasterizerException("Invalid dithering percentage.");
                }
            }
        }

        public DitheringAlgorithm DitheringAlgorithm
        {
            get
            {
                return this.ditheringAlgorithm;
            }
            set
            {
                this.ditheringAlgorithm = value;
            }
        }

        public Palette ColorPalette
        {
            get
            {
                return this.colorPalette;
            }
            set
            {
                this.colorPalette = value;
            }
        }

        /// <summary>
        /// Always three bytes per pixel, matching the 24-bit RGB GDI+ format below; neither value
        /// depends on the palette.
        /// </summary>
        internal override int BytesPerPixel
        {
            get
            {
                return 3;
            }
        }

        internal override PixelFormat GdiPixelFormat
        {
            get
            {
                return PixelFormat.Format24bppRgb;
            }
        }

        internal override int FPDFImageType
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Returns null rather than an EncoderParameters set, so no encoder parameters are supplied
        /// for GIF.
        /// </summary>
        internal override System.Drawing.Imaging.EncoderParameters GetParameterDictionary()
        {
            return null;
        }

        internal override string MimeType
        {
            get
            {
                return "image/gif";
            }
        }

        internal override ImageKind ImageType
        {
            get
            {
                return ImageKind.Gif;
            }
        }
    }
}
