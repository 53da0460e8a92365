using System;

namespace OblaRo.Media.Imaging.Pdf
{
	/// <summary>
	/// Thrown when the source PDF of a page to rasterize can't be found; carries the page's barcode
	/// and the source file path.
	/// </summary>
	public class PdfRasterizerFileNotFoundException : Exception
	{
		private readonly string m_strBarcode;
		private readonly string m_strSourceFilePath;

		public PdfRasterizerFileNotFoundException(string strMessage, string strBarcode, string strSourceFilePath)
			: base(strMessage)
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
