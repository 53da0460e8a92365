/*
 * Holds one clip: a file path, start and end times in seconds and an extra AxEndTime value, and
 * turns them into an XML element for a studio job. CRallaLiaClips collects these clips and asks
 * each one for its node when a job is saved. ToString gives a short label and MessageBox shows
 * every value for display.
 */
using System;
using System.IO;
using System.Xml;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Studio
{
    /// <summary>
    /// Summary description for CRallaLiaClip.
    /// </summary>
    public class CRallaLiaClip : COCXmlBase
    {
        private double m_dStart;
        private double m_dEnd;
        private double m_dAxEndTime;
        
        private string m_strFileSpec = "";

		private const string XML_ELEMENT_LINE = "Clip";
        private const string XML_ATTRIBUTE_CLIP_FILESPEC = "filename";
        private const string XML_ATTRIBUTE_CLIP_START = "start";
        private const string XML_ATTRIBUTE_CLIP_END = "end";
        
		public CRallaLiaClip()
		{
		}
        /// <summary>
        /// Copy constructor. A null source leaves the new clip with an empty path and zero times;
        /// any other source is copied field by field through Copy.
        /// </summary>
        public CRallaLiaClip(CRallaLiaClip O)
        {
            if (O != null)
                Copy(O);
        }

        /// <summary>
        /// Copies all four values through the properties. O is read without a check, so it must not
        /// be null.
        /// </summary>
        public void Copy(CRallaLiaClip O)
        {
            FileSpec = O.FileSpec;
            Start = O.Start;
            End = O.End;
            AxEndTime = O.AxEndTime;
        }
        /// <summary>
        /// Gives -1 for every argument, whatever the other item or sort key.
        /// </summary>
        public override int Compare(COCXmlBase xmlBase, long lSortOn)
        {
            return -1;
        }
        public override System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
        {
            System.Xml.XmlElement xmlElement    = null;
            bool                    bDone           = false;
            string                  strActualName   = "";

            // A null or empty name falls back to the element name Clip.
            if (strName != null && strName.Length > 0)
                strActualName = strName;
            else
                strActualName = XML_ELEMENT_LINE;

            if ((xmlElement = xmlDocument.CreateElement(strActualName)) != null)
            {
                // The body runs at most once. A break on a failed AddAttribute leaves bDone false,
                // so null is returned; reaching the end sets bDone true. Only filename, start and
                // end are written as attributes; Duration and AxEndTime are not.
                for (   ;   !bDone;   bDone = true)
                {
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_CLIP_FILESPEC, FileSpec))
                        break;
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_CLIP_START, Start))
                        break;
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_CLIP_END, End))
                        break;
                }
            }

            if (!bDone)
                return null;

            return xmlElement;
        }
        public override string ToString()
        {
            string  strPath = "";
            
            try
            {
                // Gives the file name without its folder, then the start, a dash and the end as
                // formatted by COCHelper. For example, a clip at C:\media\a.wmv is labelled
                // starting with "a.wmv".
                strPath = String.Format("{0} {1} - {2}", Path.GetFileName(m_strFileSpec), COCHelper.SecondsToString(m_dStart, 0), COCHelper.SecondsToString(m_dEnd, 0));
            }
            catch
            {
                // Any exception while formatting falls back to the class name, so this ToString
                // does not throw.
                strPath = "CRallaLiaClip";
            }

            return strPath;
        }
        /// <summary>
        /// Lists every value one per line, including the derived Duration. It shows them in a modal
        /// box with OK and Cancel buttons and returns the button the user pressed.
        /// </summary>
        public System.Windows.Forms.DialogResult MessageBox(string strTitle)
        {
            string  S   = "";

            S += String.Format("FileSpec: {0}\n", FileSpec);
            S += String.Format("Start: {0}\n", Start);
            S += String.Format("End: {0}\n", End);
            S += String.Format("Duration: {0}\n", Duration);
            S += String.Format("AxEndTime: {0}\n", AxEndTime);
            
            return System.Windows.Forms.MessageBox.Show(S, strTitle, System.Windows.Forms.MessageBoxButtons.OKCancel);
        }
        
        public string FileSpec
        {
            set
            {
                m_strFileSpec   = value;
            }
            get
            {
                return m_strFileSpec;
            }
        }
        public double Start
        {
            set
            {
                m_dStart = value;
            }
            get
            {
                return m_dStart;
            }
        }
        public double End
        {
            set
            {
                m_dEnd = value;
            }
            get
            {
                return m_dEnd;
            }
        }
        /// <summary>
        /// Derived, not stored: End minus Start. For example, 12.5 to 20 gives 7.5; the result is
        /// negative when End is before Start.
        /// </summary>
        public double Duration
        {
            get
            {
                return (m_dEnd - m_dStart);
            }
        }
        public double AxEndTime
        {
            set
            {
                m_dAxEndTime = value;
            }
            get
            {
                return m_dAxEndTime;
            }
        }
	}
}
