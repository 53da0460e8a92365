/*
 * Holds the web-safe colors in a static table that is built once, and reports PaletteKind.Web
 * through PaletteType. ColorMapper is the base for objects that map an RGB triple to an index in
 * their own color table. DitherWithMapper reads Colors, calls Initialize, then calls
 * FindClosestIndex for every pixel and writes each returned index as a byte.
 */
namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Represents the 216-color web-safe palette.
	/// </summary>
	/// <seealso cref="WebPalette"/>
	public class WebPalette : Palette
	{
		/// <summary>
		/// Entries are ordered with red as the outer level from 255 down to 0 in steps of 51, then
		/// green, then blue. The entry for r, g, b therefore sits at 36 * ((255 - r) / 51) + 6 *
		/// ((255 - g) / 51) + (255 - b) / 51. For example, (204, 153, 102) is index 36 + 12 + 3 =
		/// 51, white is 0 and black is 215.
		/// </summary>
		private static RgbColor[] colors;

		/// <summary>
		/// Runs once before the type is first used, so colors is filled before WebPaletteArray can
		/// return it.
		/// </summary>
		static WebPalette()
		{
			// Six levels per channel give 36 lines of six entries, and each line fixes red and
			// green while blue steps from 255 to 0.
			WebPalette.colors = new RgbColor[] {
				new RgbColor(255, 255, 255), new RgbColor(255, 255, 204), new RgbColor(255, 255, 153), new RgbColor(255, 255, 102), new RgbColor(255, 255, 51), new RgbColor(255, 255, 0),
				new RgbColor(255, 204, 255), new RgbColor(255, 204, 204), new RgbColor(255, 204, 153), new RgbColor(255, 204, 102), new RgbColor(255, 204, 51), new RgbColor(255, 204, 0),
				new RgbColor(255, 153, 255), new RgbColor(255, 153, 204), new RgbColor(255, 153, 153), new RgbColor(255, 153, 102), new RgbColor(255, 153, 51), new RgbColor(255, 153, 0),
				new RgbColor(255, 102, 255), new RgbColor(255, 102, 204), new RgbColor(255, 102, 153), new RgbColor(255, 102, 102), new RgbColor(255, 102, 51), new RgbColor(255, 102, 0),
				new RgbColor(255, 51, 255), new RgbColor(255, 51, 204), new RgbColor(255, 51, 153), new RgbColor(255, 51, 102), new RgbColor(255, 51, 51), new RgbColor(255, 51, 0),
				new RgbColor(255, 0, 255), new RgbColor(255, 0, 204), new RgbColor(255, 0, 153), new RgbColor(255, 0, 102), new RgbColor(255, 0, 51), new RgbColor(255, 0, 0),
				new RgbColor(204, 255, 255), new RgbColor(204, 255, 204), new RgbColor(204, 255, 153), new RgbColor(204, 255, 102), new RgbColor(204, 255, 51), new RgbColor(204, 255, 0),
				new RgbColor(204, 204, 255), new RgbColor(204, 204, 204), new RgbColor(204, 204, 153), new RgbColor(204, 204, 102), new RgbColor(204, 204, 51), new RgbColor(204, 204, 0),
				new RgbColor(204, 153, 255), new RgbColor(204, 153, 204), new RgbColor(204, 153, 153), new RgbColor(204, 153, 102), new RgbColor(204, 153, 51), new RgbColor(204, 153, 0),
				new RgbColor(204, 102, 255), new RgbColor(204, 102, 204), new RgbColor(204, 102, 153), new RgbColor(204, 102, 102), new RgbColor(204, 102, 51), new RgbColor(204, 102, 0),
				new RgbColor(204, 51, 255), new RgbColor(204, 51, 204), new RgbColor(204, 51, 153), new RgbColor(204, 51, 102), new RgbColor(204, 51, 51), new RgbColor(204, 51, 0),
				new RgbColor(204, 0, 255), new RgbColor(204, 0, 204), new RgbColor(204, 0, 153), new RgbColor(204, 0, 102), new RgbColor(204, 0, 51), new RgbColor(204, 0, 0),
				new RgbColor(153, 255, 255), new RgbColor(153, 255, 204), new RgbColor(153, 255, 153), new RgbColor(153, 255, 102), new RgbColor(153, 255, 51), new RgbColor(153, 255, 0),
				new RgbColor(153, 204, 255), new RgbColor(153, 204, 204), new RgbColor(153, 204, 153), new RgbColor(153, 204, 102), new RgbColor(153, 204, 51), new RgbColor(153, 204, 0),
				new RgbColor(153, 153, 255), new RgbColor(153, 153, 204), new RgbColor(153, 153, 153), new RgbColor(153, 153, 102), new RgbColor(153, 153, 51), new RgbColor(153, 153, 0),
				new RgbColor(153, 102, 255), new RgbColor(153, 102, 204), new RgbColor(153, 102, 153), new RgbColor(153, 102, 102), new RgbColor(153, 102, 51), new RgbColor(153, 102, 0),
				new RgbColor(153, 51, 255), new RgbColor(153, 51, 204), new RgbColor(153, 51, 153), new RgbColor(153, 51, 102), new RgbColor(153, 51, 51), new RgbColor(153, 51, 0),
				new RgbColor(153, 0, 255), new RgbColor(153, 0, 204), new RgbColor(153, 0, 153), new RgbColor(153, 0, 102), new RgbColor(153, 0, 51), new RgbColor(153, 0, 0),
				new RgbColor(102, 255, 255), new RgbColor(102, 255, 204), new RgbColor(102, 255, 153), new RgbColor(102, 255, 102), new RgbColor(102, 255, 51), new RgbColor(102, 255, 0),
				new RgbColor(102, 204, 255), new RgbColor(102, 204, 204), new RgbColor(102, 204, 153), new RgbColor(102, 204, 102), new RgbColor(102, 204, 51), new RgbColor(102, 204, 0),
				new RgbColor(102, 153, 255), new RgbColor(102, 153, 204), new RgbColor(102, 153, 153), new RgbColor(102, 153, 102), new RgbColor(102, 153, 51), new RgbColor(102, 153, 0),
				new RgbColor(102, 102, 255), new RgbColor(102, 102, 204), new RgbColor(102, 102, 153), new RgbColor(102, 102, 102), new RgbColor(102, 102, 51), new RgbColor(102, 102, 0),
				new RgbColor(102, 51, 255), new RgbColor(102, 51, 204), new RgbColor(102, 51, 153), new RgbColor(102, 51, 102), new RgbColor(102, 51, 51), new RgbColor(102, 51, 0),
				new RgbColor(102, 0, 255), new RgbColor(102, 0, 204), new RgbColor(102, 0, 153), new RgbColor(102, 0, 102), new RgbColor(102, 0, 51), new RgbColor(102, 0, 0),
				new RgbColor(51, 255, 255), new RgbColor(51, 255, 204), new RgbColor(51, 255, 153), new RgbColor(51, 255, 102), new RgbColor(51, 255, 51), new RgbColor(51, 255, 0),
				new RgbColor(51, 204, 255), new RgbColor(51, 204, 204), new RgbColor(51, 204, 153), new RgbColor(51, 204, 102), new RgbColor(51, 204, 51), new RgbColor(51, 204, 0),
				new RgbColor(51, 153, 255), new RgbColor(51, 153, 204), new RgbColor(51, 153, 153), new RgbColor(51, 153, 102), new RgbColor(51, 153, 51), new RgbColor(51, 153, 0),
				new RgbColor(51, 102, 255), new RgbColor(51, 102, 204), new RgbColor(51, 102, 153), new RgbColor(51, 102, 102), new RgbColor(51, 102, 51), new RgbColor(51, 102, 0),
				new RgbColor(51, 51, 255), new RgbColor(51, 51, 204), new RgbColor(51, 51, 153), new RgbColor(51, 51, 102), new RgbColor(51, 51, 51), new RgbColor(51, 51, 0),
				new RgbColor(51, 0, 255), new RgbColor(51, 0, 204), new RgbColor(51, 0, 153), new RgbColor(51, 0, 102), new RgbColor(51, 0, 51), new RgbColor(51, 0, 0),
				new RgbColor(0, 255, 255), new RgbColor(0, 255, 204), new RgbColor(0, 255, 153), new RgbColor(0, 255, 102), new RgbColor(0, 255, 51), new RgbColor(0, 255, 0),
				new RgbColor(0, 204, 255), new RgbColor(0, 204, 204), new RgbColor(0, 204, 153), new RgbColor(0, 204, 102), new RgbColor(0, 204, 51), new RgbColor(0, 204, 0),
				new RgbColor(0, 153, 255), new RgbColor(0, 153, 204), new RgbColor(0, 153, 153), new RgbColor(0, 153, 102), new RgbColor(0, 153, 51), new RgbColor(0, 153, 0),
				new RgbColor(0, 102, 255), new RgbColor(0, 102, 204), new RgbColor(0, 102, 153), new RgbColor(0, 102, 102), new RgbColor(0, 102, 51), new RgbColor(0, 102, 0),
				new RgbColor(0, 51, 255), new RgbColor(0, 51, 204), new RgbColor(0, 51, 153), new RgbColor(0, 51, 102), new RgbColor(0, 51, 51), new RgbColor(0, 51, 0),
				new RgbColor(0, 0, 255), new RgbColor(0, 0, 204), new RgbColor(0, 0, 153), new RgbColor(0, 0, 102), new RgbColor(0, 0, 51), new RgbColor(0, 0, 0) };
		}

		/// <summary>
		/// Returns the shared static array itself, not a copy, so a caller that writes into an
		/// element changes the palette for every later reader.
		/// </summary>
		internal static RgbColor[] WebPaletteArray
		{
			get { return colors; }
		}

		internal override PaletteKind PaletteType
		{
			get { return PaletteKind.Web; }
		}

	}
}

/// <summary>
/// DitherWithMapper relies on this order on one instance: read Colors, call Initialize, then call
/// FindClosestIndex once per pixel.
/// </summary>
internal abstract class ColorMapper
{
	/// <summary>
	/// Backing store for Colors. DitherWithMapper indexes it with FindClosestIndex results, so the
	/// table has to cover every index the mapper can return.
	/// </summary>
	internal Rgb[] ColorTable;

	/// <summary>
	/// Receives the three channels of one pixel. The result should lie within Colors and below 256,
	/// because DitherWithMapper both casts it to a byte for the target and uses it to look up the
	/// color passed to b.
	/// </summary>
	internal abstract int FindClosestIndex(byte red, byte green, byte blue);

	/// <summary>
	/// A subclass may override this property, while the base version only reads and writes
	/// ColorTable.
	/// </summary>
	internal virtual Rgb[] Colors
	{
		get { return ColorTable; }
		set { ColorTable = value; }
	}

	/// <summary>
	/// DitherWithMapper calls this once per call, before its height check and before the first
	/// FindClosestIndex, so any lookup setup belongs here.
	/// </summary>
	internal abstract void Initialize();
	internal abstract void Finish();
}
