/*
 * One link of a designation: at a transcript line (PGLN, Page, Line) and video position the player
 * shows the media named by SourceMediaID (its barcode; SourceDbID is its case record id, CaseDbID
 * the link record's own id). Read from and written to a "link" element; links sort by PGLN.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// Holds one link's values and moves them between XML and code: SetProperties fills the fields
	/// from the attributes of the node an XPathNavigator is on, and ToXmlNode writes them back as
	/// attributes of a new element. Compare gives the sort order used when links are ranked.
	/// GetDisplayString and ToDiagString turn the same fields into text for lists and logs. Setting
	/// PGLN through its property also derives Page and Line, while parsing reads the three
	/// attributes separately.
	/// </summary>
	public class COCXmlLink : COCXmlBase
	{
		public const string XML_ELEMENT_LINK					= "link";
		public const string XML_ATTRIBUTE_LINK_PGLN				= "pgLN";
		public const string XML_ATTRIBUTE_LINK_PAGE				= "page";
		public const string XML_ATTRIBUTE_LINK_LINE				= "line";
		public const string XML_ATTRIBUTE_LINK_VIDEO_POS		= "videoPos";
		public const string XML_ATTRIBUTE_LINK_SOURCE_MEDIA_ID	= "sourceMediaID";
		public const string XML_ATTRIBUTE_LINK_SOURCE_DB_ID		= "sourceDbID";
		public const string XML_ATTRIBUTE_LINK_CASE_DB_ID		= "caseDbID";
		public const string XML_ATTRIBUTE_LINK_SOURCE_TYPE		= "sourceType";
		public const string XML_ATTRIBUTE_LINK_SOURCE_INDEX		= "sourceIndex";
		public const string XML_ATTRIBUTE_LINK_HIDE_LINK		= "hideLink";
		public const string XML_ATTRIBUTE_LINK_HIDE_TEXT		= "hideText";
		public const string XML_ATTRIBUTE_LINK_HIDE_VIDEO		= "hideVideo";
		public const string XML_ATTRIBUTE_LINK_SPLIT_SCREEN		= "splitScreen";
		public const string XML_ATTRIBUTE_LINK_IS_TUNED			= "isTuned";

		protected long			m_lPGLN				= 0;
		protected long			m_lPage				= 0;
		protected int			m_iLine				= 0;
		protected double		m_dVideoPos			= 0;
		protected string		m_strSourceMediaID	= "";
		protected string		m_strSourceDbID		= "";
		protected string		m_strCaseDbID		= "";
		protected EOCMediaTypes	m_eSourceType		= EOCMediaTypes.Unknown;
		/// <summary>
		/// Starts at -1 and is written to sourceIndex as it stands, so a link that never had an
		/// index set round-trips as -1.
		/// </summary>
		protected int			m_iSourceXmlIndex	= -1;
		protected bool			m_bHideLink			= false;
		protected bool			m_bHideText			= false;
		protected bool			m_bHideVideo		= false;
		protected bool			m_bSplitScreen		= false;
		protected bool			m_bIsTuned			= false;

		public COCXmlLink()
		{
			m_sysEventTrigger.Name = "XML Link";
		}

		public COCXmlLink(COCXmlLink O) : this()
		{
			if (O != null) Copy(O);
		}

		public void Copy(COCXmlLink O)
		{
			base.Copy(O);
			m_lPGLN				= O.m_lPGLN;
			m_lPage				= O.m_lPage;
			m_iLine				= O.m_iLine;
			m_dVideoPos			= O.m_dVideoPos;
			m_strSourceMediaID	= O.m_strSourceMediaID;
			m_strSourceDbID		= O.m_strSourceDbID;
			m_strCaseDbID		= O.m_strCaseDbID;
			m_eSourceType		= O.m_eSourceType;
			m_iSourceXmlIndex	= O.m_iSourceXmlIndex;
			m_bHideLink			= O.m_bHideLink;
			m_bHideText			= O.m_bHideText;
			m_bHideVideo		= O.m_bHideVideo;
			m_bSplitScreen		= O.m_bSplitScreen;
			m_bIsTuned			= O.m_bIsTuned;
		}

		/// <summary>Orders links by PGLN, then by video position.</summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			// lSortOn is not used; every call sorts the same way.
			COCXmlLink xmlLink = xmlBase as COCXmlLink;

			// A null or non-link argument ranks after this link.
			if (xmlLink == null) return -1;
			// Compares rather than subtracts, so widely separated long values cannot overflow an
			// int result. Example: PGLN 1000 against 2000 gives -1.
			if (m_lPGLN != xmlLink.m_lPGLN) return (m_lPGLN > xmlLink.m_lPGLN) ? 1 : -1;
			// Equal PGLN values fall back to video position. Example: two links with PGLN 0 at
			// 12.5 and 3.0 seconds give 1 for the first.
			return m_dVideoPos.CompareTo(xmlLink.m_dVideoPos);
		}

		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string strValue = "";

			try
			{
				// GetAttribute returns an empty string for a missing attribute, so each numeric
				// field keeps its current value unless its attribute is present.
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_PGLN, "")).Length > 0)
					m_lPGLN = System.Xml.XmlConvert.ToInt64(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_PAGE, "")).Length > 0)
					m_lPage = System.Xml.XmlConvert.ToInt64(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_LINE, "")).Length > 0)
					m_iLine = System.Xml.XmlConvert.ToInt32(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_VIDEO_POS, "")).Length > 0)
					m_dVideoPos = System.Xml.XmlConvert.ToDouble(strValue);
				// The three id strings are assigned unconditionally, so an absent attribute clears
				// any earlier value to empty.
				m_strSourceMediaID	= xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_SOURCE_MEDIA_ID, "");
				m_strSourceDbID		= xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_SOURCE_DB_ID, "");
				m_strCaseDbID		= xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_CASE_DB_ID, "");
				// The number is cast to EOCMediaTypes without a range check, so any integer in the
				// file is kept as is.
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_SOURCE_TYPE, "")).Length > 0)
					m_eSourceType = (EOCMediaTypes)System.Xml.XmlConvert.ToInt32(strValue);
				if ((strValue = xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_SOURCE_INDEX, "")).Length > 0)
					m_iSourceXmlIndex = System.Xml.XmlConvert.ToInt32(strValue);
				// The flags always go through AsBool, whether or not the attribute exists.
				m_bHideLink		= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_HIDE_LINK, ""));
				m_bHideText		= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_HIDE_TEXT, ""));
				m_bHideVideo	= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_HIDE_VIDEO, ""));
				m_bSplitScreen	= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_SPLIT_SCREEN, ""));
				m_bIsTuned		= AsBool(xpNavigator.GetAttribute(XML_ATTRIBUTE_LINK_IS_TUNED, ""));
				return true;
			}
			catch (Exception ex)
			{
				// A malformed number throws in XmlConvert and lands here; fields parsed before it
				// keep their new values.
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting the link properties", ex);
				return false;
			}
		}

		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			// A null or empty name falls back to the "link" element name.
			XmlElement xmlElement = xmlDocument.CreateElement((strName != null && strName.Length > 0) ? strName : XML_ELEMENT_LINK);

			// The || chain stops at the first AddAttribute that fails and returns null;
			// COCXmlFile.Write then returns false and appends nothing.
			if (!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_PGLN, m_lPGLN) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_PAGE, m_lPage) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_LINE, m_iLine) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_VIDEO_POS, XmlConvert(m_dVideoPos)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_SOURCE_MEDIA_ID, m_strSourceMediaID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_SOURCE_DB_ID, m_strSourceDbID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_CASE_DB_ID, m_strCaseDbID) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_SOURCE_TYPE, (int)m_eSourceType) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_SOURCE_INDEX, m_iSourceXmlIndex) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_HIDE_LINK, XmlConvert(m_bHideLink)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_HIDE_TEXT, XmlConvert(m_bHideText)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_HIDE_VIDEO, XmlConvert(m_bHideVideo)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_SPLIT_SCREEN, XmlConvert(m_bSplitScreen)) ||
				!AddAttribute(xmlElement, XML_ATTRIBUTE_LINK_IS_TUNED, XmlConvert(m_bIsTuned)))
				return null;
			return xmlElement;
		}

		/// <summary>PG:LN (or the video position when there is no line) and the linked media.</summary>
		public override string GetDisplayString()
		{
			// A positive PGLN shows the transcript position. Otherwise the video position is shown
			// in seconds, so PGLN 0 with VideoPos 75 gives SecondsToString(75).
			string strAt = (m_lPGLN > 0) ? COCHelper.PGLNToString(m_lPGLN) : COCHelper.SecondsToString(m_dVideoPos);
			// The media id is added after one space only when it is non-empty. The setters and the
			// parser keep it from being null.
			return (m_strSourceMediaID.Length > 0) ? (strAt + " " + m_strSourceMediaID) : strAt;
		}

		public string ToDiagString(bool bPartial)
		{
			// The short form gives the position, the video time and the media. The long form adds
			// the ids and the five flags. Neither form includes SourceType or SourceXmlIndex.
			string strDiag = String.Format("link {0} pos {1} -> {2}", COCHelper.PGLNToString(m_lPGLN), COCHelper.SecondsToString(m_dVideoPos), m_strSourceMediaID);
			if (!bPartial)
				strDiag += String.Format(" (source db {0}, case db {1}, hide link {2} text {3} video {4}, split {5}, tuned {6})",
					m_strSourceDbID, m_strCaseDbID, m_bHideLink, m_bHideText, m_bHideVideo, m_bSplitScreen, m_bIsTuned);
			return strDiag;
		}

		/// <summary>
		/// Assigning PGLN also recomputes Page and Line through COCHelper. Assigning Page or Line
		/// directly leaves PGLN unchanged.
		/// </summary>
		public long PGLN { get { return m_lPGLN; } set { m_lPGLN = value; m_lPage = COCHelper.PGLNToPage(value); m_iLine = COCHelper.PGLNToLine(value); } }
		public long Page { get { return m_lPage; } set { m_lPage = value; } }
		public int Line { get { return m_iLine; } set { m_iLine = value; } }
		public double VideoPos { get { return m_dVideoPos; } set { m_dVideoPos = value; } }
		/// <summary>
		/// A null is stored as empty, which lets GetDisplayString read Length without a null check.
		/// </summary>
		public string SourceMediaID { get { return m_strSourceMediaID; } set { m_strSourceMediaID = (value != null) ? value : ""; } }
		public string SourceDbID { get { return m_strSourceDbID; } set { m_strSourceDbID = (value != null) ? value : ""; } }
		public string CaseDbID { get { return m_strCaseDbID; } set { m_strCaseDbID = (value != null) ? value : ""; } }
		public EOCMediaTypes SourceType { get { return m_eSourceType; } set { m_eSourceType = value; } }
		public int SourceXmlIndex { get { return m_iSourceXmlIndex; } set { m_iSourceXmlIndex = value; } }
		public bool HideLink { get { return m_bHideLink; } set { m_bHideLink = value; } }
		public bool HideText { get { return m_bHideText; } set { m_bHideText = value; } }
		public bool HideVideo { get { return m_bHideVideo; } set { m_bHideVideo = value; } }
		public bool SplitScreen { get { return m_bSplitScreen; } set { m_bSplitScreen = value; } }
		public bool IsTuned { get { return m_bIsTuned; } set { m_bIsTuned = value; } }
	}
}
