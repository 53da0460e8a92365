/*
 * Models a notebook node in a tree: a folder whose children are themselves notebook records held
 * in a CCxNotebookRecords collection that points back to its owner. A node flagged as media (flag
 * mask 1) stands for a case record looked up by m_strName; naming, text, duration, barcode,
 * property editing and cleaning are then delegated to that source. Folder nodes instead load their
 * children lazily with Fill and aggregate over them. Add, Update and Delete each copy the database
 * from the owning collection into the child collection before use and fail when none is available.
 * Parent links can be rebuilt upward from stored ParentId values via QueryCxParent and
 * ConnectParentChain.
 */
using System;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
    public class CCxNotebookRecord : CCxCaseRecord
    {
        //================ Notebook property definitions
        protected const int NOTEBOOK_PROP_FIRST_ID = 5255;
        protected const int NOTEBOOK_PROP_AUTOID = NOTEBOOK_PROP_FIRST_ID + 1;
        protected const int NOTEBOOK_PROP_PARENT_ID = NOTEBOOK_PROP_FIRST_ID + 2;
        protected const int NOTEBOOK_PROP_FLAGS = NOTEBOOK_PROP_FIRST_ID + 3;
        protected const int NOTEBOOK_PROP_DISPLAY_ORDER = NOTEBOOK_PROP_FIRST_ID + 4;
        protected const int NOTEBOOK_PROP_CHILDREN = NOTEBOOK_PROP_FIRST_ID + 5;
        protected const int NOTEBOOK_PROP_NAME = NOTEBOOK_PROP_FIRST_ID + 6;
        protected const int NOTEBOOK_PROP_CREATED_BY = NOTEBOOK_PROP_FIRST_ID + 7;
        protected const int NOTEBOOK_PROP_CREATED_ON = NOTEBOOK_PROP_FIRST_ID + 8;
        protected const int NOTEBOOK_PROP_MODIFIED_BY = NOTEBOOK_PROP_FIRST_ID + 9;
        protected const int NOTEBOOK_PROP_MODIFIED_ON = NOTEBOOK_PROP_FIRST_ID + 10;
        protected const int NOTEBOOK_PROP_MEDIA_TYPE = NOTEBOOK_PROP_FIRST_ID + 11;
        protected const int NOTEBOOK_PROP_PATH = NOTEBOOK_PROP_FIRST_ID + 12;
        //================ Storage
        private CCxNotebookRecord m_cxParent;
        private CCxCaseRecord m_cxSource;
        private long m_lParentId = 0;
        /// <summary>
        /// Created with the record, so CxChildren is never null unless reassigned; each constructor
        /// points its CxParent back at this node.
        /// </summary>
        private CCxNotebookRecords m_cxChildren = new CCxNotebookRecords();
        //================ Constructors
        public CCxNotebookRecord()
        {
            m_cxChildren.CxParent = this;
        }

        public CCxNotebookRecord(CCxNotebookRecord cxParent)
        {
            // Assigns the in-memory parent only; unlike SetParent it leaves ParentId and
            // Collection untouched.
            CxParent = cxParent;
            m_cxChildren.CxParent = this;
        }

        //================ Fill
        public override bool Fill()
        {
            // Reloads the direct children from the database, replacing any already loaded, and
            // gives each child this node as parent and an eagerly resolved source.
            bool bSuccess = false;
            if (m_cxChildren != null)
            {
                // Children can only load once a database is known, taken from the collection this
                // record belongs to; without one the method returns false before clearing
                // anything.
                if (m_baseCollection != null)
                    m_cxChildren.Database = (COCCaseDatabase)m_baseCollection.Database;
                if (m_cxChildren.Database == null)
                    return (false);
                m_cxChildren.Clear();
                if ((bSuccess = m_cxChildren.Fill()))
                {
                    foreach (CCxNotebookRecord cxChild in m_cxChildren)
                    {
                        cxChild.CxParent = this;
                        cxChild.GetCxSource(true);
                    }
                }
                // Since we actually know the number of children, verify that the ChildCount flag makes sense. If not, update it
                if (bSuccess && AutoId > 0 && ChildCount != m_cxChildren.Count && Collection != null)
                {
                    ChildCount = m_cxChildren.Count;
                    Collection.Update(this);
                }
            }
            return (bSuccess);
        }

        //================ Source access 
        public CCxCaseRecord GetCxSource(bool bSuppress)
        {   // If this is a media entry, get/create the media source (if any exists)
            // The lookup runs only while the cache is empty and the name is non-empty; a null
            // result is not cached, so each later call retries it, and bSuppress is passed
            // straight to GetCaseRecord.
            if (IsMedia() == true)
            {
                if (m_cxSource == null)
                {
                    if (m_strName != null && m_strName.Length > 0 && Database != null)
                        m_cxSource = Database.GetCaseRecord(m_strName, bSuppress);
                }
            }
            else
                m_cxSource = null;
            return (m_cxSource);
        }

        //================ Access to media
        public bool IsMedia()
        {
            // Media-ness is the flag with mask 1; every delegation to a source in this class
            // depends on it.
            return (GetFlag(1L));
        }

        //================ Notebook Interface
        public bool Add(CCxNotebookRecord cxChild)
        {
            if (m_cxChildren != null)
            {
                if (m_baseCollection != null)
                    m_cxChildren.Database = (COCCaseDatabase)m_baseCollection.Database;
                if (m_cxChildren.Database == null)
                    return (false);
                // The parent link, ParentId and owning collection are set before the child is
                // stored, so it is saved under this node; success means Add returned non-null.
                cxChild.SetParent(this);
                return (m_cxChildren.Add(cxChild) != null);
            }
            else
                return (false);
        }

        public bool Update(CCxNotebookRecord cxChild)
        {
            if (m_cxChildren != null)
            {
                if (m_baseCollection != null)
                    m_cxChildren.Database = (COCCaseDatabase)m_baseCollection.Database;
                if (m_cxChildren.Database == null)
                    return (false);
                // Re-links the child to this node before saving, so an update also re-homes a
                // child that pointed elsewhere.
                cxChild.SetParent(this);
                return (m_cxChildren.Update(cxChild));
            }
            else
                return (false);
        }

        public bool Delete(CCxNotebookRecord cxChild)
        {
            int iIndex = -1;

            if (m_cxChildren == null)
                return (false);
            // The index is taken before deletion because the renumbering below starts from the
            // removed slot.
            if ((iIndex = m_cxChildren.IndexOf(cxChild)) < 0)
                return (false);
            if (m_baseCollection != null)
                m_cxChildren.Database = (COCCaseDatabase)m_baseCollection.Database;
            if (m_cxChildren.Database == null)
                return (false);
            if (m_cxChildren.Delete((CCxBaseRecord)cxChild))
            {   // Fix display order of subk items
                // Children after the removed one move up a slot and get a 1-based DisplayOrder
                // equal to slot + 1, each saved at once; for example, deleting the second of
                // orders 1, 2, 3, 4 leaves 1, 2, 3. Earlier children are not touched.
                for (int ii = iIndex; ii < m_cxChildren.Count; ii++)
                {
                    m_cxChildren[ii].DisplayOrder = ii + 1;
                    m_cxChildren.Update(m_cxChildren[ii]);
                }
                // The stored child count follows the live collection and is saved through the
                // owning collection, when there is one.
                ChildCount = m_cxChildren.Count;
                if (m_baseCollection != null)
                    m_baseCollection.Update(this);
                return (true);
            }
            else
                return (false);
        }

        public override bool Delete(CCxCaseRecord dxChild)
        {   // Cast dxChild to CCxNotebook
            // A record that is not a CCxNotebookRecord makes the cast throw InvalidCastException.
            return (Delete((CCxNotebookRecord)dxChild));
        }

        //================ Notebook virtuals
        public override EOCDataTypes GetDataType()
        {
            return (EOCDataTypes.Notebook);
        }

        public override EOCMediaLevels GetMediaLevel()
        {
            return (EOCMediaLevels.None);
        }

        public override String GetName()
        {
            return (GetName(false));
        }

        /// <summary>
        /// A media node shows its source's name when the source resolves; otherwise m_strName,
        /// which for media nodes is also the lookup key for the source.
        /// </summary>
        public String GetName(bool bSkipSource)
        {
            if (IsMedia() == true && bSkipSource == false)
            {
                if (GetCxSource(true) != null)
                    return (GetCxSource(true).GetName());
                return (m_strName);
            }
            else
                return (m_strName);
        }

        public override long GetParentId()
        {
            return (m_lParentId);
        }

        public override CCxCaseRecords GetCxChildren()
        {
            return (m_cxChildren);
        }


        /// <summary>
        /// Works on cxNotebook, not on this node, and loads its children first when none are
        /// loaded. It adds up the source durations of media children, skipping zero and negative
        /// values and media children whose source does not resolve. It descends into folder
        /// children only when bChildNotebooks is true. Example: media children of 10.0 and -1.0
        /// plus a subfolder totalling 5.0 give 15.0 with true and 10.0 with false.
        /// </summary>
        public double GetDuration(CCxNotebookRecord cxNotebook, bool bChildNotebooks)
        {
            double dDuration = 0.0;
            double dCumDuration = 0.0;

            if (cxNotebook.CxChildren.Count == 0)
                cxNotebook.Fill();
            foreach (CCxNotebookRecord cxChild in cxNotebook.CxChildren)
            {
                if (cxChild.IsMedia() == true)
                {
                    if (cxChild.CxSource != null)
                    {
                        dDuration = cxChild.CxSource.GetDuration();
                        if (dDuration > 0.0) dCumDuration += dDuration;
                    }
                }
                else if (bChildNotebooks == true)
                {
                    dDuration = GetDuration(cxChild, true);
                    if (dDuration > 0.0) dCumDuration += dDuration;
                }
            }
            return (dCumDuration);
        }

        public double GetDuration(bool bSubFolders)
        {
            return (GetDuration(this, bSubFolders));
        }

        /// <summary>
        /// The parameterless override counts only direct media children.
        /// </summary>
        public override double GetDuration()
        {
            return (GetDuration(this, false));
        }


        //================ Property-bag support
        public override void FillPropertiesBag(COCProperties propertyBag)
        {
            // With a resolvable source, the source's own entries come first, followed by this
            // node's layout entries with "Notebook" labels; flags, child count and media type are
            // then omitted.
            if (GetCxSource(false) != null)
            {
                GetCxSource(false).FillPropertiesBag(propertyBag);
                propertyBag.Add(NOTEBOOK_PROP_AUTOID, "Notebook Id", m_lAutoId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_PARENT_ID, "Notebook Parent Id", m_lParentId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_PATH, "Parent Notebook Path", GetParentPathId(), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_DISPLAY_ORDER, "Notebook Display Order", m_lDisplayOrder, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_NAME, "Notebook Source Id", m_strName, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_CREATED_BY, "Notebook Created By", Database.GetUserName(m_lCreatedBy), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_CREATED_ON, "Notebook Created On", m_tsCreatedOn, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_MODIFIED_BY, "Notebook Modified By", Database.GetUserName(m_lModifiedBy), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_MODIFIED_ON, "Notebook Modified On", m_tsModifiedOn, EOCPropertyCategories.Database, EOCPropGridEditors.None);
            }
            else
            {
                // Folder nodes, or media nodes whose source does not resolve, list their own
                // layout; the Name entry is the only one given a string editor.
                propertyBag.Add(NOTEBOOK_PROP_AUTOID, "Database Id", m_lAutoId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_PARENT_ID, "Parent Id", m_lParentId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_PATH, "Parent Notebook Path", GetParentPathId(), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_FLAGS, "Flags", m_lFlags, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_CREATED_BY, "Created By", Database.GetUserName(m_lCreatedBy), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_CREATED_ON, "Created On", m_tsCreatedOn, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_MODIFIED_BY, "Modified By", Database.GetUserName(m_lModifiedBy), EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_MODIFIED_ON, "Modified On", m_tsModifiedOn, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
                propertyBag.Add(NOTEBOOK_PROP_MEDIA_TYPE, "Media Type", "Notebook", EOCPropertyCategories.Media, EOCPropGridEditors.None);
                // Consolidate Display order and source ID 
                propertyBag.Add(NOTEBOOK_PROP_DISPLAY_ORDER, "Display Order", m_lDisplayOrder, EOCPropertyCategories.Media, EOCPropGridEditors.None);
                propertyBag.Add(7, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
            }
        }

        public override void RefreshProperty(COCProperty O)
        {
            switch (O.ID)
            {
                // The cases below re-read values this node owns. AutoId, creator, creation time
                // and media type are fixed, so they are left as they are.
                case NOTEBOOK_PROP_FLAGS:
                    O.Value = m_lFlags;
                    break;
                case NOTEBOOK_PROP_MODIFIED_BY:
                    if (Database != null)
                        O.Value = Database.GetUserName(m_lModifiedBy);
                    break;
                case NOTEBOOK_PROP_MODIFIED_ON:
                    O.Value = m_tsModifiedOn;
                    break;
                case NOTEBOOK_PROP_PARENT_ID:
                    O.Value = m_lParentId;
                    break;
                case NOTEBOOK_PROP_PATH:
                    O.Value = GetParentPathId();
                    break;
                case NOTEBOOK_PROP_DISPLAY_ORDER:
                    O.Value = m_lDisplayOrder;
                    break;
                case NOTEBOOK_PROP_CHILDREN:
                    O.Value = m_lChildCount;
                    break;
                case NOTEBOOK_PROP_AUTOID:
                case NOTEBOOK_PROP_CREATED_BY:
                case NOTEBOOK_PROP_CREATED_ON:
                case NOTEBOOK_PROP_MEDIA_TYPE:
                    break;
                default:
                    // Any other ID, including the source's own property IDs, goes to the source
                    // when it resolves and otherwise to the base record.
                    if (GetCxSource(false) != null)
                        GetCxSource(false).RefreshProperty(O);
                    else
                        base.RefreshProperty(O);
                    break;
            }
        }

        public override bool SetProperty(int iId, String strValue, bool bConfirmed, out String strMessage)
        {
            // Edits on a media node always go to its source. If the source cannot be resolved, the
            // edit is refused with an empty message, and the base record is never tried.
            if (IsMedia() == true)
            {
                GetCxSource(false);
                if (m_cxSource != null)
                    return (m_cxSource.SetProperty(iId, strValue, bConfirmed, out strMessage));
                else
                {
                    strMessage = "";
                    return (false);
                }
            }
            return (base.SetProperty(iId, strValue, bConfirmed, out strMessage));
        }

        //================ Barcode access
        public override String GetBarcode()
        {
            String strBarcode = "";
            CCxCaseRecord cxLose = null;

            // Check for media
            if (Database != null && IsMedia() == true)
            {
                cxLose = GetCxSource(true);
            }
            if (cxLose != null)
                strBarcode = Database.GetBarcode(cxLose);
            return (strBarcode);
        }

        //================ Identify objects that can be cleaned via the user interface
        public override bool CanBeCleaned(bool bFill)
        {
            // A media node defers to its source, and an unresolvable source counts as false.
            if (IsMedia() == true)
                return (GetCxSource(true) != null && GetCxSource(true).CanBeCleaned(bFill) == true);
            if (ChildCount == 0)
                return (false);
            if (CxChildren.Count == 0)
            {
                // With children known to exist but not loaded, and loading not allowed, the answer
                // is true based on ChildCount alone.
                if (bFill == false)
                    return (true);
                Fill();
            }
            // Checks direct media children only; subfolders are not searched.
            foreach (CCxNotebookRecord cxChild in CxChildren)
            {
                if (cxChild.IsMedia() == true && cxChild.GetCxSource(true) != null && cxChild.GetCxSource(true).CanBeCleaned(bFill) == true)
                    return (true);
            }
            return (false);
        }

        //================ Overrides to access media elements
        public override String GetText(EOCTextModes eMode)
        {
            // Reads the cached source without resolving it, so before anything has called
            // GetCxSource a media node returns m_strName.
            if (IsMedia() == true && m_cxSource != null)
                return (m_cxSource.GetText(eMode));
            else
                return (m_strName);
        }

        //================ Setting/accessing parents
        public override CCxCaseRecord GetParent()
        {
            return (m_cxParent);
        }

        public bool SetParent(CCxNotebookRecord cxParent)
        {
            // Keeps the in-memory link, ParentId and owning collection consistent. Clearing with
            // null resets ParentId to 0 but leaves Collection as it was.
            m_cxParent = cxParent;
            if (cxParent != null)
            {
                ParentId = cxParent.AutoId;
                Collection = cxParent.CxChildren;
            }
            else
                ParentId = 0;
            return (true);
        }

        /// <summary>
        /// Builds the dotted AutoIds of the ancestors from the top down to the direct parent and
        /// stops at the first unsaved ancestor; for example, grandparent 12 and parent 40 give
        /// "12.40", and no parent or an unsaved one gives "".
        /// </summary>
        public String GetParentPathId()
        {
            CCxCaseRecord cxParent = GetParent();
            String strPath = "";
            if (cxParent != null && cxParent.AutoId > 0)
            {
                long lId = cxParent.AutoId;
                strPath = lId.ToString();
                while ((cxParent = cxParent.GetParent()) != null)
                {
                    if (cxParent.AutoId <= 0)
                        break;
                    strPath = cxParent.AutoId + "." + strPath;
                }
            }
            return (strPath);
        }

        public bool QueryCxParent()
        {
            // An already linked node, or a top-level one (ParentId 0 or less), needs no lookup and
            // counts as success.
            if (CxParent != null)
                return true;

            if (ParentId <= 0)
                return (true);
            // Need to query the database
            try
            {
                // Loads the parent by ParentId into a temporary collection, links it, and adds
                // this node to the parent's child list. The temporary collection is then cleared,
                // leaving the parent reachable only through this node.
                CCxNotebookRecords cxNotebookRecords = new CCxNotebookRecords(Database);
                //Fill in the parent record
                cxNotebookRecords.Fill(ParentId);
                if (cxNotebookRecords.Count != 0)
                {
                    //Set this parent and move on up the chain
                    SetParent(cxNotebookRecords[0]);
                    CxParent.CxChildren.Database = cxNotebookRecords.Database;
                    CxParent.CxChildren.AddList(this);
                    cxNotebookRecords.Clear();
                }
                cxNotebookRecords = null;
            }
            catch
            {
            }
            // Any exception during the lookup is swallowed; the result is simply whether a parent
            // ended up linked.
            return (CxParent != null);
        }

        public bool ConnectParentChain()
        {
            if (QueryCxParent() == false)
                return (false);
            // Links one level and then recurses upward, ending true at a top-level node or false
            // at the first ancestor that cannot be loaded.
            return (CxParent == null || CxParent.ConnectParentChain());
        }

        //================ Content check
        public bool Contains(CCxCaseRecord mediaRecord, bool bFill)
        {
            bool bFound = false;

            // Children are loaded only when bFill is true, so with none loaded and bFill false the
            // result is false.
            if (CxChildren.Count == 0)
            {
                if (bFill == true)
                    Fill();
            }
            foreach (CCxNotebookRecord cxChild in CxChildren)
            {
                // Compares by reference among direct children only, so a separately loaded
                // instance of the same case record does not match.
                if (cxChild.IsMedia() == true && cxChild.GetCxSource(true) != null && ReferenceEquals(cxChild.GetCxSource(true), mediaRecord) == true)
                {
                    bFound = true;
                    break;
                }
            }
            return (bFound);
        }

        //================ Properties
        public CCxNotebookRecord CxParent
        {
            get { return m_cxParent; }
            // Sets only the in-memory link, bypassing SetParent's ParentId and collection updates.
            set { m_cxParent = value; }
        }

        public CCxNotebookRecords CxChildren
        {
            get { return (m_cxChildren); }
        }

        public CCxCaseRecord CxSource
        {
            // Reading resolves and caches the source. Writing sets the cache directly, but the
            // next GetCxSource call discards it if the node is not flagged as media.
            get { return (GetCxSource(true)); }
            set { m_cxSource = value; }
        }

        public long ParentId
        {
            get { return (m_lParentId); }
            set { m_lParentId = value; }
        }

        public String ParentPathId
        {
            get
            {
                return (GetParentPathId());
            }
        }

    }
}
