/*
 * Base for TIFF colour modes, with static properties that build a new grayscale, monochrome, RGB,
 * RGBA or indexed format on each read. GdiCompressionType is virtual, so subclasses may override
 * it.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
    public abstract class TiffColorFormat 
    {
        public TiffColorFormat()
        {
            
        }
        internal abstract TiffColorKind ColorType
        {
            get;
        }

        public static TiffGrayscaleColorFormat Grayscale
        {
            get
            {
                return new TiffGrayscaleColorFormat();
            }
        }

        public static TiffMonochromeColorFormat Monochrome
        {
            get
            {
                // Monochrome defaults to CcitGroup3; ImageFormat.TiffWithCcitGroup4 builds a
                // CcitGroup4 one.
                return new TiffMonochromeColorFormat(TiffMonochromeCompressionType.CcitGroup3);
            }
        }

        public static TiffRgbColorFormat Rgb
        {
            get
            {
                return new TiffRgbColorFormat();
            }
        }

        public static TiffRgbAColorFormat RgbA
        {
            get
            {
                return new TiffRgbAColorFormat();
            }
        }

        public static TiffIndexedColorFormat Indexed
        {
            get
            {
                return new TiffIndexedColorFormat();
            }
        }

        /// <summary>
        /// Returns GDI+'s LZW compression value unless a subclass overrides it.
        /// </summary>
        internal virtual EncoderValue GdiCompressionType
        {
            get
            {
                return EncoderValue.CompressionLZW;
            }
        }
    }
}
