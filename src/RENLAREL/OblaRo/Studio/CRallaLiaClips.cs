/*
 * Keeps a list of clips for one video and writes them as a single XML element whose children are
 * the clips' own elements. The typed Add, Remove, Contains, IndexOf and indexer wrap the base
 * collection. Add and Remove swallow errors from the base, and Add reports failure by returning
 * null.
 */
using System;
using System.Xml;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;


namespace RENLAREL.OblaRo.Studio
{
	/// <summary>
	/// Summary description for CRallaLiaClips.
	/// </summary>
	public class CRallaLiaClips : COCSortedCollection
	{
        public const string XML_ELEMENT_LINES = "Clips";

        public CRallaLiaClips()
        {
            // Sorting is switched off for this collection when it is built.
            KeepSorted = false;
        }

        /// <summary>
        /// Returns the same clip on success and null when the base Add throws, so callers test the
        /// result instead of catching.
        /// </summary>
        public CRallaLiaClip Add(CRallaLiaClip O)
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
        /// <summary>
        /// Any exception from the base Remove is swallowed, and the caller gets no sign of failure.
        /// </summary>
        public void Remove(CRallaLiaClip O)
        {
            try
            {
                base.Remove(O);
            }
            catch
            {
            }
        }
        public bool Contains(CRallaLiaClip O)
        {
            return base.Contains(O);
        }
        public CRallaLiaClip this[int index]
        {
            get
            {
				// The as cast yields null when the stored item is not a clip.
				return GetAt(index) as CRallaLiaClip;
            }
        }

        public int IndexOf(CRallaLiaClip O)
        {
            return base.IndexOf(O);
        }
        public System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
        {
            System.Xml.XmlElement xmlElement    = null;
            System.Xml.XmlNode    xmlNode       = null;
            bool                    bDone           = false;
            string                  strActualName   = "";

            // A null or empty name gives the element name Clips; CRallaLiaVideo passes an empty
            // string to get it.
            if (strName != null && strName.Length > 0)
                strActualName = strName;
            else
                strActualName = XML_ELEMENT_LINES;

            if ((xmlElement = xmlDocument.CreateElement(strActualName)) != null)
            {
                for (   ;   !bDone;   bDone = true)
                {
                    // A clip whose ToXmlNode returns null is left out and the loop goes on, so one
                    // bad clip does not stop the others. An empty collection yields an empty Clips
                    // element.
                    foreach (CRallaLiaClip O in this)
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
        public CRallaLiaClip GetFirstOfType(EFenbeRixFormats eFormat)
        {
            CRallaLiaClip   O   = null;
            string          strExtension    = "";
            
            try
            {
                // Matching lowers both sides and checks only the end of each file path, and the
                // first match in collection order wins. An empty extension, no match, or any
                // exception (such as a clip with a null FileSpec) gives null.
                strExtension = COCHelper.GetExtension(eFormat);
                
                if (strExtension.Length > 0)
                {
                    strExtension    = strExtension.ToLower();

                    foreach (CRallaLiaClip C in this)
                    {
                        if (C.FileSpec.ToLower().EndsWith(strExtension))
                        {
                            O   = C;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return O;
        }
	}
}
