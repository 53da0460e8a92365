// Stand-ins for ceTe.BelleTor.Merger (the PDF library's merging of existing PDFs): PdfDocument opens a PDF
// (iTextSharp's PdfReader), MergeDocument takes a run of its pages as pages that another Document can add and
// draw, SetDocumentInfo hands the source's title, author, subject, keywords and creator on to a new document.
// FormFlatteningOptions stands for the merge option the splitter makes (it carries no settings here).

namespace ceTe.BelleTor.Merger
{
	public class PdfDocument
	{
		private readonly iTextSharp.text.pdf.PdfReader m_reader;
		private readonly PdfPageList m_pages;

		public PdfDocument(string filePath)
		{
			m_reader = new iTextSharp.text.pdf.PdfReader(System.IO.File.ReadAllBytes(filePath));
			m_pages = new PdfPageList(m_reader.NumberOfPages);
		}

		public PdfPageList Pages
		{
			get { return m_pages; }
		}

		internal iTextSharp.text.pdf.PdfReader Reader
		{
			get { return m_reader; }
		}

		public void SetDocumentInfo(Document document)
		{
			var info = m_reader.Info;
			string strValue;
			if (info.TryGetValue("Title", out strValue)) document.Title = strValue;
			if (info.TryGetValue("Author", out strValue)) document.Author = strValue;
			if (info.TryGetValue("Subject", out strValue)) document.Subject = strValue;
			if (info.TryGetValue("Keywords", out strValue)) document.Keywords = strValue;
			if (info.TryGetValue("Creator", out strValue)) document.Creator = strValue;
		}
	}

	public class PdfPageList
	{
		private readonly int m_iCount;

		internal PdfPageList(int iCount)
		{
			m_iCount = iCount;
		}

		public int Count
		{
			get { return m_iCount; }
		}
	}

	public class MergeDocument : Document
	{
		// startPage is 1-based, as the PDF's page numbers.
		public MergeDocument(PdfDocument pdfDocument, int startPage, int pageCount)
		{
			for (int i = 0; i < pageCount; i++)
				Pages.Add(new ImportedPage(pdfDocument.Reader, startPage + i));
		}
	}

	public class FormFlatteningOptions
	{
		public FormFlatteningOptions()
		{
		}
	}
}
