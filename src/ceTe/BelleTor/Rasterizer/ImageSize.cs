/*
 * Base for the ways of choosing output pixel dimensions, with static presets that return a new
 * DpiImageSize on every read, so callers can adjust them freely. Subclasses expose settable
 * horizontal and vertical DPI and turn a page into a PixelSize in GetWidthAndHeight.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public abstract class ImageSize
    {
        public static DpiImageSize Dpi72 => new DpiImageSize { HorizontalDpi = 72F, VerticalDpi = 72F };

        public static DpiImageSize Dpi96 => new DpiImageSize { HorizontalDpi = 96F, VerticalDpi = 96F };

        public static DpiImageSize Dpi150 => new DpiImageSize { HorizontalDpi = 150F, VerticalDpi = 150F };

        public static DpiImageSize Dpi300 => new DpiImageSize { HorizontalDpi = 300F, VerticalDpi = 300F };

        public static DpiImageSize Dpi600 => new DpiImageSize { HorizontalDpi = 600F, VerticalDpi = 600F };

        /// <summary>
        /// The fax presets use different horizontal and vertical resolutions, so their pixels are
        /// not square.
        /// </summary>
        public static DpiImageSize FaxStandard => new DpiImageSize { HorizontalDpi = 204F, VerticalDpi = 98F };

        public static DpiImageSize FaxFine => new DpiImageSize { HorizontalDpi = 204F, VerticalDpi = 196F };

        public static DpiImageSize FaxSuperfine => new DpiImageSize { HorizontalDpi = 200F, VerticalDpi = 400F };

        public abstract float HorizontalDpi
        {
            get;
            set;
        }

        public abstract float VerticalDpi
        {
            get;
            set;
        }

        internal abstract PixelSize GetWidthAndHeight(InputPdfPage page);
    }

}
