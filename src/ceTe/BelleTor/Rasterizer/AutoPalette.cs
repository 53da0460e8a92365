namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Describes a palette built from a source bitmap image.
	/// 描述从源位图图像构建的调色板。
	/// </summary>
	public class AutoPalette : Palette
	{
		private int m_intMaxPaletteSize;
		private QuantizationAlgorithm m_enuQuantizationAlgorithm;

		/// <summary>
		/// Gets or sets the color quantization algorithm to use.
		/// 获取或设置要使用的颜色量化算法。
		/// </summary>
		/// <returns>
		/// A QuantizationAlgorithm that sets the algorithm to use.
		/// 设置要使用的算法的 QuantizationAlgorithm。
		/// </returns>
		public QuantizationAlgorithm QuantizationAlgorithm
		{
			get
			{
				return this.m_enuQuantizationAlgorithm;
			}
			set
			{
				this.m_enuQuantizationAlgorithm = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum size of the palette.
		/// 获取或设置调色板的最大大小。
		/// </summary>
		/// <returns>
		/// An Integer that sets the maximum size of the palette.
		/// 设置调色板最大大小的整数。
		/// </returns>
		public int MaxPaletteSize
		{
			get
			{
				return this.m_intMaxPaletteSize;
			}
			set
			{
				if (value >= 1 && value <= 256)
				{
					this.m_intMaxPaletteSize = value;
				}
				else
				{
					throw new PdfRasterizerException("Invalid palette size.");
				}
			}
		}

		internal override PaletteKind PaletteType
		{
			get
			{
				return PaletteKind.Auto;
			}
		}
	}
}
