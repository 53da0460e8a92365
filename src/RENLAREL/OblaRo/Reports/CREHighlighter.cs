using System;
using System.Drawing;
using System.Xml;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Reports
{
	#region CREHighlighter class
	//=============================================================
	/// <summary>
	/// A case highlighter as a report shows it: its number in the report,
	/// its description and colour, and the time designated with it.
	/// </summary>
	//=============================================================
	public class CREHighlighter : COCXmlBase
	{
		const string XML_ELEMENT_HIGHLIGHTER = "Highlighter";
		const string XML_ATTRIBUTE_HIGHLIGHTER_NUMBER = "number";
		const string XML_ATTRIBUTE_HIGHLIGHTER_NAME = "name";
		const string XML_ATTRIBUTE_HIGHLIGHTER_COLOR = "color";

		private CCxHighlighter m_cxHighlighter = null;
		private int m_iNumber = 0;
		private double m_dDuration = 0;

		/*CONSTRUCTOR*/ public CREHighlighter(CCxHighlighter cxHighlighter, int iNumber)
		{
			m_cxHighlighter = cxHighlighter;
			m_iNumber = iNumber;
		} // END Constructor

		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return Number.CompareTo(((CREHighlighter)xmlBase).Number);
		} // END Compare

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			bool bComplete = false;
			string strTagName = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_HIGHLIGHTER;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
			{
				for (; !bComplete; bComplete = true)
				{
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_HIGHLIGHTER_NUMBER, Number))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_HIGHLIGHTER_NAME, Description))
						break;
					if (!AddAttribute(xmlElement, XML_ATTRIBUTE_HIGHLIGHTER_COLOR, ColorTranslator.ToHtml(Color)))
						break;
				}
			}

			return bComplete ? xmlElement : null;
		} // END ToXmlNode

		public CCxHighlighter CxHighlighter
		{
			get {return m_cxHighlighter;}
		} // END CxHighlighter
		public long Id
		{
			get {return m_cxHighlighter == null ? -1 : m_cxHighlighter.AutoId;}
		} // END Id
		public int Number
		{
			get {return m_iNumber;}
		} // END Number
		public string Description
		{
			get {return m_cxHighlighter == null ? "" : m_cxHighlighter.GetText();}
		} // END Description
		public Color Color
		{
			get {return m_cxHighlighter == null ? Color.White : m_cxHighlighter.SysColor;}
		} // END Color
		public double Duration
		{
			get {return m_dDuration;}
			set {m_dDuration = value;}
		} // END Duration
	} // END CREHighlighter class
	#endregion CREHighlighter class
	#region CREHighlighters class
	//=============================================================
	/// <summary>
	/// The highlighters of a report, numbered from 1 in the case's order.
	/// </summary>
	//=============================================================
	public class CREHighlighters : COCSortedCollection
	{
		public const string XML_ELEMENT_HIGHLIGHTERS = "Highlighters";
		/*CONSTRUCTOR*/ public CREHighlighters()
		{
			KeepSorted = false;
		} // END CREHighlighters
		public CREHighlighter Add(CREHighlighter O)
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
		public CREHighlighter this[int index] {
			get {	return GetAt(index) as CREHighlighter;	}
		} // END this
		// Takes in the case's highlighters
		public void Fill(CCxHighlighters cxHighlighters)
		{
			Clear();
			if (cxHighlighters != null)
				foreach (CCxHighlighter cxHighlighter in cxHighlighters)
					Add(new CREHighlighter(cxHighlighter, Count + 1));
		} // END Fill
		// The highlighter of the given report number and/or case id (-1 matches any)
		public CREHighlighter Find(long lNumber, long lId)
		{
			foreach (CREHighlighter reHighlighter in this)
				if ((lNumber < 0 || reHighlighter.Number == lNumber) && (lId < 0 || reHighlighter.Id == lId))
					return reHighlighter;
			return null;
		} // END Find
		public void ClearDurations()
		{
			foreach (CREHighlighter reHighlighter in this)
				reHighlighter.Duration = 0;
		} // END ClearDurations
		public XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement xmlElement = null;
			XmlNode xmlNode = null;
			bool bComplete = false;
			string strTagName = "";

			if (strName != null && strName.Length > 0)
				strTagName = strName;
			else
				strTagName = XML_ELEMENT_HIGHLIGHTERS;

			if ((xmlElement = xmlDocument.CreateElement(strTagName)) != null)
				for (; !bComplete; bComplete = true)
					foreach (CREHighlighter reHighlighter in this)
						if ((xmlNode = reHighlighter.ToXmlNode(xmlDocument)) != null)
							xmlElement.AppendChild(xmlNode);

			return bComplete ? xmlElement : null;
		} // END ToXmlNode
	} // END CREHighlighters class
	#endregion CREHighlighters class
} // END namespace RENLAREL.OblaRo.Reports
