using System;
using System.IO;
using System.Net;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    // COCUpdatesManager
    // Knows how to create and maintain an installation updates list from a 
    // remote site.
    //
    public class COCUpdatesManager 
    {
        private COCSysEventTrigger  m_sysEventTrigger = new COCSysEventTrigger();
        private COCMessageFormatter m_errFormatter    = new COCMessageFormatter();
        // Available updates after CheckForUpdates downloads and filters the updates
        private COCUpdates          m_availableUpdates= new COCUpdates();
        // Proxy server variables
        private string              m_strProxyServerAddress="";  // Proxy server name
        private string              m_strProxyUserName     ="";  // Proxy login username
        private string              m_strProxyPassword     =""; // Proxy login password
        private int                 m_iProxyPort           = 80; // Proxy server port number
        private bool                m_bCheckOnLoad         = true; // Bool to check for updates on load


        #region Ini Keys

        // Ini group name
        private const string  OCXML_GROUP_NAME     = "OblaRoUpdates";
        // Ini key names
        private const string  OCXML_KEY_UPDATES_ADDRESS         = "UpdatesAddress";
        private const string  OCXML_KEY_UPDATES_FILENAME        = "UpdatesFilename";
        private const string  OCXML_KEY_UPDATES_USERNAME        = "UpdatesUserName";
        private const string  OCXML_KEY_UPDATES_PASSWORD        = "UpdatesPassword";
        private const string  OCXML_KEY_UPDATES_USER_GROUP      = "UpdatesUserGroup";
        private const string  OCXML_KEY_PROXY_SERVER_NAME       = "ProxyServerAddress";
        private const string  OCXML_KEY_PROXY_PORT              = "ProxyPort";
        private const string  OCXML_KEY_PROXY_USER_NAME         = "ProxyUserName";
        private const string  OCXML_KEY_PROXY_PASSWORD          = "ProxyPassword";
        private const string  OCXML_KEY_USE_DEFAULT_PROXY       = "ProxyUseBrowser";
        private const string  OCXML_KEY_CHECK_ON_LOAD           = "CheckOnLoad";


        #endregion

        #region Constants

        private const string  UPDATES_DEFAULT_URI       = "https://vendor.example/files/updates/app/";
        private const string  UPDATES_DEFAULT_USER_NAME = "";
        private const string  UPDATES_DEFAULT_PASSWORD  = "";
        private const string  UPDATES_AVAILABLE_FILENAME= "_available_updates.xml";
        private const string  UPDATES_INSTALL_FILENAME  = "_install_updates.xml";
        private const string  UPDATES_LOCAL_FOLDER      = @"_online_updates\";
        private const string  UPDATE_CMDLINE_TAG_APP_FOLDER = @"#~AF~#";

        #endregion

        #region Error formatter function identifiers

        private const int     EF_CHECK_FOR_UPDATE_EX        = 0;
        private const int     EF_CREATE_REQUEST_EX          = 1;
        private const int     EF_CHECK_FOR_UPDATES_EX       = 2;
        private const int     EF_SET_PROXY_EX               = 3;
        private const int     EF_CREATE_LOCAL_FILE_EX       = 4;
        private const int     EF_DOWNLOAD_EX                = 5;
        private const int     EF_GET_FTP_FILE_SIZE_EX       = 6;
        private const int     EF_SAVE_INSTALLER_UPDATES_EX  = 7;
        private const int     EF_FILTER_UPDATES_EX          = 8;

        #endregion

        // Delegate used to notify any subscribers of progress of a long file transfer
        public delegate void OCDownloadFileHandler(object sender, string strFileSpec, long lFileSize, long lBytesRead);
        // OCDownloadFileProgressEvent 
        // 
        // This event gets fired during a long network file download to give the 
        // UI a chance to update a progress indicator.
        public event OCDownloadFileHandler OCDownloadFileProgressEvent;

        // Web request and response Objects
        private WebRequest  m_webRequest  = null; 
        private WebResponse m_webResponse = null; 
        // Bool to use the default browser proxy setting
        private bool        m_bProxyUseBrowser = false;
        // Updates server variables
        private string      m_strUpdatesAddress      = UPDATES_DEFAULT_URI;  // Updates server address 
        private string      m_strUpdatesUserName     = UPDATES_DEFAULT_USER_NAME;  // Updates server login username
        private string      m_strUpdatesPassword     = UPDATES_DEFAULT_PASSWORD;  // Updates server login password
        private string      m_strUpdatesUserGroup    = ""; // User group to filter updates with
        private string      m_strUpdatesFilename     = @"updates/_oblaro_updates.xml"; // Remote updates filename
        // Local machine updates folder path
        private string      m_strLocalUpdatesFolder       = ""; // Place to hold file folder path until transferred
        private string      m_strAvailableUpdatesFileSpec = ""; // Available updates after CheckForUpdates downloads and filters the updates
        private string      m_strInstallUpdatesFileSpec   = ""; // Installer updates after CheckForUpdates downloads and filters the updates
        // Downloaded updates
        private COCUpdates  m_downloadedUpdates = new COCUpdates();
        // Bool to cancel download if still in progress
        private bool        m_bCancelDownload   = false;


        // COCUpdatesManager
        // Default constructor
        //
        public COCUpdatesManager()
        {
            m_sysEventTrigger.Name = "OblaRoProductManager";
            FillFormatter();
        }

        // GetCurrentVersion 
        //
        // Returns current version string from this assembly.
        // 
        public string GetCurrentVersion(EOCProductFeature prodFeature, bool bShortVersion)
        {
            string  strVersion = "";
            try
            {
                switch (prodFeature)
                {
                    case EOCProductFeature.OblaRoApp:
                    {
                        CZalnoMexVersion csVersion = new CZalnoMexVersion();
                        strVersion = bShortVersion == true ? csVersion.ShortVersion : csVersion.Version;
                        break;
                    }
                }
            }
            catch {}
            return strVersion;
        }

        // Load
        //
        // Loads updates settings from the attached settings object
        //
        // xmlSettings      - Xml settings object
        //
        public void Load(COCXmlSettings xmlSettings)
        {
            if (!xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                return;
            }
            m_strUpdatesAddress     = xmlSettings.Read       (OCXML_KEY_UPDATES_ADDRESS,    UPDATES_DEFAULT_URI);
            m_strUpdatesUserName    = xmlSettings.Read       (OCXML_KEY_UPDATES_USERNAME,   m_strUpdatesUserName);
            m_strUpdatesPassword    = xmlSettings.Read       (OCXML_KEY_UPDATES_PASSWORD,   m_strUpdatesPassword);
            // Pick up the new default address, if still in use.
            if (!string.IsNullOrEmpty(m_strUpdatesAddress) &&
                (m_strUpdatesAddress.ToLower() == "ftp://vendor.example/updates/" ||
                 m_strUpdatesAddress.ToLower() == "http://vendor.example/files/updates/app/"))
            {
                m_strUpdatesAddress = UPDATES_DEFAULT_URI;
                m_strUpdatesUserName = UPDATES_DEFAULT_USER_NAME;
                m_strUpdatesPassword = UPDATES_DEFAULT_PASSWORD;
            }

            m_strUpdatesFilename    = xmlSettings.Read       (OCXML_KEY_UPDATES_FILENAME,   m_strUpdatesFilename);
            m_strUpdatesUserGroup   = xmlSettings.Read       (OCXML_KEY_UPDATES_USER_GROUP, m_strUpdatesUserGroup);
            m_strProxyServerAddress = xmlSettings.Read       (OCXML_KEY_PROXY_SERVER_NAME,  m_strProxyServerAddress);
            m_strProxyUserName      = xmlSettings.Read       (OCXML_KEY_PROXY_USER_NAME,    m_strProxyUserName);
            m_strProxyPassword      = xmlSettings.Read       (OCXML_KEY_PROXY_PASSWORD,     m_strProxyPassword);
            m_iProxyPort            = xmlSettings.ReadInteger(OCXML_KEY_PROXY_PORT,         m_iProxyPort);
            m_bProxyUseBrowser      = xmlSettings.ReadBool   (OCXML_KEY_USE_DEFAULT_PROXY,  m_bProxyUseBrowser);
            m_bCheckOnLoad          = xmlSettings.ReadBool   (OCXML_KEY_CHECK_ON_LOAD,      m_bCheckOnLoad);
        }

        // Save
        //
        // Saves updates settings to attached settings object
        //
        // xmlSettings - Xml settings object
        //
        public void Save(COCXmlSettings xmlSettings)
        {
            if(xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                xmlSettings.Write(OCXML_KEY_UPDATES_USER_GROUP, m_strUpdatesUserGroup);
                xmlSettings.Write(OCXML_KEY_UPDATES_ADDRESS,    m_strUpdatesAddress);
                xmlSettings.Write(OCXML_KEY_UPDATES_FILENAME,   m_strUpdatesFilename);
                xmlSettings.Write(OCXML_KEY_UPDATES_USERNAME,   m_strUpdatesUserName);
                xmlSettings.Write(OCXML_KEY_UPDATES_PASSWORD,   m_strUpdatesPassword);
                xmlSettings.Write(OCXML_KEY_PROXY_SERVER_NAME,  m_strProxyServerAddress);
                xmlSettings.Write(OCXML_KEY_PROXY_USER_NAME,    m_strProxyUserName);
                xmlSettings.Write(OCXML_KEY_PROXY_PASSWORD,     m_strProxyPassword);
                xmlSettings.Write(OCXML_KEY_PROXY_PORT,         m_iProxyPort);
                xmlSettings.Write(OCXML_KEY_USE_DEFAULT_PROXY,  m_bProxyUseBrowser);
                xmlSettings.Write(OCXML_KEY_CHECK_ON_LOAD,      m_bCheckOnLoad);
            }            
   	    }

        #region Updates address functions

        // GetUpdatesAddress
        //
        public string GetUpdatesAddress()
        {
            if (m_strUpdatesAddress.Length == 0) m_strUpdatesAddress = UPDATES_DEFAULT_URI;
            return m_strUpdatesAddress;
        }

        // SetUpdatesAddress
        //
        public void SetUpdatesAddress(string strAddress)
        {
            if (strAddress == null || strAddress.Length == 0) m_strUpdatesAddress = UPDATES_DEFAULT_URI;
            else m_strUpdatesAddress = strAddress;
        }

        // GetUpdatesUserName
        //
        public string GetUpdatesUserName()
        {
            if (m_strUpdatesUserName.Length == 0) m_strUpdatesUserName = UPDATES_DEFAULT_USER_NAME;
            return m_strUpdatesUserName;
        }

        // SetUpdatesUserName
        //
        public void SetUpdatesUserName(string strUserName)
        {
            if (strUserName == null || strUserName.Length == 0) m_strUpdatesUserName = UPDATES_DEFAULT_USER_NAME;
            else m_strUpdatesUserName = strUserName;
        }

        // GetUpdatesPassword
        //
        public string GetUpdatesPassword()
        {
            if (m_strUpdatesPassword.Length == 0) m_strUpdatesPassword = UPDATES_DEFAULT_PASSWORD;
            return m_strUpdatesPassword;
        }

        // SetUpdatesPassword
        //
        public void SetUpdatesPassword(string strPassword)
        {
            if (strPassword == null || strPassword.Length == 0) m_strUpdatesPassword = UPDATES_DEFAULT_PASSWORD;
            else m_strUpdatesPassword = strPassword;
        }

        #endregion

        // CheckForUpdates
        //
        // Method to download the remote available updates list and filter it according 
        // to the settings in this component.
        //
        public bool CheckForUpdates()
        {
            string                  uri = "";
            COCXmlSettings          xmlUpdatesFile = null;

            try
            {
                m_availableUpdates.Clear();
                if (File.Exists(AvailableUpdatesFileSpec))
                {
                    try    {File.Delete(AvailableUpdatesFileSpec);}
                    catch {}
                }
                if (File.Exists(InstallUpdatesFileSpec))
                {
                    try    {File.Delete(InstallUpdatesFileSpec);}
                    catch {}
                }
                // Just quietly return if no updates server
                if (UpdatesAddress.Length > 0 && UpdatesFilename.Length > 0)
                {
                    if (COCHelper.IsNetworkConnected() == true)
                    {
                        uri = UpdatesAddress + UpdatesFilename;
                        // Download the updates file
                        Download(uri, UpdatesUserName, UpdatesPassword, AvailableUpdatesFileSpec);
                        if (File.Exists(AvailableUpdatesFileSpec))
                        {
                            xmlUpdatesFile = new COCXmlSettings();
                            if (xmlUpdatesFile.Open(AvailableUpdatesFileSpec))
                            {
                                m_availableUpdates.Load(xmlUpdatesFile);
                                FilterUpdates(m_availableUpdates);
                            }
                        }
                    }
                }
            }
            catch (Exception lEx)
            {
                m_sysEventTrigger.FireDiagnostic(this, "CheckForUpdates", m_errFormatter.Message(EF_CHECK_FOR_UPDATES_EX), lEx);
            }
            finally
            {
                // Always clean up the temporary available update list file
                if (File.Exists(AvailableUpdatesFileSpec))
                {
                    try    {File.Delete(AvailableUpdatesFileSpec);}
                    catch {}
                }
            }
            return m_availableUpdates.Count > 0;
        }
        
        // GetLocalUpdatesFolder
        //
        // Method to return local updates file path in current user profile path
        // The local updates files are relative to the current user profile.
        // Returns empty string on failure.
        //
        public string GetLocalUpdatesFolder()
        {
            // Return already built path if available
            if (m_strLocalUpdatesFolder.Length == 0)
            {
                m_strLocalUpdatesFolder = COCHelper.GetOblaRoDataFolder();
                if (!m_strLocalUpdatesFolder.EndsWith(@"\")) m_strLocalUpdatesFolder += @"\";
                m_strLocalUpdatesFolder += UPDATES_LOCAL_FOLDER;
            }
            // Create available updates folder if it doesn't already exist
            if (!Directory.Exists(m_strLocalUpdatesFolder))
            {
                try 
                {Directory.CreateDirectory(m_strLocalUpdatesFolder);}
                catch {}
            }
            return m_strLocalUpdatesFolder;
        }

        // GetAvailableUpdatesFileSpec
        //
        // Method to return the full local path of the available updates file
        // Returns empty string on failure.
        //
        public string GetAvailableUpdatesFileSpec()
        {
            // Return already built path if available
            if (m_strAvailableUpdatesFileSpec.Length == 0)
            {
                m_strAvailableUpdatesFileSpec = LocalUpdatesFolder;
                m_strAvailableUpdatesFileSpec += UPDATES_AVAILABLE_FILENAME;
            }
            return m_strAvailableUpdatesFileSpec;
        }
        
        // GetInstallUpdatesFileSpec
        //
        // Method to return the full local path of the install updates file
        // Returns empty string on failure.
        //
        public string GetInstallUpdatesFileSpec()
        {
            // Return already built path if available
            if (m_strInstallUpdatesFileSpec.Length == 0)
            {
                m_strInstallUpdatesFileSpec = LocalUpdatesFolder;
                m_strInstallUpdatesFileSpec += UPDATES_INSTALL_FILENAME;
            }
            return m_strInstallUpdatesFileSpec;
        }
        
        // GetLocalFileSpec
        //
        // Method to return the local file path and filename from 
        // the attached update object.
        //
        // Returns empty string on failure.
        //
        public string GetLocalFileSpec(COCUpdate update)
        {
            string  strLocalFilespec = "";

            if (update.Filename.Length > 0)
            {
                string strFolder    = LocalUpdatesFolder;
                string strCandidate = strFolder + update.Filename;
                if (IsInsideFolder(strFolder, strCandidate))
                {
                    strLocalFilespec = strCandidate;
                }
            }
            return strLocalFilespec;
        }

        // IsInsideFolder
        //
        // Returns true if the file spec resolves to a location below the given folder.
        //
        private static bool IsInsideFolder(string strFolder, string strFileSpec)
        {
            try
            {
                string strBase = Path.GetFullPath(strFolder);
                if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString())) strBase += Path.DirectorySeparatorChar;
                string strFull = Path.GetFullPath(strFileSpec);
                return strFull.Length > strBase.Length &&
                       strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        // GetURI
        //
        // Method to return the full remote URI path to the file download
        // from the attached update object.
        //
        // Returns empty string on failure.
        //
        public string GetURI(COCUpdate update)
        {
            string  strUri = "";

            if (update.ServerAddress.Length == 0)
            {
                update.ServerAddress = UpdatesAddress;
                update.UserName      = UpdatesUserName;
                update.Password      = UpdatesPassword;
            }
            if (update.ServerAddress.Length > 0 && update.Filename.Length > 0)
            {
                strUri =  update.ServerAddress;
                strUri += update.Filename;
            }
            return strUri;
        }

        // Download
        //
        // Method to download a remote update object data and save to the 
        // local filespec computed in methods GetURI and GetLocalFileSpec.
        //
        public bool Download(COCUpdate update)
        {
            bool    lRet = false;

            string  lUri = "";
            string  lLocalFileSpec = "";

            if (update != null)
            {
                lUri           = GetURI(update);
                lLocalFileSpec = GetLocalFileSpec(update);
                if (lUri.Length > 0 && lLocalFileSpec.Length > 0)
                {
                    lRet = Download(lUri, update.UserName, update.Password, lLocalFileSpec);
                }
            }
            return lRet;
        }
        
        // Download
        //
        // Method to open a network tunnel and download a remote file to a local filespec.
        //
        // Will fire event OCDownloadFileProgressEvent to give subscribers
        // a chance to update a progress indicator.
        //
        // Will abort and return current status if download is canceled.
        //
        public bool Download(string strUri, string strUser, string strPassword, string strLocalFileSpec)
        {
            bool            bRetStatus     = false;
            bool            bContinue      = true;
            const int       BUF_SIZE       = 2048;

            FileStream      fsLocalFile    = null;
            Stream          streamResponse = null;

            byte[]          rgBytes        = new byte[BUF_SIZE];
            int             iBytesRead     = 0;
            long            lBytesReadTotal= 0;
            long            lFileSize      = 0;

            // Set the cancel flag to false
            m_bCancelDownload = false;

            while (bContinue)
            {
                // Abort if cancel flag is true
                if (m_bCancelDownload == true) break;
                // Reset the progress
                FireDownloadFileProgress(strLocalFileSpec, 0, 0);
                // Create the web request
                if (!CreateRequest(strUri, strUser, strPassword)) break;
                // Abort if cancel flag is true
                if (m_bCancelDownload == true) break;

                // Create the local file
                try    {fsLocalFile = File.Create(strLocalFileSpec);}
                catch (Exception ex) 
                {
                    m_sysEventTrigger.FireError(this, "Download", 
                        m_errFormatter.Message(EF_CREATE_LOCAL_FILE_EX, strUri,strLocalFileSpec), ex, false);
                    break;
                }
                // Abort if cancel flag is true
                if (m_bCancelDownload == true) break;
                // If FTP request, then determine remote file size, otherwise resolve it from the web response
                if (m_webRequest is FtpWebRequest)
                {
                    lFileSize = GetFTPFileSize(strUri, strUser, strPassword);
                }
                else
                {
                    lFileSize = m_webResponse.ContentLength;
                }
                // Initialize the control
                FireDownloadFileProgress(strLocalFileSpec, lFileSize, 0);
                // Abort if cancel flag is true
                if (m_bCancelDownload == true) break;
                try
                {
                    // Get back the server's response stream and loop until all bytes are read
                    if ((streamResponse = m_webResponse.GetResponseStream()) != null)
                    {
                        while (m_bCancelDownload == false)
                        {
                            // Read the remote data stream
                            if ((iBytesRead = streamResponse.Read(rgBytes, 0, rgBytes.Length)) > 0)
                            {
                                // Write the local file stream
                                fsLocalFile.Write(rgBytes, 0, iBytesRead);

                                lBytesReadTotal += iBytesRead;
                                // Fire the event to update the progress indicator
                                FireDownloadFileProgress(strLocalFileSpec, lFileSize, lBytesReadTotal);
                            }
                            else
                            {
                                if ((m_webResponse.ContentLength > 0 &&
                                    lBytesReadTotal < m_webResponse.ContentLength)
                                    ||
                                    m_bCancelDownload == true)
                                {
                                    break;
                                }
                                // Finish the progress indicator
                                FireDownloadFileProgress(strLocalFileSpec, lBytesReadTotal, lBytesReadTotal);
                                bRetStatus = true;
                                break;
                            }
                        }
                    }
                    else
                        break;
                }
                catch (Exception ex)
                {
                    m_sysEventTrigger.FireError(this, "Download",
                        m_errFormatter.Message(EF_DOWNLOAD_EX, strUri, strLocalFileSpec), ex, false);
                    break;
                }
                break;
            }
            // Close the streams and clear the used objects
            if (streamResponse != null)
            {
                try    {streamResponse.Close();} 
                catch {}
                streamResponse = null;
            }
            if (fsLocalFile != null)
            {
                try    {fsLocalFile.Close();}
                catch {}
                fsLocalFile = null;
            }
            rgBytes = null;
            ClearRequest();

            // Clean up on a failed download
            if (bRetStatus == false && File.Exists(strLocalFileSpec))
            {
                try    {File.Delete(strLocalFileSpec);}
                catch {}
            }
            return bRetStatus;
        }

        // GetFTPFileSize
        //
        // Method to retrieve the size of a remote file over FTP.
        //
        // Returns the file size on success and 0 on failure.
        //
        public long GetFTPFileSize(string strUri, string strUser, string strPassword)
        {
            long              lFileSize = 0;
            FtpWebRequest     ftpRequest = null;
            FtpWebResponse    ftpResponse = null;

            try
            {
                ftpRequest                = (FtpWebRequest)WebRequest.Create(strUri);
                ftpRequest.Method         = WebRequestMethods.Ftp.GetFileSize;
                ftpRequest.Credentials    = new NetworkCredential(strUser,strPassword);
                ftpResponse               = (FtpWebResponse)ftpRequest.GetResponse();
                lFileSize = ftpResponse.ContentLength;
            }
            catch (Exception ex)
            {
                m_sysEventTrigger.FireError(this, "GetFTPFileSize", m_errFormatter.Message(EF_GET_FTP_FILE_SIZE_EX, strUri, strUser), ex, false);
            }
            finally
            {
                if (ftpResponse != null)
                {
                    try    {ftpResponse.Close();}
                    catch {}
                }
            }
            return lFileSize;
        }

        //
        // Installer methods
        //

        // SaveInstallerUpdates
        //
        // Method to save the updates file for the installer to pick up after
        // the current OblaRo process shuts down and fires up the installer.
        //
        public bool SaveInstallerUpdates()
        {
            bool            bRetStatus = false;

            COCXmlSettings  xmlSettings = null;
            
            try
            {
                // Delete any previous files
                if (File.Exists(InstallUpdatesFileSpec))
                {
                    try    {File.Delete(InstallUpdatesFileSpec);}
                    catch {}
                }
                // Return if no updates
                if (DownloadedUpdates == null || DownloadedUpdates.Count == 0) return false;
                // Open and save file
                xmlSettings = new COCXmlSettings();
                if (xmlSettings.Open(InstallUpdatesFileSpec))
                {
                    DownloadedUpdates.OblaRoAppFolder = COCHelper.GetApplicationFolder();
                    foreach (COCUpdate update in DownloadedUpdates)
                    {
                        // Remove sensitive data
                        update.ServerAddress = "";
                        update.UserName      = "";
                        update.Password      = "";
                        // Expand the OblaRo app folder for path replacements
                        update.CommandLine = GetExpandedCommandLine(update.CommandLine);
                    }
                    DownloadedUpdates.Save(xmlSettings);
                    bRetStatus = xmlSettings.Save();
                    xmlSettings.Close();
                }
            }
            catch (Exception ex) 
            {
                m_sysEventTrigger.FireError(this, "SaveInstallerUpdates", m_errFormatter.Message(EF_SAVE_INSTALLER_UPDATES_EX, InstallUpdatesFileSpec), ex, false);
            }
            return bRetStatus;
        }

        // GetExpandedCommandLine
        //
        // Method to expand the OblaRo app folder file path for an installer command line replacement.
        //
        public string GetExpandedCommandLine(string cmdLine)
        {
            string  strExpandedCmdLine = "";
            string  strAppPath = "";

            if (cmdLine.Length > 0)
            {
                strExpandedCmdLine = cmdLine;
                strAppPath = COCHelper.GetApplicationFolder();
                if (strAppPath.EndsWith(@"\"))
                {
                    strAppPath = strAppPath.Substring(0, strAppPath.Length-1);
                }
                strExpandedCmdLine = cmdLine.Replace(UPDATE_CMDLINE_TAG_APP_FOLDER, strAppPath);
            }
            return strExpandedCmdLine;
        }

        // FilterUpdates
        //
        // Method to filter the downloaded updates according to filtering parameters in this component.
        //
        public void FilterUpdates(COCUpdates updates)
        {
            COCUpdates      filteredUpdates = null;

            try
            {
                if (updates != null && updates.Count > 0)
                {
                    filteredUpdates = new COCUpdates();
                    foreach (COCUpdate update in updates)
                    {
                        // Check user group
                        if (!CheckUserGroup(update))
                        {
                            continue;
                        }
                        // If the required version doesn't pass then skip this
                        if (!CheckRequiredVersion(update))
                        {
                            continue;
                        }
                        // If the version doesn't pass then skip this
                        if (!CheckVersion(update))
                        {
                            continue;
                        }
                        filteredUpdates.Add(update);
                    }
                    updates.Clear();
                    foreach (COCUpdate update in filteredUpdates)
                    {
                        updates.Add(update);
                    }
                } 
            }
            catch (Exception ex) 
            {
                m_sysEventTrigger.FireError(this, "FilterUpdates", m_errFormatter.Message(EF_FILTER_UPDATES_EX), ex, false);
            }
        }

        //
        // Private Methods
        //

        private void FillFormatter()
        {
            if (m_errFormatter == null)   return;
            if (m_errFormatter.FormatStrings == null) return;

            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to check for available updates");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to create the web request for %1. user=%2");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to check for available updates.");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to set the web request proxy information for %1.");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to create the local file for %1. filename=%2");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to download %1 to %2");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to retrieve the file size for %1. user=%2");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to save the updates installer file: %1");
            m_errFormatter.FormatStrings.Add("An exception was raised while attempting to filter the list of updates.");
        }

        private bool CreateRequest(string strUri, string strUser, string strPassword)
        {
            // Clear the request from previous calls
            ClearRequest();

            try
            {
                // Create the request for the uri
                m_webRequest = WebRequest.Create(strUri);
                // Create network credential if given credential
                if (strUser != null && strUser.Length > 0)
                {
                    m_webRequest.Credentials = new NetworkCredential(strUser, strPassword);
                }
                if (m_webRequest is FtpWebRequest)
                {
                    // Set to retrieve ftp data
                    ((FtpWebRequest)m_webRequest).Method = WebRequestMethods.Ftp.DownloadFile;
                }
                else if (m_webRequest is HttpWebRequest)
                {
                    m_webRequest.PreAuthenticate = true;
                }
                SetProxy(m_webRequest);
                m_webResponse = m_webRequest.GetResponse();
            }
            catch (Exception ex)
            {
                m_sysEventTrigger.FireError(this, "CreateRequest", m_errFormatter.Message(EF_CREATE_REQUEST_EX, strUri, strUser), ex, false);
            }
            if (m_webResponse == null)
            {
                ClearRequest();
            }
            return m_webResponse != null;
        }

        // SetProxy
        //
        // Method to set the web request to use the proxy information provided.
        // This is called from CreateRequest for each and every call to the service.
        //
        private bool SetProxy(WebRequest webRequest)
        {
            bool            bRetStatus = true;

            try
            {
                // Proxy browser setting
                if (ProxyUseBrowser)
                {
                    // Set the proxy to the browser setting
                    webRequest.Proxy = WebRequest.DefaultWebProxy;
                }
                else if (ProxyServerAddress.Length > 0)
                {
                    if (ProxyPort <= 0) ProxyPort = 80;
                    // Create the web proxy with the server address and port
                    webRequest.Proxy = new WebProxy(ProxyServerAddress, ProxyPort);
                    // Set the proxy login credentials
                    if (ProxyUserName.Length > 0)
                    {
                        webRequest.Proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword);
                    }
                }
            }
            catch (Exception ex)
            {
                m_sysEventTrigger.FireError(this, "SetProxy", m_errFormatter.Message(EF_SET_PROXY_EX, webRequest.RequestUri.AbsoluteUri), ex);
                bRetStatus = false;
            }
            return bRetStatus;
        }

        // ClearRequest
        //
        // Method to clear the used objects webresponse and webrequest
        //
        private void ClearRequest()
        {
            if (m_webResponse != null)
            {
                try    {m_webResponse.Close();}
                catch {}
            }
            m_webResponse = null;
            m_webRequest  = null;
        }

        // FireDownloadFileProgress
        //
        // Method to fire the controller event for progress notification.
        //
        private void FireDownloadFileProgress(string strFileSpec, long lFileSize, long lBytesRead)
        {
            try
            {
                if (OCDownloadFileProgressEvent != null)
                {
                    OCDownloadFileProgressEvent(this, strFileSpec, lFileSize, lBytesRead);
                }
            }
            catch {}
        }

        // CheckUserGroup
        //
        // Method to check user group on candidate update.
        //
        private bool CheckUserGroup(COCUpdate update)
        {
            bool        bRetStatus = false;

            if (update.UserGroup.Length == 0 &&
                this.UpdatesUserGroup.Length == 0)
            {
                bRetStatus = true;
            }
            else if (String.Compare(update.UserGroup, this.UpdatesUserGroup, true) == 0)
            {
                bRetStatus = true;
            }
            return bRetStatus;
        }
        
        // CheckVersion
        // 
        // Method to check version on candidate update.
        //
        private bool CheckVersion(COCUpdate update)
        {
            DateTime            dtCurrent  = DateTime.Now;
            DateTime            dtUpdate   = DateTime.Now;

            string              strVersion = "";

            long                lCurVersion = 0;
            long                lNewVersion = 0;
            int                 iCurBuild   = 0;
            int                 iNewBuild   = 0;

            bool                bRetStatus = false;

            if (update.Version.Length > 0)
            {
                // Get the new version & build
                lNewVersion = COCBaseVersion.GetPackedVersion(update.Version);
                iNewBuild   = COCBaseVersion.GetBuild(update.Version);
                if (iNewBuild > 0)
                {
                    COCBaseVersion.GetBuildAsDate(iNewBuild, ref dtUpdate);
                }

                // Get the version for the candidate product component
                strVersion = GetCurrentVersion(update.Feature, false);
                if (strVersion.Length > 0)
                {
                    // Get the current version & build
                    lCurVersion = COCBaseVersion.GetPackedVersion(strVersion);
                    iCurBuild   = COCBaseVersion.GetBuild(strVersion);
                    if (iCurBuild > 0)
                    {
                        COCBaseVersion.GetBuildAsDate(iCurBuild, ref dtCurrent);
                    }
                }
            }
            if (lNewVersion > 0)
            {
                // If the major revisions are the same then check minor
                if (lCurVersion == lNewVersion)
                {
                    // If the build dates are there then compare
                    if (iCurBuild > 0 && iNewBuild > 0)
                    {
                        bRetStatus = (dtCurrent < dtUpdate);
                    }
                    else
                    {
                        // Otherwise simply compare the build as an integer
                        bRetStatus = (iCurBuild < iNewBuild);
                    }
                }
                else
                {
                    // Straight compare of revisions
                    bRetStatus = (lCurVersion < lNewVersion);
                }
            }
            else
            {
                // If there is no version to check then it's an update
                bRetStatus = true;
            }
            return bRetStatus;
        }
        
        // CheckRequiredVersion
        // 
        // Method to check required version on candidate update.
        //
        private bool CheckRequiredVersion(COCUpdate update)
        {
            DateTime            dtCurrent  = DateTime.Now;
            DateTime            dtUpdate   = DateTime.Now;

            string              strVersion = "";
            string              strRequireVersion= "";

            long                lCurVersion = 0;
            long                lNewVersion = 0;
            int                 iCurBuild   = 0;
            int                 iNewBuild   = 0;

            bool                bRetStatus = false;

            if (update.RequiredVersion.Length > 0)
            {
                // Get the new version & build
                if (Char.IsDigit(update.RequiredVersion[0]))
                {
                    strRequireVersion = update.RequiredVersion;
                }
                else
                {
                    strRequireVersion = update.RequiredVersion.Substring(1);
                }
                lNewVersion = COCBaseVersion.GetPackedVersion(strRequireVersion);
                iNewBuild   = COCBaseVersion.GetBuild(strRequireVersion);
                if (iNewBuild > 0)
                {
                    COCBaseVersion.GetBuildAsDate(iNewBuild, ref dtUpdate);
                }

                // Get the version for the candidate product component
                strVersion = GetCurrentVersion(update.Feature, false);
                if (strVersion.Length > 0)
                {
                    // Get the current version & build
                    lCurVersion = COCBaseVersion.GetPackedVersion(strVersion);
                    iCurBuild   = COCBaseVersion.GetBuild(strVersion);
                    if (iCurBuild > 0)
                    {
                        COCBaseVersion.GetBuildAsDate(iCurBuild, ref dtCurrent);
                    }
                }
            }
            if (lNewVersion > 0)
            {
                switch (update.RequiredVersion[0])
                {
                    case '=':  // Need exact match
                    {
                        if (lCurVersion == lNewVersion)
                        {
                            // Compare the build as an integer
                            bRetStatus = (iCurBuild == iNewBuild);
                        }
                        else
                        {
                            // Check exact match in versions
                            bRetStatus = (lCurVersion == lNewVersion);
                        }
                        break;
                    }
                    case '<':
                    case '-':  // Must be less than or equal to
                    {
                        // If the major revisions are the same then check minor
                        if (lCurVersion == lNewVersion)
                        {
                            // If the build dates are there then compare
                            if (iCurBuild > 0 && iNewBuild > 0)
                            {
                                bRetStatus = (dtCurrent <= dtUpdate);
                            }
                            else
                            {
                                // Otherwise simply compare the build as an integer
                                bRetStatus = (iCurBuild <= iNewBuild);
                            }
                        }
                        else
                        {
                            // Straight compare of revisions
                            bRetStatus = (lCurVersion <= lNewVersion);
                        }
                        break;
                    }
                    case ',':
                    case '>':
                    case '+':
                    default:  // Must be greater than or equal to
                    {
                        // If the major revisions are the same then check minor
                        if (lCurVersion == lNewVersion)
                        {
                            // If the build dates are there then compare
                            if (iCurBuild > 0 && iNewBuild > 0)
                            {
                                bRetStatus = (dtCurrent >= dtUpdate);
                            }
                            else
                            {
                                // Otherwise simply compare the build as an integer
                                bRetStatus = (iCurBuild >= iNewBuild);
                            }
                        }
                        else
                        {
                            // Straight compare of revisions
                            bRetStatus = (lCurVersion >= lNewVersion);
                        }
                        break;
                    }
                }
            }
            else
            {
                // If there is no version to check then it's an update
                bRetStatus = true;
            }
            return bRetStatus;
        }

        #region Properties

        // SysEventTrigger
        //
        // Exposes a system event trigger for debug mode notifications.
        // 
        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                return m_sysEventTrigger;
            }
        }

        // CheckOnLoad - bool property for checking for updates on app load
        //
        public bool CheckOnLoad
        {
            get {return m_bCheckOnLoad;}
            set {m_bCheckOnLoad = value;}
        }

        // AvailableUpdates
        //
        // Exposes a read-only list of available updates after CheckForUpdates downloads and filters
        // the update.
        //
        public COCUpdates AvailableUpdates
        {
            get {return m_availableUpdates;}
        }

        // UpdatesAddress
        //
        // URI for remote update server.
        //
        public string UpdatesAddress
        {
            get {return GetUpdatesAddress();}
            set {SetUpdatesAddress(value);}
        }

        // UpdatesFilename
        //
        // Filename for remote update list.
        //
        public string UpdatesFilename
        {
            get {return m_strUpdatesFilename;}
            set {m_strUpdatesFilename = value;}
        }

        // UpdatesUserName
        //
        // Optional remote credential to authenticate with the remote server.
        //
        public string UpdatesUserName
        {
            get {return GetUpdatesUserName();}
            set {SetUpdatesUserName(value);}
        }

        // UpdatesPassword
        //
        // Optional remote credential to authenticate with the remote server.
        //
        public string UpdatesPassword
        {
            get {return GetUpdatesPassword();}
            set {SetUpdatesPassword(value);}
        }

        // UpdatesUserGroup
        // 
        // Optional user group for an update list.
        //
        public string UpdatesUserGroup
        {
            get {return m_strUpdatesUserGroup;}
            set {m_strUpdatesUserGroup = value;}
        }

        // ProxyUseBrowser
        //
        // Optional network proxy flag to use the browser's current proxy settings.
        //
        public bool ProxyUseBrowser
        {
            get {return m_bProxyUseBrowser;}
            set {m_bProxyUseBrowser= value;}
        }

        // ProxyServerAddress
        //
        // Optional network proxy server address.
        //
        public string ProxyServerAddress
        {
            get {return m_strProxyServerAddress;}
            set {m_strProxyServerAddress = value;}
        }

        // ProxyPort
        //
        // Optional network proxy port.
        //
        public int ProxyPort
        {
            get {return m_iProxyPort;}
            set {m_iProxyPort= value;}
        }

        // ProxyUserName
        //
        // Optional network proxy credential to authenticate with the network proxy.
        //
        public string ProxyUserName
        {
            get {return m_strProxyUserName;}
            set {m_strProxyUserName = value;}
        }

        // ProxyPassword
        //
        // Optional network proxy credential to authenticate with the network proxy.
        //
        public string ProxyPassword
        {
            get {return m_strProxyPassword;}
            set {m_strProxyPassword = value;}
        }

        // LocalUpdatesFolder 
        //
        // Optional local Updates folder path.
        //
        // Defaults to the current user profile path.
        // 
        public string LocalUpdatesFolder
        {
            get {return GetLocalUpdatesFolder();}
            set {m_strLocalUpdatesFolder = value;}
        }

        // AvailableUpdatesFileSpec
        //
        // Optional local Available updates filespec.
        // 
        public string AvailableUpdatesFileSpec
        {
            get {return GetAvailableUpdatesFileSpec();}
            set {m_strAvailableUpdatesFileSpec = value;}
        }

        // InstallUpdatesFileSpec
        //
        // Optional local Install updates filespec.
        // 
        public string InstallUpdatesFileSpec
        {
            get {return GetInstallUpdatesFileSpec();}
            set {m_strInstallUpdatesFileSpec = value;}
        }

        // DownloadedUpdates 
        //
        // Read-only collection of downloaded updates.
        //
        public COCUpdates DownloadedUpdates
        {
            get {return m_downloadedUpdates;}
        }

        // CancelDownload
        //
        // Bool to cancel current download if being monitored in another thread.
        //
        public bool CancelDownload
        {
            get {return m_bCancelDownload;}
            set {m_bCancelDownload = value;}
        }
        #endregion
    }
}
