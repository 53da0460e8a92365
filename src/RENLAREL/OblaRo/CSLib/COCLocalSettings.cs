/*
 * Holds per-case, per-user local settings (user name, last opened and closed times, three long
 * identifiers and four nested settings objects) and reads and writes them through one open
 * COCXmlSettings object, under a group named from the case id. Initialize resets every value and
 * pushes the case id into the nested settings, then opens the file and loads it. Save writes the
 * version, the values and the nested settings back, then persists the file. Load and Save both
 * refuse to work while the case id is empty, so the case id must be set before either. The file
 * stays open in m_xmlSettings between calls until Close, Clear or an empty file spec releases it.
 */
using System;
using System.Collections;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    //========================================================================================================================
    public class COCLocalSettings
    {
        /// <summary>
        /// Stamped on the settings object as the group version at the start of every Save.
        /// </summary>
        public const string OBLARO_LOCAL_SETTINGS_VERSION = "1.0";

        // OblaRo XML file/storage keys.
        //
        private const string OCXML_KEY_USER_NAME_KEY = "UserName";
        private const string OCXML_KEY_LAST_OPENED_KEY = "LastOpened";
        private const string OCXML_KEY_LAST_CLOSED_KEY = "LastClosed";
        private const string OCXML_KEY_LAST_HIGHLIGHTER_KEY = "LastHighlighter";
        private const string OCXML_KEY_LAST_DEPOSITION_KEY = "LastDeposition";
        private const string OCXML_KEY_LIVE_NOTEBOOK_KEY = "LiveNotebook";

        private const int DEFAULT_PAUSE_THRESHOLD = 12;

        /// <summary>
        /// Null while no file is open; Open replaces it and Close nulls it, which is why Save and
        /// GetFileSpec test it before use.
        /// </summary>
        private COCXmlSettings m_xmlSettings = null;     // The file in which we read/write settings
        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        private COCMessageFormatter m_errFormatter = new COCMessageFormatter();

        // Member Data
        private string m_strCaseId = "";
        private string m_strUserName = "";
        private string m_strLastOpened = "";
        private string m_strLastClosed = "";
        /// <summary>
        /// -1 is the reset value for the three long identifiers; Initialize sets it again, and Load
        /// keeps it when a key is absent from the file.
        /// </summary>
        private long m_lLastHighlighter = -1;
        private long m_lLastDeposition = -1;
        private long m_lLiveNotebook = -1;

        /// <summary>
        /// The four nested settings are created once and never reassigned; Initialize clears them
        /// in place, so objects returned by the accessors remain the ones this class loads and
        /// saves.
        /// </summary>
        private COCImportSettings m_importSettings = new COCImportSettings();
        private COCExportSettings m_exportSettings = new COCExportSettings();
        private COCTranscriptReportSettings m_transcriptReportSettings = new COCTranscriptReportSettings();
        private COCPresentationRunReportSettings m_presentationRunReportSettings = new COCPresentationRunReportSettings();

        //--------------------------------------------------------------------------------------------------------------------
        public COCLocalSettings()
        {
            FillFormatter();

            m_sysEventTrigger.Name = "Local Settings";

            // The child triggers are attached only here; because the child objects are never
            // replaced, later Initialize or Clear calls need not attach them again.
            m_sysEventTrigger.Attach( m_importSettings.SysEventTrigger );
            m_sysEventTrigger.Attach( m_exportSettings.SysEventTrigger );
            m_sysEventTrigger.Attach( m_transcriptReportSettings.SysEventTrigger );
            m_sysEventTrigger.Attach( m_presentationRunReportSettings.SysEventTrigger );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool Initialize( string strFileSpec, string strCaseId, string strUserName )
        {
            // SetCaseId turns a null id into an empty string and passes the id on to the nested
            // settings.
            SetCaseId( strCaseId );
            // A null user name becomes empty; Load may then replace it with the stored value.
            m_strUserName = strUserName != null ? strUserName : "";

            // Initialize everything to zero.
            //
            m_strLastOpened = "";
            m_strLastClosed = "";
            m_lLastDeposition = -1;
            m_lLastHighlighter = -1;
            m_lLiveNotebook = -1;

            // Clear all of our settings
            //
            m_importSettings.Clear();
            m_exportSettings.Clear();
            m_transcriptReportSettings.Clear();
			m_presentationRunReportSettings.Clear();
            
            m_importSettings.Name = m_strCaseId;
            m_exportSettings.Name = m_strCaseId;
            m_transcriptReportSettings.CaseId = m_strCaseId;
			m_presentationRunReportSettings.CaseId = m_strCaseId;

            // Open and load the file.
            //
            return SetFileSpec( strFileSpec, true );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool Save()
        {
            bool bSucceeded = false;

            // Runs the body at most once: each break leaves with bSucceeded still false, and only
            // reaching the end of the body runs the increment, which sets it to true and ends the
            // loop.
            for( ; !bSucceeded ; bSucceeded = true )
            {
                if( m_xmlSettings == null )
                {
                    break;
                }

                m_xmlSettings.GroupsVersion = OBLARO_LOCAL_SETTINGS_VERSION;

                // Values go into the in-memory settings first, and the file itself is saved only
                // if that works, so with an empty case id nothing is written to disk.
                if( !Save( m_xmlSettings ) )
                {
                    break;
                }

                if( !m_xmlSettings.Save() )
                {
                    break;
                }
            }

            return bSucceeded;
        }

        //--------------------------------------------------------------------------------------------------------------------
        public void Clear()
        {
            // An empty file spec makes SetFileSpec close the file, so Clear resets every value and
            // releases any open file; the result of Initialize is ignored.
            Initialize( "", "", "" );
        }

        //--------------------------------------------------------------------------------------------------------------------
        private void Close()
        {
            if( m_xmlSettings != null )
            {
                m_xmlSettings.Close();
                // Nulling the field is how the rest of the class knows no file is open.
                m_xmlSettings = null;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------
        private bool Open( string strFileSpec, bool bLoad )
        {
            bool bSucceeded = false;

            try
            {
                // Any file already open is released before a new object takes its place.
                Close();

                m_xmlSettings = new COCXmlSettings();

                for( ; !bSucceeded ; bSucceeded = true )
                {
                    if( !m_xmlSettings.Open( strFileSpec ) )
                    {
                        break;
                    }

                    // With bLoad false, as through the FileSpec setter, the file is opened but the
                    // current values are left as they are.
                    if( bLoad && !Load( m_xmlSettings ) )
                    {
                        break;
                    }
                }
            }
            catch
            {
                // An exception leaves no file open, whereas a plain false from Open or Load keeps
                // the new object assigned.
                Close();
            }

            return bSucceeded;
        }

        //--------------------------------------------------------------------------------------------------------------------
        private bool Load( COCXmlSettings xmlSettings )
        {
            string strSectionName = "";

            strSectionName = GetXmlSectionName();

            // With no case id there is no group to read, so the file's contents are not applied.
            if( strSectionName.Length == 0 )
            {
                return false;
            }

            if( !xmlSettings.SetGroup( strSectionName ) )
            {
                return false;
            }

            // Each read passes the current value as its default, so a missing key keeps whatever
            // Initialize or the setters left.
            m_strUserName = xmlSettings.Read( OCXML_KEY_USER_NAME_KEY, m_strUserName );
            m_strLastOpened = xmlSettings.Read( OCXML_KEY_LAST_OPENED_KEY, m_strLastOpened );
            m_strLastClosed = xmlSettings.Read( OCXML_KEY_LAST_CLOSED_KEY, m_strLastClosed );
            m_lLastHighlighter = xmlSettings.ReadLong( OCXML_KEY_LAST_HIGHLIGHTER_KEY, m_lLastHighlighter );
            m_lLastDeposition = xmlSettings.ReadLong( OCXML_KEY_LAST_DEPOSITION_KEY, m_lLastDeposition );
            m_lLiveNotebook = xmlSettings.ReadLong( OCXML_KEY_LIVE_NOTEBOOK_KEY, m_lLiveNotebook);
            // The nested settings load from the same open object, straight after this class's own
            // keys.
            m_importSettings.Load( xmlSettings );
            m_exportSettings.Load( xmlSettings );
            m_transcriptReportSettings.Load( xmlSettings );
			m_presentationRunReportSettings.Load( xmlSettings );

            return true;
        }

        //--------------------------------------------------------------------------------------------------------------------
        private bool Save( COCXmlSettings xmlSettings )
        {
            string strSectionName = "";

            strSectionName = GetXmlSectionName();

            if( strSectionName.Length == 0 )
            {
                return false;
            }

            if( !xmlSettings.SetGroup( strSectionName, true ) )
            {
                return false;
            }

            // Keys and their order mirror Load, so a saved group reads back into the same fields.
            xmlSettings.Write( OCXML_KEY_USER_NAME_KEY, m_strUserName );
            xmlSettings.Write( OCXML_KEY_LAST_OPENED_KEY, m_strLastOpened );
            xmlSettings.Write( OCXML_KEY_LAST_CLOSED_KEY, m_strLastClosed );
            xmlSettings.Write( OCXML_KEY_LAST_HIGHLIGHTER_KEY, m_lLastHighlighter );
            xmlSettings.Write( OCXML_KEY_LAST_DEPOSITION_KEY, m_lLastDeposition );
            xmlSettings.Write( OCXML_KEY_LIVE_NOTEBOOK_KEY, m_lLiveNotebook );

            m_importSettings.Save( xmlSettings );
            m_exportSettings.Save( xmlSettings );
            m_transcriptReportSettings.Save( xmlSettings );
			m_presentationRunReportSettings.Save( xmlSettings );

            return true;
        }

        //--------------------------------------------------------------------------------------------------------------------
        private string GetXmlSectionName()
        {
            if( m_strCaseId.Length > 0 )
            {
                // For example, case id "A12" gives the group "oblaRo/local/settings/A12", so each
                // case keeps its own section.
                return "oblaRo/local/settings/" + m_strCaseId;
            }

            return "";
        }

        //--------------------------------------------------------------------------------------------------------------------
        private void SetCaseId( string strCaseId )
        {
            if( strCaseId != null )
            {
                m_strCaseId = strCaseId;
            }
            else
            {
                m_strCaseId = "";
            }

            // Updating the nested settings here means the CaseId setter keeps them in step too,
            // not only Initialize.
            m_importSettings.Name = m_strCaseId;
            m_exportSettings.Name = m_strCaseId;
            m_transcriptReportSettings.CaseId = m_strCaseId;
            m_presentationRunReportSettings.CaseId = m_strCaseId;
        }

        //--------------------------------------------------------------------------------------------------------------------
        private string GetFileSpec()
        {
            if( m_xmlSettings != null )
            {
                return m_xmlSettings.FileSpec;
            }

            return "";
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <param name="strFileSpec">the path of a file to load settings from.</param>
        private bool SetFileSpec( string strFileSpec, bool bLoad )
        {
            // A null or empty spec is not an error; it only closes any open file.
            bool bSucceeded = true;     // Not loading is okay...

            if( strFileSpec != null && strFileSpec.Length > 0 )
            {
                // Attempt to open, otherwise just set the whole thing...
                //
                if( Open( strFileSpec, bLoad ) )
                {
                    // The current time is formatted in the current culture. Because this runs
                    // after Load, it replaces any LastOpened value that was read from the file.
                    m_strLastOpened = DateTime.Now.ToString();
                }
                else
                {
                    bSucceeded = false;
                }
            }
            else
            {
                Close();
            }

            return bSucceeded;
        }

        //--------------------------------------------------------------------------------------------------------------------
        // Error Handling
        private void FillFormatter()
        {
            ArrayList alStrings = null;

            if( m_errFormatter != null )
            {
                alStrings = m_errFormatter.FormatStrings;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------
        // Accessors
        //
        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string CaseId
        {
            get { return m_strCaseId; }
            // Setting the id does not move or reload data; it only changes the group used by the
            // next Save or open-and-load, along with the nested settings' names.
            set { SetCaseId( value ); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string LastOpened
        {
            get { return m_strLastOpened;}
            set { m_strLastOpened = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string LastClosed
        {
            get { return m_strLastClosed;}
            set { m_strLastClosed = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long LastHighlighter
        {
            get { return m_lLastHighlighter;}
            set { m_lLastHighlighter = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long LastDeposition
        {
            get { return m_lLastDeposition; }
            set { m_lLastDeposition = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long LiveNotebook
        {
            get { return m_lLiveNotebook; }
            set { m_lLiveNotebook = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string UserName
        {
            get { return m_strUserName;}
            set { m_strUserName = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string FileSpec
        {
            get { return GetFileSpec(); }
            // Opens the new file without loading it, so the current values can then be saved into
            // a different file; an empty value closes the file instead.
            set { SetFileSpec( value, false ); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCImportSettings ImportSettings
        {
            get { return m_importSettings; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCExportSettings ExportSettings
        {
            get { return m_exportSettings; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCTranscriptReportSettings TranscriptReportSettings
        {
            get { return m_transcriptReportSettings; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCPresentationRunReportSettings PresentationRunReportSettings
        {
            get { return m_presentationRunReportSettings; }
        }
    }
}
