/*
 * Wraps case records as exhibits and writes them to XML. CREExhibit reads its barcode from the
 * record, giving "" when there is no record, and writes one element with a barcode attribute.
 * CREExhibits holds each record object at most once and turns KeepSorted on, with Compare ordering
 * exhibits by barcode. Its ToXmlNode writes a titled element that holds each exhibit's own
 * element.
 */
using System;
using System.Xml;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Reports
{
	#region CREExhibit class
	//=============================================================
	/// <summary>
	/// A record shown or linked in a presentation, listed by barcode.
	/// </summary>
	//=============================================================
	public class CREExhibit : COCXmlBase
	{
		const string XML_ELEMENT_EXHIBIT = "Exhibit";
		const string XML_ATTRIBUTE_EXHIBIT_BARCODE = "barcode";

		private CCxCaseRecord m_cxRecord = null;

		/*CONSTRUCTOR*/ public CREExhibit(CCxCaseRecord cxRecord)
		{
			m_cxRecord = cxRecord;
		} // END Constructor

		/// <summary>
		/// Barcodes compare ignoring case under the current culture, so "ab1" and "AB1" tie.
		/// lSortOn is not used, and the other item must be a CREExhibit or the cast throws.
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return String.Compare(Barcode, ((CREExhibit)xmlBase).Barcode, true);
		} // END Compare

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			bool bComplete = false;
			string strTagName = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_EXHIBIT;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				// The loop body runs once. A break leaves bComplete false, so a failed attribute
				// makes the method return null rather than a partial element.
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_EXHIBIT_BARCODE, Barcode))
						break;
				}
			}

			return bComplete ? xmlElement : null;
		} // END ToXmlNode

		public CCxCaseRecord CxRecord
		{
			get {return m_cxRecord;}
		} // END CxRecord
		public string Barcode
		{
			get {return m_cxRecord == null ? "" : m_cxRecord.GetBarcode();}
		} // END Barcode
	} // END CREExhibit class
	#endregion CREExhibit class
	#region CREExhibits class
	//=============================================================
	/// <summary>
	/// The exhibits of a presentation, each record once.
	/// </summary>
	//=============================================================
	public class CREExhibits : COCSortedCollection
	{
		public const string XML_ELEMENT_EXHIBITS = "Exhibits";
		const string XML_ATTRIBUTE_EXHIBITS_TITLE = "title";

		private string m_strTitle = "Exhibits";
		/*CONSTRUCTOR*/ public CREExhibits()
		{
			KeepSorted = true;
		} // END CREExhibits
		public CREExhibit Add(CCxCaseRecord cxRecord)
		{
			if (cxRecord == null)
				return null;
			// Duplicates are found by object identity, so two record objects with the same barcode
			// both get in. The scan is linear in the count.
			foreach (CREExhibit reExhibit in this)
				if (object.ReferenceEquals(reExhibit.CxRecord, cxRecord))
					return reExhibit;
			// A failing base.Add returns null, the same answer as a null record.
			try
			{
				CREExhibit reNew = new CREExhibit(cxRecord);
				base.Add(reNew);
				return reNew;
			}
			catch
			{
				return null;
			}
		} // END Add
		public CREExhibit this[int index] {
			get {	return GetAt(index) as CREExhibit;	}
		} // END this
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";
			COCXmlBase xmlBase = new COCXmlBase();

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_EXHIBITS;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
				{
					// CREExhibits is not a COCXmlBase, so a throwaway instance lends AddAttribute.
					// If the title can't be added, the whole element is dropped.
					if (!xmlBase.AddAttribute(xmlElement, XML_ATTRIBUTE_EXHIBITS_TITLE, Title))
						break;

					// Exhibits whose own element comes back null are left out without a sign. An
					// empty collection still yields an element with only the title.
					foreach (CREExhibit reExhibit in this)
						if ((xmlNode = reExhibit.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);
				}
			return bComplete ? xmlElement : null;
		} // END ToXmlNode
		public string Title
		{
			get {return m_strTitle;}
			set {m_strTitle = value;}
		} // END Title
	} // END CREExhibits class
	#endregion CREExhibits class
} // END namespace RENLAREL.OblaRo.Reports
