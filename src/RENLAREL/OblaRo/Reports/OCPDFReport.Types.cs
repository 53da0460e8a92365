using System.Data;

namespace RENLAREL.OblaRo.Reports
{
	public partial class OCPDFReport
	{
		// The report layouts CreateReport draws (chosen by the caller or read from the report XML's type and format)
		public enum PDFType
		{
			TRANSCRIPT_STANDARD,
			TRANSCRIPT_CONDENSED,
			TRANSCRIPT_CONDENSED_PROPER_LAYOUT,
			PRESENTATION_RUN_STANDARD,
			PRESENTATION_RUN_SUMMARY
		}

		// The page frame: UNCURVED_EDGES gives the document an (empty) template
		public enum PDFBorderStyle
		{
			PDF_PORTRAIT,
			CURVED_EDGES,
			UNCURVED_EDGES
		}

		// The report's highlighters (ID "H<number>", Name, Color, Used), read from its Highlighter elements
		private DataTable tblHighLights = new DataTable();
	}
}
