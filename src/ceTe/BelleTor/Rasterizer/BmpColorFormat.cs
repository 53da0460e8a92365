/*
 * Describes the two colour modes a BMP output can use: a monochrome mode that carries a dithering
 * algorithm and a percentage, and an RGB mode with no settings. BmpImageFormat reads ColorType
 * from the instance it holds to choose between 8-bit indexed and 24-bit RGB output. The static
 * Monochrome and Rgb properties build a fresh object on every read. Monochrome copies
 * ImageFormat's current dithering defaults at that moment, so later changes to those defaults
 * leave existing instances alone.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public abstract class BmpColorFormat
    {
        internal abstract BmpColorKind ColorType
        {
            get;
        }

        public static BmpMonochromeColorFormat Monochrome
        {
            get
            {
                return new BmpMonochromeColorFormat { DitheringAlgorithm = ImageFormat.DefaultDitheringAlgorithm, DitheringPercent = ImageFormat.DefaultDitheringPercent };
            }
        }
        
        public static BmpRgbColorFormat Rgb
        {
            get
            {
                return new BmpRgbColorFormat();
            }
        }
    }

    public class BmpMonochromeColorFormat : BmpColorFormat
    {
        private DitheringAlgorithm ditheringAlgorithm;

        private int ditheringPercent;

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

        public int DitheringPercent
        {
            get
            {
                return this.ditheringPercent;
            }
            set
            {
                // Casting to uint turns any negative value into a number above 100, so this one
                // comparison accepts exactly 0 through 100; for example, -1 becomes 4294967295 and
                // is rejected.
                if (((uint)value <= 100u))
                {
                    this.ditheringPercent = value;
                    return;
                }
                else
                {
                    throw new PdfRasterizerException("Invalid dithering percentage.");
                }
            }
        }

        internal override BmpColorKind ColorType
        {
            get
            {
                return BmpColorKind.Monochrome;
            }
        }
    }

    public class BmpRgbColorFormat : BmpColorFormat
    {
        internal override BmpColorKind ColorType
        {
            get
            {
                return BmpColorKind.Rgb;
            }
        }
    }
}
