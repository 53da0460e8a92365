/*
 * Holds the options for importing delimited text: the delimiter choice, a custom expression,
 * comment characters, the line-break marker, the designation merge mode and the Bates flags. Load
 * and Save move these values through an XML settings store under a group path built from Name, so
 * Name should be set before either call. Static helpers turn the enums into the actual separator,
 * line-break string, display text and tool tips. The instance overloads apply those helpers to
 * this object's current values.
 */
using System;



using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCImportSettings
	{
		/// <summary>
		/// Exposed through SysEventTrigger; both constructors give it the same name.
		/// </summary>
		private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		/// <summary>
		/// Used only to form the settings group path; Clear leaves it untouched.
		/// </summary>
		private string m_strName				= "";

		private string m_strCommentChars		= "";
		private string m_strExpression			= "";
		private string m_strUserCRLF			= "";

		private EOCImportDelimiters m_eDelimiter = EOCImportDelimiters.Tab;
		private EOCImportCRLF m_eCRLFChars		= EOCImportCRLF.Pipe;

		private EOCDesignationMergeModes m_eDesignationMergeMode = EOCDesignationMergeModes.None;

		private bool m_bOnlyDesignations		= false;
		private bool m_bUpdatePresentations		= false;
		private bool m_bCreateBackup			= true;
		private bool m_bSkipFirstLine			= false;
		private bool m_bAssignBatesToEnd		= false;
		private bool m_bSkipExistingBates		= false;
		private bool m_bWarnOnDupeBates			= false;

		/// <summary>
		/// Load and Save look values up by these exact strings, so renaming one stops earlier saved
		/// values from being read back.
		/// </summary>
		const string SETTING_KEY_DELIMITER					= "delimiterChar";
		const string SETTING_KEY_EXPRESSION					= "expression";
		const string SETTING_KEY_COMMENT_CHARACTERS			= "charComments";
		const string SETTING_KEY_CRLF_CHAR					= "charCRLF";
		const string SETTING_KEY_USER_CRLF					= "userCRLF";
		const string SETTING_KEY_DESIGNATION_MERGE_MODE		= "designationMergeMode";
		const string SETTING_KEY_CREATE_BACKUP				= "backupOnUpdate";
		const string SETTING_KEY_UPDATE_PRESENTATIONS		= "performUpdate";
		const string SETTING_KEY_SKIP_FIRST_LINE			= "skipFirstLine";
		const string SETTING_KEY_ONLY_DESIGNATIONS			= "onlyDesignations";
		const string SETTING_KEY_BATES_ASSIGN_TO_END		= "assignBatesToEnd";
		const string SETTING_KEY_BATES_SKIP_EXISTING		= "skipExistingBates";
		const string SETTING_KEY_BATES_WARN_ON_DUPES		= "warnOnDupeBates";

		/// <summary>
		/// Clear gives a new instance a Tab delimiter, a Pipe line break, no merge and every flag
		/// false.
		/// </summary>
		public COCImportSettings()
		{
			m_sysEventTrigger.Name = "Import Settings";

			Clear();
		}

		/// <summary>
		/// A null source leaves the field initializers in place, so unlike the default constructor,
		/// CreateBackup stays true.
		/// </summary>
		public COCImportSettings(COCImportSettings O)
		{
			m_sysEventTrigger.Name = "Import Settings";

			if(O != null)
			{
				Copy(O);
			}
		}

		/// <summary>
		/// Copies every field including Name, so the copy resolves to the same settings group; the
		/// event trigger is not copied, and O must not be null.
		/// </summary>
		public void Copy(COCImportSettings O)
		{
			m_strName					= O.m_strName;
			m_strCommentChars			= O.m_strCommentChars;
			m_strExpression				= O.m_strExpression;
			m_strUserCRLF				= O.m_strUserCRLF;
			
			m_eDelimiter				= O.m_eDelimiter;
			m_eCRLFChars				= O.m_eCRLFChars;
			m_eDesignationMergeMode     = O.m_eDesignationMergeMode;

			m_bOnlyDesignations			= O.m_bOnlyDesignations;
			m_bCreateBackup				= O.m_bCreateBackup;
			m_bUpdatePresentations		= O.m_bUpdatePresentations;
			m_bSkipFirstLine			= O.m_bSkipFirstLine;
			m_bAssignBatesToEnd			= O.m_bAssignBatesToEnd;
			m_bSkipExistingBates		= O.m_bSkipExistingBates;
			m_bWarnOnDupeBates			= O.m_bWarnOnDupeBates;
		}

		/// <summary>
		/// Resets all options to their defaults but keeps Name, so a cleared instance still loads
		/// and saves under the same group.
		/// </summary>
		public void Clear()
		{
			m_strCommentChars			= "";
			m_strExpression				= "";
			m_strUserCRLF				= "";

			m_eDelimiter				= EOCImportDelimiters.Tab;
			m_eCRLFChars				= EOCImportCRLF.Pipe;
			m_eDesignationMergeMode		= EOCDesignationMergeModes.None;

			m_bCreateBackup				= false;
			m_bOnlyDesignations			= false;
			m_bUpdatePresentations		= false;
			m_bSkipFirstLine			= false;
            m_bSkipExistingBates        = false;
            m_bAssignBatesToEnd         = false;
			m_bWarnOnDupeBates			= false;
		}

		/// <summary>
		/// For Name "Depo" this gives "oblaRo/local/import/Depo"; an empty Name gives an empty
		/// string, which Load and Save pass on to SetGroup as is.
		/// </summary>
		public string GetSettingsGroupName()
		{
			if(m_strName.Length > 0)
				return "oblaRo/local/import/" + m_strName;
			else
				return "";
		}

		/// <summary>
		/// Values are read only when SetGroup succeeds. Each Read gets the current field as its
		/// fallback argument, so calling Clear or Copy beforehand decides the fallback values.
		/// </summary>
		public void Load(COCXmlSettings xmlSettings)
		{
			if(xmlSettings.SetGroup(GetSettingsGroupName()))
			{
				m_strCommentChars			= xmlSettings.Read(SETTING_KEY_COMMENT_CHARACTERS, m_strCommentChars);	
				m_strExpression				= xmlSettings.Read(SETTING_KEY_EXPRESSION, m_strExpression);	
				m_strUserCRLF				= xmlSettings.Read(SETTING_KEY_USER_CRLF, m_strUserCRLF);	
				 
				// Stored integers are cast straight to the enums with no range check, and an
				// unknown delimiter value later falls to the tab branch of GetDelimiter.
				m_eDelimiter				= (EOCImportDelimiters)xmlSettings.ReadInteger(SETTING_KEY_DELIMITER, (int)m_eDelimiter);
				m_eCRLFChars				= (EOCImportCRLF)xmlSettings.ReadInteger(SETTING_KEY_CRLF_CHAR, (int)m_eCRLFChars);	
				m_eDesignationMergeMode     = (EOCDesignationMergeModes)xmlSettings.ReadInteger(SETTING_KEY_DESIGNATION_MERGE_MODE, (int)m_eDesignationMergeMode); 

				m_bOnlyDesignations			= xmlSettings.ReadBool(SETTING_KEY_ONLY_DESIGNATIONS, m_bOnlyDesignations);	
				m_bUpdatePresentations		= xmlSettings.ReadBool(SETTING_KEY_UPDATE_PRESENTATIONS, m_bUpdatePresentations);	
				m_bCreateBackup				= xmlSettings.ReadBool(SETTING_KEY_CREATE_BACKUP, m_bCreateBackup);	
				m_bSkipFirstLine			= xmlSettings.ReadBool(SETTING_KEY_SKIP_FIRST_LINE, m_bSkipFirstLine);	
				m_bAssignBatesToEnd			= xmlSettings.ReadBool(SETTING_KEY_BATES_ASSIGN_TO_END, m_bAssignBatesToEnd);	
				m_bSkipExistingBates		= xmlSettings.ReadBool(SETTING_KEY_BATES_SKIP_EXISTING, m_bSkipExistingBates);	
				m_bWarnOnDupeBates			= xmlSettings.ReadBool(SETTING_KEY_BATES_WARN_ON_DUPES, m_bWarnOnDupeBates);	
			}
		}

		public void Save(COCXmlSettings xmlSettings)
		{
			// Uses the same group gate as Load and stores the delimiter as its integer value, so
			// Load can cast it back.
			if(xmlSettings.SetGroup(GetSettingsGroupName()))
			{
				xmlSettings.Write(SETTING_KEY_DELIMITER, (int)Delimiter);
				xmlSettings.Write(SETTING_KEY_COMMENT_CHARACTERS, m_strCommentChars);
				xmlSettings.Write(SETTING_KEY_EXPRESSION, m_strExpression);
				xmlSettings.Write(SETTING_KEY_USER_CRLF, m_strUserCRLF);
				xmlSettings.Write(SETTING_KEY_CRLF_CHAR, (int)m_eCRLFChars);
				xmlSettings.Write(SETTING_KEY_DESIGNATION_MERGE_MODE, (int)m_eDesignationMergeMode);
				xmlSettings.Write(SETTING_KEY_SKIP_FIRST_LINE, m_bSkipFirstLine);
				xmlSettings.Write(SETTING_KEY_ONLY_DESIGNATIONS, m_bOnlyDesignations);
				xmlSettings.Write(SETTING_KEY_UPDATE_PRESENTATIONS, m_bUpdatePresentations);
				xmlSettings.Write(SETTING_KEY_CREATE_BACKUP, m_bCreateBackup);
				xmlSettings.Write(SETTING_KEY_BATES_ASSIGN_TO_END, m_bAssignBatesToEnd);
				xmlSettings.Write(SETTING_KEY_BATES_SKIP_EXISTING, m_bSkipExistingBates);
				xmlSettings.Write(SETTING_KEY_BATES_WARN_ON_DUPES, m_bWarnOnDupeBates);
			}
		}

		/// <summary>
		/// Tab, Expression and any unlisted value all give a tab, so an Expression delimiter still
		/// reports a tab here; its pattern comes from GetExpression.
		/// </summary>
		public static string GetDelimiter(EOCImportDelimiters eDelimiter)
		{

			switch(eDelimiter)
			{

				case EOCImportDelimiters.Comma:
					return ",";
				case EOCImportDelimiters.Pipe:
					return "|";
				case EOCImportDelimiters.Tab:
				case EOCImportDelimiters.Expression:
				default:  
					return "\t"; 
			}
		}

		public string GetDelimiter()
		{
			return GetDelimiter(Delimiter);
		}

		/// <summary>
		/// Comma and Pipe get fixed regex patterns that differ only in the leading separator and
		/// share the same negative lookahead built around double quotes. Expression returns the
		/// user pattern, and Tab or any other value returns an empty string.
		/// </summary>
		public string GetExpression(EOCImportDelimiters e) 
		{
     		switch(e) 
			{
				case EOCImportDelimiters.Pipe:
					return @"\|(?!(?<=(?:^|,)\s*""(?:[^""]|""""|\\"")*,)(?:[^""]|""""|\\"")*""\s*(?:,|$))";
				case EOCImportDelimiters.Comma:
					return @",(?!(?<=(?:^|,)\s*""(?:[^""]|""""|\\"")*,)(?:[^""]|""""|\\"")*""\s*(?:,|$))";
				case EOCImportDelimiters.Expression: 
					return this.m_strExpression;
				default: 
					return "";
			}
		}

		/// <summary>
		/// User is the only choice answered from UserCRLF; every other choice goes to the static
		/// table, which itself returns an empty string for User.
		/// </summary>
		public string GetCRLFChars()
		{
			if(CRLFChars == EOCImportCRLF.User)
			{
				return m_strUserCRLF;
			}
			else
			{
				return GetCRLFChars(m_eCRLFChars);
			}

		}


		/// <summary>
		/// Summation maps to the single character with code 0xB; None, User and unknown values give
		/// an empty string.
		/// </summary>
		public static string GetCRLFChars(EOCImportCRLF eCRLFChars)
		{

			switch(eCRLFChars)
			{

				case EOCImportCRLF.HTML:
					return "<BR>";
				case EOCImportCRLF.Summation:
					return Convert.ToChar(0xB).ToString();
				case EOCImportCRLF.Space:
					return " ";
				case EOCImportCRLF.Pipe:
					return "|";
				case EOCImportCRLF.None:
				case EOCImportCRLF.User:
				default:  
					return "";          
			}
		}

		/// <summary>
		/// Only HTML and Summation get custom text; Space, Pipe, None and User show their enum
		/// names.
		/// </summary>
		public static string GetDisplayText(EOCImportCRLF eCRLFChars)
		{

			switch(eCRLFChars)
			{

				case EOCImportCRLF.HTML:
					return "<BR>";
				case EOCImportCRLF.Summation:
					return ("Summation [0xB]");
				case EOCImportCRLF.None:
				case EOCImportCRLF.User:
				default:  
					return eCRLFChars.ToString();          
			}
		}

		public static string GetDisplayText(EOCDesignationMergeModes eMode)
		{

			switch(eMode)
			{

				case EOCDesignationMergeModes.AdjoiningLines:
					return ("Adjoining Lines");
				case EOCDesignationMergeModes.AdjoiningPages:
					return ("Adjoining Pages");
				case EOCDesignationMergeModes.None:
				default:  
					return eMode.ToString();          
			}
		}

		public static string GetToolTip(EOCDesignationMergeModes eMode)
		{

			switch(eMode)
			{

				case EOCDesignationMergeModes.AdjoiningLines:
					return (GetDisplayText(eMode) + " 1:01-1:05 & 1:06-1:10");
				case EOCDesignationMergeModes.AdjoiningPages:
					return (GetDisplayText(eMode)  + " 2:01-2:25 & 3:01-3:25");
				case EOCDesignationMergeModes.None:
					return ("None");
				default:  
					return eMode.ToString();          
			}
		}

		public COCSysEventTrigger SysEventTrigger	
		{ 
			get									{ return m_sysEventTrigger; }
		}

		public string Name			
		{ 
			get									{ return m_strName;} 
			set									{ m_strName = value;} 
		}

		public string CommentChars
		{ 
			get									{ return m_strCommentChars;} 
			set									{ m_strCommentChars = value;} 
		}

		public string Expression
		{ 
			get									{ return m_strExpression;} 
			set									{ m_strExpression = value;} 
		}

		public string UserCRLF
		{ 
			get									{ return m_strUserCRLF;} 
			set									{ m_strUserCRLF = value;} 
		}

		public EOCImportDelimiters Delimiter	
		{ 
			get									{ return m_eDelimiter;} 
			set									{ m_eDelimiter = value;} 
		}

		public EOCImportCRLF CRLFChars	
		{ 
			get									{ return m_eCRLFChars;} 
			set									{ m_eCRLFChars = value;} 
		}

		public EOCDesignationMergeModes MergeDesignationMode	
		{ 
			get									{ return m_eDesignationMergeMode;} 
			set									{ m_eDesignationMergeMode = value;} 
		}

		public bool OnlyDesignations
		{
			get									{ return m_bOnlyDesignations;}
			set									{ m_bOnlyDesignations = value;}
		}

		public bool SkipFirstLine
		{
			get									{ return m_bSkipFirstLine;}
			set									{ m_bSkipFirstLine = value;}
		}

		public bool UpdatePresentations
		{
			get									{ return m_bUpdatePresentations;}
			set									{ m_bUpdatePresentations = value;}
		}

		public bool CreateBackup
		{
			get									{ return m_bCreateBackup;}
			set									{ m_bCreateBackup = value;}
		}

		public bool AssignBatesToEnd
		{
			get                                 { return m_bAssignBatesToEnd; }
			set                                 { m_bAssignBatesToEnd = value; }
		}

		public bool SkipExistingBates
		{
			get									{ return m_bSkipExistingBates;}
			set									{ m_bSkipExistingBates = value;}
		}

		public bool WarnOnDupeBates
		{
			get									{ return m_bWarnOnDupeBates;}
			set									{ m_bWarnOnDupeBates = value;}
		}


	}
}
