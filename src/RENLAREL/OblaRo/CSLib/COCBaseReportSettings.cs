/*
 * Holds the report options that all report types share (viewer, output folder, color key, open
 * folder) and loads or saves them under a settings group whose path is built from the report type
 * and the case id. Subclasses supply the type by overriding GetReportType. While the type is the
 * base Unknown, or CaseId is empty, the group name is empty. CaseId has to be set before Load or
 * Save so that the intended group is selected.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCBaseReportSettings
    {
        /// <summary>
        /// Load and Save both use these key names, so changing one means Load no longer reads
        /// values that were saved under the old name.
        /// </summary>
        protected const string SETTING_KEY_OPEN_VIEWER = "OpenViewer";
        protected const string SETTING_KEY_OUTPUT_FOLDER = "OutputFolder";
        protected const string SETTING_KEY_PRINT_COLOR_KEY = "printColorKey";
        protected const string SETTING_KEY_OPEN_FOLDER = "OpenOutputFolder";

        protected bool m_bOpenFolder = false;

        protected bool m_bPrintColorKey = false;
        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        protected bool m_bOpenViewer = true;
        protected string m_strOutputFolder = "";
        protected string m_strCaseId = "";

        //***************************************************************************
        // Public
        //***************************************************************************

        public COCBaseReportSettings()
        {
        }

        public virtual bool Load(RENLAREL.OblaRo.CSLib.Xml.COCXmlSettings xmlSettings)
        {
            bool bRetVal = false;

            // If the group cannot be selected, nothing is read, every property keeps its current
            // value, and the method returns false.
            if (xmlSettings.SetGroup(GetSettingsGroupName()))
            {
                // Each read passes the property's current value as the fallback argument.
                OpenViewer = xmlSettings.ReadBool(SETTING_KEY_OPEN_VIEWER, OpenViewer);
                OutputFolder = (string)xmlSettings.Read(SETTING_KEY_OUTPUT_FOLDER, OutputFolder);
                PrintColorKey = xmlSettings.ReadBool(SETTING_KEY_PRINT_COLOR_KEY, PrintColorKey);
                OpenFolder = xmlSettings.ReadBool(SETTING_KEY_OPEN_FOLDER, OpenFolder);

                bRetVal = true;
            }

            return bRetVal;
        }

        public virtual void Save(RENLAREL.OblaRo.CSLib.Xml.COCXmlSettings xmlSettings)
        {
            // The result of SetGroup is not checked here, so the four writes run whether or not
            // the group was selected.
            xmlSettings.SetGroup(GetSettingsGroupName());

            xmlSettings.Write(SETTING_KEY_OPEN_VIEWER, OpenViewer);
            xmlSettings.Write(SETTING_KEY_OUTPUT_FOLDER, OutputFolder);
            xmlSettings.Write(SETTING_KEY_PRINT_COLOR_KEY, PrintColorKey);
            xmlSettings.Write(SETTING_KEY_OPEN_FOLDER, OpenFolder);
        }

        public virtual EOCReportTypes GetReportType()
        {
            return EOCReportTypes.Unknown;
        }

        public virtual void Clear()
        {
            // After Clear, OpenViewer is false, whereas a new instance starts with it true. The
            // event trigger object is neither reset nor replaced.
            m_bOpenViewer = false;
            m_bPrintColorKey = false;
            m_strOutputFolder = "";
            m_strCaseId = "";
            m_bOpenFolder = false;
        }

        //***************************************************************************
        // Properties
        //***************************************************************************

        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                return m_sysEventTrigger;
            }
        }

        public EOCReportTypes ReportType
        {
            get
            {
                // This calls the virtual GetReportType, so the value comes from the subclass
                // override.
                return (EOCReportTypes)GetReportType();
            }
        }

        public bool OpenViewer
        {
            get
            {
                return m_bOpenViewer;
            }
            set
            {
                m_bOpenViewer = value;
            }
        }

        public string OutputFolder
        {
            get
            {
                return m_strOutputFolder;
            }
            set
            {
                m_strOutputFolder = value;
            }
        }

        public string CaseId
        {
            get
            {
                return m_strCaseId;
            }
            set
            {
                m_strCaseId = value;
            }
        }

        public bool PrintColorKey
        {
            get
            {
                return m_bPrintColorKey;
            }
            set
            {
                m_bPrintColorKey = value;
            }
        }

        public bool OpenFolder
        {
            get
            {
                return m_bOpenFolder;
            }
            set
            {
                m_bOpenFolder = value;
            }
        }

        //***************************************************************************
        // Implementation
        //***************************************************************************

        protected virtual string GetSettingsGroupName()
        {
            // For example, with CaseId "7" and an override that returns a type other than Unknown,
            // this yields "oblaRo/local/report/<enum name>/7/". The trailing slash is part of the
            // group path.
            if ((m_strCaseId.Length > 0) && (GetReportType() != EOCReportTypes.Unknown))
            {
                return String.Format("oblaRo/local/report/{0}/{1}/", GetReportType(), m_strCaseId);
            }

            return "";
        }
    }
}
