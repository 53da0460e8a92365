/*
 * Sizes the output image from a stored width, height and unit rather than from the page, so every
 * page passed to GetWidthAndHeight gets the same pixel size. The width and height are multiplied
 * by their DPI, divided by the number of units per inch for the chosen unit, and rounded half up.
 * The setters reject zero and negative sizes and resolutions, but a field that is never set keeps
 * its default of 0 and yields a 0-pixel dimension.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public class FixedImageSize : ImageSize
    {
        private float horizontalDpi;

        private float verticalDpi;

        private float width;

        private float height;

        private UnitType unitType;

        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                if (value <= 0f)
                {
                    throw new PdfRasterizerException("Invalid Width.");
                }
                this.width = value;
            }
        }

        public float Height
        {
            get
            {
                return this.height;
            }
            set
            {
                if (value <= 0f)
                {
                    throw new PdfRasterizerException("Invalid Height.");
                }
                this.height = value;
            }
        }

        public UnitType UnitType
        {
            get
            {
                return this.unitType;
            }
            set
            {
                this.unitType = value;
            }
        }

        public override float HorizontalDpi
        {
            get
            {
                return this.horizontalDpi;
            }
            set
            {
                if (value <= 0f)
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
                if (value <= 0f)
                {
                    throw new PdfRasterizerException("Invalid VerticalDpi.");
                }
                this.verticalDpi = value;
            }
        }

        internal override PixelSize GetWidthAndHeight(InputPdfPage page)
        {
            float scaledHeight;
            float scaledWidth = this.width;
            // The multiplications are done in float; only the divisions below switch to double.
            scaledWidth = this.horizontalDpi * scaledWidth;
            float sizeHeight = this.height;
            scaledHeight = this.verticalDpi * sizeHeight;
            // Centimetres divide by about 2.54 per inch, inches need no division, and Point, like
            // any other unit value, divides by 72. Example: 21 cm at 300 dpi gives 6300 / 2.54 ≈
            // 2480.3, which rounds to 2480, and 8.5 inches at 200 dpi gives 1700.
            UnitType currentUnit = this.unitType;
            if (currentUnit != UnitType.Centimeter)
            {
                if (currentUnit != UnitType.Inch)
                {
                    if (currentUnit != UnitType.Point)
                    {
                        return new PixelSize((int)(scaledWidth / 72.0 + 0.5), (int)(scaledHeight / 72.0 + 0.5));
                    }
                    else
                    {
                        return new PixelSize((int)(scaledWidth / 72.0 + 0.5), (int)(scaledHeight / 72.0 + 0.5));
                    }
                }
                else
                {
                    return new PixelSize((int)(scaledWidth + 0.5), (int)(scaledHeight + 0.5));
                }
            }
            else
            {
                return new PixelSize((int)(scaledWidth / 2.5399999618530273 + 0.5), (int)(scaledHeight / 2.5399999618530273 + 0.5));
            }
        }
    }
}
