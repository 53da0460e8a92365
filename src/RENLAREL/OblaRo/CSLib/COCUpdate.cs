/*
 * Represents one available product update and stores it in its own numbered section of an XML
 * settings file, named from a fixed prefix plus its Id. Load and Save switch the settings object
 * to that section and read or write each keyed value. They then switch back to the group that was
 * current before, so callers handling many updates keep their own group position. Updates compare
 * by Id alone through the IOCComparable interface.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// Summary description for OCUpdate.
    /// </summary>
    public class COCUpdate : IOCComparable
    {
        private const string UPDATE_KEY_FEATURE = "Feature";
        private const string UPDATE_KEY_USER_GROUP = "UserGroup";
        private const string UPDATE_KEY_DESCRIPTION = "Description";
        private const string UPDATE_KEY_FILENAME = "Filename";
        private const string UPDATE_KEY_VERSION = "Version";
        private const string UPDATE_KEY_REQUIRED_VERSION = "RequiredVersion";
        private const string UPDATE_KEY_SERVER_ADDRESS = "ServerAddress";
        private const string UPDATE_KEY_USER_NAME = "UserName";
        private const string UPDATE_KEY_PASSWORD = "Password";
        private const string UPDATE_KEY_COMMAND_LINE = "CommandLine";

        private const EOCProductFeature UPDATE_DEFAULT_FEATURE = EOCProductFeature.OblaRoApp;

        /// <summary>
        /// The parameterless constructor keeps an Id of zero; COCUpdates assigns Ids from 1 when
        /// loading and saving.
        /// </summary>
        private int m_iId = 0;
        private EOCProductFeature m_eFeature = UPDATE_DEFAULT_FEATURE;
        private string m_strUserGroup = "";
        private string m_strDescription = "";
        private string m_strFilename = "";
        private string m_strVersion = "";
        private string m_strRequiredVersion = "";
        private string m_strServerAddress = "";
        private string m_strUserName = "";
        private string m_strPassword = "";
        private string m_strCommandLine = "";

        public COCUpdate()
        {
        }

        public COCUpdate(int iId)
        {
            m_iId = iId;
        }

        #region Save And Load

        public string GetXmlSectionName()
        {
            // For Id 3 this yields "oblaRo/update/3".
            return GetXmlSectionPrefix() + m_iId.ToString();
        }

        public static string GetXmlSectionPrefix()
        {
            return "oblaRo/update/";
        }

        public bool Load(Xml.COCXmlSettings xmlSettings)
        {
            string strGroupSave = "";

            if (GetXmlSectionName().Length == 0)
                return false;

            strGroupSave = xmlSettings.Group;
            // If the section cannot be selected, every field keeps its current value and the
            // result below depends only on the existing Filename; a freshly constructed update has
            // an empty Filename and so reports false.
            if (xmlSettings.SetGroup(GetXmlSectionName(), false))
            {
                // The current Feature is the fallback when the key is absent, so a new instance
                // falls back to OblaRoApp.
                m_eFeature = (EOCProductFeature)xmlSettings.ReadEnum(UPDATE_KEY_FEATURE, m_eFeature);
                m_strUserGroup = (string)xmlSettings.Read(UPDATE_KEY_USER_GROUP, "");
                m_strVersion = (string)xmlSettings.Read(UPDATE_KEY_VERSION, "");
                m_strRequiredVersion = (string)xmlSettings.Read(UPDATE_KEY_REQUIRED_VERSION, "");
                m_strFilename = (string)xmlSettings.Read(UPDATE_KEY_FILENAME, "");
                m_strDescription = (string)xmlSettings.Read(UPDATE_KEY_DESCRIPTION, "");
                m_strServerAddress = (string)xmlSettings.Read(UPDATE_KEY_SERVER_ADDRESS, "");
                m_strUserName = (string)xmlSettings.Read(UPDATE_KEY_USER_NAME, "");
                m_strPassword = (string)xmlSettings.Read(UPDATE_KEY_PASSWORD, "");
                m_strCommandLine = (string)xmlSettings.Read(UPDATE_KEY_COMMAND_LINE, "");

                // A stored None is replaced with OblaRoApp, so after the section is read Feature
                // is never None.
                if (m_eFeature == EOCProductFeature.Unknown)
                    m_eFeature = EOCProductFeature.OblaRoApp;

                // The previous group is restored only when it was non-empty; an empty previous
                // group leaves the settings positioned on this update's section.
                if (strGroupSave.Length > 0)
                    xmlSettings.SetGroup(strGroupSave);
            }

            // A present section without a Filename still counts as missing, which is what makes
            // COCUpdates.Load stop at that Id.
            return (Filename.Length > 0);
        }

        public void Save(Xml.COCXmlSettings xmlSettings)
        {
            string strGroupSave = "";

            if (GetXmlSectionName().Length == 0)
                return;

            strGroupSave = xmlSettings.Group;
            if (xmlSettings.SetGroup(GetXmlSectionName()))
            {
                xmlSettings.Write(UPDATE_KEY_FEATURE, m_eFeature);
                xmlSettings.Write(UPDATE_KEY_USER_GROUP, m_strUserGroup);
                xmlSettings.Write(UPDATE_KEY_VERSION, m_strVersion);
                xmlSettings.Write(UPDATE_KEY_REQUIRED_VERSION, m_strRequiredVersion);
                xmlSettings.Write(UPDATE_KEY_FILENAME, m_strFilename);
                xmlSettings.Write(UPDATE_KEY_DESCRIPTION, m_strDescription);
                xmlSettings.Write(UPDATE_KEY_COMMAND_LINE, m_strCommandLine);
            }

            // Unlike Load, the previous group is restored whether or not the section could be
            // selected.
            if (strGroupSave.Length > 0)
                xmlSettings.SetGroup(strGroupSave);
        }

        #endregion

        #region IOCComparable Members

        public int Compare(COCUpdate O, long lMode)
        {
            // Orders by Id ascending: Id 2 against Id 5 gives -1, the reverse gives 1, and equal
            // Ids give 0.
            if (Id < O.Id)
                return -1;
            else
            {
                if (Id > O.Id)
                    return 1;
            }

            return 0;
        }

        int IOCComparable.Compare(IOCComparable O, long lMode)
        {
            try
            {
                // An argument that is not a COCUpdate throws in the cast, and a null one throws on
                // the Id access; the exception is swallowed and -1 is returned, so this update is
                // reported as ordered before it.
                return Compare((COCUpdate)O, lMode);
            }
            catch
            {
            }

            return -1;
        }
        #endregion

        #region Properties

        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }

        public EOCProductFeature Feature
        {
            get { return m_eFeature; }
            set { m_eFeature = value; }
        }

        public string UserGroup
        {
            get { return m_strUserGroup; }
            set { m_strUserGroup = value; }
        }

        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        public string Filename
        {
            get { return m_strFilename; }
            set { m_strFilename = value; }
        }

        public string Version
        {
            get { return m_strVersion; }
            set { m_strVersion = value; }
        }

        public string RequiredVersion
        {
            get { return m_strRequiredVersion; }
            set { m_strRequiredVersion = value; }
        }

        public string ServerAddress
        {
            get { return m_strServerAddress; }
            set { m_strServerAddress = value; }
        }

        public string UserName
        {
            get { return m_strUserName; }
            set { m_strUserName = value; }
        }

        public string Password
        {
            get { return m_strPassword; }
            set { m_strPassword = value; }
        }

        public string CommandLine
        {
            get { return m_strCommandLine; }
            set { m_strCommandLine = value; }
        }
        #endregion
    }
}
