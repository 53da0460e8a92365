/*
 * Keeps one computer's record (name, folder profile number, user, and opened and closed text) and
 * moves it to and from a COCXmlSettings group whose path is the prefix plus the computer name.
 * Load and Save each remember the caller's current group, switch to this record's group, read or
 * write the four values only if switching succeeds, then switch back. Initialize sets the defaults
 * that both constructors use, stamping the opened time.
 */
using System;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCWorkStation
    {
        private const string OCINI_PATH_MAP = "FolderProfile";
        private const string OCINI_USER = "User";
        private const string OCINI_OPENED = "Opened";
        private const string OCINI_CLOSED = "Closed";

        /// <summary>
        /// Holds -1 until a number is assigned or loaded; Initialize resets it to -1.
        /// </summary>
        int m_iFolderProfile = -1;
        string m_strName = "";
        string m_strUser = "";
        string m_strOpened = "";
        string m_strClosed = "";

        public COCWorkStation()
        {
            Initialize("");
        }

        public COCWorkStation(string strName)
        {
            Initialize(strName);
        }

        /// <summary>
        /// Returns empty when the name is empty, and Load and Save then do nothing; a name of PC1
        /// gives oblaRo/computer/PC1. It reads the field directly, so GetName's fallback is not
        /// applied here.
        /// </summary>
        public string GetXmlSectionName()
        {
            if (m_strName.Length > 0)
                return GetXmlSectionPrefix() + m_strName;

            return "";
        }

        public static string GetXmlSectionPrefix()
        {
            return "oblaRo/computer/";
        }

        public string GetName()
        {
            // An empty name is filled in and stored: the machine name if there is one, otherwise
            // StandAlone.
            if (m_strName.Length == 0)
            {
                if (Environment.MachineName.Length > 0)
                    m_strName = Environment.MachineName;
                else
                    m_strName = "StandAlone";
            }

            return m_strName;
        }

        public void Load(COCXmlSettings xmlSettings)
        {
            string strCurrentGroup = "";

            if (GetXmlSectionName().Length > 0)
            {
                // The caller's group is kept so it can be selected again afterwards.
                strCurrentGroup = xmlSettings.Group;
                if (xmlSettings.SetGroup(GetXmlSectionName()))
                {
                    // Each read passes the current field value as the fallback argument.
                    m_iFolderProfile = xmlSettings.ReadInteger(OCINI_PATH_MAP, m_iFolderProfile);
                    m_strUser = xmlSettings.Read(OCINI_USER, m_strUser);
                    m_strOpened = xmlSettings.Read(OCINI_OPENED, m_strOpened);
                    m_strClosed = xmlSettings.Read(OCINI_CLOSED, m_strClosed);
                }

                // An empty saved group is not restored, so the settings object stays on this
                // record's group.
                if (strCurrentGroup.Length  > 0)
                    xmlSettings.SetGroup(strCurrentGroup);
            }
        } // end of Load()


        public void Save(COCXmlSettings xmlSettings)
        {
            string strCurrentGroup = "";

            if (GetXmlSectionName().Length > 0)
            {
                strCurrentGroup = xmlSettings.Group;
                if (xmlSettings.SetGroup(GetXmlSectionName()))
                {
                    xmlSettings.Write(OCINI_PATH_MAP, m_iFolderProfile);
                    xmlSettings.Write(OCINI_USER, m_strUser);
                    xmlSettings.Write(OCINI_OPENED, m_strOpened);
                    xmlSettings.Write(OCINI_CLOSED, m_strClosed);
                }

                if (strCurrentGroup.Length  > 0)
                    xmlSettings.SetGroup(strCurrentGroup);
            }
        } // end of Save()


        /// <summary>
        /// this method initialize the current COCWorkStation class with the given name
        /// </summary>
        /// <param name="strName"></param>
        public void Initialize(string strName)
        {
            m_strName = "";
            m_strUser = "";
            m_iFolderProfile = -1;
            // Each Initialize call stamps the current local time as text, so a new instance
            // records when it was created.
            m_strOpened = DateTime.Now.ToString();
            m_strClosed = "";

            // A null or empty name falls back to the machine name, but there is no StandAlone
            // fallback here as there is in GetName.
            if (strName != null && strName.Length > 0)
            {
                m_strName = strName;
            }
            else
            {
                if (Environment.MachineName.Length > 0)
                    m_strName = Environment.MachineName;
            } // end of if (strName != null && strName.Length > 0)
        }

        public string Name
        {
            get { return GetName(); }
            set { m_strName = value; }
        }

        public int FolderProfile
        {
            get { return m_iFolderProfile; }
            set { m_iFolderProfile = value; }
        }

        public string User
        {
            get
            {
                // An empty user reads as Unknown, but the field stays empty, so Save writes an
                // empty value.
                if (m_strUser.Length > 0)
                    return m_strUser;
                return "Unknown";
            }

            set { m_strUser = value; }
        }

        public string Opened
        {
            get { return m_strOpened; }
            set { m_strOpened = value; }
        }

        public string Closed
        {
            get { return m_strClosed; }
            set { m_strClosed = value; }
        }
    } // end of class COCWorkStation
} // end of namespace RENLAREL.OblaRo.CSLib
