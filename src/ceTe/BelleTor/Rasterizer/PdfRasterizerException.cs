using System;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Represents errors that occur during PdfRasterizer operations.
	/// 表示在 PdfRasterizer 操作期间发生的错误。
	/// </summary>
	[Serializable]
	public class PdfRasterizerException : Exception
	{
		internal PdfRasterizerException(string message, Exception innerException) : base(message, innerException)
		{
		}

		internal PdfRasterizerException(string message) : base(message)
		{
		}
	}
}
