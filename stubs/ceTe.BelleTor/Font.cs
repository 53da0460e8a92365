// Stand-in for ceTe.BelleTor.Font (the PDF library's font): the PDF standard fonts (Courier, Helvetica,
// Times) in plain and bold; a system font is mapped to the standard font nearest to it. Name is the font's
// family name, which the reports hand to System.Drawing to measure text.
using iTextSharp.text.pdf;

namespace ceTe.BelleTor
{
	public class Font
	{
		public static readonly Font Courier = new Font("Courier", BaseFont.COURIER);
		public static readonly Font CourierBold = new Font("Courier", BaseFont.COURIER_BOLD);
		public static readonly Font Helvetica = new Font("Helvetica", BaseFont.HELVETICA);
		public static readonly Font HelveticaBold = new Font("Helvetica", BaseFont.HELVETICA_BOLD);
		public static readonly Font TimesRoman = new Font("Times New Roman", BaseFont.TIMES_ROMAN);
		public static readonly Font TimesBold = new Font("Times New Roman", BaseFont.TIMES_BOLD);

		private readonly string m_strName;
		private readonly string m_strPdfName;
		private BaseFont m_baseFont;

		private Font(string strName, string strPdfName)
		{
			m_strName = strName;
			m_strPdfName = strPdfName;
		}

		public string Name
		{
			get { return m_strName; }
		}

		// The standard font nearest to a system font: monospaced faces to Courier, serif faces to Times,
		// the rest to Helvetica; bold kept.
		public static Font LoadSystemFont(System.Drawing.Font font)
		{
			string strFamily = font.FontFamily.Name;
			string strLower = strFamily.ToLowerInvariant();
			string strPdfName;

			if (strLower.Contains("courier") || strLower.Contains("mono") || strLower.Contains("consol"))
				strPdfName = font.Bold ? BaseFont.COURIER_BOLD : BaseFont.COURIER;
			else if (strLower.Contains("times") || strLower.Contains("roman") || strLower.Contains("georgia")
				|| (strLower.Contains("serif") && !strLower.Contains("sans")))
				strPdfName = font.Bold ? BaseFont.TIMES_BOLD : BaseFont.TIMES_ROMAN;
			else
				strPdfName = font.Bold ? BaseFont.HELVETICA_BOLD : BaseFont.HELVETICA;

			return new Font(strFamily, strPdfName);
		}

		internal BaseFont PdfFont
		{
			get
			{
				if (m_baseFont == null)
					m_baseFont = BaseFont.CreateFont(m_strPdfName, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
				return m_baseFont;
			}
		}

		internal float Ascent(float fSize)
		{
			return PdfFont.GetFontDescriptor(BaseFont.ASCENT, fSize);
		}

		internal float Width(string strText, float fSize)
		{
			return PdfFont.GetWidthPoint(strText, fSize);
		}
	}
}
