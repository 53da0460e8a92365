/*
 * Holds one video: its file path, its format (WMV unless set) and an optional list of clips. It
 * writes them as a Video element with filename and format attributes and, when there are clips, a
 * nested Clips element. CRallaLiaVideos asks each video for its node when a job is saved.
 */
using System.Xml;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Studio
{
    public class CRallaLiaVideo : COCXmlBase
    {
        private CRallaLiaClips              m_studioClips;
        
        private string                      m_strFileSpec   = "";
        private EFenbeRixFormats             m_videoFormat   = EFenbeRixFormats.WMV;

        private const string XML_ELEMENT_VIDEO = "Video";
        private const string XML_ATTRIBUTE_VIDEO_FILESPEC = "filename";
        private const string XML_ATTRIBUTE_VIDEO_FORMAT = "format";
        
        public CRallaLiaVideo()
        {
            
        }
        /// <summary>
        /// Returns -1 whatever the arguments.
        /// </summary>
        public override int Compare(COCXmlBase xmlBase, long lSortOn)
        {
            return -1;
        }

        // overrides
        public override System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
        {
            System.Xml.XmlElement   xmlElement      = null;
            System.Xml.XmlNode      xmlNode         = null;
            bool                    bDone           = false;
            string                  strActualName   = "";

            if (strName != null && strName.Length > 0)
                strActualName = strName;
            else
                strActualName = XML_ELEMENT_VIDEO;

            if ((xmlElement = xmlDocument.CreateElement(strActualName)) != null)
            {
                // The body runs once. A failed attribute breaks out with bDone false, so the whole
                // video yields null.
                for (   ;   !bDone;   bDone = true)
                {
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_VIDEO_FILESPEC, FileSpec))
                        break;
                    if (!AddAttribute(xmlElement, XML_ATTRIBUTE_VIDEO_FORMAT, GetXMLFormat(Format)))
                        break;

					// studio clips is optional
					if (m_studioClips != null && m_studioClips.Count > 0)
					{
                        // The field is read directly rather than through StudioClips, whose getter
                        // would create an empty list. A null or empty list writes no Clips
                        // element, and the empty name gives the default Clips name.
                        if ((xmlNode = m_studioClips.ToXmlNode(xmlDocument, "")) != null)
						    xmlElement.AppendChild(xmlNode);
					}
				}
            }

            if (!bDone)
                return null;

            return xmlElement;
        }
        // helpers
		private CRallaLiaClips	GetStudioClips()
		{
			// Creates the list on first use, so StudioClips never returns null.
			if (m_studioClips == null)
				m_studioClips	= new CRallaLiaClips();

			return m_studioClips;
		}
		private string GetXMLFormat(EFenbeRixFormats eFormat)
		{
			// MPEG1 and WMV map to fixed text, so renaming those two enum members would not change
			// saved files. Every other format is written as its enum name.
			switch (eFormat)
			{
                case EFenbeRixFormats.MPEG1:
					return "MPEG1";
                case EFenbeRixFormats.WMV:
                    return "WMV";
				default:
					return eFormat.ToString();
			}
		}
		
		// properties
		public CRallaLiaClips StudioClips
		{
			set
			{
				m_studioClips	= value;
			}
			get
			{
				return GetStudioClips();
			}
		}
		public string FileSpec
		{
			set
			{
				m_strFileSpec	= value;
			}
			get
			{
				return m_strFileSpec;
			}
		}
		public EFenbeRixFormats Format
		{
			set
			{
				m_videoFormat	= value;
			}
			get
			{
				return m_videoFormat;
			}
		}
    }
}
