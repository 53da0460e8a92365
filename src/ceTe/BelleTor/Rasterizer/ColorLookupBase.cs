/*
 * Maps an RGB colour to the index of the nearest palette entry by brute force. Initialize packs
 * the palette from Colors into one uint per entry, SearchClosestIndex walks every entry on each
 * query, and Finish releases the arrays. Initialize must therefore run before any lookup, and
 * again after Finish.
 */
namespace ceTe.BelleTor.Rasterizer
{
    internal class ColorLookupBase : ColorMapper
    {
        internal int Depth;
        private uint[] colors;
        
        private int[] indexes;
        
        private int[] counts;

        private uint colorMask;

        private int colorCount;

        // Packs the palette as 0xRRGGBB values for the search.
        internal override void Initialize()
        {
            Rgb[] table = this.Colors;
            this.colorCount = table.Length;
            this.colors = new uint[this.colorCount];
            for (int i = 0; i < this.colorCount; i++)
            {
                this.colors[i] = (uint)(table[i].R << 16 | table[i].G << 8 | table[i].B);
            }
        }

        internal override int FindClosestIndex(byte red, byte green, byte blue)
        {
            return this.SearchClosestIndex(red, green, blue);
        }

        // Index of the palette colour nearest to the given one (least squared distance).
        internal int SearchClosestIndex(byte red, byte green, byte blue)
        {
            // Starting at int.MaxValue lets the first entry always win, because the largest
            // possible distance, 3 × 255² = 195075, is far below it. Because the test is strict,
            // ties keep the lower index, and an empty palette returns 0.
            int closest = 0;
            int closestDistance = int.MaxValue;
            for (int i = 0; i < this.colorCount; i++)
            {
                int dr = (int)(this.colors[i] >> 16 & 0xff) - red;
                int dg = (int)(this.colors[i] >> 8 & 0xff) - green;
                int db = (int)(this.colors[i] & 0xff) - blue;
                // Example: with a palette of black and white and input (200,200,200), black scores
                // 3 × 200² = 120000 and white scores 3 × 55² = 9075, so index 1 is returned.
                int distance = dr * dr + dg * dg + db * db;
                if (distance < closestDistance)
                {
                    closest = i;
                    closestDistance = distance;
                }
            }
            return closest;
        }

        internal override void Finish()
        {
            this.colors = null;
            this.indexes = null;
            this.counts = null;
        }
    }
}
