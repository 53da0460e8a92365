using System;

namespace OblaRo.Media.Imaging.Pdf
{
	/// <summary>
	/// Thrown when a PDF page fails to rasterize; carries the page's barcode and the source file
	/// path.
	/// </summary>
	public class PdfRasterizerRasterizationException : Exception
	{
		private readonly string m_strBarcode;
		private readonly string m_strSourceFilePath;

		public PdfRasterizerRasterizationException(string strMessage, string strBarcode, string strSourceFilePath, Exception innerException)
			: base(strMessage, innerException)
		{
			m_strBarcode = (strBarcode != null) ? strBarcode : "";
			m_strSourceFilePath = (strSourceFilePath != null) ? strSourceFilePath : "";
		}

		public string GetBarcode()
		{
			return m_strBarcode;
		}

		public string GetSourceFilePath()
		{
			return m_strSourceFilePath;
		}
	}
}
