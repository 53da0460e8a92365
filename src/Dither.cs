/*
 * Walks a bitmap row by row in serpentine order, reversing direction on each row, and uses a
 * density percentage to pick the pixels whose chosen color, position and direction are passed to a
 * or b. DitherSerpentine picks black or white from one byte per pixel and then packs those bytes
 * to one bit each. DitherWithMapper asks a ColorMapper for the palette index of each three-byte
 * pixel and stores that index as one target byte. The density accumulator is never reset between
 * rows, so the pattern carries on from one row to the next.
 */
using System.Drawing.Imaging;

internal abstract partial class Dither
{
	/// <summary>
	/// A density of 0 selects no pixel, 50 selects every second pixel and 100 selects every pixel.
	/// </summary>
	internal unsafe static void DitherSerpentine(BitmapData source, BitmapData target, int density, int width, int height)
	{
		float accumulator;
		int x;
		int y;
		byte* row;
		bool forward;
		Rgb[] colors;
		int threshold;
		float step;
		int sourceStride;
		byte* sourceBase;
		int whole;
		int index;
		sourceBase = (byte*)source.Scan0.ToPointer();
		sourceStride = source.Stride;
		accumulator = 1f;
		step = (float)(density / 100d);
		// This starts at 1 only for density 0, so the initial accumulator of 1 does not count as a
		// hit at the first pixel.
		threshold = (int)(1d - step);
		colors = new Rgb[2];
		colors[0] = new Rgb(255, 255, 255);
		colors[1] = new Rgb(0, 0, 0);
		forward = false;
		y = 0;
		if (0 < height)
		{
			row = sourceBase;
			do
			{
				forward = !forward;
				if (forward)
				{
					x = 0;
					if (0 < width)
					{
						do
						{
							// With density 50 the accumulator runs 1 (hit), 0.5 (miss), 1.0 (hit).
							// After each pixel only its fractional part is kept, so threshold
							// becomes 0.
							whole = (int)accumulator;
							if (threshold < whole)
							{
								// Bytes above 128 pick white (index 0) and all others pick black
								// (index 1).
								index = (row[x] > 128 ? 0 : 1);
								a(sourceBase, colors[index], x, y, forward, width, height, sourceStride);
							}
							accumulator -= whole;
							threshold = (int)accumulator;
							accumulator = step + accumulator;
							x++;
						} while (x < width);
					}
				}
				else
				{
					x = width - 1;
					if (x >= 0)
					{
						do
						{
							whole = (int)accumulator;
							if (threshold < whole)
							{
								index = (row[x] > 128 ? 0 : 1);
								a(sourceBase, colors[index], x, y, false, width, height, sourceStride);
							}
							accumulator -= whole;
							threshold = (int)accumulator;
							accumulator = step + accumulator;
							x--;
						} while (x >= 0);
					}
				}
				y++;
				row += sourceStride;
			} while (y < height);
		}
		PackOneBitPixels(source, target, width, height);
	}

	internal unsafe static void DitherWithMapper(BitmapData source, BitmapData target, int density, ColorMapper mapper, int width, int height)
	{
		float accumulator;
		int x;
		int y;
		byte* pixel;
		byte* sourceRow;
		byte* targetRow;
		bool forward;
		int threshold;
		float step;
		int sourceStride;
		int targetStride;
		byte* sourceBase;
		int whole;
		int index;
		Rgb[] colors = mapper.Colors;
		sourceBase = (byte*)source.Scan0.ToPointer();
		byte* targetBase = (byte*)target.Scan0.ToPointer();
		sourceStride = source.Stride;
		targetStride = target.Stride;
		accumulator = 1f;
		step = (float)(density / 100d);
		threshold = (int)(1d - step);
		forward = false;
		sourceRow = sourceBase;
		targetRow = targetBase;
		// This runs before the height check, so the mapper is initialized even for an empty image.
		mapper.Initialize();
		y = 0;
		if (0 >= height) return;
		do
		{
			forward = !forward;
			if (forward)
			{
				x = 0;
				if (0 < width)
				{
					// Pointing at the third byte of each three-byte pixel passes the third, second
					// and first bytes as red, green and blue.
					pixel = sourceRow + 2;
					do
					{
						index = mapper.FindClosestIndex(pixel[0], pixel[-1], pixel[-2]);
						whole = (int)accumulator;
						if (threshold < whole)
						{
							b(sourceBase, colors[index], x, y, forward, width, height, sourceStride);
						}
						// The index is written whether or not b ran, so every target byte receives
						// an index.
						targetRow[x] = (byte)index;
						accumulator -= whole;
						threshold = (int)accumulator;
						accumulator = step + accumulator;
						x++;
						pixel += 3;
					} while (x < width);
				}
			}
			else
			{
				x = width - 1;
				if (x >= 0)
				{
					pixel = sourceRow + x * 3 + 2;
					do
					{
						index = mapper.FindClosestIndex(pixel[0], pixel[-1], pixel[-2]);
						whole = (int)accumulator;
						if (threshold < whole)
						{
							b(sourceBase, colors[index], x, y, false, width, height, sourceStride);
						}
						targetRow[x] = (byte)index;
						accumulator -= whole;
						threshold = (int)accumulator;
						accumulator = step + accumulator;
						x--;
						pixel -= 3;
					} while (x >= 0);
				}
			}
			sourceRow += sourceStride;
			targetRow += targetStride;
			y++;
		} while (y < height);
	}

	/// <summary>
	/// Keeps only bit 7 of each source byte and packs eight source bytes into one target byte, with
	/// the first pixel in the high bit.
	/// </summary>
	internal unsafe static void PackOneBitPixels(BitmapData source, BitmapData target, int width, int height)
	{
		byte packed;
		byte* pixel;
		int x;
		int rows;
		byte* sourceRow;
		byte* targetRow;
		int sourceStride, targetStride;

		sourceRow = (byte*)source.Scan0.ToPointer();
		targetRow = (byte*)target.Scan0.ToPointer();
		sourceStride = source.Stride;
		targetStride = target.Stride;
		if (0 >= height)
			return;

		rows = height;
		do
		{
			if (0 < width)
			{
				x = 0;
				do
				{
					pixel = sourceRow + x;
					// Fewer than eight pixels remain in the row, so only those inside width are
					// read and the unused low bits stay 0. For width 10, the pass at x = 8 sets
					// only bits 7 and 6.
					if (x + 7 >= width)
					{
						packed = (byte)(pixel[0] & 0x80);
						if (x + 1 < width)
						{
							// Each mask keeps bit 7 plus only the bits that the shift drops, so
							// pixel k's bit 7 lands at bit 7 - k and nothing else survives.
							packed = (byte)(packed | (pixel[1] & 0x81) >> 1);
						}
						if (x + 2 < width)
						{
							packed = (byte)(packed | (pixel[2] & 0x83) >> 2);
						}
						if (x + 3 < width)
						{
							packed = (byte)(packed | (pixel[3] & 0x87) >> 3);
						}
						if (x + 4 < width)
						{
							packed = (byte)(packed | (pixel[4] & 0x8f) >> 4);
						}
						if (x + 5 < width)
						{
							packed = (byte)(packed | (pixel[5] & 0x9f) >> 5);
						}
						if (x + 6 < width)
						{
							packed = (byte)(packed | (pixel[6] & 0xbf) >> 6);
						}
						targetRow[x >> 3] = packed;
					}
					else
					{
						packed = (byte)(pixel[0] & 0x80);
						packed = (byte)(packed | (pixel[1] & 0x81) >> 1);
						packed = (byte)(packed | (pixel[2] & 0x83) >> 2);
						packed = (byte)(packed | (pixel[3] & 0x87) >> 3);
						packed = (byte)(packed | (pixel[4] & 0x8f) >> 4);
						packed = (byte)(packed | (pixel[5] & 0x9f) >> 5);
						// Pixel 7's bit 7 shifts to bit 6 beside pixel 6's bit 7, and the shift by
						// 6 moves both to bits 1 and 0.
						targetRow[x >> 3] = (byte)((((pixel[6] & 0xbf) | pixel[7] >> 1) >> 6) | packed);
					}
					x += 8;
				} while (x < width);
			}
			sourceRow += sourceStride;
			targetRow += targetStride;
			rows--;
		} while (rows > 0);
	}

	/// <summary>
	/// Saturating add, so 250 + 10 gives 255 and 5 - 10 gives 0.
	/// </summary>
	private static byte Clamp(byte value, int delta)
	{
		int num = (int)value + delta;
		if (num > 255)
		{
			return 255;
		}
		if (num < 0)
		{
			return 0;
		}
		return (byte)num;
	}
}
