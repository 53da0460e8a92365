/*
 * Holds one transcript line (prefix, text, page, line, combined PGLN, video ID, start and stop
 * seconds, and three flags) and moves it between fields and XML attributes. SetProperties resets
 * every field with Clear and then overwrites only the attributes present on the node, while
 * ToXmlNode writes all eleven attributes back under the same constant names. Page, Line and PGLN
 * share state: setting PGLN derives Page and Line through COCHelper, and reading PGLN recomputes
 * it from Page and Line whenever both are positive. CheckVideoPosition gives the signed distance
 * from a time to the line's span, which the collection's time search relies on.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary> 
	/// This class defines a simple XML node for use in depo documents.
	/// </summary>
	/// <remarks>
	///	<para>This class is used for all the basic properties that pertain to an depo line stored in an xml document.</para>
	///	
	///	 This class encapsulates the following:
	///	<list type="bullet">
	///		<item>
	///		Prefix used for questions, speakers, etc.
	///		</item>
	///		<item>
	///		Text
	///		</item>
	///		<item>
	///		Page Number, Line Number, and PG:LN
	///		</item>
	///		<item>
	///		Video file ID
	///		</item>
	///		<item>
	///		Video start and stop time
	///		</item>
	///		<item>
	///		Various flags such as IsEdited, IsSynched, IsRedacted
	///		</item>
	///	</list>
	/// </remarks>
	public class COCXmlDepoLine : COCXmlBase
	{
		/// <summary>
		/// These names are shared by SetProperties and ToXmlNode, so they define the stored format;
		/// renaming one means XML written under the old name loads with the Clear default for that
		/// field.
		/// </summary>
		public const string XML_ELEMENT_DEPO_LINE							= "depoLine";
		public const string XML_ATTRIBUTE_DEPO_LINE_PREFIX					= "prefix";
		public const string XML_ATTRIBUTE_DEPO_LINE_TEXT					= "text";
		public const string XML_ATTRIBUTE_DEPO_LINE_PAGE					= "page";
		public const string XML_ATTRIBUTE_DEPO_LINE_LINE					= "line";
		public const string XML_ATTRIBUTE_DEPO_LINE_PGLN					= "pgLN";
		public const string XML_ATTRIBUTE_DEPO_LINE_VIDEO					= "videoID";
		public const string XML_ATTRIBUTE_DEPO_LINE_VIDEO_START				= "videoStart";
		public const string XML_ATTRIBUTE_DEPO_LINE_VIDEO_STOP				= "videoStop";
		public const string XML_ATTRIBUTE_DEPO_LINE_IS_EDITED				= "isEdited";
		public const string XML_ATTRIBUTE_DEPO_LINE_IS_SYNCHED				= "isSynched";
		public const string XML_ATTRIBUTE_DEPO_LINE_IS_REDACTED				= "isRedacted";

		/// <summary>
		/// Page and Line are held apart from m_lPGLN; the PGLN getter overwrites m_lPGLN from them
		/// whenever both are above zero, so the stored PGLN only stands while either part is zero.
		/// </summary>
		protected long		m_lPage				= 0;
		protected int		m_iLine				= 0;
		protected long		m_lPGLN				= 0;
		
		protected double	m_dVideoStart		= 0;
		protected double	m_dVideoStop		= 0;

		/// <summary>
		/// The field defaults are all false, but Clear sets IsSynched and IsRedacted to true, so a
		/// line loaded without those attributes differs from a freshly constructed one.
		/// </summary>
		protected bool		m_bIsEdited			= false;
		protected bool		m_bIsSynched		= false;
		protected bool		m_bIsRedacted		= false;

		protected string	m_strPrefix			= "";
		protected string	m_strText			= "";
		protected string	m_strVideoID		= "0";

		/// <summary> Default constructor </summary>
		public COCXmlDepoLine()
		{
		}

		/// <summary> Copy constructor</summary>
		/// <param name="sourceLine">Object to base this one on</param>
		public COCXmlDepoLine(COCXmlDepoLine sourceLine)
		{
			// A null source leaves the field defaults in place instead of throwing.
			if (sourceLine != null)
				Copy(sourceLine);
		}

		/// <summary> Copies the properties of an existing line to the current one.</summary>
		public void Copy(COCXmlDepoLine sourceLine)
		{
			// Page and Line are assigned before PGLN; the PGLN setter then replaces both from
			// COCHelper when the value is positive, and reading sourceLine.PGLN first recomputes
			// the source's cached value from its own Page and Line.
			base.Copy(sourceLine);
			Prefix		= sourceLine.Prefix;
			Text		= sourceLine.Text;
			Line		= sourceLine.Line;
			Page		= sourceLine.Page;
			PGLN		= sourceLine.PGLN;
			VideoID		= sourceLine.VideoID;
			VideoStart	= sourceLine.VideoStart;
			VideoStop	= sourceLine.VideoStop;
			IsEdited	= sourceLine.IsEdited;
			IsSynched	= sourceLine.IsSynched;
			IsRedacted	= sourceLine.IsRedacted;
		}

		/// <summary> Returns the object to a default state.</summary>
		public void Clear()
		{
			m_strPrefix			= "";
			m_strText			= "";
			m_lPage				= 0;
			m_iLine				= 0;
			m_lPGLN				= 0;
			m_strVideoID		= "0";	// Video 0 is dummy video.
			m_dVideoStart		= 0;
			m_dVideoStop		= 0;
			m_bIsEdited			= false;
			// Cleared lines count as synched and redacted, and SetProperties keeps these values
			// for any node lacking the isSynched or isRedacted attribute.
			m_bIsSynched		= true;
			m_bIsRedacted		= true;
		}
		
		/// <summary>
		/// Compares this object with the given object
		/// </summary>
		public override int Compare(COCXmlBase xmlBase, long lSortOn) 
		{
			try
			{
				// Orders by PGLN only, read through the getter, so either side may recompute its
				// value from Page and Line first; for example 105 against 110 gives -1.
				if(PGLN == ((COCXmlDepoLine)xmlBase).PGLN) 
					return 0;
				else if (PGLN > ((COCXmlDepoLine)xmlBase).PGLN) 
					return 1;
				else 
					return -1;
			}
			catch 
			{
				// Reached when xmlBase is null or not a COCXmlDepoLine, so such items compare as
				// smaller.
				return -1;
			}
		}

		/// <summary>Extracts the properties for this depo line XML object from the specified XmlNode.</summary>
		/// <param name="xpNavigator">navigator object to data to be loaded.</param>
		public bool SetProperties(XPathNavigator xpNavigator)
		{
			string	strValue	= "";

			try
			{
				// Clearing first means an attribute missing from the node leaves the Clear
				// default, not whatever the object held before the call.
				Clear();

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PREFIX, "");
				if (strValue != null && strValue.Length > 0)
					m_strPrefix = strValue;

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_TEXT, "");
				if (strValue != null && strValue.Length > 0)
					m_strText = strValue;

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PAGE, "");
				// Convert.ToInt64 throws on non-numeric or out-of-range text; the catch then
				// reports it and returns false, leaving the fields read so far set and the rest at
				// their Clear defaults.
				if (strValue != null && strValue.Length > 0)
					m_lPage = Convert.ToInt64(strValue);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_LINE, "");
				if (strValue != null && strValue.Length > 0)
					m_iLine = Convert.ToInt32(strValue);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PGLN, "");
				// The pgLN value goes straight into the field without SetPGLN, so Page and Line
				// come only from their own attributes; once both are positive, the PGLN getter
				// replaces this value with one derived from them.
				if (strValue != null && strValue.Length > 0)
					m_lPGLN = Convert.ToInt64(strValue);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO, "");
				if (strValue != null && strValue.Length > 0)
					m_strVideoID = strValue;

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO_START, "");
				if (strValue != null && strValue.Length > 0)
					m_dVideoStart = Convert.ToDouble(strValue, CultureInfo.InvariantCulture);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO_STOP, "");
				if (strValue != null && strValue.Length > 0)
					m_dVideoStop = Convert.ToDouble(strValue, CultureInfo.InvariantCulture);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_EDITED, "");
				if (strValue != null && strValue.Length > 0)
					m_bIsEdited = AsBool(strValue);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_SYNCHED, "");
				if (strValue != null && strValue.Length > 0)
					m_bIsSynched = AsBool(strValue);

				strValue = xpNavigator.GetAttribute(COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_REDACTED, "");
				if (strValue != null && strValue.Length > 0)
					m_bIsRedacted = AsBool(strValue);

				return true;
			}
			catch (Exception eXc)
			{
				// Errors are reported through the base class trigger and turned into a false
				// return instead of reaching the caller.
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while setting deposition line properties: ", eXc);
				return false;
			}
		}

		/// <summary>Extracts the properties for this depo line XML object from the specified XmlNode.</summary>
		/// <param name="xmlNode">XML node containing data to be loaded.</param>
		public bool SetProperties(XmlNode xmlNode)
		{
			XPathNavigator	xpNavigator	= null;

			try
			{
				// A null xmlNode throws here and is caught below, so the caller gets false rather
				// than an exception.
				if ((xpNavigator = xmlNode.CreateNavigator()) != null)
				{
					return SetProperties(xpNavigator);
				}
				else
					return false;
			}
			catch (Exception eXc)
			{
				m_sysEventTrigger.FireError(this, "SetProperties", "Exception raised while processing deposition line XML node: ", eXc);
				return false;
			}
		}

		/// <summary>Constructs an XmlNode object from this object's properties.</summary>
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement	xelNote	= null;
			string		strTag	= "";
			bool		bResult	= false;

			// A null or empty name falls back to the depoLine element name, which lets callers
			// nest lines under their own tags.
			if (strName != null && strName.Length > 0)
				strTag = strName;
			else
				strTag = COCXmlDepoLine.XML_ELEMENT_DEPO_LINE;
				
			if ((xelNote = xmlDocument.CreateElement(strTag)) != null)
			{
				// The loop runs at most once and serves as a block to leave early: the first
				// AddAttribute that fails breaks out with bResult still false, so the method
				// returns null rather than a partly filled element.
				while (!bResult)
				{
					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PREFIX, m_strPrefix))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_TEXT, m_strText))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PAGE, m_lPage))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_LINE, m_iLine))
						break;

					// Writes the stored field, not the PGLN property, so no recomputation from
					// Page and Line happens here.
					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_PGLN, m_lPGLN))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO, m_strVideoID))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO_START, XmlConvert(m_dVideoStart)))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_VIDEO_STOP, XmlConvert(m_dVideoStop)))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_EDITED, XmlConvert(m_bIsEdited)))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_SYNCHED, XmlConvert(m_bIsSynched)))
						break;

					if (!AddAttribute(xelNote, COCXmlDepoLine.XML_ATTRIBUTE_DEPO_LINE_IS_REDACTED, XmlConvert(m_bIsRedacted)))
						break;

					bResult = true;
				}
			}

			if (!bResult)
				return null;
			else
				return xelNote;
		}

		/// <summary> Returns the full text of the line with Prefix and Text concatenated
		///	appropriately depending on whether or not a prefix is present.</summary>
		public string GetFullText()
		{
			string	strFull	= "";

			// Example: prefix Q with text Did you see it gives Q. Did you see it; prefix Q. with
			// text starting with a space gives Q. followed by that text unchanged; a prefix with
			// empty text yields just Q.; with no prefix the text is returned as is.
			if (m_strPrefix != null && m_strPrefix.Length > 0)
			{
				strFull = m_strPrefix;
				if (!strFull.EndsWith("."))
					strFull += ".";

				if (m_strText.Length > 0)
				{
					if (!m_strText.StartsWith(" "))
						strFull = strFull + " " + m_strText;
					else
						strFull += m_strText;
				}
			}
			else
				strFull = m_strText;

			return strFull;
		}

		/// <summary> Determines if the time position specified falls within the start and stop
		///	time of this deposition line.</summary>
		/// <param name="dPosition">Time position</param>
		/// <param name="dTolerance">Seconds "fudge factor" to be used when determining whether position falls
		///	within line's start and stop times.</param>
		/// <returns>Time pointer position relative to this line in seconds.<br />
		///	- Positive values: pointer is ahead of this line<br />
		///	- Negative values: pointer is behind this line<br />
		///	- 0: Pointer is within this line</returns>
		public double CheckVideoPosition(double dPosition, double dTolerance)
		{
			// The tolerance widens the span on both sides only for the inside test; outside it,
			// the distance is measured from the raw start or stop. Example: start 10, stop 12,
			// tolerance 0.5 gives 0 for position 9.6, -1 for 9 and 1 for 13.
			if (dPosition >= m_dVideoStart - dTolerance && dPosition <= m_dVideoStop + dTolerance)
				return 0;
			else if (dPosition < m_dVideoStart)
				return (dPosition - m_dVideoStart);
			else
				return (dPosition - m_dVideoStop);
		}

		/// <summary> Determines if the time position specified falls within the start and stop
		///	time of this deposition line.</summary>
		/// <param name="dPosition">Time position</param>
		/// <returns>Time pointer position relative to this line in seconds.<br />
		///	- Positive values: pointer is ahead of this line<br />
		///	- Negative values: pointer is behind this line<br />
		///	- 0: Pointer is within this line</returns>
		public double CheckVideoPosition(double dPosition)
		{
			return CheckVideoPosition(dPosition, 0);
		}

		/// <summary> Sets the PGLN attribute while at the same time updating Page and Line.</summary>
		/// <param name="lPGLN">PGLN value to set</param>
		public void SetPGLN(long lPGLN)
		{
			m_lPGLN = lPGLN;

			// A zero or negative PGLN clears Page and Line instead of being passed to COCHelper.
			if (m_lPGLN > 0)
			{
				m_lPage = COCHelper.PGLNToPage(m_lPGLN);
				m_iLine = COCHelper.PGLNToLine(m_lPGLN);
			}
			else
			{
				m_lPage = 0;
				m_iLine = 0;
			}
		}

		/// <summary> Retrieves the current PGLN value</summary>
		/// <returns>Calculated PGLN value based on current Page and Line properties</returns>
		public long GetPGLN()
		{
			// Recomputes and caches the value only when both parts are positive; otherwise the
			// last stored PGLN is returned, even if Page or Line has since been set to zero.
			if (m_lPage > 0 && m_iLine > 0)
				m_lPGLN = COCHelper.GetPGLN(m_lPage, m_iLine);

			return m_lPGLN;
		}

		#region Properties
		/// <summary> Gets or sets the prefix associate with this line.</summary>
		public string Prefix
		{
			get {return m_strPrefix;}
			set {m_strPrefix = value;}
		}

		/// <summary> Gets or sets the text associated with this line.</summary>
		public string Text
		{
			get {return m_strText;}
			set {m_strText = value;}
		}

		/// <summary> Gets or sets the page associated with this line.</summary>
		public long Page
		{
			get {return m_lPage;}
			set {m_lPage = value;}
		}

		/// <summary> Gets or sets the line number associated with this line.</summary>
		public int Line
		{
			get {return m_iLine;}
			set {m_iLine = value;}
		}

		/// <summary> Gets or sets the PGLN associated with this line.</summary>
		public long PGLN
		{
			// Unlike the other properties, reading PGLN can change m_lPGLN, and writing it changes
			// Page and Line.
			get {return GetPGLN();}
			set {SetPGLN(value);}
		}

		/// <summary> Gets or sets the video ID that is linked to a media object.</summary>
		public string VideoID
		{
			get {return m_strVideoID;}
			set {m_strVideoID = value;}
		}

		/// <summary> Gets or sets the starting time of this line in seconds.</summary>
		/// <remarks>Times are specified in seconds and they refer to the time record within the
		/// local video file.</remarks>
		public double VideoStart
		{
			get {return m_dVideoStart;}
			set {m_dVideoStart = value;}
		}

		/// <summary> Gets or sets the ending time of this line in seconds.</summary>
		/// <remarks>Times are specified in seconds and they refer to the time record within the
		/// local video file.</remarks>
		public double VideoStop
		{
			get {return m_dVideoStop;}
			set {m_dVideoStop = value;}
		}

		/// <summary> Gets or sets the value indicating if this line has been edited since output.</summary>
		public bool IsEdited
		{
			get {return m_bIsEdited;}
			set {m_bIsEdited = value;}
		}

		/// <summary> Gets or sets the value indicating if this line's timings have been tweaked via speech
		///	recognition.</summary>
		public bool IsSynched
		{
			get {return m_bIsSynched;}
			set {m_bIsSynched = value;}
		}

		/// <summary> Gets or sets the value indicating if this line is redacted (noninclusive) or not.</summary>
		public bool IsRedacted
		{
			get {return m_bIsRedacted;}
			set {m_bIsRedacted = value;}
		}

		#endregion Properties

	} // eo COCXmlDepoLine
}
