/*
 * Records one message to be returned to the calling application: the file it concerns, its text,
 * and an alert level that starts as Text. It implements IOCComparable so it can be held in
 * COCExportMessages.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// A simple holder class used to track
    /// any notes that need to be returned
    /// to the calling application...
    /// </summary>
    public class COCExportMessage : IOCComparable
    {
        private EOCAlertLevels m_eAlertLevel = EOCAlertLevels.Text;
        private string m_strFilename = "";
        private string m_strMessage = "";

        public COCExportMessage()
		{
        }

        public Int32 Compare(COCExportMessage O, Int64 lMode)
        {
            // Returns -1 for every argument and mode.
            return -1;
        }

        Int32 IOCComparable.Compare(IOCComparable O, Int64 lMode)
        {
            try
            {
                // An argument of another type fails the cast, and the catch returns -1.
                return Compare((COCExportMessage)O, lMode);
            }
            catch
            {
                return (-1);
            }
        }

        public string Filename
        {
            set
            {
                m_strFilename = value;
            }
            get
            {
                return m_strFilename;
            }
        }

        public string Message
        {
            set
            {
                m_strMessage = value;
            }
            get
            {
                return m_strMessage;
            }
        }

        public EOCAlertLevels AlertLevel
        {
            set
            {
                m_eAlertLevel = value;
            }
            get
            {
                return m_eAlertLevel;
            }
        }
    }
}
