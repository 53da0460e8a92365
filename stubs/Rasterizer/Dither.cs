/*
 * The PDF rasterizer's error-diffusion steps that its managed dithering (Dither, src/Dither.cs)
 * calls and that part does not hold: after a pixel has been given the chosen colour, its error is
 * spread Floyd-Steinberg fashion (7/16 ahead, 3/16 behind below, 5/16 below, 1/16 ahead below),
 * ahead meaning the direction of the serpentine pass.
 */
internal abstract partial class Dither
{
	// Grayscale source, one byte a pixel.
	internal unsafe static void a(byte* sourceBase, Rgb color, int x, int y, bool forward, int width, int height, int stride)
	{
		byte* pixel = sourceBase + y * stride + x;
		int error = pixel[0] - color.R;
		pixel[0] = color.R;
		Spread(sourceBase, 1, 0, error, x, y, forward, width, height, stride);
	}

	// BGR source, three bytes a pixel.
	internal unsafe static void b(byte* sourceBase, Rgb color, int x, int y, bool forward, int width, int height, int stride)
	{
		byte* pixel = sourceBase + y * stride + x * 3;
		int errorB = pixel[0] - color.B, errorG = pixel[1] - color.G, errorR = pixel[2] - color.R;
		pixel[0] = color.B;
		pixel[1] = color.G;
		pixel[2] = color.R;
		Spread(sourceBase, 3, 0, errorB, x, y, forward, width, height, stride);
		Spread(sourceBase, 3, 1, errorG, x, y, forward, width, height, stride);
		Spread(sourceBase, 3, 2, errorR, x, y, forward, width, height, stride);
	}

	private unsafe static void Spread(byte* sourceBase, int bytesPerPixel, int channel, int error, int x, int y, bool forward, int width, int height, int stride)
	{
		int ahead = forward ? 1 : -1;
		Add(sourceBase, bytesPerPixel, channel, x + ahead, y, error * 7 / 16, width, height, stride);
		Add(sourceBase, bytesPerPixel, channel, x - ahead, y + 1, error * 3 / 16, width, height, stride);
		Add(sourceBase, bytesPerPixel, channel, x, y + 1, error * 5 / 16, width, height, stride);
		Add(sourceBase, bytesPerPixel, channel, x + ahead, y + 1, error / 16, width, height, stride);
	}

	private unsafe static void Add(byte* sourceBase, int bytesPerPixel, int channel, int x, int y, int delta, int width, int height, int stride)
	{
		if (x >= 0 && x < width && y < height)
		{
			byte* value = sourceBase + y * stride + x * bytesPerPixel + channel;
			*value = Clamp(*value, delta);
		}
	}
}
