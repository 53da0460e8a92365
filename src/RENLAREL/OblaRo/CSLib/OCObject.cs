/*
 * Models an item in a case hierarchy, keeps lists of such items, and turns key presses into
 * application commands. COCObject holds either a notebook record or a chain of up to four
 * media-level records. It can also hold XML-backed presentation, designation, link, depo-line and
 * scene objects, and its media level, data type and media type are worked out from whichever of
 * these are set. COCObjects is a CollectionBase of COCObject with deep copy, lookup by record and
 * XML export, and COCObject.ToXmlNode and COCObjects.ToXmlNode call each other to write a whole
 * tree. COCKeyboardHook is a WinForms message filter: each WM_KEYDOWN is matched against fixed key
 * and modifier combinations and raised as an OCAccelerator event, or else passed on as a raw
 * OCKeyDown event.
 */
using System;
using System.Collections;
using System.Xml;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCObject : IOCXmlObject
    {
        private COCObject       m_parentObject;
        /// <summary>
        /// Created with the object and only ever replaced by a new list in Copy, never by null, so
        /// SubObjects always returns a list.
        /// </summary>
        private COCObjects      m_aSubObjects = new COCObjects();
        /// <summary>
        /// Starts null and is created lazily by the SourceObjects getter; ToXmlNode writes a null
        /// list as a SourceObjects element with Ref="NULL" instead of a Count attribute.
        /// </summary>
        private COCObjects      m_aSourceObjects;
        /// <summary>
        /// One record per media level. SetRecord fills these from the deepest level upward through
        /// GetParent, and MediaLevel reads how many consecutive levels from L1 are set.
        /// </summary>
        private ICxCaseRecord   m_IL1Record;
        private ICxCaseRecord   m_IL2Record;
        private ICxCaseRecord   m_IL3Record;
        private ICxCaseRecord   m_IL4Record;
        /// <summary>
        /// Set instead of the media records when the record given to SetRecord reports the Notebook
        /// data type.
        /// </summary>
        private ICxCaseRecord   m_INotebook;
        /// <summary>
        /// Fallback values only: MediaType and DataType return the record's own value whenever a
        /// matching record is present.
        /// </summary>
        private EOCMediaTypes   m_eMediaType;
        private EOCDataTypes    m_eDataType;
        private IOCListener     m_IAppListener;
        private COCSourceFolder m_sourceFolder;
        private COCSourceFile   m_sourceFile;
        private COCObject       m_returnObject;
        private EOCObjectStates m_eState;
        private object          m_owner1;
        private object          m_owner2;
        private bool            m_bReload;

        /// <summary>
        /// A non-null presentation makes GetDataType report Media and decides the media type and
        /// display text when no media record is set.
        /// </summary>
        private COCXmlDesignation   m_xmlDesignation;
        private COCXmlLink          m_xmlLink;
        private COCXmlPresentation  m_xmlPresentation;
        private COCXmlDepoLine      m_xmlDepoLine;
        private COCXmlScene         m_xmlScene;

        public COCObject()
        {

        }
        /// <summary>
        /// Splits the record into level slots or the notebook slot through SetRecord.
        /// </summary>
        public COCObject(ICxBaseRecord IRecord)
        {
            SetRecord(IRecord);
        }
        /// <summary>
        /// Goes through Copy(O), which copies every sub-object through this same constructor, so
        /// the whole sub-object tree is duplicated recursively.
        /// </summary>
        public COCObject(COCObject O)
        {
            Copy(O);
        }
        /// <summary>
        /// Gives an empty string when no media record exists at the current MediaLevel; notebook
        /// records are not consulted.
        /// </summary>
        public string GetUniqueId()
        {
            string strLink = "";

            if(GetMediaRecord() != null)
            {
                strLink = GetMediaRecord().GetUniqueId();
            }
            return strLink;
        }

        /// <summary>
        /// Checks in order: the active record's own type, then presentation or designation XML
        /// (both count as Media), then the cached m_eDataType. Unlike the DataType property, this
        /// looks at the XML objects.
        /// </summary>
        public EOCDataTypes GetDataType()
        {
            ICxBaseRecord IRecord = null;
            if ((IRecord = GetRecord()) != null) return IRecord.GetDataType();
            if (m_xmlPresentation != null) return EOCDataTypes.Media;
            if (m_xmlDesignation  != null) return EOCDataTypes.Media;

            return m_eDataType;
        }
        /// <summary>
        /// A media record wins over a notebook record; null when neither is set.
        /// </summary>
        public ICxBaseRecord GetRecord()
        {
            if (GetMediaRecord() != null)
            {
                return GetMediaRecord();
            }
            else if (m_INotebook != null)
            {
                return m_INotebook;
            }
            return null;
        }
        /// <summary>
        /// Returns the record at the deepest contiguous level. For example, with L1, L2 and L4 set
        /// but L3 null, MediaLevel is L2 and m_IL2Record is returned.
        /// </summary>
        public ICxCaseRecord GetMediaRecord()
        {
            switch (MediaLevel)
            {
                case EOCMediaLevels.L1: return m_IL1Record;
                case EOCMediaLevels.L2: return m_IL2Record;
                case EOCMediaLevels.L3: return m_IL3Record;
                case EOCMediaLevels.L4: return m_IL4Record;
                default:                return null;
            }
        }
        /// <summary>
        /// Every slot and both cached types are reset first, so nothing from an earlier record
        /// survives. A null argument leaves the object empty with Unknown types.
        /// </summary>
        public void SetRecord(ICxBaseRecord ICxRecord)
        {
            ICxCaseRecord ICaseRecord = null;

            m_INotebook  = null;
            m_IL1Record  = null;
            m_IL2Record  = null;
            m_IL3Record  = null;
            m_IL4Record  = null;
            m_eMediaType = EOCMediaTypes.Unknown;
            m_eDataType  = EOCDataTypes.Unknown;

            if (ICxRecord != null) m_eDataType = ICxRecord.GetDataType();

            if (m_eDataType == EOCDataTypes.Media)
            {
                // A record that reports Media must also be an ICxCaseRecord, or the cast throws
                // InvalidCastException.
                ICaseRecord  = (ICxCaseRecord)ICxRecord;
                m_eMediaType = ICaseRecord.GetMediaType();

                switch (ICaseRecord.GetMediaLevel())
                {
                    case EOCMediaLevels.L1:
                        m_IL1Record = ICaseRecord;
                        break;

                    case EOCMediaLevels.L2:
                        m_IL2Record = ICaseRecord;
                        // If the L2 record has no parent, m_IL1Record stays null and MediaLevel
                        // reports None even though m_IL2Record is set.
                        m_IL1Record = m_IL2Record.GetParent();
                        break;

                    case EOCMediaLevels.L3:
                        m_IL3Record = ICaseRecord;
                        // The walk upward stops at the first null parent, so L1 is only looked up
                        // when L2 was found.
                        if ((m_IL2Record = m_IL3Record.GetParent()) != null)
                        {
                            m_IL1Record = m_IL2Record.GetParent();
                        }
                        break;

                    case EOCMediaLevels.L4:
                        m_IL4Record = ICaseRecord;
                        // The short-circuit && keeps GetParent from being called on a null L3
                        // record; a broken chain leaves the higher slots null.
                        if (((m_IL3Record = m_IL4Record.GetParent()) != null) &&
                            ((m_IL2Record = m_IL3Record.GetParent()) != null))
                        {
                            m_IL1Record = m_IL2Record.GetParent();
                        }
                        break;
                }
            }
            else if (m_eDataType == EOCDataTypes.Notebook)
            {
                m_INotebook = (ICxCaseRecord)ICxRecord;
            }
        }
        /// <summary>
        /// Records, listener and XML objects are copied by reference, so both objects share them.
        /// Parent, owners, source file, return object and state are left as they were. The data
        /// type comes from O.DataType, so it reflects O's active record rather than O's cached
        /// field.
        /// </summary>
        public void Copy(COCObject O, bool bSubObjects, bool bSourceObjects)
        {
            if (O == null) return;

            m_sourceFolder    = O.m_sourceFolder;
            m_eDataType       = O.DataType;
            m_eMediaType      = O.m_eMediaType;
            m_INotebook       = O.m_INotebook;
            m_IL1Record       = O.m_IL1Record;
            m_IL2Record       = O.m_IL2Record;
            m_IL3Record       = O.m_IL3Record;
            m_IL4Record       = O.m_IL4Record;
            m_IAppListener    = O.m_IAppListener;
            m_bReload         = O.m_bReload;
            m_xmlPresentation = O.m_xmlPresentation;
            m_xmlDesignation  = O.m_xmlDesignation;
            m_xmlLink         = O.m_xmlLink;
            m_xmlDepoLine     = O.m_xmlDepoLine;
            m_xmlScene        = O.m_xmlScene;

            // The target list is emptied in place and refilled with new COCObject copies of each
            // sub-object, which recurse through the copy constructor.
            if (bSubObjects)
            {
                if (m_aSubObjects != null)
                    m_aSubObjects.Clear();
                else
                    m_aSubObjects = new COCObjects();

                if ((O.SubObjects != null) && (O.SubObjects.Count > 0))
                {
                    m_aSubObjects.Copy(O.SubObjects);
                }
            }
            if (bSourceObjects)
            {
                if (m_aSourceObjects != null)
                {
                    m_aSourceObjects.Clear();
                    m_aSourceObjects = null;
                }
                if (O.SubObjects != null)
                {
                    m_aSourceObjects = new COCObjects(O.SubObjects);
                }
            }
        }
        /// <summary>
        /// Copies both the sub-object and the source-object lists.
        /// </summary>
        public void Copy(COCObject O)
        {
            Copy(O, true, true);
        }
        public void Clear()
        {
            m_sourceFolder    = null;
            m_aSourceObjects  = null;
            m_INotebook       = null;
            m_IL1Record       = null;
            m_IL2Record       = null;
            m_IL3Record       = null;
            m_IL4Record       = null;
            m_IAppListener    = null;
            m_owner1          = null;
            m_owner2          = null;
            m_bReload         = false;
            m_parentObject    = null;
            m_eMediaType      = EOCMediaTypes.Unknown;
            m_xmlDesignation  = null;
            m_xmlLink         = null;
            m_xmlPresentation = null;
            m_xmlDepoLine     = null;
            m_xmlScene        = null;

            // The sub-object list is emptied in place rather than replaced, so any caller still
            // holding the SubObjects reference sees it empty.
            if (m_aSubObjects != null) m_aSubObjects.Clear();
            if (m_aSourceObjects != null)
            {
                m_aSourceObjects.Clear();
                m_aSourceObjects = null;
            }
        }
        /// <summary>
        /// Builds a copy whose SubObjects stay empty and whose SourceObjects hold recursive copies
        /// of this object's sub-objects. For example, A with sub B, where B has sub C, gives A'
        /// with source [B'] and B' with source [C'], and every copy has an empty SubObjects list.
        /// </summary>
        public COCObject CopySubToSource()
        {
            COCObject ocCopy = new COCObject();
            COCObject ocChild = null;

            // Passing false, false copies only fields; the new object keeps its own fresh, empty
            // sub-object list.
            ocCopy.Copy(this, false, false);
            if (SubObjects != null)
            {
                // A new list is assigned directly, so any existing source list on the copy is not
                // reused.
                ocCopy.SourceObjects = new COCObjects();
                foreach (COCObject oc in SubObjects)
                {
                    if ((ocChild = oc.CopySubToSource()) != null)
                    {
                        ocCopy.SourceObjects.Add(ocChild);
                    }
                }
            }
            return ocCopy;
        }

        //IOCXmlObject Interface
        XmlNode IOCXmlObject.ToXmlNode(XmlDocument xmlDocument)
        {
            // The explicit interface members forward to the public virtual overloads, so a
            // subclass override also applies when the object is serialized through IOCXmlObject.
            return ToXmlNode(xmlDocument);
        }
        XmlNode IOCXmlObject.ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            return ToXmlNode(xmlDocument, strName);
        }
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument)
        {
            return ToXmlNode(xmlDocument, (string)null);
        }
        /// <summary>
        /// Writes an element named strName, or "ocObject" when strName is null or empty. It carries
        /// MediaLevel and MediaType attributes, then one child per record slot, each either the
        /// record's own node or a ref="NULL" placeholder, then SubObjects and SourceObjects.
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            XmlElement xmlNodeObject  = null;
            XmlElement xmlNodeSub     = null;
            XmlElement xmlNodeSource  = null;
            XmlElement xmlNodeRecord  = null;
            string     strNodeName    = "";

            if ((strName != null) && (strName.Length > 0))
            {
                strNodeName = strName;
            }
            else
            {
                strNodeName = "ocObject";
            }
            if ((xmlNodeObject = xmlDocument.CreateElement(strNodeName)) == null) return null;

            xmlNodeObject.SetAttribute("MediaLevel", MediaLevel.ToString());
            // Reading MediaType may store a derived value in m_eMediaType as a side effect of the
            // getter.
            xmlNodeObject.SetAttribute("MediaType", MediaType.ToString());

            // A null result means the record's serialization threw, and that slot is simply left
            // out of the output.
            if ((xmlNodeRecord = (XmlElement)ToXmlNode(xmlDocument, INotebook, "INotebook")) != null)
                xmlNodeObject.AppendChild(xmlNodeRecord);
            if ((xmlNodeRecord = (XmlElement)ToXmlNode(xmlDocument, IL1Record, "IL1Record")) != null)
                xmlNodeObject.AppendChild(xmlNodeRecord);
            if ((xmlNodeRecord = (XmlElement)ToXmlNode(xmlDocument, IL2Record, "IL2Record")) != null)
                xmlNodeObject.AppendChild(xmlNodeRecord);
            if ((xmlNodeRecord = (XmlElement)ToXmlNode(xmlDocument, IL3Record, "IL3Record")) != null)
                xmlNodeObject.AppendChild(xmlNodeRecord);
            if ((xmlNodeRecord = (XmlElement)ToXmlNode(xmlDocument, IL4Record, "IL4Record")) != null)
                xmlNodeObject.AppendChild(xmlNodeRecord);

            if (m_aSubObjects != null)
            {
                xmlNodeSub = (XmlElement)m_aSubObjects.ToXmlNode(xmlDocument, "SubObjects");
            }
            else if ((xmlNodeSub = xmlDocument.CreateElement("SubObjects")) != null)
            {
                xmlNodeSub.SetAttribute("Ref", "NULL");
            }
            if (xmlNodeSub != null) xmlNodeObject.AppendChild(xmlNodeSub);

            // A missing source list is written as an element with Ref="NULL", while an empty list
            // is written with Count="0", so a reader can tell the two apart.
            if (m_aSourceObjects != null)
            {
                xmlNodeSource = (XmlElement)m_aSourceObjects.ToXmlNode(xmlDocument, "SourceObjects");
            }
            else if ((xmlNodeSource = xmlDocument.CreateElement("SourceObjects")) != null)
            {
                xmlNodeSource.SetAttribute("Ref", "NULL");
            }
            if (xmlNodeSource != null) xmlNodeObject.AppendChild(xmlNodeSource);

            return xmlNodeObject;
        }
        /// <summary>
        /// A non-null record serializes itself. A null record becomes an element named strName, or
        /// "ICxCaseRecord" when strName is empty, with ref="NULL". Any exception yields null.
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, ICxCaseRecord caseRecord, string strName)
        {
            XmlElement xmlNodeRecord = null;
            string     strNodeName   = "";

            try
            {
                if (caseRecord != null) return caseRecord.GetXmlNode(xmlDocument, strName);

                if ((strName != null) && (strName.Length > 0))
                {
                    strNodeName = strName;
                }
                else
                {
                    strNodeName = "ICxCaseRecord";
                }
                if ((xmlNodeRecord = xmlDocument.CreateElement(strNodeName)) != null)
                {
                    xmlNodeRecord.SetAttribute("ref", "NULL");
                }
                return xmlNodeRecord;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Prefers the media record's barcode, then the display string of the link, designation or
        /// presentation in that order. Otherwise it uses the media type name with an "s" added
        /// unless it already ends in one; for example "Link" becomes "Links".
        /// </summary>
        public override string ToString()
        {
            string strText = "";

            if (GetMediaRecord() != null)
            {
                strText = GetMediaRecord().GetBarcode();
            }
            else if (m_xmlPresentation != null)
            {
                if (m_xmlLink != null)
                    strText = m_xmlLink.GetDisplayString();
                else if (m_xmlDesignation != null)
                    strText = m_xmlDesignation.GetDisplayString();
                else
                    strText = m_xmlPresentation.GetDisplayString();
            }
            else
            {
                strText = MediaType.ToString();
                if (!strText.EndsWith("s")) strText += "s";
            }
            return strText;
        }

        /// <summary>
        /// Only Clear changes this within the class; Copy does not carry it over.
        /// </summary>
        public COCObject ParentObject
        {
            get { return m_parentObject; }
            set { m_parentObject = value; }
        }
        public COCObjects SubObjects
        {
            get { return m_aSubObjects; }
        }
        /// <summary>
        /// Reading this property creates an empty list, after which ToXmlNode writes a
        /// SourceObjects list instead of the Ref="NULL" form.
        /// </summary>
        public COCObjects SourceObjects
        {
            get
            {
                if (m_aSourceObjects == null) m_aSourceObjects = new COCObjects();
                return m_aSourceObjects;
            }
            set { m_aSourceObjects = value; }
        }
        public COCObject ReturnObject
        {
            get { return m_returnObject; }
            set { m_returnObject = value; }
        }
        public ICxCaseRecord IL1Record
        {
            get { return m_IL1Record; }
            set { m_IL1Record = value; }
        }
        public ICxCaseRecord IL2Record
        {
            get { return m_IL2Record; }
            set { m_IL2Record = value; }
        }
        public ICxCaseRecord IL3Record
        {
            get { return m_IL3Record; }
            set { m_IL3Record = value; }
        }
        public ICxCaseRecord IL4Record
        {
            get { return m_IL4Record; }
            set { m_IL4Record = value; }
        }
        public ICxCaseRecord INotebook
        {
            get { return m_INotebook; }
            set { m_INotebook = value; }
        }
        /// <summary>
        /// Unlike GetDataType, this ignores the XML objects. A value set here only shows when no
        /// record is present.
        /// </summary>
        public EOCDataTypes DataType
        {
            get
            {
                ICxBaseRecord IRecord = GetRecord();
                if (IRecord != null) return IRecord.GetDataType();
                return m_eDataType;
            }
            set { m_eDataType = value; }
        }
        /// <summary>
        /// When there is no media record but a presentation exists, the derived type is written
        /// back to m_eMediaType. After the presentation is cleared, the getter keeps returning that
        /// last derived type.
        /// </summary>
        public EOCMediaTypes MediaType
        {
            get
            {
                ICxCaseRecord IRecord = GetMediaRecord();
                if (IRecord != null) return IRecord.GetMediaType();

                if (m_xmlPresentation != null)
                {
                    if (m_xmlLink != null)
                        m_eMediaType = EOCMediaTypes.Link;
                    else if (m_xmlDesignation != null)
                        m_eMediaType = EOCMediaTypes.Designation;
                    else
                        m_eMediaType = EOCMediaTypes.Presentation;
                    return m_eMediaType;
                }
                return m_eMediaType;
            }
            set { m_eMediaType = value; }
        }
        /// <summary>
        /// Counts consecutive levels from L1 and stops at the first null slot, so a deeper record
        /// after a gap is ignored. No L1 record means None.
        /// </summary>
        public EOCMediaLevels MediaLevel
        {
            get
            {
                if (m_IL1Record != null)
                {
                    if (m_IL2Record != null)
                    {
                        if (m_IL3Record != null)
                        {
                            if (m_IL4Record != null) return EOCMediaLevels.L4;
                            return EOCMediaLevels.L3;
                        }
                        return EOCMediaLevels.L2;
                    }
                    return EOCMediaLevels.L1;
                }
                return EOCMediaLevels.None;
            }
        }
        public COCSourceFolder SourceFolder
        {
            get { return m_sourceFolder; }
            set { m_sourceFolder = value; }
        }
        public COCSourceFile SourceFile
        {
            get { return m_sourceFile; }
            set { m_sourceFile = value; }
        }
        public EOCObjectStates State
        {
            get { return m_eState; }
            set { m_eState = value; }
        }
        public IOCListener IAppListener
        {
            get { return m_IAppListener; }
            set { m_IAppListener = value; }
        }
        public object Owner1
        {
            get { return m_owner1; }
            set { m_owner1 = value; }
        }
        public object Owner2
        {
            get { return m_owner2; }
            set { m_owner2 = value; }
        }
        public bool Reload
        {
            get { return m_bReload; }
            set { m_bReload = value; }
        }
        public COCXmlPresentation XmlPresentation
        {
            get { return m_xmlPresentation; }
            set { m_xmlPresentation = value; }
        }
        public COCXmlScene XmlScene
        {
            get { return m_xmlScene; }
            set { m_xmlScene = value; }
        }
        public COCXmlDesignation XmlDesignation
        {
            get { return m_xmlDesignation; }
            set { m_xmlDesignation = value; }
        }
        public COCXmlLink XmlLink
        {
            get { return m_xmlLink; }
            set { m_xmlLink = value; }
        }
        public COCXmlDepoLine XmlDepoLine
        {
            get { return m_xmlDepoLine; }
            set { m_xmlDepoLine = value; }
        }
    }

        /// <summary>
        /// A typed wrapper over CollectionBase.List that holds COCObject items and serializes them
        /// as a group.
        /// </summary>
        public class COCObjects : CollectionBase, IOCXmlObject
    {

        public COCObjects()
        {
        }
        /// <summary>
        /// A deep copy: each item is duplicated through the COCObject copy constructor.
        /// </summary>
        public COCObjects(COCObjects aObjects)
        {
            if (aObjects != null) Copy(aObjects);
        }

        /// <summary>
        /// Appends copies without clearing first, so copying onto a non-empty collection adds to
        /// what is already there.
        /// </summary>
        public void Copy( COCObjects aObjects )
        {
            if ( aObjects != null )
            {
                foreach ( COCObject O in aObjects )
                {
                    this.Add ( new COCObject(O) );
                }
            }
        }

        /// <summary>
        /// Returns the item, or null if the underlying list throws.
        /// </summary>
        public COCObject Add( COCObject expItem)
        {
            try{ List.Add(expItem); return expItem;} catch { return null;}
        }
        /// <summary>
        /// All exceptions are swallowed, so removing an item that is not present has no effect.
        /// </summary>
        public void Remove(COCObject ocObject)
        {
            try{ List.Remove(ocObject);}catch{}
        }
        /// <summary>
        /// The arguments are item first, then index, the reverse of IList.Insert. An out-of-range
        /// index returns null instead of throwing.
        /// </summary>
        public COCObject Insert(COCObject expItem, int iIndex)
        {
            try{ List.Insert(iIndex,expItem); return expItem;} catch { return null; }
        }


        /// <summary>
        /// COCObject does not override Equals, so this compares by reference.
        /// </summary>
        public bool Contains(COCObject O)
        {
            return List.Contains(O);
        }

        /// <summary>
        /// True as soon as any item has a media record; with bSubObjects set, each item's
        /// sub-objects are searched recursively, depth first.
        /// </summary>
        public bool ContainsMedia(bool bSubObjects)
        {
            foreach (COCObject oc in this)
            {
                if (oc.IL1Record != null) return true;
                if (oc.MediaLevel != EOCMediaLevels.None) return true;
                if (bSubObjects)
                {
                    if (oc.SubObjects != null)
                    {
                        if (oc.SubObjects.ContainsMedia(true)) return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Searches only the top level, unlike ContainsMedia, and returns the first item that has
        /// an L1 record.
        /// </summary>
        public COCObject FindFirstMedia()
        {
            foreach (COCObject oc in this)
            {
                if (oc.IL1Record != null) return oc;
                if (oc.MediaLevel != EOCMediaLevels.None) return oc;
            }
            return null;
        }

        /// <summary>
        /// Matches by the record's data type. Media items must be at the same MediaLevel and have
        /// the same AutoId at that level; notebook items compare AutoId. Any other data type gives
        /// null after the scan.
        /// </summary>
        public COCObject Find(ICxCaseRecord caseRecord)
        {
            EOCDataTypes eDataType = EOCDataTypes.Unknown;
            if ((eDataType = caseRecord.GetDataType()) == EOCDataTypes.Unknown) return null;

            foreach (COCObject oc in this)
            {
                switch ( eDataType )
                {
                    case EOCDataTypes.Media:
                        if (oc.MediaLevel == caseRecord.GetMediaLevel())
                        {
                            if      (oc.GetMediaRecord().GetAutoId() == caseRecord.GetAutoId()) return oc;
                        }
                        break;

                    case EOCDataTypes.Notebook:
                        if (oc.INotebook != null)
                        {
                            if (oc.INotebook.GetAutoId() == caseRecord.GetAutoId()) return oc;
                        }
                        break;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches by reference identity, whereas Find compares AutoId values.
        /// </summary>
        public COCObject FindNotebook(ICxCaseRecord O)
        {
            foreach (COCObject oc in this)
            {
                if (Object.ReferenceEquals(oc.INotebook,O)) return oc;
            }
            return null;
        }

        /// <summary>
        /// Scans twice, once in Find and again in IndexOf; returns -1 when nothing matches.
        /// </summary>
        public int IndexOf( ICxCaseRecord O)
        {
            COCObject oc = null;
            if ((oc = Find(O)) != null) return IndexOf(oc);
            return -1;
        }

        /// <summary>
        /// Read-only; the "as" cast makes a non-COCObject entry read back as null.
        /// </summary>
        public COCObject this[int index]
        {
            get{return List[index] as COCObject;}
        }

        public int IndexOf( COCObject O)
        {
            return List.IndexOf(O);
        }
        public int IndexOfNotebook( ICxCaseRecord O)
        {
            COCObject oc = null;
            if ((oc = FindNotebook(O)) != null) return IndexOf(oc);
            return -1;
        }

        //IOCXmlObject Interface
        XmlNode  IOCXmlObject.ToXmlNode(XmlDocument xmlDocument)
        {
            return ToXmlNode(xmlDocument);
        }
        XmlNode IOCXmlObject.ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            return ToXmlNode(xmlDocument, strName);
        }
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument)
        {
            return ToXmlNode(xmlDocument, null);
        }

        /// <summary>
        /// Writes an element named strName, or "aObjects" by default, with a Count attribute and
        /// one "ocObject" child per item. Count is the list size even when an item produces no
        /// node.
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, string strName)
        {
            XmlElement xmlNodeObject = null;
            XmlNode    xmlNodeChild;
            string     strNodeName  = "";

            if ((strName != null) && (strName.Length > 0))
            {
                strNodeName = strName;
            }
            else
            {
                strNodeName = "aObjects";
            }
            if ((xmlNodeObject = xmlDocument.CreateElement(strNodeName)) != null)
            {
                xmlNodeObject.SetAttribute("Count", this.Count.ToString());

                foreach (COCObject oc in this)
                {
                    if ((xmlNodeChild = oc.ToXmlNode(xmlDocument)) != null)
                    {
                        xmlNodeObject.AppendChild(xmlNodeChild);
                    }
                }
            }
            return xmlNodeObject;
        }
        /// <summary>
        /// Appends by default and passes an empty element name.
        /// </summary>
        public virtual bool WriteToXml(string strFileSpec)
        {
            return WriteToXml(strFileSpec, "", true);
        }
        public virtual bool WriteToXml(string strFileSpec, string strName)
        {
            return WriteToXml(strFileSpec, strName, true);
        }
        public virtual bool WriteToXml(string strFileSpec, bool bAppend)
        {
            return WriteToXml(strFileSpec, "", bAppend);
        }

        /// <summary>
        /// When not appending, the file is deleted first and any error there is ignored. The file
        /// is closed in finally even if Write throws. Returns true only when Open succeeded and
        /// Write completed; any exception gives false.
        /// </summary>
        public virtual bool WriteToXml(string strFileSpec, string strName, bool bAppend)
        {
            try
            {
                COCXmlFile xmlFile = new COCXmlFile();
                xmlFile.AppendDate = false;
                if (!bAppend) 
                {
                    try {System.IO.File.Delete(strFileSpec);} catch {}
                }
                if (xmlFile.Open(strFileSpec))
                {
                    try
                    {
                        xmlFile.Write(this, strName, true);
                    }
                    finally
                    {
                        xmlFile.Close();
                    }
                    return true;
                }
            }
            catch {}
            return false;
        }

        /// <summary>
        /// Joins each item's ToString with strDelimiter, or ", " when it is null or empty. For
        /// example, "; " with items A and B gives "A; B". No delimiter goes before the first
        /// non-empty text, so items "" and "B" give "B". An empty result becomes strIfEmpty unless
        /// that is null.
        /// </summary>
        public String ToString(string strDelimiter, string strIfEmpty)
        {
            string strResult    = "";
            string strDelimiter2 = ", ";

            if ((strDelimiter != null) && (strDelimiter.Length > 0)) strDelimiter2 = strDelimiter;
            foreach (COCObject oc in this)
            {
                if (strResult.Length > 0) strResult += strDelimiter2;
                strResult += oc.ToString();
            }
            if (strResult.Length == 0 && strIfEmpty != null) strResult = strIfEmpty;
            return strResult;
        }
        public String ToString(string strDelimiter)
        {
            // An empty collection gives the text "Empty".
            return ToString(strDelimiter, "Empty");
        }
        public override string ToString()
        {
            return ToString(", ");
        }
    }
    /// <summary>
    /// As a WinForms IMessageFilter, PreFilterMessage sees messages before they are dispatched, and
    /// returning true stops a message from going any further.
    /// </summary>
    public class COCKeyboardHook : System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Handlers set rProcessed to true to consume the key; the value is passed back to the
        /// message loop as the filter result.
        /// </summary>
        public delegate void OCAcceleratorHandler(object O, EOCAccelerators eAccelerator, ref bool rProcessed);
        public delegate void OCKeyDownHandler (object O, System.Windows.Forms.Keys eKey, System.Windows.Forms.Keys eModifiers, ref bool rProcessed);

        //Events
        public event OCAcceleratorHandler    OCAccelerator;
        public event OCKeyDownHandler        OCKeyDown;

        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Receives the diagnostics raised when key handling or a handler throws.
        /// </summary>
        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        public COCKeyboardHook ()
        {
            m_sysEventTrigger.Name = "Keyboard Hook";
        }
        /// <summary>
        /// Only key-down messages are examined. WParam carries the virtual-key code without
        /// modifier bits, so modifiers are read separately from Control.ModifierKeys. An exception
        /// is reported and the message continues along the chain.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m) 
        {
			if (m.Msg == WM_KEYDOWN) 
            {
				try 
                {
					return OnKeyDown ((System.Windows.Forms.Keys)(int) m.WParam);
				}
				catch (Exception e) 
                {
					m_sysEventTrigger.FireDiagnostic(this, "PreFilterMessage", "Exception: " + e.ToString());
				}
			}
			return false;
		}
		private bool OnKeyDown (System.Windows.Forms.Keys eKey) 
        {
			EOCAccelerators  eCmd = EOCAccelerators.None;
			bool             bProcessed = false;
			bool             bFocusInEditControl = false;
            bool             bFocusInModalForm   = false;

            // A modal form anywhere in the application suppresses the raw OCKeyDown forwarding
            // below, but not the accelerators.
            foreach (System.Windows.Forms.Form frm in System.Windows.Forms.Application.OpenForms)
            {
                if (frm.Modal)
                {
                    bFocusInModalForm = true;
                    break;
                }
            }
            IntPtr hWnd = RENLAREL.Win32.User.GetFocus();
            if (hWnd != IntPtr.Zero)
            {
                // FromHandle returns null for a window that is not a WinForms control, and then
                // the focus is not treated as being in an edit control.
                System.Windows.Forms.Control ctl = System.Windows.Forms.Control.FromHandle(hWnd);
                if (ctl != null)
                {
                    // With focus in a TextBox or ComboBox, the clipboard keys and the Shift
                    // combinations are not turned into accelerators.
                    if ((ctl is System.Windows.Forms.TextBox) || (ctl is System.Windows.Forms.ComboBox))
                    {
                        bFocusInEditControl = true;
                    }
                }
            }

            // Modifiers must match exactly; for example Ctrl+Shift+C matches none of the branches
            // and produces no accelerator.
            if (System.Windows.Forms.Control.ModifierKeys == 0)
			{
				switch(eKey)
				{
					case System.Windows.Forms.Keys.F1: eCmd = EOCAccelerators.Help;                 break;
					case System.Windows.Forms.Keys.F2: eCmd = EOCAccelerators.SetCasePreferences;   break;
					case System.Windows.Forms.Keys.F4: eCmd = EOCAccelerators.ShowProperties;       break;
					case System.Windows.Forms.Keys.F5: eCmd = EOCAccelerators.SendToLive;           break;
					case System.Windows.Forms.Keys.F7: eCmd = EOCAccelerators.ShowVideo;            break;
					case System.Windows.Forms.Keys.F8: eCmd = EOCAccelerators.ShowViewer;           break;
					case System.Windows.Forms.Keys.F9: eCmd = EOCAccelerators.ReloadDatabase;		break;
                }
            }
			else if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
			{
				switch(eKey) 
				{
					// Stacked labels: Ctrl+Insert and Ctrl+C both map to Copy, and the inner break
					// leaves eCmd as None when an edit control has focus.
					case System.Windows.Forms.Keys.Insert:
					case System.Windows.Forms.Keys.C:      if (bFocusInEditControl) break;
					                                       eCmd = EOCAccelerators.Copy;               break;
					case System.Windows.Forms.Keys.G:      eCmd = EOCAccelerators.GoTo;               break;
					case System.Windows.Forms.Keys.L:      eCmd = EOCAccelerators.OpenLast;           break;
					case System.Windows.Forms.Keys.N:      eCmd = EOCAccelerators.FileNew;            break;
					case System.Windows.Forms.Keys.O:      eCmd = EOCAccelerators.FileOpen;           break;
					case System.Windows.Forms.Keys.V:      if (bFocusInEditControl) break;
					                                       eCmd = EOCAccelerators.Paste;              break;
					case System.Windows.Forms.Keys.P:      eCmd = EOCAccelerators.Print;              break;
					case System.Windows.Forms.Keys.B:      eCmd = EOCAccelerators.AddToLiveNotebook;  break;
					case System.Windows.Forms.Keys.A:      eCmd = EOCAccelerators.AddToActivePresentation; break;
					case System.Windows.Forms.Keys.F5:     eCmd = EOCAccelerators.ClearLive;          break;
				}
			}
			else if (System.Windows.Forms.Control.ModifierKeys == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Alt))
			{
				switch(eKey) 
				{
					case System.Windows.Forms.Keys.F6:     eCmd = EOCAccelerators.OpenStylist;        break;
                }
			}
			else if (System.Windows.Forms.Control.ModifierKeys == (System.Windows.Forms.Keys.Shift))
			{
				// In an edit control every Shift combination is skipped; for example Shift+X then
				// falls through to OCKeyDown and, if left unprocessed, reaches the control as
				// typing.
				if (!bFocusInEditControl)
				{
					switch(eKey) 
					{
						case System.Windows.Forms.Keys.Insert: eCmd = EOCAccelerators.Paste;          break;
						case System.Windows.Forms.Keys.Delete: eCmd = EOCAccelerators.Delete;         break;
						
						case System.Windows.Forms.Keys.X:      eCmd = EOCAccelerators.EnterMediaID;   break;
						case System.Windows.Forms.Keys.P:      eCmd = EOCAccelerators.EnterPageNumber;break;
					}
				}
			}

            // The result is whatever the handler left in bProcessed, even if it then threw;
            // handler exceptions are reported here rather than passed up.
            if (eCmd != EOCAccelerators.None) 
			{
				try 
				{
					if (OCAccelerator != null) OCAccelerator(this, eCmd, ref bProcessed);
				}
				catch (Exception e) 
				{
					m_sysEventTrigger.FireDiagnostic(this, "OnKeyDown", "Exception: " + e.ToString());
				}
				return bProcessed;
			}
            else if ((OCKeyDown != null) && (bFocusInModalForm == false))
			{
				OCKeyDown(this, eKey, System.Windows.Forms.Control.ModifierKeys, ref bProcessed);
				return bProcessed;
			}
			return false;			// message was not handled. Continue along the filter chain. 
		}
        /// <summary>
        /// Exposes the trigger that receives the diagnostics raised by this hook.
        /// </summary>
        public COCSysEventTrigger SysEventTrigger
        {
            get {return m_sysEventTrigger;}
        }
    }
}
