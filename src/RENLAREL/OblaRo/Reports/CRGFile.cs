/*
 * Builds and writes report-generator XML files. Each file is an "oblaRo" root holding one "Report"
 * element. CRGFile opens a file and checks that it has a Report node, and it saves by recreating
 * the file and appending the element that ToXmlNode builds from the current state.
 * CRGPresentationRun and CRGTranscript call the base ToXmlNode first. They then add their own
 * style, cover and font attributes, followed by child nodes for their presentation or transcript
 * collection and their times. Save, Open and Close share the base document, root and file spec
 * fields, so Save reopens the file with creation allowed before it appends and writes.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.IO;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Reports
{
	//
	// CRGFile contains Report Generator instructions.
	//
	public class CRGFile : COCXmlFile
	{
		// Public Constants
		public const string REPORT_DEFAULT_FILE_EXTENSION = "xml";
		public const string XML_ROOT_NAME_REPORT = "oblaRo";
		public const string XML_ELEMENT_REPORT = "Report";
		public const string XML_ATTRIBUTE_REPORT_TYPE = "type";
		public const string XML_ATTRIBUTE_PRINT_COLOR_KEY = "printColorKey";
		/// <summary>
		/// These values index the error formatter's message list. FillFormatter appends the eight
		/// strings below in this order after the base entries, so 8 matches the "Report node"
		/// message only if the base supplies exactly entries 0 to 7.
		/// </summary>
		private const int EF_REPORT_NODE_MISSING = 8;
		private const int EF_RGFILE_UNUSED_2 = 9;
		private const int EF_RGFILE_UNUSED_3 = 10;
		private const int EF_RGFILE_UNUSED_4 = 11;
		private const int EF_RGFILE_UNUSED_5 = 12;
		private const int EF_RGFILE_UNUSED_6 = 13;
		private const int EF_RGFILE_UNUSED_7 = 14;
		private const int EF_RGFILE_UNUSED_8 = 15;
		private const int EF_RGFILE_LAST = 15;

		// Protected Members
		protected EOCReportTypes m_eReportType;		// The report type 
		protected COCBaseReportSettings m_reportSettings;
		// The main content settings to use

		#region CONSTRUCTORS/DESTRUCTOR
		public CRGFile() : base()
		{
			// The highlighters are created before anything else can call Clear or ToXmlNode,
			// although both still check for null.
			m_reHighlighters = new CREHighlighters();
			m_strRootName = XML_ROOT_NAME_REPORT;
			m_strExtension = REPORT_DEFAULT_FILE_EXTENSION;
			// Appends this class's error messages to the list that the base formatter already
			// filled.
			FillFormatter();
		}
		#endregion CONSTRUCTORS/DESTRUCTOR

		#region MANDATORY METHODS
		// 
		//	Close()
		//
		public void Close(bool bClear)
		{
			// Open's failure path passes true, which empties the collections. Save passes false,
			// so the in-memory report survives and can be saved again.
			base.Close();
		
			if(bClear)
				Clear();
		}

		// 
		//	Compare()
		//
		// Return  -1 if this is < Searchthis
		// Return   0 if this is = Searchthis
		// Return   1 if this is > Searchthis
		//
		// Not used
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		}
		#endregion MANDATORY METHODS

		#region MANDATORY COXMLFILE METHODS
		// 
		//	Clear()
		//
		public virtual void Clear()
		{
			// The derived Clear overrides empty their own collection and then call this, so a
			// single call resets everything.
			if(m_reHighlighters != null)
				m_reHighlighters.Clear();
		}

		//
		//	Open(): Read in an existing XML file.
		//
		public override bool Open(bool bCreate)
		{
			XmlNode			xmlNode = null;
			bool			bResult = false;
	
			if(!base.Open(bCreate))
				return false;

			try
			{
				// Runs once as a breakable block; any break before the success lines leaves
				// bResult false.
				for(;;)
				{
					// A missing Report node is fine when creating, because Save depends on that to
					// reopen a freshly deleted file. When only reading, it fires error 8 with the
					// file spec.
					if(((xmlNode = m_xmlRoot.SelectSingleNode(CRGFile.XML_ELEMENT_REPORT)) == null))
					{
						if(bCreate)
						{
							bResult = true;
							break;
						}

						m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(
							EF_REPORT_NODE_MISSING, 
							m_strFileSpec));
						break;
					}

					// A false result aborts the open, and the file is then closed and cleared
					// below.
					if(!SetProperties(xmlNode))
						break;
				
					bResult = true;		// success
					break;				// done
				}
			}
			catch(Exception e)
			{
				// Exceptions are reported with base message 3 and are not rethrown; the method
				// returns false.
				m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(
					3, 
					m_strFileSpec), e);
			};

			// On every failure path, including exceptions, the file is closed and the collections
			// are cleared.
			if(!bResult)
				Close(true);

			return bResult;
		}

		// 
		//	SetProperties()
		//
		// Get the settings and highlighters from an XML node.  
		//

		public bool SetProperties(XmlNode xmlNode)
		{
			// Returns true, so Open succeeds whenever the Report node exists.
			bool bResult = true;
	
			return bResult;
		}

		//
		//	Save(): Write out the XML file.  Assumes m_xmlDocument has been allocated.
		//
		public override bool Save()
		{
			XmlTextWriter	xmlWriter = null;
			XmlNode			xmlNode = null;
			bool			bResult = false;

			try
			{
				for(;;)
				{
					// An empty file spec ends the save with false and fires no error.
					if(GetFileSpec().Length == 0)
						break;

					// Delete any existing file.
					if(File.Exists(m_strFileSpec))
					{
						try
						{
							File.Delete(m_strFileSpec);
						}
						catch{}
					}
					
					// Open and verify that the file was created.
					if(!Open(true))
						break;
					
					if((m_xmlDocument == null) || (m_xmlRoot == null))
						break;

					// Builds this report's element from the current state. A null result aborts
					// the save before anything is written.
					if((xmlNode = this.ToXmlNode(m_xmlDocument)) == null)
						break;

					// Append the data and create the text writer. 
					m_xmlRoot.AppendChild(xmlNode);
					if((xmlWriter = new XmlTextWriter(m_strFileSpec, null)) == null)
						break;

					// Write it out and drop the file again.
					xmlWriter.Formatting = Formatting.Indented;
					// Indented output, four spaces per level.
					xmlWriter.Indentation = 4;
					m_xmlDocument.Save(xmlWriter);

					// Close the files and we're done.
					xmlWriter.Close();
					// Collections are kept (false) so the object still holds its data after
					// saving.
					Close(false);
					bResult = true;
					break;
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(7, GetFileSpec()), e);
			}
			finally
			{
				// Makes sure the writer is closed when an exception is thrown partway through
				// writing.
				if(xmlWriter != null)
					xmlWriter.Close();
			}
			return bResult;
		}

		//
		//	ToXmlNode()  
		//
		// Return a valid XML node representing us, or null upon of an error.
		//
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement			xmlElement = null;
			XmlNode				xmlNode = null;
			bool				bResult = false;
			string				elementName = "";

			// A null or empty name falls back to "Report", which is the name Open later searches
			// for.
			if(strName != null && strName.Length > 0)
				elementName = strName;
			else
				elementName = CRGFile.XML_ELEMENT_REPORT;
			
			while(true)
			{
				// Writes the type attribute, for example "presentation_run", and printColorKey,
				// which is "yes" or "no" through the bool overload. Any failure makes the method
				// return null.
				if(((xmlElement = xmlDocument.CreateElement(
					elementName)) == null) 
					|| !AddAttribute(xmlElement, CRGFile.XML_ATTRIBUTE_REPORT_TYPE, 
					ToAttribute(ReportType)) 
					|| !AddAttribute(xmlElement, CRGFile.XML_ATTRIBUTE_PRINT_COLOR_KEY, PrintColorKey))
					break;

				//
				// Add in the highlighters
				//
				if((m_reHighlighters != null) && (m_reHighlighters.Count > 0))
				{
					// A highlighter node that fails to build is just left out and does not fail
					// the report.
					if((xmlNode = m_reHighlighters.ToXmlNode(xmlDocument, "")) != null)
						xmlElement.AppendChild(xmlNode);
				}

				bResult = true;
				break;
			}
			
			if(!bResult)
				return null;
 
			return xmlElement;
		}

		#endregion MANDATORY COXMLFILE METHODS

		#region METHODS

		public virtual string GetLogoFileSpec()
		{
			string		strResult = "";

			// Joins the application folder and the logo name with a backslash, giving
			// "<folder>\oblaro_reports_logo.png".
			strResult = String.Format("{0}\\{1}", COCHelper.GetApplicationFolder(), "oblaro_reports_logo.png");  
	
			return strResult;
		}

		//
		// AddAttribute(): the report's switches are written as yes/no, as OCPDFReport reads them.
		//
		public bool AddAttribute(XmlElement xmlElement, string strName, bool bValue)
		{
			// Maps the bool to "yes" or "no" and then uses the base string overload.
			return base.AddAttribute(xmlElement, strName, bValue ? "yes" : "no");
		}

		protected virtual string ToAttribute(EOCReportTypes eReportType)
		{
			string strResult = "";

			// PresentationRun and Transcript get fixed names; any other value is written as its
			// enum name.
			if(eReportType == EOCReportTypes.PresentationRun)
				strResult = "presentation_run";
			else if(eReportType == EOCReportTypes.Transcript)
				strResult = "transcript";
			else
				strResult = eReportType.ToString();

			return strResult;
		}

	

		//
		// FillFormatter(): Text for error formatting.
		//
		protected override void FillFormatter()
		{
			ArrayList		list = null;

			// The base messages go in first, so the strings appended below land at the indices
			// given by the EF_ constants.
			base.FillFormatter();
			if(m_errFormatter != null)
				list = m_errFormatter.FormatStrings;
            if (list != null)
            {
                list.Add("The file is not a valid XML transcript report. Unable to find the Report node: filename = %1");
                list.Add("Unused error 2");
                list.Add("Unused error 3");
                list.Add("Unused error 4");
                list.Add("Unused error 5");
                list.Add("Unused error 6");
                list.Add("Unused error 7");
                list.Add("Unused error 8");
            }
		}

		#endregion METHODS
		
		#region ACCESSORS
		public COCBaseReportSettings ReportSettings
		{
			get
			{
				return m_reportSettings;
			}
			set
			{
				m_reportSettings = value;
			}
		}

		public EOCReportTypes ReportType
		{
			set
			{
				m_eReportType = value;
			}
			get 
			{
				return m_eReportType;
			}
		}

		public CREHighlighters Highlighters
		{
			get
			{
				return m_reHighlighters;
			}
		}

		public bool PrintColorKey
		{
			get
			{
				bool result = false;
				// With no settings object the key defaults to false, which is written as "no".
				if(m_reportSettings == null)
					return result;
				else
				{
					result = m_reportSettings.PrintColorKey;
				}
				return result;
			}
		}


		#endregion ACCESSORS

		#region MEMBERS
		/// <summary>
		/// Created by the constructor and emptied by Clear; it is only replaced by derived code.
		/// </summary>
		protected CREHighlighters m_reHighlighters;					// Highlighters

		#endregion MEMBERS
	}

	/// <summary>
	/// A presentation-run report. It adds style, cover, logo, presentations and times to the base
	/// Report element.
	/// </summary>
	public class CRGPresentationRun : CRGFile
	{
		private const string XML_ATTRIBUTE_REPORT_STYLE = "format";
		private const string XML_ATTRIBUTE_LOGO_FILESPEC = "imageurl";
		private const string XML_ATTRIBUTE_COVER_TITLE = "coverTitle";
		private const string XML_ATTRIBUTE_COVER_ID = "coverId";

		protected EOCPresentationRunReportStyles	m_eStyle;
		protected string							m_strCoverTitle = "";
		protected string							m_strCoverId = "";
		protected CREPresentations					m_rePresentations = new CREPresentations();
		protected CRETimes							m_reTimes = new CRETimes();

		#region CONSTRUCTORS/DESTRUCTOR
		public CRGPresentationRun() : base()
		{
			// Setting the type here makes the base ToXmlNode write type="presentation_run".
			m_eReportType = EOCReportTypes.PresentationRun;

			// Wire up MuleEvents
			m_sysEventTrigger.Attach(m_rePresentations.SysEventTrigger);

			// sort
			m_rePresentations.Comparer = new COCXmlComparer();
			// Presentations keep their insertion order, unlike transcripts, which are kept sorted.
			m_rePresentations.KeepSorted = false;
		}
		#endregion CONSTRUCTORS/DESTRUCTOR

		#region MANDATORY METHODS
		// 
		//	Compare()
		//
		// Return  -1 if this is < Searchthis
		// Return   0 if this is = Searchthis
		// Return   1 if this is > Searchthis
		//
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		}
		#endregion MANDATORY METHODS

		#region MANDATORY COXMLFILE METHODS
		//
		// Clear()
		//
		public override void Clear()
		{
			// Clears its own collection first and then the base highlighters.
			if(m_rePresentations != null)
				m_rePresentations.Clear();
			
			base.Clear();
		}
		
		//
		//	ToXmlNode()  
		//
		// Return a valid XML node representing us, or null upon of an error.
		//
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			XmlElement			xmlElement = null;
			XmlNode				xmlNode = null;
			bool				bResult = false;

			while(true)
			{
				// The base element comes first, with its type, color key and highlighters. Style
				// is written as its lower-cased enum name.
				if(((xmlElement = (XmlElement) base.ToXmlNode(xmlDocument, strName)) == null) 
					|| !AddAttribute(xmlElement, CRGPresentationRun.XML_ATTRIBUTE_REPORT_STYLE, Style.ToString().ToLower()) 
					|| !AddAttribute(xmlElement, CRGPresentationRun.XML_ATTRIBUTE_COVER_TITLE, CoverTitle)  
					|| !AddAttribute(xmlElement, CRGPresentationRun.XML_ATTRIBUTE_COVER_ID, CoverId)  
					|| !AddAttribute(xmlElement, CRGPresentationRun.XML_ATTRIBUTE_LOGO_FILESPEC, GetLogoFileSpec())
					)
					break;

				// Add in the presentations
				if((m_rePresentations != null) && (m_rePresentations.Count > 0))
				{
					// A presentations node that fails to build makes the whole report null. A
					// times node that fails, below, is only skipped.
					if ((xmlNode = m_rePresentations.ToXmlNode(xmlDocument, "")) == null)
						break;

					xmlElement.AppendChild(xmlNode);
				}
				// add in times
				if((m_reTimes != null) && (m_reTimes.Count > 0))
				{
					if((xmlNode = m_reTimes.ToXmlNode(xmlDocument, "")) != null)
						xmlElement.AppendChild(xmlNode);
				}
				bResult = true;
				break;
			}
			
			if(!bResult)
				return null;
 
			return xmlElement;
		}
		#endregion MANDATORY COXMLFILE METHODS

		#region ACCESSORS
		public string CoverTitle
		{
			get
			{
				return m_strCoverTitle;
			}
			set
			{
				m_strCoverTitle = value;
			}
		}

		public string CoverId
		{
			get
			{
				return m_strCoverId;
			}
			set
			{
				m_strCoverId = value;
			}
		}
		
     
        public CREPresentations Presentations
        {
            get
            {
                return m_rePresentations;
            }
        }
        public CRETimes Times
        {
            get
            {
                return m_reTimes;
            }
        }
		public EOCPresentationRunReportStyles Style
		{
			set
			{
				m_eStyle = value;
			}
			get 
			{
				return m_eStyle;
			}
		}
		#endregion ACCESSORS
	}
	
	/// <summary>
	/// A transcript report. It adds style, cover, font settings, logo, transcripts and times to the
	/// base Report element.
	/// </summary>
	public class CRGTranscript : CRGFile
	{
		private const string XML_ATTRIBUTE_REPORT_STYLE = "format";
		private const string XML_ATTRIBUTE_LOGO_FILESPEC = "imageurl";
		private const string XML_ATTRIBUTE_COVER_TITLE = "coverTitle";
		private const string XML_ATTRIBUTE_COVER_ID = "coverId";
		private const string XML_ATTRIBUTE_FIRST_PAGE_FULL = "firstPageFull";
		private const string XML_ATTRIBUTE_FONT_NAME = "fontName";
		private const string XML_ATTRIBUTE_FONT_SIZE = "fontSize";
		private const string XML_ATTRIBUTE_CONDENSED_FONT_NAME = "condensedFontName";
		private const string XML_ATTRIBUTE_CONDENSED_FONT_SIZE = "condensedFontSize";
		private const string XML_ATTRIBUTE_WORD_WRAP_ENABLED = "wordWrapEnabled";
		private const string XML_ATTRIBUTE_HIGHLIGHT_TRANSCRIPT_TEXT = "highlightTranscriptText";
		private const string XML_ATTRIBUTE_MIN_HIGHLIGHT_LIGHTNESS = "minHighlightLightness";
		
		protected EOCTranscriptReportStyles				m_eStyle;			
		protected string								m_strCoverTitle = "";
        protected string								m_strCoverId = "";
		protected CRETranscripts						m_reTranscripts = new CRETranscripts();
		protected CRETimes								m_reTimes = new CRETimes();
		
		#region CONSTRUCTORS/DESTRUCTOR
		public CRGTranscript() : base()
		{
			// Makes the base write type="transcript".
			m_eReportType = EOCReportTypes.Transcript;
			
			// Wire up MuleEvents
			m_sysEventTrigger.Attach(m_reTranscripts.SysEventTrigger);

			// sort
			m_reTranscripts.Comparer = new COCXmlComparer();

			// Transcripts are kept sorted by the comparer set just above.
			m_reTranscripts.KeepSorted = true;
		}
		#endregion CONSTRUCTORS/DESTRUCTOR

		#region MANDATORY METHODS
		// 
		//	Compare()
		//
		// Return  -1 if this is < Searchthis
		// Return   0 if this is = Searchthis
		// Return   1 if this is > Searchthis
		//
		// Not used
		public override int Compare(COCXmlBase xmlBase, long lSortOn)
		{
			return -1;
		}
		#endregion MANDATORY METHODS

		#region MANDATORY COXMLFILE METHODS
		// 
		//	Clear()
		//
		public override void  Clear()
		{
			if(m_reTranscripts != null)
				m_reTranscripts.Clear();
			
			base.Clear();
		}
		
		//
		//	ToXmlNode()  
		//
		// Return a valid XML node representing us, or null upon of an error.
		//
		public override XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
		{
			COCTranscriptReportSettings		transcriptReportSettings = null;
			XmlElement						xmlElement = null;
			XmlNode							xmlNode = null;
			string							strAttribute = "";
			bool							bResult = false;
	
			// typecast to actual here.
			if(ReportSettings != null)
				transcriptReportSettings = (COCTranscriptReportSettings)ReportSettings;

			// Other style values leave the format attribute as an empty string.
			if(this.Style == EOCTranscriptReportStyles.Condensed)
				strAttribute = "condensed";
			else if(this.Style == EOCTranscriptReportStyles.CondensedVertical)
				strAttribute = "condensedProperLayout";
			else if(this.Style == EOCTranscriptReportStyles.Standard)
				strAttribute = "standard";


			while(true)
			{
				if(((xmlElement = (XmlElement) base.ToXmlNode(xmlDocument, strName)) == null) 
					|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_REPORT_STYLE, strAttribute) 
					|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_COVER_TITLE, this.CoverTitle)  
					|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_COVER_ID, this.CoverId)  
					)
					break;
				
				// add in the main settings
				if(transcriptReportSettings != null)
				{

					// The defaults are written back into the shared settings object, so a FontSize
					// of 0 becomes 12 there too, and it stays 12 after saving.
					if(transcriptReportSettings.FontName.Length == 0)
						transcriptReportSettings.FontName = "Arial";
					if(transcriptReportSettings.FontSize <= 0)
						transcriptReportSettings.FontSize = 12;
					if(!AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_FONT_NAME, transcriptReportSettings.FontName)
						|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_FONT_SIZE, transcriptReportSettings.FontSize)
						|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_WORD_WRAP_ENABLED, transcriptReportSettings.WordWrapEnabled)
						|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_HIGHLIGHT_TRANSCRIPT_TEXT, transcriptReportSettings.HighlightTranscriptText)
						|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_MIN_HIGHLIGHT_LIGHTNESS, transcriptReportSettings.MinHighlightLightness)
						)
						break;
				}

				
				// The condensed font and firstPageFull attributes are written only for the two
				// condensed styles; the condensed size defaults to 10.
				if((this.Style == EOCTranscriptReportStyles.Condensed) 
					|| (this.Style == EOCTranscriptReportStyles.CondensedVertical))
				{
					if(transcriptReportSettings != null)
					{
						if(transcriptReportSettings.CondensedFontName.Length == 0)
							transcriptReportSettings.CondensedFontName = "Arial";
						if(transcriptReportSettings.CondensedFontSize <= 0)
							transcriptReportSettings.CondensedFontSize = 10;
						if(!AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_CONDENSED_FONT_NAME, transcriptReportSettings.CondensedFontName)
							|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_CONDENSED_FONT_SIZE, transcriptReportSettings.CondensedFontSize)
							|| !AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_FIRST_PAGE_FULL, transcriptReportSettings.FirstPageFull)
							)
							break;
					}
				}
				
				// The logo path is added after all the settings attributes.
				if(!AddAttribute(xmlElement, CRGTranscript.XML_ATTRIBUTE_LOGO_FILESPEC, GetLogoFileSpec()))
					break;

				// Add in the transcripts
				if((m_reTranscripts != null) && (m_reTranscripts.Count > 0))
				{
					// As with presentations, a transcripts node that fails to build fails the
					// whole report, while a failed times node is skipped.
					if((xmlNode = m_reTranscripts.ToXmlNode(xmlDocument, "")) == null)
						break;
					
					xmlElement.AppendChild(xmlNode);
				}
				// add in times
				if((m_reTimes != null) && (m_reTimes.Count > 0))
				{
					if((xmlNode = m_reTimes.ToXmlNode(xmlDocument, "")) != null)
						xmlElement.AppendChild(xmlNode);
				}
				bResult = true;
				break;
			}
			
			if(!bResult)
				return null;
 
			return xmlElement;
		}
		#endregion MANDATORY COXMLFILE METHODS

		#region ACCESSORS
		public string CoverTitle
		{
			get
			{
				return m_strCoverTitle;
			}
			set
			{
				m_strCoverTitle = value;
			}
		}

		public string CoverId
		{
			get
			{
				return m_strCoverId;
			}
			set
			{
				m_strCoverId = value;
			}
		}
		/// <summary>
		/// Read-only reference; callers fill the collection in place, and ToXmlNode serializes it
		/// when it is not empty.
		/// </summary>
		public CRETranscripts Transcripts
		{
			get
			{
				return m_reTranscripts;
			}
		}
		public CRETimes Times
		{
			get
			{
				return m_reTimes;
			}
		}
		public EOCTranscriptReportStyles Style
		{
			set
			{
				m_eStyle = value;
			}
			get 
			{
				return m_eStyle;
			}
		}
		#endregion ACCESSORS
	}
}
