namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Describes the color palette to be mapped to an indexed bitmap image.
	/// 描述要映射到索引位图图像的颜色调色板。
	/// </summary>
	/// <seealso cref="PdfRasterizerDrawingOptions" />
	/// <seealso cref="PdfRasterizerOptions" />
	public abstract class Palette
	{
		internal abstract PaletteKind PaletteType { get; }

		/// <summary>
		/// Gets a standard 216-color subset intended for use on all common graphics devices.
		/// 获取用于所有常见图形设备的标准 216 色子集。
		/// </summary>
		/// <returns>
		/// A Palette object that contains a standard 216-color subset intended for use on all common graphics devices.
		/// 一个包含用于所有通用图形设备的标准 216 色子集的 Palette 对象。
		/// </returns>
		public static WebPalette WebPalette
		{
			get
			{
				return new WebPalette();
			}
		}

		/// <summary>
		/// Gets a 256-color palette based upon the display using the GDI+ color mapping algorithm.
		/// 使用 GDI+ 颜色映射算法获取基于显示的 256 色调色板。
		/// </summary>
		/// <returns>
		/// A Palette object that contains a 256-color palette based upon the display using the GDI+ color mapping algorithm.
		/// 一个 Palette 对象，包含使用 GDI+ 颜色映射算法基于显示的 256 色调色板。
		/// </returns>
		public static WindowsPalette WindowsPalette
		{
			get
			{
				return new WindowsPalette();
			}
		}

		public Palette()
		{
		}
	}
}
