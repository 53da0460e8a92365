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

        internal override void Finish()
        {
            this.colors = null;
            this.indexes = null;
            this.counts = null;
        }
    }
}
