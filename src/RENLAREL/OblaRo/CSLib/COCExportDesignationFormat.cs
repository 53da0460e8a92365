/*
 * Carries one export designation format: a format string, an optional display label, and flags for
 * title, transcript and single-line output. It provides a copy constructor and Copy to duplicate
 * all five values, and it implements IOCComparable so it can be stored in
 * COCExportDesignationFormats.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// Simple holder class for
    /// a designation format attributes...
    /// </summary>
    public class COCExportDesignationFormat : IOCComparable
    {
        private bool m_bIncludeTitle = false;
        private bool m_bIncludeTranscript = false;
        private bool m_bSingleLine = false;

        private string m_strLabel = "";
        private string m_strFormat = "";

        public COCExportDesignationFormat()
        {
        }

        /// <summary>
        /// A null source leaves the defaults in place: empty strings and all flags false.
        /// </summary>
        public COCExportDesignationFormat(COCExportDesignationFormat O)
        {
            if (O != null)
            {
                Copy(O);
            }
        }

        public void Copy(COCExportDesignationFormat O)
        {
            // O must not be null, because its members are read directly.
            Format = O.Format;
            Label = O.Label;
            IncludeTranscript = O.IncludeTranscript;
            IncludeTitle = O.IncludeTitle;
            SingleLine = O.SingleLine;
        }

        public Int32 Compare(COCExportDesignationFormat O, Int64 lMode)
        {
            // Returns -1 for every argument and mode.
            return -1;
        }

        Int32 IOCComparable.Compare(IOCComparable O, Int64 lMode)
        {
            try
            {
                // An argument of another type fails the cast, and the catch returns -1, the same
                // value Compare gives.
                return Compare((COCExportDesignationFormat)O, lMode);
            }
            catch
            {
                return (-1);
            }
        }

        public override string ToString()
        {
            // When a label is set, it takes precedence over the raw format string as the display
            // text.
            if (m_strLabel.Length > 0)
            {
                return m_strLabel;
            }

            return m_strFormat;
        }

        public string Label
        {
            set
            {
                m_strLabel = value;
            }
            get
            {
                return m_strLabel;
            }
        }

        public string Format
        {
            set
            {
                m_strFormat = value;
            }
            get
            {
                return m_strFormat;
            }
        }

        public bool IncludeTitle
        {
            set
            {
                m_bIncludeTitle = value;
            }
            get
            {
                return m_bIncludeTitle;
            }
        }

        public bool IncludeTranscript
        {
            set
            {
                m_bIncludeTranscript = value;
            }
            get
            {
                return m_bIncludeTranscript;
            }
        }

        public bool SingleLine
        {
            set
            {
                m_bSingleLine = value;
            }
            get
            {
                return m_bSingleLine;
            }
        }
    }
}
