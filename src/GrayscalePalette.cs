/*
 * Builds once a shared 256-entry table mapping each level to an opaque gray of equal red, green
 * and blue.
 */
using System.Drawing;

internal class GrayscalePalette
{
    private static Color[] palette;
    internal static Color[] _Deleted { get { return palette; } }
    static GrayscalePalette()
    {
        palette = new Color[256];
        for (int level = 0; level < 256; level++)
        {
            // The three-argument FromArgb sets alpha to 255, so level 128 becomes opaque
            // (128,128,128).
            palette[level] = Color.FromArgb(level, level, level);
        }
    }
}
