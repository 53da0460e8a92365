/*
 * Base for PNG colour modes, with static properties that return a new grayscale, monochrome, RGB,
 * RGBA or indexed format on each read. ColorType is what each subclass reports to identify its
 * kind.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public abstract class PngColorFormat 
    {
        public PngColorFormat()
        {            
        }
        internal abstract PngColorKind ColorType
        {
            get;
        }

        public static PngGrayscaleColorFormat Grayscale
        {
            get
            {
                return new PngGrayscaleColorFormat();
            }
        }
 
        public static PngMonochromeColorFormat Monochrome
        {
            get
            {
                // Passes the current ImageFormat dithering defaults to the constructor, so the
                // returned object reflects them as they were at this call.
                return new PngMonochromeColorFormat(ImageFormat.DefaultDitheringAlgorithm, ImageFormat.DefaultDitheringPercent);
            }
        }

        public static PngRgbColorFormat Rgb
        {
            get
            {
                return new PngRgbColorFormat();
            }
        }

        public static PngRgbAColorFormat RgbA
        {
            get
            {
                return new PngRgbAColorFormat();
            }
        }

        public static PngIndexedColorFormat Indexed
        {
            get
            {
                return new PngIndexedColorFormat();
            }
        }
        
    }
}
