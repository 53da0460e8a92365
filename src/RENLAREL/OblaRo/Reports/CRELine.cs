/*
 * Turns transcript lines into XML for reports. CRELine reads page, line, prefix and text from its
 * depo line, giving 0 or "" when the line or a value is missing, and gathers highlighter numbers
 * and links; ToXmlNode writes these as attributes. CRELines keeps lines in the order they were
 * added and finds one by PGLN. Its SetHighlighter marks every line in a PGLN range with a
 * highlighter number, which later appears as an "hN" attribute on that line's element.
 */
using System;
using System.Collections;
using System.Xml;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Reports
{
	#region CRELine class
	//=============================================================
	/// <summary>
	/// A transcript line of a report: its page, line, prefix and text,
	/// the highlighters that designate it and the links attached to it.
	/// </summary>
	//=============================================================
	public class CRELine : COCXmlBase
	{
		const string XML_ELEMENT_LINE = "Line";
		const string XML_ATTRIBUTE_LINE_PAGE = "page";
		const string XML_ATTRIBUTE_LINE_NUMBER = "number";
		const string XML_ATTRIBUTE_LINE_PREFIX = "prefix";
		const string XML_ATTRIBUTE_LINE_TEXT = "text";
		const string XML_ATTRIBUTE_LINE_LINKS = "links";
		/// <summary>
		/// The number is appended to this name: highlighter 3 gives the attribute h3="true".
		/// </summary>
		const string XML_ATTRIBUTE_LINE_HIGHLIGHTER = "h";	// followed by the highlighter number

		private COCXmlDepoLine m_xmlDepoLine = null;
		private COCObjects m_links = new COCObjects();
		/// <summary>
		/// Highlighter numbers, each held at most once, in the order they were first added.
		/// </summary>
		private ArrayList m_aHighlighters = new ArrayList();

		/*CONSTRUCTOR*/ public CRELine(COCXmlDepoLine xmlDepoLine)
		{
			m_xmlDepoLine = xmlDepoLine;
		} // END Constructor

		/// <summary>
		/// Orders by PGLN only; the other item must be a CRELine or the cast throws.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return PGLN.CompareTo(((CRELine)xmlBase).PGLN);
		} // END Compare

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			bool bComplete = false;
			string strTagName = "";
			string strLinks = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_LINE;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_PAGE, Page))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_NUMBER, Line))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_PREFIX, Prefix))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_TEXT, Text))
						break;

					// Links without a media record add nothing. The barcodes of the rest are
					// joined with ", ", so two links give e.g. "A1, B2".
					foreach (COCObject ocLink in m_links)
					{
						if (ocLink.GetMediaRecord() != null)
						{
							if (strLinks.Length > 0)
								strLinks += ", ";
							strLinks += ocLink.GetMediaRecord().GetBarcode();
						}
					}
					// Unlike the four attributes above, a failure here or for a highlighter does
					// not make the method return null. No links attribute is written when no link
					// has a barcode.
					if (strLinks.Length > 0)
						AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_LINKS, strLinks);

					foreach (int iHighlighter in m_aHighlighters)
						AddAttribute(xmlElement, XML_ATTRIBUTE_LINE_HIGHLIGHTER + iHighlighter, "true");
				}
			}

			return bComplete ? xmlElement : null;
		} // END ToXmlNode

		public void AddHighlighter(int iHighlighter)
		{
			// ArrayList.Contains compares the boxed ints by value, so adding 3 twice keeps one
			// entry.
			if (!m_aHighlighters.Contains(iHighlighter))
				m_aHighlighters.Add(iHighlighter);
		} // END AddHighlighter

		public long PGLN
		{
			get {return m_xmlDepoLine == null ? 0 : m_xmlDepoLine.PGLN;}
		} // END PGLN
		public long Page
		{
			get {return m_xmlDepoLine == null ? 0 : m_xmlDepoLine.Page;}
		} // END Page
		public int Line
		{
			get {return m_xmlDepoLine == null ? 0 : m_xmlDepoLine.Line;}
		} // END Line
		public string Prefix
		{
			get {return m_xmlDepoLine == null || m_xmlDepoLine.Prefix == null ? "" : m_xmlDepoLine.Prefix;}
		} // END Prefix
		public string Text
		{
			get {return m_xmlDepoLine == null || m_xmlDepoLine.Text == null ? "" : m_xmlDepoLine.Text;}
		} // END Text
		public COCObjects Links
		{
			get {return m_links;}
		} // END Links
	} // END CRELine class
	#endregion CRELine class
	#region CRELines class
	//=============================================================
	/// <summary>
	/// The transcript lines of a report.
	/// </summary>
	//=============================================================
	public class CRELines : COCSortedCollection
	{
		public const string XML_ELEMENT_LINES = "Lines";
		/*CONSTRUCTOR*/ public CRELines()
		{
			// Left unsorted, so lines stay in the order they were added, and Find returns the
			// first of any lines that share a PGLN.
			KeepSorted = false;
		} // END CRELines
		public CRELine Add(CRELine O)
		{
			try
			{
				base.Add(O);
				return O;
			}
			catch
			{
				return null;
			}
		} // END Add
		public CRELine this[int index] {
			get {	return GetAt(index) as CRELine;	}
		} // END this
		public CRELine Find(long lPGLN)
		{
			foreach (CRELine reLine in this)
				if (reLine.PGLN == lPGLN)
					return reLine;
			return null;
		} // END Find
		// Marks the lines from lFirstPGLN to lLastPGLN as designated by the highlighter
		public void SetHighlighter(long lFirstPGLN, long lLastPGLN, int iHighlighter)
		{
			// Both ends are inclusive. With lFirstPGLN greater than lLastPGLN no line is marked,
			// and PGLN values in the range that have no line are simply passed over.
			foreach (CRELine reLine in this)
				if (reLine.PGLN >= lFirstPGLN && reLine.PGLN <= lLastPGLN)
					reLine.AddHighlighter(iHighlighter);
		} // END SetHighlighter
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_LINES;

			// An empty collection still returns an empty element. A line whose element comes back
			// null is left out.
			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
					foreach (CRELine reLine in this)
						if ((xmlNode = reLine.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);

			return bComplete ? xmlElement : null;
		} // END ToXmlNode
	} // END CRELines class
	#endregion CRELines class
} // END namespace RENLAREL.OblaRo.Reports
