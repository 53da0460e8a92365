/*
 * Keeps the transcript report's style, normal and condensed fonts, word wrap, highlighting and
 * first-page options, and loads and saves them as keyed values through COCXmlSettings on top of
 * the base report settings. Load reads each key with the field's current value as the default, so
 * a missing key leaves that field unchanged. When the base load fails, Load reads nothing and
 * returns false. Save writes the base values first and then these keys, the same order Load reads
 * them in. Clear puts every field back to its initializer value and then clears the base.
 */
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCTranscriptReportSettings : COCBaseReportSettings
	{
		/// <summary>
		/// These are the key names each value is stored under. Renaming one makes Load miss any
		/// value saved under the old name and keep the field's current value.
		/// </summary>
		private const string SETTING_KEY_REPORT_STYLE				= "Style";
		private const string SETTING_KEY_FONT_NAME					= "FontName";
		private const string SETTING_KEY_FONT_SIZE					= "FontSize";
		private const string SETTING_KEY_CONDENSED_FONT_NAME		= "CondensedFontName";
		private const string SETTING_KEY_CONDENSED_FONT_SIZE		= "CondensedFontSize";
		private const string SETTING_KEY_WORD_WRAP_ENABLED			= "WordWrapEnabled";
		private const string SETTING_KEY_HIGHLIGHT_TRANSCRIPT_TEXT	= "HighlightTranscriptText";
		private const string SETTING_KEY_MIN_HIGHLIGHT_LIGHTNESS	= "MinHighlightLightness";
		private const string SETTING_KEY_FIRST_PAGE_FULL			= "FirstPageFull";
		// --------------->  DON'T EDIT ABOVE THIS LINE  <-------------------
		protected EOCTranscriptReportStyles	m_eStyle					= EOCTranscriptReportStyles.Standard;
		protected string					m_strFontName				= "Arial";
		protected int						m_iFontSize					= 12;
		protected string					m_strCondensedFontName		= "Arial";
		protected int						m_iCondensedFontSize		= 10;
		protected bool						m_bWordWrapEnabled			= false;
		protected bool						m_bHighlightTranscriptText	= false;
		/// <summary>
		/// Read and written as a double; nothing here checks its range.
		/// </summary>
		protected double					m_dMinHighlightLightness	= 0.85;
		protected bool						m_bFirstPageFull			= false;
		// --------------->  MAKE ALL DATA CHANGES BELOW THIS LINE  <-------------------

		//*********************************************************
		public COCTranscriptReportSettings() : base()
		{}	

		//*********************************************************
		public override 
		bool Load(COCXmlSettings xmlSettings)
		{
			bool	bSuccess = false;
		
			// The base must load first; otherwise these fields keep their prior values and the
			// caller gets false.
			if (base.Load(xmlSettings))
			{
				// ReadEnum's result is cast back to the style enum, with the current style as the
				// fallback.
				m_eStyle = (EOCTranscriptReportStyles)xmlSettings.ReadEnum(SETTING_KEY_REPORT_STYLE, m_eStyle);
				m_strFontName = xmlSettings.Read(SETTING_KEY_FONT_NAME, m_strFontName);
				m_iFontSize = xmlSettings.ReadInteger(SETTING_KEY_FONT_SIZE, m_iFontSize);
				m_strCondensedFontName = xmlSettings.Read(SETTING_KEY_CONDENSED_FONT_NAME, m_strCondensedFontName);
				m_iCondensedFontSize = xmlSettings.ReadInteger(SETTING_KEY_CONDENSED_FONT_SIZE, m_iCondensedFontSize);
				m_bWordWrapEnabled = xmlSettings.ReadBool(SETTING_KEY_WORD_WRAP_ENABLED, m_bWordWrapEnabled);
				m_bHighlightTranscriptText = xmlSettings.ReadBool(SETTING_KEY_HIGHLIGHT_TRANSCRIPT_TEXT, m_bHighlightTranscriptText);
				m_dMinHighlightLightness = xmlSettings.ReadDouble(SETTING_KEY_MIN_HIGHLIGHT_LIGHTNESS, m_dMinHighlightLightness);
				m_bFirstPageFull = xmlSettings.ReadBool(SETTING_KEY_FIRST_PAGE_FULL, m_bFirstPageFull);

				bSuccess = true;
			}

			return bSuccess;
		}

		//********************************************************
		public override 
		void Save(COCXmlSettings xmlSettings)
		{
			// The base settings are written before this class's keys, matching the order in which
			// Load reads them.
			base.Save(xmlSettings);

			xmlSettings.Write(SETTING_KEY_REPORT_STYLE, m_eStyle);
			xmlSettings.Write(SETTING_KEY_FONT_NAME, m_strFontName);
			xmlSettings.Write(SETTING_KEY_FONT_SIZE, m_iFontSize);
			xmlSettings.Write(SETTING_KEY_CONDENSED_FONT_NAME, m_strCondensedFontName);
			xmlSettings.Write(SETTING_KEY_CONDENSED_FONT_SIZE, m_iCondensedFontSize);
			// The booleans go through WriteBool so they pair with the ReadBool calls in Load.
			xmlSettings.WriteBool(SETTING_KEY_WORD_WRAP_ENABLED, m_bWordWrapEnabled);
			xmlSettings.WriteBool(SETTING_KEY_HIGHLIGHT_TRANSCRIPT_TEXT, m_bHighlightTranscriptText);
			xmlSettings.Write(SETTING_KEY_MIN_HIGHLIGHT_LIGHTNESS, m_dMinHighlightLightness);
			xmlSettings.WriteBool(SETTING_KEY_FIRST_PAGE_FULL, m_bFirstPageFull);
		}

		//********************************************************
		public override
		EOCReportTypes GetReportType()								{return EOCReportTypes.Transcript;}

		//********************************************************
		public override
		void Clear()
		{
			// clear any new C# data below this line

			Style						= EOCTranscriptReportStyles.Standard;
			FontName					= "Arial";
			FontSize					= 12;
			CondensedFontName			= "Arial";
			CondensedFontSize			= 10;
			WordWrapEnabled				= false;
			HighlightTranscriptText		= false;
			// MinHighlightLightness and FirstPageFull have no setters, so Clear assigns their
			// fields directly.
			m_dMinHighlightLightness	= 0.85;
			m_bFirstPageFull			= false;

			// The base is cleared after this class's own fields are reset.
			base.Clear();
		}

		//********************************************************
		public EOCTranscriptReportStyles	Style
		{
			get{return m_eStyle;}
			set{m_eStyle = value;}
		}

		public string FontName
		{
			get{return m_strFontName;}
			set{m_strFontName = value;}
		}

		public int FontSize
		{
			get{return m_iFontSize;}
			set{m_iFontSize = value;}
		}

		public string CondensedFontName
		{
			get{return m_strCondensedFontName;}
			set{m_strCondensedFontName = value;}
		}

		public int CondensedFontSize
		{
			get{return m_iCondensedFontSize;}
			set{m_iCondensedFontSize = value;}
		}

		public bool WordWrapEnabled
		{
			get{return m_bWordWrapEnabled;}
			set{m_bWordWrapEnabled = value;}
		}

		public bool HighlightTranscriptText
		{
			get{return m_bHighlightTranscriptText;}
			set{m_bHighlightTranscriptText = value;}
		}

		/// <summary>
		/// Read-only; within this class only Load and Clear change it.
		/// </summary>
		public double MinHighlightLightness
		{
			get{return m_dMinHighlightLightness;}
		}

		/// <summary>
		/// Read-only like MinHighlightLightness; it defaults to false and is set only by Load or
		/// Clear.
		/// </summary>
		public bool FirstPageFull
		{
			get{return m_bFirstPageFull;}
		}
	}
}
