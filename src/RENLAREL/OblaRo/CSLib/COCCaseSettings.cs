/*
 * Two classes are defined here. COCCase holds the identity of a case and its version, either as
 * one full version string or as four numbers. COCCaseSettings stores a case's settings in an XML
 * file through COCXmlSettings, and it never keeps that file open between public calls. Each
 * operation follows the same pattern: Open (which can reread members and folder profiles), then
 * write, then the private Save, then XmlClose. The folder-profile lock is a "User - Name" station
 * key stored in the file. GetFolderProfiles asks the user before overwriting another station's
 * key, and UnlockFolderProfiles clears the key only when it matches this station. Errors are
 * reported through m_sysEventTrigger, using message formats selected by the EF_ indexes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib {
//======================================================================================
public class COCCase {
    /// <summary>
    /// The version numbers stay zero until they are set directly or split from a full version
    /// string; GetFullVersion builds a string from them only when the major number is above zero.
    /// </summary>
    private int m_iMajorVersion;
    private int m_iMinorVersion;
    private int m_iBuildVersion;
    private int m_iQEFVersion;
    
    //--------------------------------------------------------------------------------------
    // Assume blank to force caller to set. Blank FullVersion means case settings has not been loaded.
    private string m_strID = "", m_strName = "", m_strBriefName = "";
    /// <summary>
    /// The string and the four numbers are synchronised only by SetFullVersion; changing a number
    /// through its property afterwards does not update an already non-empty full version string.
    /// </summary>
    private string m_strFullVersion = "";
    
    //--------------------------------------------------------------------------------------
    public COCCase() { }
    
    //--------------------------------------------------------------------------------------
    public void Copy(COCCase sourceCase) {
        // Field-by-field copy from another instance, so sourceCase must not be null.
        m_strID = sourceCase.m_strID; m_strName = sourceCase.m_strName;
        m_strBriefName = sourceCase.m_strBriefName; m_strFullVersion = sourceCase.m_strFullVersion;
        m_iMajorVersion = sourceCase.m_iMajorVersion; m_iMinorVersion = sourceCase.m_iMinorVersion;
        m_iBuildVersion = sourceCase.m_iBuildVersion; m_iQEFVersion = sourceCase.m_iQEFVersion;
    }

    //--------------------------------------------------------------------------------------
    public void SetFullVersion(string strVersion) {
        m_strFullVersion = strVersion;
        // strVersion must not be null. An empty string clears the cached text but leaves the four
        // numbers unchanged, so the next GetFullVersion rebuilds the text from them if the major
        // number is positive.
        if (m_strFullVersion.Length > 0) {
            // The argument order passes QEF before Build, unlike the field declaration order.
            COCBaseVersion.SplitVersion(m_strFullVersion, ref m_iMajorVersion, ref m_iMinorVersion,
                ref m_iQEFVersion, ref m_iBuildVersion);
        }
    }

    //--------------------------------------------------------------------------------------
    public string GetFullVersion() {
        // The string is built lazily and cached. For example, major 2, minor 1, QEF 0 and build 0
        // are passed with a final argument of true, because build <= 0. Later changes to the
        // numbers are not reflected once the string is cached.
        if (m_strFullVersion.Length == 0 && m_iMajorVersion > 0) {
            m_strFullVersion = COCBaseVersion.GetVersion(m_iMajorVersion, m_iMinorVersion,
                m_iQEFVersion, m_iBuildVersion, (m_iBuildVersion <= 0));
        }
        return m_strFullVersion;
    }

    //--------------------------------------------------------------------------------------
    public override string ToString() {
        // Display text falls back from Name to BriefName to ID, taking the first one that is
        // non-empty.
        if (m_strName.Length > 0) { return m_strName; }
        else if (m_strBriefName.Length > 0) { return m_strBriefName; }
        else { return m_strID; }
    }

    //--------------------------------------------------------------------------------------
    public string ID { get {return m_strID;} set {m_strID = value;} }
    public string Name { get {return m_strName;} set {m_strName = value;} }
    public string BriefName { get {return m_strBriefName;} set {m_strBriefName = value;} }
    public string FullVersion { get {return GetFullVersion();} set {SetFullVersion(value);} }
    public int MajorVersion { get {return m_iMajorVersion;} set {m_iMajorVersion = value;} }
    public int MinorVersion { get {return m_iMinorVersion;} set {m_iMinorVersion = value;} }
    public int QEFVersion { get {return m_iQEFVersion;} set {m_iQEFVersion = value;} }
    public int BuildVersion { get {return m_iBuildVersion;} set {m_iBuildVersion = value;} }

}

//======================================================================================
public class COCCaseSettings {
    /// <summary>
    /// The pause indicator default is used at construction, on Load, and on Clear, and as the
    /// fallback when the file has no pause key.
    /// </summary>
    public const double DEFAULT_PAUSE_INDICATOR_SECONDS = 12.0;
    private const string OCXML_GROUP_NAME = "case";
    private const string OCXML_KEY_VERSION = "ver";
    private const string OCXML_KEY_CREATED_ON = "createdOn";
    private const string OCXML_KEY_FOLDER_PROFILES_LOCK = "foldersLocked";
    private const string OCXML_KEY_PAUSE_INDICATOR_SECONDS = "pauseIndicatorSecs";
    /// <summary>
    /// These EF_ values are indexes into the format strings added by FillFormatter, and they must
    /// follow the order of those Add calls.
    /// </summary>
    private const int EF_LOAD_EX = 0;
    private const int EF_OPEN_EX = 1;
    private const int EF_SAVE_NO_FILE = 2;
    private const int EF_SAVE_EX = 3;
    
    //--------------------------------------------------------------------------------------
    private COCMessageFormatter m_errFormatter = new COCMessageFormatter();
    private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
    private COCWorkStation m_workStation = new COCWorkStation();
    /// <summary>
    /// This is non-null only while a file is open inside one operation; every public method closes
    /// it before returning.
    /// </summary>
    private COCXmlSettings m_xmlSettings;
    /// <summary>
    /// The currently selected profile is taken from m_folderProfiles by id. It stays null until
    /// SetFolderProfile finds a match, and a failed lookup leaves the previous selection in place.
    /// </summary>
    private COCFolderProfile m_folderProfile;
    
    /// <summary>
    /// The case folder is set only through the CaseFolder property; no other method here reads it.
    /// </summary>
    private string m_strCaseFolder = "";
    private string m_strVersion = "", m_strXmlFileSpec = "", m_strCreatedOn = "";
        
    private double m_dPauseIndicatorSeconds = DEFAULT_PAUSE_INDICATOR_SECONDS;
    private COCFolderProfiles m_folderProfiles = new COCFolderProfiles();
    /// <summary>
    /// Holds the station key of the lock holder, and is empty when the profiles are unlocked.
    /// </summary>
    private string m_strFolderProfilesLock = "";
        
    //--------------------------------------------------------------------------------------
    // Initalize string format codes and hook-up sys event etc
    public COCCaseSettings() {
        FillFormatter();
        // The folder profiles' trigger is passed to Attach on this object's trigger, as Open also
        // does for each new XML settings object.
        SysEventTrigger.Attach(m_folderProfiles.SysEventTrigger);
    }
    
    //--------------------------------------------------------------------------------------
    public string GetCaseFolderPath(EOCCaseFolders eFolder) {
        // Returns an empty string when no profile has been selected.
        string strFolder = "";
        if (m_folderProfile != null) {
            strFolder = m_folderProfile.GetCaseFolder(eFolder);
        }
        return strFolder;
    }
    
    //--------------------------------------------------------------------------------------
    public bool Load(string strWorkStation, string strFileSpec) {
        bool bResult = false;
        try {
            // On failure, leave default pause indicator value and empty profile list
            m_workStation.Initialize(strWorkStation);
            m_strXmlFileSpec = strFileSpec;
            m_strVersion = ""; m_strCreatedOn = ""; m_strFolderProfilesLock = "";
            m_dPauseIndicatorSeconds = DEFAULT_PAUSE_INDICATOR_SECONDS;
            m_folderProfiles.Clear();
            // This loop body runs at most once. Each break acts as an early exit, and bResult
            // becomes true only when the body completes.
            for (; !bResult; bResult = true) {
                // Open different ways if CreatedOn is empty (file is 1st time)
                if (!Open(true, true)) { break; }
                if (CreatedOn.Length > 0) {
                    // For an existing case, this loads the station's saved values, such as its
                    // folder profile id, and then stamps the open time.
                    m_workStation.Load(m_xmlSettings);
                    m_workStation.Opened = DateTime.Now.ToString();
                }
                else {                  // 1st time: write the initial case values and profiles
                    if (!m_xmlSettings.SetGroup(OCXML_GROUP_NAME)) { break; }
                    // The library version is written as the case version only the first time.
                    CZalnoMexVersion csLib = new CZalnoMexVersion();
                    m_strVersion = csLib.Version;
                    m_strCreatedOn = DateTime.Now.ToString();
                    m_xmlSettings.Write(OCXML_KEY_CREATED_ON, CreatedOn);
                    m_xmlSettings.Write(OCXML_KEY_VERSION, Version);
                    m_xmlSettings.Write(OCXML_KEY_FOLDER_PROFILES_LOCK, FolderProfilesLock);
                    m_xmlSettings.Write(OCXML_KEY_PAUSE_INDICATOR_SECONDS, m_dPauseIndicatorSeconds);
                    // Writes whatever profile list Open just loaded into the new file.
                    m_folderProfiles.Save(m_xmlSettings);
                }
                // Save writes the station and pause values into the still-open file, and XmlClose
                // then releases it.
                Save();
                XmlClose();
                // A stored profile id of zero or less is treated as profile 1.
                if (m_workStation.FolderProfile <= 0) {
                    m_workStation.FolderProfile = 1;
                }
                // If the stored id is missing, this silently falls back to profile 1. If that is
                // missing too, the selection is unchanged and Load still returns true.
                if (!SetFolderProfile(m_workStation.FolderProfile, false, true)) {
                    SetFolderProfile(1, false, true);
                }
            }
        }
        catch (Exception e) {
            // Any exception is reported with the file path, and Load returns false.
            m_sysEventTrigger.FireError(this, "Load", m_errFormatter.Message(EF_LOAD_EX, strFileSpec), e);
        }
        return bResult;
    }
    
    //--------------------------------------------------------------------------------------
    public void Clear(bool bSave) {
        // The close time is written only when saving is requested and a file is known. Open(false,
        // false) rereads nothing, so the in-memory station values are what get saved.
        if (bSave && m_strXmlFileSpec.Length > 0) {
            if (m_workStation != null) {
                m_workStation.Closed = DateTime.Now.ToString();
            }
            if (Open(false, false)) {
                Save();
            }
        }
        XmlClose();
        m_strVersion = ""; m_strCreatedOn = ""; m_strXmlFileSpec = "";
        m_strFolderProfilesLock = "";
        m_dPauseIndicatorSeconds = DEFAULT_PAUSE_INDICATOR_SECONDS;
        m_folderProfile = null;
        if (m_folderProfiles != null) { m_folderProfiles.Clear(); }
        // Resetting the station with an empty name leaves the object ready for the next Load.
        if (m_workStation != null) { m_workStation.Initialize(""); }
    }

    //--------------------------------------------------------------------------------------
    // Save the settings; if bFolderProfiles, the folder profiles are saved too
    public bool Save(bool bFolderProfiles) {
        bool bResult = false;
        if (m_xmlSettings == null) {
            // Opens the file only if it is not already open. When profiles are not being saved, it
            // reloads them from the file, replacing the in-memory list. When they are being saved,
            // the in-memory list is kept and written out.
            Open(!bFolderProfiles, false);
        }
        if (m_xmlSettings != null) {
            if (bFolderProfiles && m_folderProfiles != null) {
                m_folderProfiles.Save(m_xmlSettings);
            }
            bResult = Save();
            // The file is closed whether or not the save succeeded.
            XmlClose();
        }
        
        return bResult;
    }

    //--------------------------------------------------------------------------------------
    // Save the folder profiles to the case settings file
    public bool SaveFolderProfiles() {
        bool bResult = false;
        if (m_folderProfiles != null) {
            if (m_xmlSettings == null) {
                // Opens without rereading, so the in-memory profiles overwrite those in the file.
                Open(false, false);
            }
            if (m_xmlSettings != null) {
                m_folderProfiles.Save(m_xmlSettings);
                bResult = Save();
                XmlClose();
            }
        }
        
        return bResult;
    }

    //--------------------------------------------------------------------------------------
    // Return folder profiles. If bRefresh, reloads the folder profiles from the file
    public COCFolderProfiles GetFolderProfiles(bool bRefresh, bool bLock) {
        // Returns null only when the user declines to break another station's lock; otherwise it
        // returns the in-memory collection.
        string strMsg = ""; bool bOk = true;
        if (m_strXmlFileSpec.Length > 0 && m_folderProfiles != null) {
            if (bRefresh || bLock) {
                bool bOpened = Open(bRefresh, false);
                // After a refresh, the current id is looked up again so that the selection points
                // at an entry of the reloaded list. Profile 1 is tried only when nothing was
                // selected.
                if (bRefresh) {     // NOTE: if bLock only, just acquire the lock and return cleanly
                    if (m_folderProfile != null) {
                        SetFolderProfile(m_folderProfile.Id, false, true);
                    }
                    if (m_folderProfile == null) {
                        SetFolderProfile(1, false, true);
                    }
                }
                if (bLock && bOpened) {
                    m_xmlSettings.SetGroup(OCXML_GROUP_NAME);
                    m_strFolderProfilesLock = m_xmlSettings.Read(OCXML_KEY_FOLDER_PROFILES_LOCK, FolderProfilesLock);
                    // The comparison is case-insensitive. No prompt is shown when the file is
                    // unlocked or already locked by this station's key.
                    if (m_strFolderProfilesLock.Length > 0 &&
                        String.Compare(m_strFolderProfilesLock, GetStationKey(), true) != 0)
                    {
                        strMsg = String.Format("Folder profiles are locked: {0}. Do you want to break the lock?", m_strFolderProfilesLock);
                        if (MessageBox.Show(strMsg, "Break Lock?", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                        { bOk = false; }
                    }
                    if (bOk) {
                        // This station's key is written into the case group of the file, taking or
                        // re-taking the lock.
                        m_xmlSettings.SetGroup(OCXML_GROUP_NAME);
                        m_xmlSettings.Write(OCXML_KEY_FOLDER_PROFILES_LOCK, GetStationKey());
                        m_strFolderProfilesLock = GetStationKey();
                        Save();
                    }
                }
                XmlClose();
            }
        }
        if (!bOk) { return null; } else { return m_folderProfiles; }
    }
    
    //--------------------------------------------------------------------------------------
    public bool UnlockFolderProfiles(bool bSave) {
        bool bResult = false;
        // Opens without rereading, so the in-memory profiles are the ones written when bSave is
        // true.
        if (Open(false, false)) {
            if (bSave) {
                m_folderProfiles.Save(m_xmlSettings);
            }
            if (m_strFolderProfilesLock.Length > 0) {
                // Clears the lock only when the recorded holder matches this station. Setting
                // bSave to false then avoids a second Save, because this Save already wrote the
                // profiles.
                if (String.Compare(GetStationKey(), m_strFolderProfilesLock, true) == 0) {
                    m_xmlSettings.SetGroup(OCXML_GROUP_NAME);
                    m_xmlSettings.Write(OCXML_KEY_FOLDER_PROFILES_LOCK, "");
                    Save(); bSave = false;
                }
            }
            if (bSave) {
                Save();
            }
            XmlClose();
            // Returns true whenever the file opened, whether or not a lock was cleared.
            bResult = true;
        }
        
        return bResult;
    }
    
    //--------------------------------------------------------------------------------------
    public bool SetFolderProfile(int iId, bool bSave, bool bSilent) {
        COCFolderProfile profile = null; string strMsg=""; bool bResult = false;
        if (m_folderProfiles != null) {
            profile = m_folderProfiles.Find(iId);
        }
        if (profile != null) {
            m_folderProfile = profile;
            if (m_workStation != null) {
                // Recording the id on the station means the next Save stores it, so a later Load
                // restores this selection.
                m_workStation.FolderProfile = m_folderProfile.Id;
            }
            if (bSave) {
                // The result of Open and Save is ignored here; the method returns true whenever
                // the profile was found.
                Open(false, false);
                Save();
                XmlClose();
            }
            bResult = true;
        }
        else if (!bSilent) {
            strMsg = String.Format("Unable to locate folder profile #{0}. Use preferences to assign the correct profile.", iId);
            MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        
        return bResult;
    }
    
    //--------------------------------------------------------------------------------------
    public ArrayList GetOCWorkStations() {
        ArrayList stations = null;
        COCWorkStation station = null;
        // Station groups are named with this prefix followed by the station name. A group whose
        // name is only the prefix is skipped.
        string strGroup = COCWorkStation.GetXmlSectionPrefix();
        string strName = "";
        if (m_strXmlFileSpec.Length > 0) {
            Open(false, false);
            if (m_xmlSettings != null && m_xmlSettings.XmlGroups != null) {
                stations = new ArrayList();
                foreach (XmlNode group in m_xmlSettings.XmlGroups) {
                    strName = m_xmlSettings.GetGroupName(group);
                    if (strName.StartsWith(strGroup)) {
                        strName = strName.Substring(strGroup.Length);
                        if (strName.Length > 0) {
                            station = new COCWorkStation(strName);
                            // Each station reads its own values from its group in the open file.
                            station.Load(m_xmlSettings);
                            stations.Add(station);
                        }
                    }
                }
            }
            XmlClose();
        }
        // Returns null rather than an empty list when there is no file, the file fails to open, or
        // no station groups exist.
        if (stations != null && stations.Count == 0) { stations = null; }
        
        return stations;
    }

    //--------------------------------------------------------------------------------------
    //  Save the work station and pause indicator values to the open file
    private bool Save() {
        // Writes into the already open file and does not close it; callers pair it with XmlClose.
        bool bResult = false;
        try {
            if (m_xmlSettings != null) {
                if (m_workStation != null) {
                    m_workStation.Save(m_xmlSettings);
                }
                m_xmlSettings.Write(OCXML_KEY_PAUSE_INDICATOR_SECONDS, m_dPauseIndicatorSeconds);
                bResult = m_xmlSettings.Save();
            }
            else {
                // Reports an error when no file is open, and the method returns false.
                m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(EF_SAVE_NO_FILE));
            }
        }
        catch (Exception e) {
            m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(EF_SAVE_EX, m_strXmlFileSpec), e);
        }
        return bResult;
    }

    //--------------------------------------------------------------------------------------
    private bool Open(bool bProfiles, bool bMembers) {
        bool bResult = false;
        try {
            // Any earlier handle is closed first, so at most one settings object is open at a
            // time.
            XmlClose();
            for (; !bResult; bResult = true) {
                m_xmlSettings = new COCXmlSettings();
                SysEventTrigger.Attach(m_xmlSettings.SysEventTrigger);
                // Fails when the file cannot be opened or lacks the case group.
                if (!m_xmlSettings.Open(m_strXmlFileSpec) || !m_xmlSettings.SetGroup(OCXML_GROUP_NAME)) {
                    XmlClose();
                    break;
                }
                if (bMembers) {
                    // createdOn defaults to empty, so a missing key marks a first-time file. The
                    // other keys default to their current in-memory values.
                    m_strCreatedOn = m_xmlSettings.Read(OCXML_KEY_CREATED_ON, "");
                    m_strVersion = m_xmlSettings.Read(OCXML_KEY_VERSION, Version);
                    m_strFolderProfilesLock = m_xmlSettings.Read(OCXML_KEY_FOLDER_PROFILES_LOCK, FolderProfilesLock);
                    m_dPauseIndicatorSeconds = m_xmlSettings.ReadDouble(OCXML_KEY_PAUSE_INDICATOR_SECONDS, m_dPauseIndicatorSeconds);
                }
                if (bProfiles && m_folderProfiles != null) {
                    m_folderProfiles.Load(m_xmlSettings);
                }
            }
        }
        catch (Exception e) {
            m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_OPEN_EX, m_strXmlFileSpec), e);
            XmlClose();
        }
        
        return bResult;
    }
    
    //--------------------------------------------------------------------------------------
    private string GetStationKey() {
        // The fallback key is used only without a station. Otherwise the key is "User - Name", for
        // example "jdoe - PC7".
        string strKey = "generic station key";
        if (m_workStation != null) {
            strKey = m_workStation.User + " - " + m_workStation.Name;
        }
        
        return strKey;
    }
    
    //--------------------------------------------------------------------------------------
    //  Safe close -- for error recovery
    private void XmlClose() {
        // Exceptions thrown by Close are swallowed.
        try {
            if (m_xmlSettings != null) {
                m_xmlSettings.Close();
                m_xmlSettings = null;
            }
        }
        catch {}
    }
    
    //--------------------------------------------------------------------------------------
    private void FillFormatter() {
        // The Add order must match EF_LOAD_EX through EF_SAVE_EX, that is indexes 0 to 3. %1
        // receives the file path passed to Message.
        if (m_errFormatter == null) { return; }
        if (m_errFormatter.FormatStrings == null) { return; }
        
        m_errFormatter.FormatStrings.Add("Exception while loading case settings: path = %1");
        m_errFormatter.FormatStrings.Add("Exception while opening case settings: path = %1");
        m_errFormatter.FormatStrings.Add("Save case settings failed. The file has not been opened.");
        m_errFormatter.FormatStrings.Add("Exception while saving case settings: path = %1");
    }
    
    //--------------------------------------------------------------------------------------
    public COCSysEventTrigger SysEventTrigger { get {return m_sysEventTrigger;} }
    public string XmlFileSpec { get {return m_strXmlFileSpec;} }
    public COCWorkStation Station { get {return m_workStation;} }
    public COCFolderProfiles FolderProfiles { get {return m_folderProfiles;} }
    
    public COCFolderProfile FolderProfile { 
        get {return m_folderProfile;}
        // A null value passes -1, so the selection changes only if a profile with that id is
        // found.
        set {SetFolderProfile((value == null) ? -1 : value.Id, false, true);} }
    public string FolderProfilesLock { set {m_strFolderProfilesLock = value;}
        get {return m_strFolderProfilesLock;} }
    
    public string CaseFolder { set {m_strCaseFolder = value;} get {return m_strCaseFolder;} }
    /// <summary>
    /// Read-only here; the value is set by Load or by Open when it reads members.
    /// </summary>
    public string CreatedOn { get {return m_strCreatedOn;} }
    public string Version { set {m_strVersion = value;} get {return m_strVersion;} }
    public double PauseIndicatorSeconds { get {return m_dPauseIndicatorSeconds;}
        set {m_dPauseIndicatorSeconds = value;} }
    }
}
