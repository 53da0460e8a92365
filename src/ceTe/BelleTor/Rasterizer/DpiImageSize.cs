/*
 * Sizes the output image from the page's own dimensions and separate horizontal and vertical
 * resolutions; both DPI setters reject zero and negative values.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public class DpiImageSize : ImageSize
    {
        private float horizontalDpi;

        private float verticalDpi;
        public override float HorizontalDpi
        {
            get
            {
                return this.horizontalDpi;
            }
            set
            {
                if (value <= 0F)
                {
                    throw new PdfRasterizerException("Invalid HorizontalDpi.");
                }
                this.horizontalDpi = value;
            }
        }

        public override float VerticalDpi
        {
            get
            {
                return this.verticalDpi;
            }
            set
            {
                if (value <= 0F)
                {
                    throw new PdfRasterizerException("Invalid VerticalDpi.");
                }
                this.verticalDpi = value;
            }
        }

        internal override PixelSize GetWidthAndHeight(InputPdfPage page)
        {
            double scaledHeight;
            // Page width and height are treated as 1/72-inch units: pixels = size × dpi / 72,
            // rounded half up by adding 0.5 before truncating. For example, a 612 × 792 page at
            // 150 dpi gives 1275 × 1650 pixels.
            double scaledWidth = page.Width * this.horizontalDpi;
            scaledHeight = page.Height * this.verticalDpi;
            return new PixelSize((int)(scaledWidth / 72.0 + 0.5), (int)(scaledHeight / 72.0 + 0.5));
        }
    }
}
