// Stand-in for ceTe.BelleTor.Document, Page and Template (the PDF library's document model): a document is
// a list of pages, each a list of page elements laid out on a Letter page inside 50 point margins (top-left
// origin, y down), plus an optional template drawn on every page. Draw writes a real PDF through
// iTextSharp. AddLicense accepts no key (the stand-in has none to check) and draws all the same.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ceTe.BelleTor.PageElements;

namespace ceTe.BelleTor
{
	public class Document
	{
		private readonly PageList m_pages = new PageList();
		private Template m_template;
		internal string Title, Author, Subject, Keywords, Creator;

		public Document()
		{
		}

		public static bool AddLicense(string licenseKey)
		{
			return false;
		}

		public PageList Pages
		{
			get { return m_pages; }
		}

		public Template Template
		{
			get { return m_template; }
			set { m_template = value; }
		}

		public void Draw(string filePath)
		{
			using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				Draw(stream);
			}
		}

		public void Draw(Stream stream)
		{
			iTextSharp.text.Document pdf = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter, 0, 0, 0, 0);
			iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(pdf, stream);
			writer.CloseStream = false;

			if (Title != null) pdf.AddTitle(Title);
			if (Author != null) pdf.AddAuthor(Author);
			if (Subject != null) pdf.AddSubject(Subject);
			if (Keywords != null) pdf.AddKeywords(Keywords);
			if (Creator != null) pdf.AddCreator(Creator);

			bool bOpen = false;
			foreach (Page page in m_pages)
			{
				pdf.SetPageSize(page.GetPdfSize());
				if (bOpen)
					pdf.NewPage();
				else
				{
					pdf.Open();
					bOpen = true;
				}
				iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
				if (m_template != null && !(page is ImportedPage))
					m_template.Elements.DrawAll(new DrawContext(cb, page.GetPdfSize()));
				page.DrawPage(writer, cb);
				writer.PageEmpty = false;
			}
			if (!bOpen)
			{
				pdf.Open();
				writer.PageEmpty = false;
			}
			pdf.Close();
			stream.Flush();
		}
	}

	public class PageList : IEnumerable<Page>
	{
		private readonly List<Page> m_list = new List<Page>();

		public void Add(Page page)
		{
			m_list.Add(page);
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public Page this[int index]
		{
			get { return m_list[index]; }
		}

		public IEnumerator<Page> GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
	}

	public class Page
	{
		// Letter portrait with 50 point margins: the elements' coordinates start at the top-left margin corner.
		internal const float WIDTH = 612f, HEIGHT = 792f, MARGIN = 50f;

		private readonly Group m_elements = new Group();

		public Page()
		{
		}

		public Group Elements
		{
			get { return m_elements; }
		}

		internal virtual iTextSharp.text.Rectangle GetPdfSize()
		{
			return new iTextSharp.text.Rectangle(WIDTH, HEIGHT);
		}

		internal virtual void DrawPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.pdf.PdfContentByte cb)
		{
			m_elements.DrawAll(new DrawContext(cb, GetPdfSize()));
		}
	}

	public class Template
	{
		private readonly Group m_elements = new Group();

		public Template()
		{
		}

		public Group Elements
		{
			get { return m_elements; }
		}
	}

	// A page taken whole from an existing PDF (see Merger.MergeDocument).
	internal class ImportedPage : Page
	{
		private readonly iTextSharp.text.pdf.PdfReader m_reader;
		private readonly int m_iPage;

		internal ImportedPage(iTextSharp.text.pdf.PdfReader reader, int iPage)
		{
			m_reader = reader;
			m_iPage = iPage;
		}

		internal override iTextSharp.text.Rectangle GetPdfSize()
		{
			return m_reader.GetPageSizeWithRotation(m_iPage);
		}

		internal override void DrawPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.pdf.PdfContentByte cb)
		{
			iTextSharp.text.pdf.PdfImportedPage imported = writer.GetImportedPage(m_reader, m_iPage);
			iTextSharp.text.Rectangle size = GetPdfSize();

			switch (m_reader.GetPageRotation(m_iPage))
			{
				case 90: cb.AddTemplate(imported, 0, -1f, 1f, 0, 0, size.Height); break;
				case 180: cb.AddTemplate(imported, -1f, 0, 0, -1f, size.Width, size.Height); break;
				case 270: cb.AddTemplate(imported, 0, 1f, -1f, 0, size.Width, 0); break;
				default: cb.AddTemplate(imported, 1f, 0, 0, 1f, 0, 0); break;
			}
			base.DrawPage(writer, cb);
		}
	}

	// Where a page's elements are drawn: element coordinates (top-left origin, y down, from the margin corner)
	// turned into PDF ones.
	internal class DrawContext
	{
		internal readonly iTextSharp.text.pdf.PdfContentByte Cb;
		private readonly float m_fLeft, m_fTop;

		internal DrawContext(iTextSharp.text.pdf.PdfContentByte cb, iTextSharp.text.Rectangle pageSize)
		{
			Cb = cb;
			m_fLeft = pageSize.Left + Page.MARGIN;
			m_fTop = pageSize.Top - Page.MARGIN;
		}

		internal float X(float x)
		{
			return m_fLeft + x;
		}

		internal float Y(float y)
		{
			return m_fTop - y;
		}
	}
}
