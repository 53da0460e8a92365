/*
 * Configures BMP output. The chosen BmpColorFormat decides, through its ColorType, the bytes per
 * pixel, the GDI+ pixel format and the FPDFImageType value, while the MIME type and ImageType are
 * fixed for BMP. Monochrome maps to one byte per pixel in an 8-bit indexed bitmap, and every other
 * kind maps to three bytes in a 24-bit RGB bitmap.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
    public class BmpImageFormat : ImageFormat
    {
        private BmpColorFormat colorFormat;
        /// <summary>
        /// Stores the colour format as given and turns AntiAliasing on. A null colour format is not
        /// rejected here, but BytesPerPixel, GdiPixelFormat and FPDFImageType each dereference it
        /// and would then throw.
        /// </summary>
        public BmpImageFormat(BmpColorFormat colorFormat)
        {
            this.colorFormat = colorFormat;
            this.AntiAliasing = true;
        }

        public BmpColorFormat ColorFormat
        {
            get
            {
                return this.colorFormat;
            }
            set
            {
                this.colorFormat = value;
            }
        }

        internal override int BytesPerPixel
        {
            get
            {
                if(this.colorFormat.ColorType == BmpColorKind.Monochrome)
                {
                    return 1;
                }
                else
                {
                    return 3;
                }
            }
        }

        internal override PixelFormat GdiPixelFormat
        {
            get
            {
                if (this.colorFormat.ColorType == BmpColorKind.Monochrome)
                {
                    return PixelFormat.Format8bppIndexed;
                }
                else
                {
                    return PixelFormat.Format24bppRgb;
                }
            }
        }

        internal override int FPDFImageType
        {
            get
            {
                if (this.colorFormat.ColorType == BmpColorKind.Monochrome)
                {
                   return 1;
                }
                else
                {
                   return 2;
                }
            }
        }

        /// <summary>
        /// Returns null rather than an EncoderParameters set, so no encoder parameters are supplied
        /// for BMP.
        /// </summary>
        internal override System.Drawing.Imaging.EncoderParameters GetParameterDictionary()
        {
            return null;
        }

        internal override string MimeType
        {
            get
            {
                return "image/bmp";
            }
        }

        internal override ImageKind ImageType
        {
            get
            {
                return ImageKind.Bmp;
            }
        }
    }
}
