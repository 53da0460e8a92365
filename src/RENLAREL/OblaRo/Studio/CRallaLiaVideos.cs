/*
 * Keeps a list of videos for a job and writes them as one Videos element, the node CRallaLiaJob
 * appends under its root on save. The typed Add, Remove, Contains, IndexOf and indexer wrap the
 * base collection. Add returns null and Remove stays silent when the base throws.
 */
using System;
using System.Xml;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Studio
{
	/// <summary>
	/// Summary description for CRallaLiaVideos.
	/// </summary>
	public class CRallaLiaVideos : COCSortedCollection
	{
        public const string XML_ELEMENT_VIDEOS = "Videos";

        public CRallaLiaVideos()
        {
            // Sorting is switched off for this collection when it is built.
            KeepSorted = false;
        }

        /// <summary>
        /// Returns the same video on success and null if the base Add throws.
        /// </summary>
        public CRallaLiaVideo Add(CRallaLiaVideo O)
        {
            try
            {
                base.Add(O);
                return O;
            }
            catch
            {
                return null;
            }
        }
        public void Remove(CRallaLiaVideo O)
        {
            try
            {
                base.Remove(O);
            }
            catch
            {
            }
        }
        public bool Contains(CRallaLiaVideo O)
        {
            return base.Contains(O);
        }
        public CRallaLiaVideo this[int index]
        {
            get
            {
				// Yields null when the stored item is not a video.
				return GetAt(index) as CRallaLiaVideo;
            }
        }

        public int IndexOf(CRallaLiaVideo O)
        {
            return base.IndexOf(O);
        }
        public System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
        {
            System.Xml.XmlElement xmlElement    = null;
            System.Xml.XmlNode    xmlNode       = null;
            bool                    bDone           = false;
            string                  strActualName   = "";

            // A null or empty name, which the job passes, gives the element name Videos.
            if (strName != null && strName.Length > 0)
                strActualName = strName;
            else
                strActualName = XML_ELEMENT_VIDEOS;

            if ((xmlElement = xmlDocument.CreateElement(strActualName)) != null)
            {
                for (   ;   !bDone;   bDone = true)
                {
                    // Videos whose node is null are skipped. An empty list still yields an empty
                    // Videos element, so a job saved with no videos still has the node Open looks
                    // for.
                    foreach (CRallaLiaVideo O in this)
                    {
                        if ((xmlNode = O.ToXmlNode(xmlDocument)) != null)
                            xmlElement.AppendChild(xmlNode);
                    }
                }
            }

            if (!bDone)
                return null;

            return xmlElement;
        }
	}
}
