/*
 * Reads and writes a studio job file: an XML document whose root is named oblaRo and holds a
 * Videos element built from a CRallaLiaVideos list of videos and their clips. Open lets the base
 * class load or create the document, then checks for the Videos node. Save sets any existing file
 * aside as a .bak copy, reopens in create mode, appends the serialized videos under the root and
 * writes the file, restoring the backup if anything fails. Errors go through the base event
 * trigger, with messages from a formatter that this class extends with its own strings.
 */
using System;
using System.Xml;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Studio
{
	/// <summary>
	/// Summary description for CRallaLiaJob.
	/// </summary>
	public class CRallaLiaJob : COCXmlFile
	{
        public const string STUDIO_JOB_DEFAULT_FILE_EXTENSION   = "xml";

        public const string XML_ROOT_NAME_STUDIO_JOB = "oblaRo";

		/// <summary>
		/// Error code passed to the formatter when an opened file has no Videos node.
		/// </summary>
		private const int EF_VIDEOS_NODE_MISSING				    = 8;

        public CRallaLiaJob()
        {
            // Starts with an empty video list and the oblaRo root name; FillFormatter then adds
            // this class's error strings.
            m_studioVideos          = new CRallaLiaVideos();
            m_strRootName           = XML_ROOT_NAME_STUDIO_JOB;
            FillFormatter();
        }
		
        /// <summary>
        /// Closes through the base class. With bClear true it also empties the video list; false
        /// keeps the videos in memory, as Save does after writing.
        /// </summary>
        public void Close(bool bClear)
        {
            Close();
            
            if (bClear)
                Clear();
        }
        public override int Compare(COCXmlBase xmlBase, long lSortOn)
        {
            return -1;
        }
        /// <summary>
        /// Only empties the video list; a null list stays null.
        /// </summary>
        public virtual void Clear()
        {
            if (m_studioVideos != null)
                m_studioVideos.Clear();
        }
        public override bool Open(bool bCreate)
        {
            XmlNode xmlNode     = null;
            bool    bDone       = false;

            // If the base class cannot open the document, nothing more is reported here and false
            // is returned.
            if (!base.Open(bCreate))
                return false;

            try
            {
                // The body runs once. Any break before the end leaves bDone false, which marks the
                // open as failed.
                for (   ;   !bDone;   bDone = true)
                {
                    if ((xmlNode = m_xmlRoot.SelectSingleNode("Videos")) == null)
                    {
                        // In create mode a new document has no Videos node yet, so its absence
                        // counts as success rather than an error.
                        if (bCreate)
                        {
                            bDone   = true;
                            break;
                        }

                        m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_VIDEOS_NODE_MISSING, m_strFileSpec));
                        break;
                    }
                    
                    if (!SetProperties(xmlNode))
                        break;
                }
            }
            catch(Exception E)
            {
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(EF_XML_OPEN, m_strFileSpec), E);
            }

            // Any failure closes and clears the job, so a failed Open also empties the in-memory
            // video list.
            if (!bDone)
                Close(true);

            return bDone;       
        }
        public bool SetProperties(System.Xml.XmlNode xmlNode)
        {
            bool    bResult     = true;

            return bResult;
        }
        public override bool Save()
        {
            XmlTextWriter   xmlWriter   = null;
            XmlNode         xmlNode     = null;
            bool            bDone       = false;
            string          strBackup   = null;

            try
            {
                for (   ;   !bDone;   bDone = true)
                {
                    // Without a file path nothing is written and false is returned.
                    if (GetFileSpec().Length == 0)
                        break;

                    // set any existing file with this name aside until the new one is written
                    if (System.IO.File.Exists(m_strFileSpec))
                    {
                        try
                        {
                            // The backup path is recorded only after the copy succeeds, so the
                            // finally block never restores from a copy that was not made. If the
                            // delete then fails, the new write replaces the old file anyway.
                            System.IO.File.Copy(m_strFileSpec, m_strFileSpec + ".bak", true);
                            strBackup = m_strFileSpec + ".bak";
                            System.IO.File.Delete(m_strFileSpec);
                        }
                        catch
                        {
                            // ignore any error here
                        }
                    }

                    // Reopening in create mode after the delete lets the missing Videos node count
                    // as success. A failed Open has already called Close(true), which clears the
                    // video list.
                    if (!Open(true) || m_xmlDocument == null || m_xmlRoot == null)
                        break;

                    if ((xmlNode = ToXmlNode(m_xmlDocument)) == null)
                        break;

                    // The Videos element, holding its videos and their clips, becomes a child of
                    // the root.
                    m_xmlRoot.AppendChild(xmlNode);

                    // write the document out to the file specified
                    if ((xmlWriter = new XmlTextWriter(m_strFileSpec, null)) == null)
                        break;

                    // Indented output, four spaces per level, keeps the saved file readable.
                    xmlWriter.Formatting    = System.Xml.Formatting.Indented;
                    xmlWriter.Indentation   = 4;
                    m_xmlDocument.Save(xmlWriter);
                    xmlWriter.Close();
                    xmlWriter = null;
                    // Closes without clearing, so the videos stay in memory after saving.
                    Close(false);
                }
            }
            catch (Exception E)
            {
                m_sysEventTrigger.FireError(this, "Save", m_errFormatter.Message(EF_XML_SAVE, GetFileSpec()), E);
            }
            finally
            {
                // Closes any writer an exception left open. If a backup was made, it is copied
                // back over the target only when saving failed, and it is deleted in every case;
                // errors here are ignored.
                if (xmlWriter != null)
                    try { xmlWriter.Close(); } catch { }
                // put the earlier file back when the new one wasn't written
                if (strBackup != null)
                    try { if (!bDone) System.IO.File.Copy(strBackup, m_strFileSpec, true); System.IO.File.Delete(strBackup); } catch { }
            }

            return bDone;
        }
        public override System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument)
        {
            System.Xml.XmlNode  xmlNode     = null;

            // A null list gives a null node, which makes Save fail. The empty name makes the list
            // use its default Videos element name.
            if (m_studioVideos != null)
                xmlNode = m_studioVideos.ToXmlNode(xmlDocument, "");

            return xmlNode;
        }
        private CRallaLiaVideos  GetStudioVideos()
        {
            // Creates the list on first use, so the StudioVideos getter never returns null, even
            // after the setter was given null.
            if (m_studioVideos == null)
                m_studioVideos  = new CRallaLiaVideos();

            return m_studioVideos;
        }
        protected override void FillFormatter()
        {
            System.Collections.ArrayList    StringsArray    = null;

            // The base strings are filled first, and this class's strings are appended after them
            // in the same list.
            base.FillFormatter();

            if (m_errFormatter != null)
                StringsArray = m_errFormatter.FormatStrings;

            if (StringsArray != null)
            {
                StringsArray.Add("The file is not a valid XML transcript job. Unable to find the Report node: filename = %1");
                StringsArray.Add("Unused error 2");
                StringsArray.Add("Unused error 3");
                StringsArray.Add("Unused error 4");
                StringsArray.Add("Unused error 5");
                StringsArray.Add("Unused error 6");
                StringsArray.Add("Unused error 7");
                StringsArray.Add("Unused error 8");
            }
        }
        public CRallaLiaVideos StudioVideos
        {
            get
            {
                return GetStudioVideos();
            }
            set
            {
                m_studioVideos  = value;
            }
        }

        protected CRallaLiaVideos   m_studioVideos;
    }
}
