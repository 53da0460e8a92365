/*
 * Holds one named export profile's options: the field delimiter, the line-break replacement, value
 * concatenation, the video and closed-caption choices, the exhibit-list switches and the output
 * folder. It also keeps an ordered list of designation formats, each a pattern of # tags. Load and
 * Save move every option except Name to and from an XML settings object, under a group built from
 * Name, and give each format its own numbered group. Load keeps current values for keys that are
 * missing, renames some stored format labels, and never leaves the format list empty. The static
 * Get helpers turn enum choices into output strings or display text, and a User choice defers to a
 * string the user entered.
 */
using System;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCExportSettings
	{
		// MEMBER VARIABLES
		//=========================================================
		private const string SETTING_KEY_DELIMITER							= "delimiter";
		/// <summary>
		/// Each SETTING_KEY_ value is the literal key under the export group, and Load and Save
		/// both use it. Changing a value means Load no longer finds whatever an existing settings
		/// file stored under the old text.
		/// </summary>
		private const string SETTING_KEY_ADD_QUOTES							= "addQuotes";
		private const string SETTING_KEY_SUB_NOTEBOOKS						= "includeSubNotebooks";
		private const string SETTING_KEY_USE_DEFAULTS						= "applyDefaults";
		private const string SETTING_KEY_OUTPUT_FOLDER						= "outputFolder";
		private const string SETTING_KEY_AUTO_FILENAMES						= "autoFilenames";
		private const string SETTING_KEY_CONFIRM_OVERWRITE					= "confirmOverwrite";
		private const string SETTING_KEY_CRLF_REPLACEMENT					= "crlfReplacement";
		private const string SETTING_KEY_USER_CRLF_REPLACEMENT				= "userCRLF";
		private const string SETTING_KEY_INCLUDE_DEPOSITIONS				= "includeDepositions";
		private const string SETTING_KEY_INCLUDE_TREATMENTS					= "includeTreatments";
		private const string SETTING_KEY_REFRESH_SOURCE						= "refreshSource";
		private const string SETTING_KEY_CONCATENATOR						= "concatenator";
		private const string SETTING_KEY_CONCATENATE						= "concatenate";
		private const string SETTING_KEY_USER_CONCATENATOR					= "userConcatenator";
		private const string SETTING_KEY_VIDEO_FORMAT						= "videoFormat";
		private const string SETTING_KEY_DESIGNATION_FORMAT_INDEX			= "designationFormatIndex";
		private const string SETTING_KEY_SINGLE_OUTPUT_FILE					= "singleOutputFile";
		private const string SETTING_KEY_WMV_PROFILE						= "wmvProfile";
		private const string SETTING_KEY_MPEG_BITRATE						= "mpegBitrateKbps";
		private const string SETTING_KEY_DESIGNATION_FORMAT_BASE			= "designationFormat";
		private const string SETTING_KEY_INCLUDE_DOCUMENTS_IN_EXHIBITLIST	= "includeDocumentsInExibitList";
		private const string SETTING_KEY_INCLUDE_VIDEO_IN_EXHIBITLIST		= "includeVideoInExibitList";
		private const string SETTING_KEY_INCLUDE_TRANSCRIPTS_IN_EXHIBITLIST	= "includeTranscriptsInExibitList";
		private const string SETTING_KEY_INCLUDE_CLOSED_CAPTIONS			= "includeClosedCaptions";
		private const string SETTING_KEY_USE_HIGHLIGHTERS_IN_CLOSED_CAPTIONS= "useHighlightsInClosedCaptions";
		private const string SETTING_KEY_CLOSED_CAPTION_FORMAT				= "closedCaptionFormat";
		//=========================================================
		private const string DESIGNATION_FORMAT_ATTRIBUTE_LABEL				= "label";
		/// <summary>
		/// Attribute names read and written inside each numbered format group (designationFormat1,
		/// designationFormat2, and so on). These are separate from the plain keys above.
		/// </summary>
		private const string DESIGNATION_FORMAT_ATTRIBUTE_FORMAT			= "format";
		private const string DESIGNATION_FORMAT_ATTRIBUTE_TITLE				= "includeTitle";
		private const string DESIGNATION_FORMAT_ATTRIBUTE_TRANSCRIPT		= "includeTranscript";
		private const string DESIGNATION_FORMAT_ATTRIBUTE_SINGLE_LINE		= "singleLine";

		/// <summary>
		/// Tags that may appear in a designation format string. For example, the built-in "#FP:#FL
		/// - #LP:#LL" combines first page and line with last page and line.
		/// </summary>
		public const string DESIGNATION_TAG_FIRST_PAGE 						= "#FP";
		public const string DESIGNATION_TAG_FIRST_LINE 						= "#FL";
		public const string DESIGNATION_TAG_LAST_PAGE 						= "#LP";
		public const string DESIGNATION_TAG_LAST_LINE 						= "#LL";
		public const string DESIGNATION_TAG_DEPONENT_ID 					= "#DP";
		public const string DESIGNATION_TAG_HIGHLIGHTER_ID 					= "#HL";
		public const string DESIGNATION_TAG_START_TIME_TUNED				= "#ST";
		public const string DESIGNATION_TAG_END_TIME_TUNED					= "#ET";
		public const string DESIGNATION_TAG_BOXED_DEPONENT_ID				= "#BDP";
		public const string DESIGNATION_TAG_BOXED_HIGHLIGHTER_ID			= "#BHL";
		//=========================================================

		private
		COCSysEventTrigger						m_sysEventTrigger				= new COCSysEventTrigger();
		// ------------------------------------> DO NOT CHANGE ORDER BELOW THIS LINE <------------
		private EOCExportDelimiters				m_eDelimiter					= EOCExportDelimiters.Tab;
		private EFenbeRixFormats					m_eVideoFormat					= EFenbeRixFormats.MPEG1;
		private EOCExportCRLF					m_eCRLFReplacement				= EOCExportCRLF.Pipe;
		private EOCExportConcatenators			m_eConcatenator					= EOCExportConcatenators.Comma;
		/// <summary>
		/// Owned by this object and rebuilt by Clear, Load and Copy. The DesignationFormats
		/// property hands out this same instance, so callers who change it change these settings.
		/// </summary>
		private COCExportDesignationFormats		m_designationFormats			= new COCExportDesignationFormats();
		private bool							m_bAddQuotes					= false;
		private bool							m_bAutoFilenames				= true;
		private bool 							m_bSubNotebooks					= false;
		private bool 							m_bUseDefaults					= false;
		private bool							m_bConfirmOverwrite				= false;
		private bool							m_bSingleOutputFile				= false;
		private bool							m_bIncludeDepositions			= false;
		private bool							m_bConcatenate					= false;
		private bool							m_bRefreshSource				= true;
		private string							m_strName						= "";
		private string							m_strUserCRLF					= "";
		private string							m_strUserConcatenator			= "";
		private bool							m_bIncludeTreatments			= true;
		/// <summary>
		/// Zero-based position in m_designationFormats. Neither Load nor the property setter checks
		/// it; GetDesignationFormat resets it to 0 when it is out of range.
		/// </summary>
		private int								m_iDesignationFormatIndex		= 0;
		protected string						m_strOutputFolder				= "";
		private string							m_selectedWMVProfile			= "";
		/// <summary>
		/// The same 768 value is restored by Clear, and Load falls back to it when the key is
		/// absent.
		/// </summary>
		private double							m_mpegBitrateKbps				= 768;
		private bool							m_bIncludeDocumentsInExhibitList= true;
		private bool							m_bIncludeVideosInExhibitList	= true;
		private bool							m_bIncludeTranscriptsInExhibitList = true;
		private bool							m_bIncludeClosedCaptions		= false;
		private bool							m_bUseHighlightersInClosedCaptions = false;
		private string							m_closedCaptionFormat			= "WebVTT";
		// ------------------------------------> DO NOT CHANGE ORDER ABOVE THIS LINE <------------
		// ------------------------------------> PLACE NEW VARIABLES BELOW THIS LINE <------------
		// ------------------------------------> PLACE NEW VARIABLES ABOVE THIS LINE <------------
		
		// CONSTRUCTORS
		//*********************************************************
		public COCExportSettings()
		{
			// Each instance gets its own event trigger from the field initializer; Initialize only
			// names it.
			Initialize();
		}
	
		//*********************************************************
		public COCExportSettings(COCExportSettings sourceSettings)
		{
			Initialize();
			// A null source leaves every field at its initializer default rather than throwing.
			if (sourceSettings != null)
			{
				Copy(sourceSettings);
			}
		}

		// PUBLIC MEMBER FUNCTIONS
		//*********************************************************
		public
		void Copy( COCExportSettings sourceSettings )
		{
			// Goes through the public properties for most values. This method reads sourceSettings
			// without a null check, so a null argument throws; the copy constructor guards against
			// that itself. The event trigger is not copied, so each object keeps its own.
			this.Name						= sourceSettings.Name;
			this.AddQuotes					= sourceSettings.AddQuotes;
			this.Delimiter					= sourceSettings.Delimiter;
			this.SubNotebooks				= sourceSettings.SubNotebooks;
			this.UseDefaults				= sourceSettings.UseDefaults;
			this.CRLFReplacement			= sourceSettings.CRLFReplacement;
			this.VideoFormat				= sourceSettings.VideoFormat;
			this.UserCRLF					= sourceSettings.UserCRLF;
			this.OutputFolder				= sourceSettings.OutputFolder;
			this.IncludeDepositions			= sourceSettings.IncludeDepositions;
			this.IncludeTreatments			= sourceSettings.IncludeTreatments;
			this.AutoFilenames				= sourceSettings.AutoFilenames;
			this.ConfirmOverwrite			= sourceSettings.ConfirmOverwrite;
			this.SingleOutputFile			= sourceSettings.SingleOutputFile;
			this.RefreshSource				= sourceSettings.RefreshSource;
			this.Concatenate				= sourceSettings.Concatenate;
			this.Concatenator				= sourceSettings.Concatenator;
			this.UserConcatenator			= sourceSettings.UserConcatenator;
			// Assigns the field directly, so the index is copied as stored, even if it is out of
			// range for the copied list.
			this.m_iDesignationFormatIndex	= sourceSettings.DesignationFormatIndex;
			this.SelectedWMVProfile			= sourceSettings.SelectedWMVProfile;
			this.MpegBitrateKbps			= sourceSettings.MpegBitrateKbps;
			this.IncludeDocumentsInExhibitList	= sourceSettings.IncludeDocumentsInExhibitList;
			this.IncludeVideosInExhibitList		= sourceSettings.IncludeVideosInExhibitList;
			this.IncludeTranscriptsInExhibitList = sourceSettings.IncludeTranscriptsInExhibitList;
			this.ClosedCaptionFormat			= sourceSettings.ClosedCaptionFormat;
			this.UseHighlightersInClosedCaptions = sourceSettings.UseHighlightersInClosedCaptions;
			this.IncludeClosedCaptions			= sourceSettings.IncludeClosedCaptions;

			// copy designation formats...
			m_designationFormats.Clear();
			// Each format is rebuilt through its copy constructor, so editing a format in this
			// copy never touches the source's format objects.
			if (sourceSettings.DesignationFormats != null)
			{
				foreach (COCExportDesignationFormat aFormat in sourceSettings.DesignationFormats)
				{
					m_designationFormats.Add(new COCExportDesignationFormat(aFormat));
				}
			}
		}

		//*********************************************************
		public
		void Clear()
		{
			// Resets the export options to their defaults. Name, video format, CRLF replacement
			// choice, auto filenames, confirm overwrite, single output file and refresh source
			// keep their current values.
			m_eDelimiter			= EOCExportDelimiters.Tab;
			m_bAddQuotes			= false;
			m_bSubNotebooks			= false;
			m_bUseDefaults			= false;
			m_bIncludeDepositions	= false;
			m_bIncludeTreatments	= true;
			m_bConcatenate			= false;
			m_eConcatenator			= EOCExportConcatenators.Comma;
			m_strUserConcatenator	= "";
			m_strUserCRLF			= "";
			m_strOutputFolder		= "";
			// new for v11
			m_iDesignationFormatIndex	= 0;
			m_selectedWMVProfile		= "";
			m_mpegBitrateKbps			= 768.0;
			// new for v13
			m_bIncludeDocumentsInExhibitList		= true;
			m_bIncludeVideosInExhibitList			= true;
			m_bIncludeTranscriptsInExhibitList		= true;
			// new for v 18
			m_closedCaptionFormat					= "";
			m_bUseHighlightersInClosedCaptions		= false;
			m_bIncludeClosedCaptions				= false;

			// Emptying the list before filling it leaves exactly the four built-in formats, and
			// the index of 0 then selects the first of them.
			m_designationFormats.Clear();
			FillDesignationFormats();
		}

		//*********************************************************
		public
		string GetSettingsGroupName()
		{
			// For example, Name "Trial" gives "oblaRo/local/export/Trial". An empty Name returns
			// "", and Load and Save pass that on to SetGroup unchanged.
			const string GROUP_PREFIX				= "oblaRo/local/export/";
			string	strGroupName					= "";
		
			if (m_strName.Length > 0)
			{
				strGroupName = GROUP_PREFIX + m_strName;
			}

			return strGroupName;
		}
		
		//---------------------------------------------------------
		public
		void Load(COCXmlSettings xmlSettings)
		{
			int		iFormatIndex	= 0;
			string	strGroup		= "";
			COCExportDesignationFormat designationFormat = null;
			// Stays true unless a loaded label shows the tagged format is already present. Load
			// uses it after the loop to decide whether to insert that format at the front.
			bool bShouldAppendVersion8 = true;

			// When SetGroup fails, none of the options is touched and the existing format list is
			// kept. The code after this block still runs, so an empty list is filled with the
			// defaults.
			if (xmlSettings.SetGroup(GetSettingsGroupName()))
			{
				// Unlike the other reads, a missing delimiter key falls back to Tab rather than
				// the current value. The integer is cast straight to the enum; GetDelimiter maps
				// any unlisted value to a tab.
				m_eDelimiter = (EOCExportDelimiters)xmlSettings.ReadInteger(SETTING_KEY_DELIMITER, (int)EOCExportDelimiters.Tab);
				// Each read passes the current field as its default, so a key missing from an
				// older file leaves that option unchanged.
				m_bAddQuotes						= xmlSettings.ReadBool(SETTING_KEY_ADD_QUOTES, m_bAddQuotes);
				m_bSubNotebooks						= xmlSettings.ReadBool(SETTING_KEY_SUB_NOTEBOOKS, m_bSubNotebooks);
				m_bUseDefaults						= xmlSettings.ReadBool(SETTING_KEY_USE_DEFAULTS, m_bUseDefaults);
				m_bAutoFilenames					= xmlSettings.ReadBool(SETTING_KEY_AUTO_FILENAMES, m_bAutoFilenames);
				m_bConfirmOverwrite					= xmlSettings.ReadBool(SETTING_KEY_CONFIRM_OVERWRITE, m_bConfirmOverwrite);
				m_bSingleOutputFile					= xmlSettings.ReadBool(SETTING_KEY_SINGLE_OUTPUT_FILE, m_bSingleOutputFile);
				m_eCRLFReplacement					= (EOCExportCRLF)xmlSettings.ReadInteger(SETTING_KEY_CRLF_REPLACEMENT, (int)m_eCRLFReplacement);
				m_eVideoFormat						= (EFenbeRixFormats)xmlSettings.ReadInteger(SETTING_KEY_VIDEO_FORMAT, (int)(m_eVideoFormat));
				m_strUserCRLF						= xmlSettings.Read(SETTING_KEY_USER_CRLF_REPLACEMENT, m_strUserCRLF);
				m_bIncludeDepositions				= xmlSettings.ReadBool(SETTING_KEY_INCLUDE_DEPOSITIONS, m_bIncludeDepositions);
				m_bIncludeTreatments				= xmlSettings.ReadBool(SETTING_KEY_INCLUDE_TREATMENTS, m_bIncludeTreatments);
				m_bRefreshSource					= xmlSettings.ReadBool(SETTING_KEY_REFRESH_SOURCE, m_bRefreshSource);
				// v3 settings
				m_bConcatenate						= xmlSettings.ReadBool(SETTING_KEY_CONCATENATE, m_bConcatenate);
				m_eConcatenator						= (EOCExportConcatenators)xmlSettings.ReadInteger(SETTING_KEY_CONCATENATOR, (int)m_eConcatenator);
				m_strUserConcatenator				= xmlSettings.Read	(SETTING_KEY_USER_CONCATENATOR, m_strUserConcatenator);
				// v11 settings
				m_iDesignationFormatIndex			= xmlSettings.ReadInteger(SETTING_KEY_DESIGNATION_FORMAT_INDEX, m_iDesignationFormatIndex);
				m_strOutputFolder					= xmlSettings.Read	(SETTING_KEY_OUTPUT_FOLDER, m_strOutputFolder);
				m_selectedWMVProfile				= xmlSettings.Read	(SETTING_KEY_WMV_PROFILE, m_selectedWMVProfile);
				m_mpegBitrateKbps					= xmlSettings.ReadDouble(SETTING_KEY_MPEG_BITRATE, m_mpegBitrateKbps);
				// v13 settings
				m_bIncludeDocumentsInExhibitList	= xmlSettings.ReadBool(SETTING_KEY_INCLUDE_DOCUMENTS_IN_EXHIBITLIST, m_bIncludeDocumentsInExhibitList);
				m_bIncludeVideosInExhibitList		= xmlSettings.ReadBool(SETTING_KEY_INCLUDE_VIDEO_IN_EXHIBITLIST, m_bIncludeVideosInExhibitList);
				m_bIncludeTranscriptsInExhibitList  = xmlSettings.ReadBool(SETTING_KEY_INCLUDE_TRANSCRIPTS_IN_EXHIBITLIST, m_bIncludeTranscriptsInExhibitList);
				//v18 settings
				m_bIncludeClosedCaptions			= xmlSettings.ReadBool(SETTING_KEY_INCLUDE_CLOSED_CAPTIONS, m_bIncludeClosedCaptions);
				m_bUseHighlightersInClosedCaptions  = xmlSettings.ReadBool(SETTING_KEY_USE_HIGHLIGHTERS_IN_CLOSED_CAPTIONS, m_bUseHighlightersInClosedCaptions);
				m_closedCaptionFormat				= xmlSettings.Read(SETTING_KEY_CLOSED_CAPTION_FORMAT, m_closedCaptionFormat);

				// The stored formats replace the current list completely. Groups
				// designationFormat1 through designationFormat99 are tried in order, so at most 99
				// are read.
				m_designationFormats.Clear();
				for (iFormatIndex = 1; iFormatIndex < 100; iFormatIndex++)
				{
					designationFormat = new COCExportDesignationFormat();
					strGroup = SETTING_KEY_DESIGNATION_FORMAT_BASE + iFormatIndex.ToString();
					designationFormat.Format							= xmlSettings.Read	(strGroup, DESIGNATION_FORMAT_ATTRIBUTE_FORMAT, "");
					// Reading stops at the first group with no format text. If groups 1 and 3
					// exist but 2 is empty, only group 1 is loaded.
					if (designationFormat.Format.Length <= 0)
						break;

					designationFormat.Label								= xmlSettings.Read	(strGroup, DESIGNATION_FORMAT_ATTRIBUTE_LABEL, "");
					designationFormat.IncludeTitle						= xmlSettings.ReadBool(strGroup, DESIGNATION_FORMAT_ATTRIBUTE_TITLE, designationFormat.IncludeTitle);
					designationFormat.IncludeTranscript					= xmlSettings.ReadBool(strGroup, DESIGNATION_FORMAT_ATTRIBUTE_TRANSCRIPT, designationFormat.IncludeTranscript);
					designationFormat.SingleLine						= xmlSettings.ReadBool(strGroup, DESIGNATION_FORMAT_ATTRIBUTE_SINGLE_LINE, designationFormat.SingleLine);

					// A format stored without a label is listed under its own format string.
					if (designationFormat.Label.Length == 0)
						designationFormat.Label = designationFormat.Format;

					// The comparisons ignore case. An old "Standard Tagged Format" entry is
					// relabeled and counts as the tagged format already being present. "Standard
					// Tab Delimited" only gets the new label and does not stop the insert below.
					if (string.Compare(designationFormat.Label, "Standard Tagged Format", true) == 0)
					{
						bShouldAppendVersion8 = false;
						designationFormat.Label = "OblaRo Designation Format";
					}
					else if (string.Compare(designationFormat.Label, "Standard Tab Delimited", true) == 0)
					{
						designationFormat.Label = "Tab delimited (won't re-import)";
					}
					else if (string.Compare(designationFormat.Label, "OblaRo Designation Format", true) == 0)
					{
						bShouldAppendVersion8 = false;
					}

					m_designationFormats.Add(designationFormat);
				}
			} // end if export group existed

			// Runs even when the group was not found, so a new name or an empty file still ends
			// with four usable formats.
			if (m_designationFormats.Count == 0)	
			{ // use default formats
				FillDesignationFormats();
			}
			else if (bShouldAppendVersion8)
			{ // add version 8 format at index 0
				// Example: a file holding one format labeled "Standard Tab Delimited" loads it as
				// "Tab delimited (won't re-import)". The flag stays true, so this tagged format is
				// inserted in front and the list has two entries. Insert(0) moves every loaded
				// format up one position; the stored index is not adjusted.
				designationFormat = new COCExportDesignationFormat();
				designationFormat.Format = "#FP #FL #LP #LL #ST #ET #BDP #BHL";
				designationFormat.Label = "OblaRo Designation Format";
				designationFormat.IncludeTranscript = false;
				this.m_designationFormats.Insert(0, designationFormat);
			}
		}

		//---------------------------------------------------------
		public
		void Save(COCXmlSettings xmlSettings)
		{
			// Numbering starts at 1 to match the loop in Load. The first list entry is written as
			// designationFormat1, and so on in list order.
			int		iFormatIndex	= 1;
			string	strGroup		= "";
		
			// Writes to the same Name-derived group that Load reads. Name itself is never written,
			// because it selects the group.
			if (xmlSettings.SetGroup(GetSettingsGroupName()))
			{
				xmlSettings.Write(SETTING_KEY_DELIMITER,					(int)Delimiter);
				xmlSettings.Write(SETTING_KEY_ADD_QUOTES,					m_bAddQuotes);
				xmlSettings.Write(SETTING_KEY_SUB_NOTEBOOKS,				m_bSubNotebooks);
				xmlSettings.Write(SETTING_KEY_USE_DEFAULTS,					m_bUseDefaults);
				xmlSettings.Write(SETTING_KEY_AUTO_FILENAMES,				m_bAutoFilenames);
				xmlSettings.Write(SETTING_KEY_CRLF_REPLACEMENT,				(int)m_eCRLFReplacement);
				xmlSettings.Write(SETTING_KEY_USER_CRLF_REPLACEMENT,		m_strUserCRLF);
				// v3 settings
				xmlSettings.Write(SETTING_KEY_CONCATENATE,					m_bConcatenate);
				xmlSettings.Write(SETTING_KEY_CONCATENATOR,					(int)m_eConcatenator);
				xmlSettings.Write(SETTING_KEY_USER_CONCATENATOR,			m_strUserConcatenator);
				xmlSettings.Write(SETTING_KEY_CONFIRM_OVERWRITE,			m_bConfirmOverwrite);
				xmlSettings.Write(SETTING_KEY_SINGLE_OUTPUT_FILE,			m_bSingleOutputFile);
				xmlSettings.Write(SETTING_KEY_VIDEO_FORMAT,					(int)m_eVideoFormat);
				xmlSettings.Write(SETTING_KEY_INCLUDE_DEPOSITIONS,			m_bIncludeDepositions);
				xmlSettings.Write(SETTING_KEY_INCLUDE_TREATMENTS,			m_bIncludeTreatments);
				xmlSettings.Write(SETTING_KEY_REFRESH_SOURCE,				m_bRefreshSource);
				// version 11 settings
				xmlSettings.Write(SETTING_KEY_DESIGNATION_FORMAT_INDEX,		m_iDesignationFormatIndex);
				xmlSettings.Write(SETTING_KEY_OUTPUT_FOLDER,				m_strOutputFolder);
				// version 13 settings
				xmlSettings.Write(SETTING_KEY_INCLUDE_DOCUMENTS_IN_EXHIBITLIST,	m_bIncludeDocumentsInExhibitList);
				xmlSettings.Write(SETTING_KEY_INCLUDE_VIDEO_IN_EXHIBITLIST,		m_bIncludeVideosInExhibitList);
				xmlSettings.Write(SETTING_KEY_INCLUDE_TRANSCRIPTS_IN_EXHIBITLIST, m_bIncludeTranscriptsInExhibitList);

				// version 18 settings
				xmlSettings.Write(SETTING_KEY_INCLUDE_CLOSED_CAPTIONS,			m_bIncludeClosedCaptions);
				xmlSettings.Write(SETTING_KEY_USE_HIGHLIGHTERS_IN_CLOSED_CAPTIONS,m_bUseHighlightersInClosedCaptions);
				xmlSettings.Write(SETTING_KEY_CLOSED_CAPTION_FORMAT,			m_closedCaptionFormat);

				xmlSettings.Write(SETTING_KEY_WMV_PROFILE,					m_selectedWMVProfile);
				xmlSettings.Write(SETTING_KEY_MPEG_BITRATE,					m_mpegBitrateKbps);

				// Every format in the list is saved, including built-in defaults and any inserted
				// tagged format. On the next Load the "OblaRo Designation Format" label is found,
				// so that format is not inserted a second time.
				foreach (COCExportDesignationFormat designationFormat in m_designationFormats)
				{
					strGroup = SETTING_KEY_DESIGNATION_FORMAT_BASE + iFormatIndex.ToString();
					xmlSettings.Write(strGroup,	DESIGNATION_FORMAT_ATTRIBUTE_LABEL,			designationFormat.Label);
					xmlSettings.Write(strGroup,	DESIGNATION_FORMAT_ATTRIBUTE_FORMAT,		designationFormat.Format);
					xmlSettings.Write(strGroup,	DESIGNATION_FORMAT_ATTRIBUTE_TITLE,			(bool)designationFormat.IncludeTitle);
					xmlSettings.Write(strGroup,	DESIGNATION_FORMAT_ATTRIBUTE_TRANSCRIPT,	(bool)designationFormat.IncludeTranscript);
					xmlSettings.Write(strGroup,	DESIGNATION_FORMAT_ATTRIBUTE_SINGLE_LINE,	(bool)designationFormat.SingleLine);

					iFormatIndex++;
				}
			}
		}

		//---------------------------------------------------------
		public
		string GetDelimiter()
		{
			// Uses the stored enum through the static overload. For example, Pipe gives "|".
			return GetDelimiter(this.Delimiter);
		}

		//---------------------------------------------------------
		static
		public
		string GetDelimiter(EOCExportDelimiters eDelimiter)
		{
			// Tab shares the default branch, so an undefined enum value read from settings also
			// produces a tab.
			switch (eDelimiter)
			{
			case EOCExportDelimiters.Comma			: return ",";
			case EOCExportDelimiters.Pipe			: return "|";
			case EOCExportDelimiters.Tab			: 
			default									: return "\t";
			}
		}

		//*********************************************************
		public
		COCExportDesignationFormat GetDesignationFormat()
		{
			COCExportDesignationFormat designationFormat	= null;

			// An empty list is filled on demand, so after this call the list has entries unless
			// the fill adds nothing. Null is returned only when the list is still empty.
			if (m_designationFormats.Count == 0) 
				FillDesignationFormats();
			if (m_designationFormats.Count > 0)
			{
				// An out-of-range index is written back as 0, so this getter has the side effect
				// of correcting DesignationFormatIndex. With four formats and an index of 7, the
				// index becomes 0 and the first format is returned.
				if ((m_iDesignationFormatIndex < 0) || (m_iDesignationFormatIndex >= m_designationFormats.Count))
					m_iDesignationFormatIndex = 0;
				designationFormat = m_designationFormats[m_iDesignationFormatIndex];
			}

			return designationFormat;
		}

		//*********************************************************
		public
		string GetCRLFReplacement()
		{
			// With User chosen, the user string is returned as is, even when it is empty.
			if (CRLFReplacement == EOCExportCRLF.User)
			{
				return m_strUserCRLF;
			}

			return GetCRLFReplacement(m_eCRLFReplacement);
		}

		//---------------------------------------------------------
		static
		public
		string GetCRLFReplacement(EOCExportCRLF eReplacement)
		{
			switch (eReplacement)
			{
			case EOCExportCRLF.HTML					: return "<BR>";									// hard-coded, because this is what we intend to support
			// A one-character string holding character 11 (vertical tab), built from the char
			// code.
			case EOCExportCRLF.Summation			: return "" + ((char)0x0B);							// insert char(11)
			case EOCExportCRLF.Space				: return " ";
			case EOCExportCRLF.Pipe					: return "|";
			case EOCExportCRLF.None					: return "";
			case EOCExportCRLF.User					:
			default									: return "";
			}
		}

		//*********************************************************
		public
		string GetConcatenator()
		{
			// Follows the same rule as GetCRLFReplacement: User returns the user-entered string,
			// and any other choice uses the fixed mapping.
			if (Concatenator == EOCExportConcatenators.User)
			{
				return m_strUserConcatenator;
			}

			return GetConcatenator(m_eConcatenator);
		}

		//---------------------------------------------------------
		static
		public
		string GetConcatenator(EOCExportConcatenators eConcatenator)
		{
			switch (eConcatenator)
			{
			case EOCExportConcatenators.Comma	:	return ",";
			case EOCExportConcatenators.Semicolon:	return ";";
			case EOCExportConcatenators.Pipe	:	return "|";
			case EOCExportConcatenators.Tilde	:	return "~";
			// HardReturn joins values with a two-character carriage return and line feed.
			case EOCExportConcatenators.HardReturn:	return "\r\n";
			case EOCExportConcatenators.User	:
			// User falls to the default branch here because its string lives on the instance; only
			// the instance overload above returns it.
			default								:	return "";
			}
		}

		//**********************************************************
		static
		public
		string GetDisplayText(EOCExportCRLF eReplacement)
		{
			switch (eReplacement)
			{
			case EOCExportCRLF.HTML:			return "<BR>";										// hard-coded because this is what we support...
			// Shows a readable label rather than the invisible character that GetCRLFReplacement
			// returns for this choice.
			case EOCExportCRLF.Summation:		return "Summation [0xB]";	
			case EOCExportCRLF.None				:
			case EOCExportCRLF.User				:
			// Other choices show the enum name from ToString; for example, Space shows "Space" and
			// Pipe shows "Pipe".
			default								:	return eReplacement.ToString();
			}
		}
		//**********************************************************
		static
		public
		string GetDisplayText(EOCExportConcatenators eConcatenator)
		{
			switch (eConcatenator)
			{
			// multi-word tags need to be explicitly handled...
			case EOCExportConcatenators.HardReturn:		return "Hard Return";
			// Any choice not listed here, such as Semicolon, also shows its enum name through the
			// default branch.
			case EOCExportConcatenators.Comma:
			case EOCExportConcatenators.Pipe:
			case EOCExportConcatenators.Tilde:
			case EOCExportConcatenators.User:
			default										:	return eConcatenator.ToString();
			}
		}

		// PROTECTED MEMBER FUNCTIONS
		//*********************************************************
		private
		void	Initialize()
		{
			// Called from both constructors before any copy, so a copied object gets the same
			// trigger name as a new one.
			m_sysEventTrigger.Name			= "Export Settings";
		}

		//---------------------------------------------------------
		public
		void FillDesignationFormats()
		{
			// Appends the four built-in formats without clearing the list first. Clear and Load
			// empty the list before calling it, and GetDesignationFormat calls it only on an empty
			// list; calling it on a filled list adds duplicates.
			COCExportDesignationFormat designationFormat = null;

			designationFormat = new COCExportDesignationFormat();
			designationFormat.Format	= "#FP #FL #LP #LL #ST #ET #BDP #BHL";
			designationFormat.Label		= "OblaRo Designation Format";
			designationFormat.IncludeTranscript = false;
			m_designationFormats.Add(designationFormat);

			designationFormat = new COCExportDesignationFormat();
			designationFormat.Format	= "#FP:#FL - #LP:#LL";
			designationFormat.Label		= "PG:LN - PG:LN no text";
			designationFormat.IncludeTranscript = false;
			m_designationFormats.Add(designationFormat);
			
			designationFormat = new COCExportDesignationFormat();
			designationFormat.Format	= "#FP:#FL - #LP:#LL";
			designationFormat.Label		= "PG:LN - PG:LN with text";
			designationFormat.IncludeTranscript = true;
			m_designationFormats.Add(designationFormat);			

			designationFormat = new COCExportDesignationFormat();
			// Uses tab characters between the tags and adds deponent and highlighter tags. It is
			// also the label that Load gives to old "Standard Tab Delimited" entries.
			designationFormat.Format	= "#FP\t#FL\t#LP\t#LL\t#DP\t#HL";
			designationFormat.Label		= "Tab delimited (won't re-import)";
			designationFormat.IncludeTranscript = false;
			m_designationFormats.Add(designationFormat);
		}

		// PUBLIC PROPERTIES
		//*********************************************************
		public
		COCSysEventTrigger				SysEventTrigger
		{
			// Read-only; the trigger is created with the object and is neither replaced by Copy
			// nor saved.
			get{return m_sysEventTrigger;}
		}

		//---------------------------------------------------------
		public
		COCExportDesignationFormats		DesignationFormats
		{
			// Returns the live list, not a copy, so adding or removing entries changes what Save
			// writes and what the index selects.
			get{return m_designationFormats;}
		}

		//---------------------------------------------------------
		public
		int			DesignationFormatIndex
		{
			get{return m_iDesignationFormatIndex;}
			// Accepts any integer; GetDesignationFormat is where an out-of-range value is
			// corrected.
			set{m_iDesignationFormatIndex = value;}
		}
	
		//---------------------------------------------------------
		public
		string	Name
		{
			get{return m_strName;}
			// Changing the name changes the group that Load and Save use, so set it before either
			// call. No null check is done here, and GetSettingsGroupName reads its Length.
			set{m_strName = value;}
		}

		//---------------------------------------------------------
		public
		EOCExportDelimiters		Delimiter
		{
			get{return m_eDelimiter;}
			// Stored as the enum; GetDelimiter turns it into the character written between fields.
			set{m_eDelimiter = value;}
		}

		//---------------------------------------------------------
		public
		EOCExportCRLF			CRLFReplacement
		{
			get{return m_eCRLFReplacement;}
			set{m_eCRLFReplacement = value;}
		}

		//---------------------------------------------------------
		public
		EOCExportConcatenators	Concatenator
		{
			get{return m_eConcatenator;}
			set{m_eConcatenator = value;}
		}

		//---------------------------------------------------------
		public
		EFenbeRixFormats			VideoFormat
		{
			get{return this.m_eVideoFormat;}
			set{this.m_eVideoFormat = value;}
		}

		//---------------------------------------------------------
		// NOTE: the user string will override what's set in the CRLFReplacement if its set to 'user'.  If
		// CRLFReplacement is NOT user, then this string is ignored.
		public
		string		UserCRLF
		{
			get{return m_strUserCRLF;}
			set{m_strUserCRLF = value;}
		}

		//---------------------------------------------------------
		// NOTE: the user string will override what's set in the Concatenator if its set to 'user'.  If
		// Concatenator is NOT user, then this string is ignored.
		public
		string		UserConcatenator
		{
			get{return m_strUserConcatenator;}
			set{m_strUserConcatenator = value;}
		}

		//---------------------------------------------------------
		public
		bool	Concatenate
		{
			// Only the flag is stored here; the joining text comes from GetConcatenator.
			get{return m_bConcatenate;}
			set{m_bConcatenate = value;}
		}

		//---------------------------------------------------------
		public
		bool		AddQuotes
		{
			get{return m_bAddQuotes;}
			set{m_bAddQuotes = value;}
		}


		//---------------------------------------------------------
		public
		bool	UseDefaults
		{
			get{return m_bUseDefaults;}
			set{m_bUseDefaults = value;}
		}

		//---------------------------------------------------------
		public
		bool	SubNotebooks
		{
			get{return m_bSubNotebooks;}
			set{m_bSubNotebooks = value;}
		}

		//---------------------------------------------------------
		public
		bool	AutoFilenames
		{
			get{return m_bAutoFilenames;}
			set{m_bAutoFilenames = value;}
		}

		//---------------------------------------------------------
		public
		bool	ConfirmOverwrite
		{
			get{return m_bConfirmOverwrite;}
			set{m_bConfirmOverwrite = value;}
		}

		//---------------------------------------------------------
		public
		bool	SingleOutputFile
		{
			get{return m_bSingleOutputFile;}
			set{m_bSingleOutputFile = value;}
		}
	
		//---------------------------------------------------------
		public
		bool	IncludeDepositions
		{
			get{return m_bIncludeDepositions;}
			set{m_bIncludeDepositions = value;}
		}

		//---------------------------------------------------------
		public
		bool	IncludeTreatments
		{
			get{return m_bIncludeTreatments;}
			set{m_bIncludeTreatments = value;}
		}

		//---------------------------------------------------------
		public
		bool	RefreshSource
		{
			get{return m_bRefreshSource;}
			set{m_bRefreshSource = value;}
		}

		//---------------------------------------------------------
		public
		string	OutputFolder
		{
			// Saved and restored as a plain string, with no check that the folder exists.
			get{return m_strOutputFolder;}
			set{m_strOutputFolder = value;}
		}

		//---------------------------------------------------------
		public
		string		SelectedWMVProfile
		{
			get{return m_selectedWMVProfile;}
			set{m_selectedWMVProfile = value;}
		}

		//---------------------------------------------------------
		public
		double MpegBitrateKbps
		{
			get{return this.m_mpegBitrateKbps;}
			// Stored as a double and saved through the double overload, so fractional rates
			// survive a save and load.
			set{this.m_mpegBitrateKbps = value;}
		}

		//---------------------------------------------------------
		public
		bool IncludeDocumentsInExhibitList
		{
			get{return this.m_bIncludeDocumentsInExhibitList;}
			set{this.m_bIncludeDocumentsInExhibitList = value;}										   
		}
	
		//---------------------------------------------------------
		public
		bool IncludeVideosInExhibitList
		{
			get{return this.m_bIncludeVideosInExhibitList;}
			set{this.m_bIncludeVideosInExhibitList = value;}										   
		}

		//---------------------------------------------------------
		public
		bool IncludeTranscriptsInExhibitList
		{
			get{return this.m_bIncludeTranscriptsInExhibitList;}
			set{this.m_bIncludeTranscriptsInExhibitList = value;}										   
		}

		//---------------------------------------------------------
		public
		bool IncludeClosedCaptions
		{
			get{return this.m_bIncludeClosedCaptions;}
			set{this.m_bIncludeClosedCaptions = value;}										   
		}

		//---------------------------------------------------------
		public
		bool UseHighlightersInClosedCaptions
		{
			get{return this.m_bUseHighlightersInClosedCaptions;}
			set{this.m_bUseHighlightersInClosedCaptions = value;}										   
		}

		//---------------------------------------------------------
		public
		string ClosedCaptionFormat
		{
			get{return this.m_closedCaptionFormat;}
			// Any string is accepted. It starts as "WebVTT" on a new object, while Clear sets it
			// to "".
			set{this.m_closedCaptionFormat = value;}										   
		}

	}
}
