/*
 * Applies a 16×16 threshold matrix to a share of a bitmap's pixels, turning each selected channel
 * byte into 0 or 255. It then either packs a one-byte-per-pixel image through
 * Dither.PackOneBitPixels or maps a three-byte-per-pixel image to palette indexes through a
 * ColorMapper. Which pixels are thresholded comes from a fractional counter driven by
 * ditheringPercent: 0 touches none, 100 touches every pixel, and values in between touch about
 * that share in a steady rhythm that carries on across rows. The matrix is built once by the
 * static constructor and shared by both methods, and source pixels are changed in place before the
 * output step.
 */
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
    internal abstract class OrderedDither
    {
        /// <summary>
        /// The table is 16×16 and is indexed by column and row, each masked to 0..15, so the
        /// pattern repeats every 16 pixels in both directions. A byte at or below its cell's value
        /// becomes 0; a byte above it becomes 255.
        /// </summary>
        internal static byte[,] ThresholdMatrix;
        
        /// <summary>
        /// Works on an 8-bit source with one byte per pixel. It writes threshold results back into
        /// the source, then passes both bitmaps to Dither.PackOneBitPixels.
        /// </summary>
        internal unsafe static void ApplyDither(BitmapData source, BitmapData destination, int ditheringPercent, int width, int height)
        {
            int x;
            float accumulator = 1f;
            // The counter adds step per pixel and thresholds a pixel whenever the integer part of
            // the accumulator exceeds previous. previous starts at (int)(1 - step): that is 1 when
            // step is 0, so the first pixel is skipped, and 0 otherwise, so the first pixel is
            // thresholded. After each pixel the whole part is removed, which leaves previous at 0,
            // so a pixel is picked each time the accumulator reaches 1. At 25 percent, pixels 1,
            // 5, 9 and so on are picked; at 100 percent, every pixel is.
            float step = (float)(ditheringPercent / 100.0);
            int previous = (int)(1.0D - step);
            byte* row = (byte*)source.Scan0.ToPointer();
            int stride = source.Stride;
            for (int y = 0; y < height; y++)
            {
                byte* pixel = row;
                for (x = 0; x < width; x++)
                {
                    int current = (int)(double)accumulator;
                    if (previous < current)
                    {
                        int value = pixel[x];
                        // Masking with 15 wraps the coordinates into the matrix, and a value equal
                        // to the threshold goes to 0.
                        value = (value <= ThresholdMatrix[x & 15, y & 15]) ? 0 : 0xff;
                        pixel[x] = (byte)value;
                    }
                    // Removing the integer part keeps the accumulator in [0, 1) before step is
                    // added, so it never grows without bound.
                    accumulator = (float)(((double)accumulator) - current);
                    previous = (int)(double)accumulator;
                    accumulator = (float)(step + ((double)accumulator));
                }
                // pixel is never advanced inside the loop, so this is the current row plus Stride.
                // Stride is used rather than width because GDI+ rows may be padded.
                row = pixel + stride;
            }
            Dither.PackOneBitPixels(source, destination, width, height);

        }

        /// <summary>
        /// Works on a 24-bit source with three bytes per pixel and writes one palette-index byte
        /// per pixel into the destination. mapper.Initialize is called first so its lookup data is
        /// ready. The same counter as in ApplyDither decides which pixels are thresholded, but
        /// every pixel, picked or not, is passed to the mapper.
        /// </summary>
        internal unsafe static void ApplyDitherMapped(BitmapData source, BitmapData destination, int ditheringPercent, ColorMapper mapper, int width, int height)
        {
            int x;
            float accumulator = 1f;
            float step = (float)(ditheringPercent / 100.0);
            int previous = (int)(1.0D - step);
            mapper.Initialize();
            byte* sourceRow = (byte*)source.Scan0.ToPointer();
            byte* destinationRow = (byte*)destination.Scan0.ToPointer();
            int sourceStride = source.Stride;
            int destinationStride = destination.Stride;
            for (int y = 0; y < height; y++)
            {
                byte* output = destinationRow;
                // pixel points at the third byte of each pixel, so pixel[-2], pixel[-1] and
                // pixel[0] reach bytes 0, 1 and 2. GDI+ stores 24-bit pixels as blue, green, red,
                // so these bytes are blue, green and red.
                byte* pixel = (sourceRow + 2);
                for (x = 0; x < width; x++)
                {
                    int current = (int)(double)accumulator;
                    if (previous < current)
                    {
                        uint matrixRow = (uint)(y & 15);
                        uint matrixColumn = (uint)(x & 15);
                        // Each channel is thresholded separately against the same matrix cell, so
                        // a picked pixel ends up as one of eight combinations of 0 and 255 before
                        // mapping.
                        pixel[-2] = (byte)(((pixel[-2] <= ThresholdMatrix[(int)matrixColumn, (int)matrixRow])) ? 0 : 0xff);
                        pixel[-1] = (byte)(((pixel[-1] <= ThresholdMatrix[(int)matrixColumn, (int)matrixRow])) ? 0 : 0xff);
                        pixel[0] = (byte)(((pixel[0] <= ThresholdMatrix[(int)matrixColumn, (int)matrixRow])) ? 0 : 0xff);
                    }
                    accumulator = (float)(((double)accumulator) - current);
                    previous = (int)(double)accumulator;
                    accumulator = (float)(step + ((double)accumulator));
                    // The arguments go in red, green, blue order, so byte 2 is passed as red and
                    // byte 0 as blue. The mapper's answer is narrowed to a byte, so indexes are
                    // expected to stay below 256.
                    output[x] = (byte)mapper.FindClosestIndex(pixel[0], pixel[-1], pixel[-2]);
                    pixel += 3;
                }
                sourceRow = sourceRow + sourceStride;
                // output still equals destinationRow, so each row pointer advances by its own
                // bitmap's Stride.
                destinationRow = output + destinationStride;
            }

        }


        /// <summary>
        /// Fills ThresholdMatrix once, before either method can use it, because a static
        /// constructor runs before any static member is accessed.
        /// </summary>
        static OrderedDither()
        {

            byte[,] matrix = new byte[0x10, 0x10];
            matrix[0, 0] = 0;
            matrix[0, 1] = 0x80;
            matrix[0, 2] = 0x20;
            matrix[0, 3] = 160;
            matrix[0, 4] = 8;
            matrix[0, 5] = 0x88;
            matrix[0, 6] = 40;
            matrix[0, 7] = 0xa8;
            matrix[0, 8] = 2;
            matrix[0, 9] = 130;
            matrix[0, 10] = 0x22;
            matrix[0, 11] = 0xa2;
            matrix[0, 12] = 10;
            matrix[0, 13] = 0x8a;
            matrix[0, 14] = 0x2a;
            matrix[0, 15] = 170;
            matrix[1, 0] = 0xc0;
            matrix[1, 1] = 0x40;
            matrix[1, 2] = 0xe0;
            matrix[1, 3] = 0x60;
            matrix[1, 4] = 0xc8;
            matrix[1, 5] = 0x48;
            matrix[1, 6] = 0xe8;
            matrix[1, 7] = 0x68;
            matrix[1, 8] = 0xc2;
            matrix[1, 9] = 0x42;
            matrix[1, 10] = 0xe2;
            matrix[1, 11] = 0x62;
            matrix[1, 12] = 0xca;
            matrix[1, 13] = 0x4a;
            matrix[1, 14] = 0xea;
            matrix[1, 15] = 0x6a;
            matrix[2, 0] = 0x30;
            matrix[2, 1] = 0xb0;
            matrix[2, 2] = 0x10;
            matrix[2, 3] = 0x90;
            matrix[2, 4] = 0x38;
            matrix[2, 5] = 0xb8;
            matrix[2, 6] = 0x18;
            matrix[2, 7] = 0x98;
            matrix[2, 8] = 50;
            matrix[2, 9] = 0xb2;
            matrix[2, 10] = 0x12;
            matrix[2, 11] = 0x92;
            matrix[2, 12] = 0x3a;
            matrix[2, 13] = 0xba;
            matrix[2, 14] = 0x1a;
            matrix[2, 15] = 0x9a;
            matrix[3, 0] = 240;
            matrix[3, 1] = 0x70;
            matrix[3, 2] = 0xd0;
            matrix[3, 3] = 80;
            matrix[3, 4] = 0xf8;
            matrix[3, 5] = 120;
            matrix[3, 6] = 0xd8;
            matrix[3, 7] = 0x58;
            matrix[3, 8] = 0xf2;
            matrix[3, 9] = 0x72;
            matrix[3, 10] = 210;
            matrix[3, 11] = 0x52;
            matrix[3, 12] = 250;
            matrix[3, 13] = 0x7a;
            matrix[3, 14] = 0xda;
            matrix[3, 15] = 90;
            matrix[4, 0] = 12;
            matrix[4, 1] = 140;
            matrix[4, 2] = 0x2c;
            matrix[4, 3] = 0xac;
            matrix[4, 4] = 4;
            matrix[4, 5] = 0x84;
            matrix[4, 6] = 0x24;
            matrix[4, 7] = 0xa4;
            matrix[4, 8] = 14;
            matrix[4, 9] = 0x8e;
            matrix[4, 10] = 0x2e;
            matrix[4, 11] = 0xae;
            matrix[4, 12] = 6;
            matrix[4, 13] = 0x86;
            matrix[4, 14] = 0x26;
            matrix[4, 15] = 0xa6;
            matrix[5, 0] = 0xcc;
            matrix[5, 1] = 0x4c;
            matrix[5, 2] = 0xec;
            matrix[5, 3] = 0x6c;
            matrix[5, 4] = 0xc4;
            matrix[5, 5] = 0x44;
            matrix[5, 6] = 0xe4;
            matrix[5, 7] = 100;
            matrix[5, 8] = 0xce;
            matrix[5, 9] = 0x4e;
            matrix[5, 10] = 0xee;
            matrix[5, 11] = 110;
            matrix[5, 12] = 0xc6;
            matrix[5, 13] = 70;
            matrix[5, 14] = 230;
            matrix[5, 15] = 0x66;
            matrix[6, 0] = 60;
            matrix[6, 1] = 0xbc;
            matrix[6, 2] = 0x1c;
            matrix[6, 3] = 0x9c;
            matrix[6, 4] = 0x34;
            matrix[6, 5] = 180;
            matrix[6, 6] = 20;
            matrix[6, 7] = 0x94;
            matrix[6, 8] = 0x3e;
            matrix[6, 9] = 190;
            matrix[6, 10] = 30;
            matrix[6, 11] = 0x9e;
            matrix[6, 12] = 0x36;
            matrix[6, 13] = 0xb6;
            matrix[6, 14] = 0x16;
            matrix[6, 15] = 150;
            matrix[7, 0] = 0xfc;
            matrix[7, 1] = 0x7c;
            matrix[7, 2] = 220;
            matrix[7, 3] = 0x5c;
            matrix[7, 4] = 0xf4;
            matrix[7, 5] = 0x74;
            matrix[7, 6] = 0xd4;
            matrix[7, 7] = 0x54;
            matrix[7, 8] = 0xfe;
            matrix[7, 9] = 0x7e;
            matrix[7, 10] = 0xde;
            matrix[7, 11] = 0x5e;
            matrix[7, 12] = 0xf6;
            matrix[7, 13] = 0x76;
            matrix[7, 14] = 0xd6;
            matrix[7, 15] = 0x56;
            matrix[8, 0] = 3;
            matrix[8, 1] = 0x83;
            matrix[8, 2] = 0x23;
            matrix[8, 3] = 0xa3;
            matrix[8, 4] = 11;
            matrix[8, 5] = 0x8b;
            matrix[8, 6] = 0x2b;
            matrix[8, 7] = 0xab;
            matrix[8, 8] = 1;
            matrix[8, 9] = 0x81;
            matrix[8, 10] = 0x21;
            matrix[8, 11] = 0xa1;
            matrix[8, 12] = 9;
            matrix[8, 13] = 0x89;
            matrix[8, 14] = 0x29;
            matrix[8, 15] = 0xa9;
            matrix[9, 0] = 0xc3;
            matrix[9, 1] = 0x43;
            matrix[9, 2] = 0xe3;
            matrix[9, 3] = 0x63;
            matrix[9, 4] = 0xcb;
            matrix[9, 5] = 0x4b;
            matrix[9, 6] = 0xeb;
            matrix[9, 7] = 0x6b;
            matrix[9, 8] = 0xc1;
            matrix[9, 9] = 0x41;
            matrix[9, 10] = 0xe1;
            matrix[9, 11] = 0x61;
            matrix[9, 12] = 0xc9;
            matrix[9, 13] = 0x49;
            matrix[9, 14] = 0xe9;
            matrix[9, 15] = 0x69;
            matrix[10, 0] = 0x33;
            matrix[10, 1] = 0xb3;
            matrix[10, 2] = 0x13;
            matrix[10, 3] = 0x93;
            matrix[10, 4] = 0x3b;
            matrix[10, 5] = 0xbb;
            matrix[10, 6] = 0x1b;
            matrix[10, 7] = 0x9b;
            matrix[10, 8] = 0x31;
            matrix[10, 9] = 0xb1;
            matrix[10, 10] = 0x11;
            matrix[10, 11] = 0x91;
            matrix[10, 12] = 0x39;
            matrix[10, 13] = 0xb9;
            matrix[10, 14] = 0x19;
            matrix[10, 15] = 0x99;
            matrix[11, 0] = 0xf3;
            matrix[11, 1] = 0x73;
            matrix[11, 2] = 0xd3;
            matrix[11, 3] = 0x53;
            matrix[11, 4] = 0xfb;
            matrix[11, 5] = 0x7b;
            matrix[11, 6] = 0xdb;
            matrix[11, 7] = 0x5b;
            matrix[11, 8] = 0xf1;
            matrix[11, 9] = 0x71;
            matrix[11, 10] = 0xd1;
            matrix[11, 11] = 0x51;
            matrix[11, 12] = 0xf9;
            matrix[11, 13] = 0x79;
            matrix[11, 14] = 0xd9;
            matrix[11, 15] = 0x59;
            matrix[12, 0] = 15;
            matrix[12, 1] = 0x8f;
            matrix[12, 2] = 0x2f;
            matrix[12, 3] = 0xaf;
            matrix[12, 4] = 7;
            matrix[12, 5] = 0x87;
            matrix[12, 6] = 0x27;
            matrix[12, 7] = 0xa7;
            matrix[12, 8] = 13;
            matrix[12, 9] = 0x8d;
            matrix[12, 10] = 0x2d;
            matrix[12, 11] = 0xad;
            matrix[12, 12] = 5;
            matrix[12, 13] = 0x85;
            matrix[12, 14] = 0x25;
            matrix[12, 15] = 0xa5;
            matrix[13, 0] = 0xcf;
            matrix[13, 1] = 0x4f;
            matrix[13, 2] = 0xef;
            matrix[13, 3] = 0x6f;
            matrix[13, 4] = 0xc7;
            matrix[13, 5] = 0x47;
            matrix[13, 6] = 0xe7;
            matrix[13, 7] = 0x67;
            matrix[13, 8] = 0xcd;
            matrix[13, 9] = 0x4d;
            matrix[13, 10] = 0xed;
            matrix[13, 11] = 0x6d;
            matrix[13, 12] = 0xc5;
            matrix[13, 13] = 0x45;
            matrix[13, 14] = 0xe5;
            matrix[13, 15] = 0x65;
            matrix[14, 0] = 0x3f;
            matrix[14, 1] = 0xbf;
            matrix[14, 2] = 0x1f;
            matrix[14, 3] = 0x9f;
            matrix[14, 4] = 0x37;
            matrix[14, 5] = 0xb7;
            matrix[14, 6] = 0x17;
            matrix[14, 7] = 0x97;
            matrix[14, 8] = 0x3d;
            matrix[14, 9] = 0xbd;
            matrix[14, 10] = 0x1d;
            matrix[14, 11] = 0x9d;
            matrix[14, 12] = 0x35;
            matrix[14, 13] = 0xb5;
            matrix[14, 14] = 0x15;
            matrix[14, 15] = 0x95;
            matrix[15, 0] = 0xff;
            matrix[15, 1] = 0x7f;
            matrix[15, 2] = 0xdf;
            matrix[15, 3] = 0x5f;
            matrix[15, 4] = 0xf7;
            matrix[15, 5] = 0x77;
            matrix[15, 6] = 0xd7;
            matrix[15, 7] = 0x57;
            matrix[15, 8] = 0xfd;
            matrix[15, 9] = 0x7d;
            matrix[15, 10] = 0xdd;
            matrix[15, 11] = 0x5d;
            matrix[15, 12] = 0xf5;
            matrix[15, 13] = 0x75;
            matrix[15, 14] = 0xd5;
            matrix[15, 15] = 0x55;
            ThresholdMatrix = matrix;

        }
    }
}
