/*
 * Puts a full 256×256×256 byte cache in front of the linear palette search inherited from
 * ColorLookupBase. Each distinct RGB input is searched once, and later lookups of the same colour
 * are a single array read. The cache costs 16,777,216 bytes and is dropped in Finish.
 */
namespace ceTe.BelleTor.Rasterizer
{
    internal class ColorLookupTable : ColorLookupBase
    {
        internal byte[,,] ColorTable2;
        internal ColorLookupTable()
        {
        }

        internal override void Initialize()
        {
            this.ColorTable2 = new byte[256, 256, 256];
            for (int i = 0; i < 256; i++)
            {
                for (int j = 0; j < 256; j++)
                {
                    for (int k = 0; k < 256; k++)
                    {
                        // 253 marks a cell whose answer has not been computed yet, and
                        // FindClosestIndex searches only when it sees this value.
                        this.ColorTable2[i, j, k] = 253;
                    }
                }
            }
            base.Initialize();
        }

        internal override int FindClosestIndex(byte red, byte green, byte blue)
        {
            if (this.ColorTable2[(int)red, (int)green, (int)blue] != 253)
            {
                return (int)this.ColorTable2[(int)red, (int)green, (int)blue];
            }
            this.Depth = 20;
            // The index is narrowed to a byte before it is cached and returned, so palettes are
            // expected to have no more than 256 entries.
            byte index = (byte)this.SearchClosestIndex(red, green, blue);
            this.ColorTable2[(int)red, (int)green, (int)blue] = index;
            return (int)index;

        }

        internal override void Finish()
        {
            this.ColorTable2 = null;
            base.Finish();
        }
    }
}
