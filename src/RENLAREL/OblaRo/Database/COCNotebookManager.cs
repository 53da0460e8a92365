/*
 * Keeps a tree of notebook records in a case database's "Notebooks" table and lets callers look
 * up, add, insert, move and delete them. Open builds an in-memory root record whose children
 * collection holds the top-level notebooks. Until Open succeeds, CxNotebooks is null, and nearly
 * every public method checks it and does nothing. Deeper levels are loaded only when first
 * visited. Paths are dot-separated AutoId chains from the root. Add, Insert, Move and Delete keep
 * each sibling list numbered by DisplayOrder and keep the parent's ChildCount current. Most caught
 * exceptions are reported through the event trigger, using messages picked from the formatter by
 * the constants below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Boxes;

namespace RENLAREL.OblaRo.Database {
    public class COCNotebookManager {
        /// <summary>
        /// Each constant is the position of its message in the list FillFormatter builds, in the
        /// same order. For example, NM_EF_OPEN_EX = 1 picks the second string, the one about
        /// opening. A new message must be added to both lists at the same position.
        /// </summary>
        private const int NM_EF_GET_CX_NOTEBOOKS_EX = 0;
        private const int NM_EF_OPEN_EX = 1;
        private const int NM_EF_CLOSE_EX = 2;
        private const int NM_EF_FILL_EX = 3;
        private const int NM_EF_GET_LIVE_NOTEBOOK_EX = 4;
        private const int NM_EF_SET_LIVE_NOTEBOOK_EX = 5;
        private const int NM_EF_DELETE_CX_RECORDS_EX = 6;
        private const int NM_EF_DELETE_CX_RECORD_EX = 7;
        private const int NM_EF_DELETE_EX = 8;
        private const int NM_EF_CREATE_CX_RECORD_EX = 9;
        private const int NM_EF_ADD_EX = 10;
        private const int NM_EF_INSERT_EX = 11;
        private const int NM_EF_MOVE_EX = 12;

        //============================================================================
        private COCCaseDatabase m_caseDatabase;
        //============================================================================
        private CCxNotebookRecord m_cxRootNotebook;
        /// <summary>
        /// A cached copy of the live notebook. Close and every DeleteCxRecord call clear it, and
        /// GetLiveNotebook fills it again on demand from LocalSettings.
        /// </summary>
        private CCxNotebookRecord m_cxLiveNotebook;

        /// <summary>
        /// The Add overload that takes command parameters resets and sets this value and
        /// m_strAddL1MediaID on each call. CreateCxRecord then reads them when a source needs a new
        /// L1 media record. This is state shared across the whole recursive Add chain.
        /// </summary>
        private EOCPresentationTypes m_eAddL1PresentationType;
        private string m_strAddL1MediaID = "";

        //============================================================================
        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        // Error reporting
        //============================================================================
        protected COCMessageFormatter m_errFormatter = new COCMessageFormatter();

        //============================================================================
        public COCNotebookManager() {
            // The message list is built here, so it is in place before any method can report an
            // error.
            FillFormatter();
        }
        //============================================================================
        public bool Open(COCCaseDatabase caseDatabase) {
            // The result stays false unless the children collection opens, so any path that does
            // not reach that point counts as failure.
            bool bStatus = false;
            try {
                // Closing first disposes the children collection of any earlier database, so Open
                // can be called again to switch databases.
                Close();
                m_caseDatabase = caseDatabase;
                // When the table is missing, the root stays null. The Close call below then has
                // nothing to clear, so m_caseDatabase stays assigned even though CxNotebooks is
                // null.
                if (m_caseDatabase.HasTable("Notebooks")) {
                    // The root is a new in-memory record and is never looked up by id. Only its
                    // CxChildren collection is bound to the database, and that collection holds
                    // the top-level notebooks.
                    m_cxRootNotebook = new CCxNotebookRecord();
                    // The children collection must be given the database before its Open call.
                    m_cxRootNotebook.CxChildren.Database = CaseDatabase;
                    bStatus = m_cxRootNotebook.CxChildren.Open();
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Open", m_errFormatter.Message(NM_EF_OPEN_EX), ex);
            }
            // On any failure, including a caught exception, the manager is left closed.
            // CxNotebooks then returns null and the guarded methods do nothing.
            if (!bStatus) {
                Close();
            }
            return bStatus;
        }
        //============================================================================
        public void Close() {
            // Disposes the top-level collection and clears the root, the live notebook and the
            // database reference. Nothing is cleared while the root is null.
            try {
                if (m_cxRootNotebook != null) {
                    if (m_cxRootNotebook.CxChildren != null) {
                        m_cxRootNotebook.CxChildren.Dispose();
                    }
                    m_cxRootNotebook = null;
                    m_cxLiveNotebook = null;
                    m_caseDatabase = null;
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Close", m_errFormatter.Message(NM_EF_CLOSE_EX), ex);
            }
        }
        //============================================================================
        public bool Fill() {
            // Reloads the top-level notebooks through the root. Returns false when the manager is
            // not open.
            bool bStatus = false;
            try {
                if (m_cxRootNotebook != null) {
                    bStatus = m_cxRootNotebook.Fill();
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Fill", m_errFormatter.Message(NM_EF_FILL_EX), ex);
            }
            return bStatus;
        }
        //============================================================================
        public CCxNotebookRecords GetCxNotebooks(CCxCaseRecord cxSource) {
            // Finds every notebook record whose source is cxSource. It fills a separate collection
            // by the source's unique id, not by walking the tree, so the returned records are not
            // the tree's own instances. Each record's parent chain is connected so its path can be
            // read.
            CCxNotebookRecords cxNotebooks = null;
            try {
                if (this.CxNotebooks != null) {
                    cxNotebooks = new CCxNotebookRecords(CaseDatabase);
                    cxNotebooks.FillFromSource = true;
                    cxNotebooks.SourceId = m_caseDatabase.GetUniqueId(cxSource);
                    cxNotebooks.Fill();
                }
                if (cxNotebooks != null && cxNotebooks.Count > 0) {
                    foreach (CCxNotebookRecord cxNotebook in cxNotebooks) {
                        try {
                            cxNotebook.ConnectParentChain();
                        } catch { }
                    }
                } else {
                    // Callers get null, not an empty collection, when nothing matches or the
                    // manager is closed.
                    cxNotebooks = null;
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "GetCxNotebooks",
                        m_errFormatter.Message(NM_EF_GET_CX_NOTEBOOKS_EX, cxSource.GetBarcode()), ex);
            }
            return cxNotebooks;
        }
        //============================================================================
        public CCxNotebookRecord GetCxNotebook(string strFullPath) {
            // Resolves a path such as "12.57.3" by starting at the root and following the child
            // with each AutoId in turn. A child list is filled the first time it is visited with
            // no children loaded. A null or empty path, "0" and "0." all return the root. Every
            // lookup, including those, returns null when the top level has no notebooks. An id
            // with no match, or a segment that Convert.ToInt64 rejects, returns null. For example,
            // "12." splits into "12" and "", and the empty segment throws.
            CCxNotebookRecord cxNotebook = null;
            char[] trimChars = { '.' };
            long lAutoId = 0;
            try {
                if (m_cxRootNotebook == null) {
                    return null;
                } else if (m_cxRootNotebook.CxChildren == null) {
                    return null;
                } else if (m_cxRootNotebook.CxChildren.Count == 0) {
                    return null;
                } else if (strFullPath == null) {
                    return m_cxRootNotebook;
                } else if (strFullPath.Length == 0) {
                    return m_cxRootNotebook;
                } else if (strFullPath == "0") {
                    return m_cxRootNotebook;
                } else if (strFullPath == "0.") {
                    return m_cxRootNotebook;
                }
                string[] strIds = strFullPath.Split(trimChars);
                if (strIds == null) {
                    return null;
                } else if (strIds.Length == 0) {
                    return null;
                }
                cxNotebook = m_cxRootNotebook;
                foreach (string strId in strIds) {
                    lAutoId = Convert.ToInt64(strId);
                    // Children are loaded lazily, so a level that has not been filled yet would
                    // otherwise show no children and the lookup would fail.
                    if (cxNotebook.CxChildren.Count == 0) {
                        cxNotebook.Fill();
                    }
                    // The assignment moves one level down. A null result ends the walk, and null
                    // is returned.
                    if ((cxNotebook = cxNotebook.CxChildren.Find(lAutoId)) == null) {
                        break;
                    }
                }
            } catch {
                cxNotebook = null;
            }
            return cxNotebook;
        }
        //============================================================================
        public CCxNotebookRecord GetCxNotebook(long lID) {
            // Loads the record with this id into a detached collection and connects its parent
            // chain to build its full path. It then resolves that path through the tree, so the
            // caller gets the tree's own instance. For example, a parent path of "4.9" and an
            // AutoId of 15 give "4.9.15". A top-level record with an empty parent path gives "15".
            // Any exception yields null.
            CCxNotebookRecords cxNotebooks = null;
            CCxNotebookRecord cxNotebook = null;
            string strPathId = "";
            try {
                if (this.CxNotebooks != null) {
                    cxNotebooks = new CCxNotebookRecords(m_caseDatabase);
                    cxNotebooks.Fill(lID);
                }
                if ((cxNotebooks != null) && (cxNotebooks.Count > 0) && (cxNotebooks[0].ConnectParentChain())) {
                    strPathId = cxNotebooks[0].GetParentPathId();
                    if (strPathId.Length > 0) {
                        // The separator is added only when there is a parent path, so a top-level
                        // record does not get a leading dot.
                        strPathId += ".";
                    }
                    strPathId += cxNotebooks[0].AutoId;
                    cxNotebook = GetCxNotebook(strPathId);
                }
            } catch { }
            return cxNotebook;
        }
        //============================================================================
        public CCxNotebookRecord GetLiveNotebook() {
            // Resolves the live notebook only while the cache is empty. It tries the id stored in
            // LocalSettings first. If that id is 0 or no longer resolves, it falls back to the
            // first top-level notebook and stores that choice through SetLiveNotebook. It returns
            // null when the manager is closed or there are no notebooks.
            try {
                if ((this.CxNotebooks != null) && (m_cxLiveNotebook == null)) {
                    if ((CaseDatabase.LocalSettings != null) && (CaseDatabase.LocalSettings.LiveNotebook > 0)) {
                        m_cxLiveNotebook = GetCxNotebook(CaseDatabase.LocalSettings.LiveNotebook);
                    }
                    if ((m_cxLiveNotebook == null) && (this.CxNotebooks != null) && (this.CxNotebooks.Count > 0)) {
                        SetLiveNotebook(this.CxNotebooks[0]);
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "GetLiveNotebook", m_errFormatter.Message(NM_EF_GET_LIVE_NOTEBOOK_EX), ex);
            }
            return m_cxLiveNotebook;
        }
        //============================================================================
        public CCxNotebookRecord SetLiveNotebook(long lID) {
            // An id of 0 or less clears the live notebook, and so does an id that GetCxNotebook
            // cannot resolve. In both cases the stored setting becomes 0.
            SetLiveNotebook((lID > 0)? GetCxNotebook(lID):null);
            return m_cxLiveNotebook;
        }
        //============================================================================
        public void SetLiveNotebook(CCxNotebookRecord cxNotebook) {
            // Does nothing while the manager is closed, so the cache and stored setting are then
            // left unchanged. Otherwise the stored setting follows the cache: the notebook's
            // AutoId, or 0 for null.
            try {
                if (this.CxNotebooks != null) {
                    m_cxLiveNotebook = cxNotebook;
                    if (CaseDatabase.LocalSettings != null) {
                        if (m_cxLiveNotebook != null) {
                            CaseDatabase.LocalSettings.LiveNotebook = m_cxLiveNotebook.AutoId;
                        } else {
                            CaseDatabase.LocalSettings.LiveNotebook = 0;
                        }
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "SetLiveNotebook",
                        m_errFormatter.Message(NM_EF_SET_LIVE_NOTEBOOK_EX, (cxNotebook != null? cxNotebook.AutoId : 0)), ex);
            }
        }
        //============================================================================
        public bool Delete(COCObject parentObject, EOCDeleteModes deleteMode,
               COCObjects mediaRecords, COCObjects trashCan) {
            // parentObject.INotebook is the parent (null means top level), and its SubObjects are
            // the records to delete. Each record is deleted depth first into one wrapper object.
            // The surviving siblings are then renumbered and saved. Returns true only when at
            // least one record was deleted. The wrapper, holding the parent notebook, is then put
            // in the trash can.
            CCxNotebookRecord cxParent = null;
            COCObject delObject = null;
            int nIndex = 0;
            bool bStatus = false;
            try {
                if ((this.CxNotebooks != null) && (parentObject != null) && (parentObject.SubObjects != null) && (parentObject.SubObjects.Count > 0)) {
                    delObject = new COCObject();
                    delObject.INotebook = parentObject.INotebook;
                    delObject.DataType = EOCDataTypes.Notebook;
                    foreach (COCObject cxSubItem in parentObject.SubObjects) {
                        if (cxSubItem.INotebook != null) {
                            DeleteCxRecord((CCxNotebookRecord)cxSubItem.INotebook, deleteMode, mediaRecords, delObject.SubObjects);
                        }
                    }
                    if ((cxParent = (CCxNotebookRecord)parentObject.INotebook) != null) {
                        // Renumbers and saves every remaining sibling, even ones whose order did
                        // not change. For example, siblings ordered 1, 2, 3, 4 with the second one
                        // deleted become 1, 2, 3.
                        for (nIndex = 0; nIndex < cxParent.CxChildren.Count; nIndex++) {
                            cxParent.CxChildren[nIndex].DisplayOrder = nIndex + 1;
                            cxParent.CxChildren.Update(cxParent.CxChildren[nIndex]);
                        }
                        cxParent.ChildCount = cxParent.CxChildren.Count;
                        // The parent's own row is updated through its containing collection so the
                        // new ChildCount is saved.
                        if (cxParent.Collection != null) {
                            cxParent.Collection.Update(cxParent);
                        }
                    } else {
                        // For the top level, the root's ChildCount is set only in memory, because
                        // the root is not updated through any collection here.
                        for (nIndex = 0; nIndex < m_cxRootNotebook.CxChildren.Count; nIndex++) {
                            m_cxRootNotebook.CxChildren[nIndex].DisplayOrder = nIndex + 1;
                            m_cxRootNotebook.CxChildren.Update(m_cxRootNotebook.CxChildren[nIndex]);
                        }
                        m_cxRootNotebook.ChildCount = m_cxRootNotebook.CxChildren.Count;
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Delete", m_errFormatter.Message(NM_EF_DELETE_EX), ex);
            }
            // This check is outside the try, so records deleted before an exception still reach
            // the trash can and still count as success.
            if ((delObject != null) && (delObject.SubObjects.Count > 0)) {
                if (trashCan != null) {
                    trashCan.Add(delObject);
                }
                bStatus = true;
            }
            return bStatus;
        }
        //============================================================================
        public bool DeleteCxRecords(CCxNotebookRecords deleteRecords, 
                       EOCDeleteModes deleteMode, COCObjects mediaRecords, COCObjects trashCan) {
            // Groups any set of records by parent, then deletes each group through Delete. Each
            // parent is resolved from ParentPathId, and each child by AutoId within that parent,
            // so detached copies (for example from GetCxNotebooks) are mapped to the tree's own
            // instances. Records whose parent or child cannot be found are skipped. The result is
            // true unless some group deleted nothing or an exception occurred, so an input where
            // nothing matches still returns true.
            COCObjects parentNotebooks = null;
            COCObject parentNotebook = null;
            COCObject delObject = null;
            CCxNotebookRecord cxDelRecord = null;
            CCxNotebookRecord cxParent = null;
            bool bStatus = true;
            try {
                if ((this.CxNotebooks != null) && (deleteRecords != null) && (deleteRecords.Count > 0)) {
                    parentNotebooks = new COCObjects();
                    foreach (CCxNotebookRecord cxRecord in deleteRecords) {
                        if ((cxParent = GetCxNotebook(cxRecord.ParentPathId)) != null) {
                            if (cxParent.CxChildren.Count == 0) {
                               cxParent.Fill();
                            }
                            if ((cxDelRecord = cxParent.CxChildren.Find(cxRecord.AutoId)) != null) {
                                // The last parent group is reused while consecutive records share
                                // the same parent instance. Otherwise the existing groups are
                                // searched before a new group is made.
                                if ((parentNotebook == null) || (!object.ReferenceEquals(parentNotebook.INotebook, cxParent))) {
                                    if ((parentNotebook = parentNotebooks.FindNotebook(cxParent)) == null) {
                                        parentNotebook = new COCObject();
                                        parentNotebook.DataType = EOCDataTypes.Notebook;
                                        parentNotebook.INotebook = cxParent;
                                        parentNotebooks.Add(parentNotebook);
                                    }
                                }
                                if (parentNotebook != null) {
                                    delObject = new COCObject();
                                    delObject.DataType = EOCDataTypes.Notebook;
                                    delObject.INotebook = cxDelRecord;
                                    parentNotebook.SubObjects.Add(delObject);
                                }
                            }
                        }
                    }
                    foreach (COCObject cxParentNotebook in parentNotebooks) {
                        if (!Delete(cxParentNotebook, deleteMode, mediaRecords, trashCan)) {
                            bStatus = false;
                        }
                    }
                    // The caller's collection is emptied once all groups have been processed.
                    deleteRecords.Clear();
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "DeleteCxRecords", m_errFormatter.Message(NM_EF_DELETE_CX_RECORDS_EX), ex);
                bStatus = false;
            }
            return bStatus;
        }
        //============================================================================
        public bool Add(COCObject parentObject, COCCommandParameters cmdParameters, COCObjects addedObjects) {
            // parentObject.INotebook is the destination (null means top level), SourceObjects are
            // the items to add, and SubObjects[0], when present, is the anchor. A parent object
            // with a known media type is rejected. The AllowDuplicates parameter is passed to
            // CheckForDuplicates as its permission to prompt. If that check declines, nothing is
            // added but true is still returned. Only a failure of the first item returns false.
            COCCommandParameter parameter = null;
            CCxNotebookRecord cxParent = null;
                CCxNotebookRecord cxNotebook = null;
                CCxNotebookRecord cxInsertAt = null;
                bool bInsertBefore = false;
                bool bDupCheck = false;
            bool bStatus = false;
            try {
                if (this.CxNotebooks == null) {
                    return false;
                } else if (parentObject == null) {
                    return false;
                } else if (parentObject.MediaType != EOCMediaTypes.Unknown) {
                    return false;
                } else if (parentObject.SourceObjects == null) {
                    return false;
                } else if (parentObject.SourceObjects.Count == 0) {
                    return false;
                }
                // These fields are cleared on every call so values from an earlier Add are not
                // used when a new L1 record is created.
                m_strAddL1MediaID = "";
                m_eAddL1PresentationType = EOCPresentationTypes.Unknown;
                if (cmdParameters != null) {
                    if ((parameter = cmdParameters.Find(EOCCommandParameters.Before)) != null) {
                        bInsertBefore = parameter.AsBoolean();
                    }
                    if ((parameter = cmdParameters.Find(EOCCommandParameters.AllowDuplicates)) != null) {
                        bDupCheck = parameter.AsBoolean();
                    }
                    if ((parameter = cmdParameters.Find(EOCCommandParameters.MediaID)) != null) {
                        m_strAddL1MediaID = parameter.AsString();
                    }
                    if ((parameter = cmdParameters.Find(EOCCommandParameters.FixedPresentationType)) != null) {
                        m_eAddL1PresentationType = (EOCPresentationTypes)parameter.AsInteger();
                    }
                }
                if (parentObject.INotebook != null) {
                    cxParent = (CCxNotebookRecord)parentObject.INotebook;
                }
                if (CheckForDuplicates(cxParent, parentObject.SourceObjects, bDupCheck)) {
                    if ((parentObject.SubObjects != null) && (parentObject.SubObjects.Count > 0) &&
                            (parentObject.SubObjects[0].INotebook != null)) {
                        cxInsertAt = (CCxNotebookRecord)parentObject.SubObjects[0].INotebook;
                    }
                    // The first item goes before or after the anchor. Each later item goes right
                    // after the previous one, which keeps the source order. For example, anchor A
                    // with sources X, Y, Z and Before set gives X, Y, Z, A.
                    if ((cxNotebook = Add(cxParent, parentObject.SourceObjects[0], cxInsertAt, bInsertBefore, addedObjects)) == null) {
                        return false;
                    }
                    cxInsertAt = cxNotebook;
                    for (int nIndex = 1; nIndex < parentObject.SourceObjects.Count; nIndex++) {
                        // An item that fails leaves the anchor unchanged, so the next item follows
                        // the last one that succeeded.
                        if ((cxNotebook = Add(cxParent, parentObject.SourceObjects[nIndex], cxInsertAt, false, addedObjects)) != null) {
                            cxInsertAt = cxNotebook;
                        }
                    }
                }
                bStatus = true;
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(NM_EF_ADD_EX), ex);
            }
            return bStatus;
        }
        //============================================================================
        public CCxNotebookRecord Add(CCxNotebookRecord cxParent, COCObject sourceObject, 
                  CCxNotebookRecord cxInsertAt, bool bBefore, COCObjects addedObjects) {
            // Creates one record, sets its parent and inserts it. It wraps the record with its
            // parent into addedObjects. For a non-media record, it then adds each nested source
            // object as an appended child, collecting those into the wrapper's SubObjects, so a
            // folder becomes a matching subtree. Returns null when creation or insertion fails.
            CCxNotebookRecord cxNotebook = null;
            COCObject childObject = null;
            try {
                if ((this.CxNotebooks != null) && (sourceObject != null)) {
                    cxNotebook = CreateCxRecord(cxParent, sourceObject, addedObjects);
                }
                if (cxNotebook != null) {
                    cxNotebook.SetParent(cxParent);
                    if (Insert(cxNotebook, cxInsertAt, bBefore)) {
                        childObject = new COCObject();
                        childObject.INotebook = cxNotebook;
                        // cxParent is null for a top-level record, so the wrapped parent then
                        // holds no notebook.
                        childObject.ParentObject = new COCObject(cxParent);
                        if (addedObjects != null) {
                            addedObjects.Add(childObject);
                        }
                        // Media records never get children, so any nested sources of a media item
                        // are ignored.
                        if ((!cxNotebook.IsMedia()) && (sourceObject.SourceObjects != null) && (sourceObject.SourceObjects.Count > 0)) {
                            foreach (COCObject cxSubItem in sourceObject.SourceObjects) {
                                Add(cxNotebook, cxSubItem, null, false, childObject.SubObjects);
                            }
                        }
                    } else {
                        cxNotebook = null;
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Add", m_errFormatter.Message(NM_EF_ADD_EX), ex);
            }
            return cxNotebook;
        }
        //============================================================================
        public bool Move(COCObject parentObject, COCCommandParameters cmdParameters) {
            // Moves existing records (SourceObjects) under parentObject.INotebook, or the top
            // level when that is null, at the anchor SubObjects[0]. The target list is sorted and
            // the part after the insertion point is held aside. Each moved record is detached from
            // its old parent and appended. The held records are appended again, the target is
            // renumbered, and finally each old parent's count and order are repaired. Afterwards,
            // SubObjects holds the moved items.
            COCCommandParameter parameter = null;
            CCxNotebookRecord cxParent = null;
            CCxNotebookRecord cxNotebook = null;
            CCxNotebookRecord cxInsertAt = null;
            CCxNotebookRecords updateRecords = null;
            CCxNotebookRecords holdRecords = null;
            int nIndex = 0;
            bool bStatus = false;
            bool bKeepSorted = false;
            bool bInsertBefore = false;
            // These guards are outside the try, so nothing is reported for a closed manager or an
            // empty request.
            if (CxRootNotebook == null) {
                return false;
            } else if (CxRootNotebook.CxChildren == null) {
                return false;
            } else if (parentObject == null) {
                return false;
            } else if (parentObject.SourceObjects == null) {
                return false;
            } else if (parentObject.SourceObjects.Count == 0) {
                return false;
            }
            try {
                if ((cxParent = (CCxNotebookRecord)parentObject.INotebook) != null) {
                    if ((cxParent.CxChildren == null) || (cxParent.CxChildren.Count == 0)) {
                        if (!cxParent.Fill()) {
                            return false;
                        }
                    }
                    // A notebook target always goes through the duplicate prompt. If the user
                    // declines, updateRecords stays null and the method returns false.
                    if (CheckForDuplicates(cxParent, parentObject.SourceObjects, true)) {
                        updateRecords = cxParent.CxChildren;
                    }
                } else {
                    updateRecords = m_cxRootNotebook.CxChildren;
                }
                if (updateRecords != null) {
                    // Sorting makes list positions follow DisplayOrder before the anchor index is
                    // taken. KeepSorted is turned off so the appended order survives until
                    // renumbering, and it is restored afterwards.
                    updateRecords.Sort(true);
                    bKeepSorted = updateRecords.KeepSorted;
                    updateRecords.KeepSorted = false;
                } else {
                    return false;
                }
                if (parentObject.SubObjects.Count > 0) {
                    if ((cxInsertAt = (CCxNotebookRecord)parentObject.SubObjects[0].INotebook) != null) {
                        if ((nIndex = updateRecords.IndexOf(cxInsertAt)) >= 0) {
                            if (cmdParameters != null) {
                                if ((parameter = cmdParameters.Find(EOCCommandParameters.Before)) != null) {
                                    bInsertBefore = parameter.AsBoolean();
                                }
                            }
                            // Example: the target is A, B, C, D with anchor B and Before not set.
                            // The index becomes 2, so C and D are held. Moving X then gives A, B,
                            // X, and appending the held records gives A, B, X, C, D.
                            if (!bInsertBefore) {
                                nIndex++;
                            }
                            holdRecords = new CCxNotebookRecords();
                            while (nIndex < updateRecords.Count) {
                                holdRecords.AddList(updateRecords[nIndex]);
                                updateRecords.Remove(updateRecords[nIndex]);
                            }
                        }
                    }
                    // SubObjects has served as the anchor. It is emptied so it can collect the
                    // items that are actually moved.
                    parentObject.SubObjects.Clear();
                }
                foreach (COCObject cxSubItem in parentObject.SourceObjects) {
                    if ((cxNotebook = (CCxNotebookRecord)cxSubItem.INotebook) != null) {
                        if (cxNotebook.CxParent != null) {
                            // Owner1 records the old parent so its children can be renumbered
                            // after the move. A record with no CxParent is treated as top level.
                            cxSubItem.Owner1 = cxNotebook.CxParent;
                            cxNotebook.CxParent.CxChildren.RemoveList(cxNotebook);
                        } else {
                            cxSubItem.Owner1 = m_cxRootNotebook;
                            m_cxRootNotebook.CxChildren.RemoveList(cxNotebook);
                        }
                        updateRecords.AddList(cxNotebook);
                        cxNotebook.Collection = updateRecords;
                        cxNotebook.SetParent(updateRecords.CxParent);
                        // -1 never matches a position, so the renumber loop below always saves the
                        // moved record.
                        cxNotebook.DisplayOrder = -1;
                        parentObject.SubObjects.Add(cxSubItem);
                    }
                }
                if ((holdRecords != null) && (holdRecords.Count > 0)) {
                    foreach (CCxNotebookRecord cxItem in holdRecords) {
                        // A moved record may already be in the held tail when it moves within the
                        // same parent. It is skipped here so it appears only once.
                        if (updateRecords.IndexOf(cxItem) < 0) {
                            updateRecords.AddList(cxItem);
                        }
                    }
                    holdRecords.Clear();
                }
                // Only records whose position differs from their stored order are saved.
                for (nIndex = 0; nIndex < updateRecords.Count; nIndex++) {
                    if (updateRecords[nIndex].DisplayOrder != (nIndex + 1)) {
                        updateRecords[nIndex].DisplayOrder = nIndex + 1;
                        updateRecords.Update(updateRecords[nIndex]);
                    }
                }
                updateRecords.KeepSorted = bKeepSorted;
                if ((cxParent != null) && (cxParent.Collection != null)) {
                    cxParent.ChildCount = updateRecords.Count;
                    cxParent.Collection.Update(cxParent);
                }
                // Each moved item is taken out of SourceObjects. Then its old parent's ChildCount
                // and orders are brought in line with the children left behind. A parent whose
                // AutoId is not positive does not have its own row updated.
                foreach (COCObject cxSubItem in parentObject.SubObjects) {
                    parentObject.SourceObjects.Remove(cxSubItem);
                    if ((cxParent = (CCxNotebookRecord)cxSubItem.Owner1) != null) {
                        if (cxParent.ChildCount != cxParent.CxChildren.Count) {
                            cxParent.ChildCount = cxParent.CxChildren.Count;
                            if ((cxParent.AutoId > 0) && (cxParent.Collection != null)) {
                                cxParent.Collection.Update(cxParent);
                            }
                        }
                        for (int nItem = 0; nItem < cxParent.CxChildren.Count; nItem++) {
                            if (cxParent.CxChildren[nItem].DisplayOrder != (nItem + 1)) {
                                cxParent.CxChildren[nItem].DisplayOrder = nItem + 1;
                                cxParent.Update(cxParent.CxChildren[nItem]);
                            }
                        }
                    }
                }
                bStatus = true;
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Move", m_errFormatter.Message(NM_EF_MOVE_EX), ex);
            }
            return bStatus;
        }
        //============================================================================
        private CCxNotebookRecord CreateCxRecord(CCxNotebookRecord cxParent, COCObject sourceObject, COCObjects addedObjects) {
            // Makes an unsaved record from a source, checking kinds in order. A known media type
            // uses the existing media record, or the record a Link points to, or a new L1 record.
            // A notebook copies only the name. A folder uses its name, or its full path when the
            // name is empty. A file uses its name without extension. Anything else opens a dialog
            // that asks for the name. Returns null on cancel, error, or when no media record can
            // be had.
            CCxCaseRecord cxSource = null;
            CCxNotebookRecord cxNotebook = null;
            CFAddNotebook formNotebook = null;
            bool bEnableKeyboardHook = false;
            if (sourceObject == null) {
                return null;
            } else if (this.CxNotebooks == null) {
                return null;
            }
            try {
                if (sourceObject.MediaType != EOCMediaTypes.Unknown) {
                    //---- Create or find the source media record ----//
                    if ((cxSource = (CCxCaseRecord)sourceObject.GetMediaRecord()) == null) {
                        // A new L1 record uses the media id and presentation type stored by the
                        // command-parameter Add. It is reported in addedObjects before the
                        // notebook record that refers to it.
                        CCxL1Record cxSourceL1 = CaseDatabase.AddL1Record(sourceObject.MediaType, m_strAddL1MediaID, "", m_eAddL1PresentationType);
                        cxSource = cxSourceL1;
                        if (cxSourceL1 != null && addedObjects != null) {
                            addedObjects.Add(new COCObject(cxSource));
                        }
                    } else if (cxSource.MediaType == EOCMediaTypes.Link) {
                        // A Link is replaced by its target, so the notebook entry refers to the
                        // underlying media record.
                        cxSource = ((CCxL4Record)cxSource).GetSource();
                    }
                    if (cxSource != null) {
                        cxNotebook = new CCxNotebookRecord();
                        cxNotebook.CxSource = cxSource;
                        // Media-backed entries are named with the source's unique id and have bit
                        // 0 of Flags set. Entries built from other sources get neither.
                        cxNotebook.Name = CaseDatabase.GetUniqueId(cxSource);
                        cxNotebook.Flags |= 1;
                    }
                } else if (sourceObject.INotebook != null) {
                    cxNotebook = new CCxNotebookRecord();
                    cxNotebook.Name = ((CCxNotebookRecord)sourceObject.INotebook).Name;
                } else if (sourceObject.SourceFolder != null) {
                    cxNotebook = new CCxNotebookRecord();
                    if (sourceObject.SourceFolder.Name.Length > 0) {
                        cxNotebook.Name = sourceObject.SourceFolder.Name;
                        cxNotebook.Name = COCHelper.StripLeadZeros(cxNotebook.Name, false);
                    } else {
                        cxNotebook.Name = sourceObject.SourceFolder.FullPath;
                    }
                } else if (sourceObject.SourceFile != null) {
                    cxNotebook = new CCxNotebookRecord();
                    if (sourceObject.SourceFile.Name.Length > 0) {
                        // Only the final extension is removed, so "Report.v2.pdf" becomes
                        // "Report.v2" before leading zeros are stripped.
                        cxNotebook.Name = Path.GetFileNameWithoutExtension(sourceObject.SourceFile.Name);
                        cxNotebook.Name = COCHelper.StripLeadZeros(cxNotebook.Name, false);
                    } else {
                        cxNotebook.Name = sourceObject.SourceFile.FullPath;
                    }
                } else {
                    // The flag is set before the hook is disabled, so the finally block turns the
                    // hook back on even if the dialog throws.
                    bEnableKeyboardHook = true;
                    CaseDatabase.DisableKeyboardHook(true);
                    formNotebook = new CFAddNotebook();
                    if (formNotebook.ShowDialog() == DialogResult.OK) {
                        cxNotebook = new CCxNotebookRecord();
                        cxNotebook.Name = formNotebook.NotebookName;
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "CreateCxRecord", m_errFormatter.Message(NM_EF_CREATE_CX_RECORD_EX), ex);
            } finally {
                if (bEnableKeyboardHook) {
                    CaseDatabase.DisableKeyboardHook(false);
                }
            }
            return cxNotebook;
        }
        //============================================================================
        private bool Insert(CCxNotebookRecord cxNotebook, CCxNotebookRecord cxInsertAt, bool bBefore) {
            // Puts the record into its parent's child list, filled first if empty, or into the top
            // level. It is first appended with the next display order, and the parent's ChildCount
            // is saved. If a position was chosen, the record is taken out again, the records from
            // that position on are held aside, and the record is appended again. The held records
            // then follow, each with the next display order and each saved.
            CCxNotebookRecords updateRecords = null;
            CCxNotebookRecords reinsertRecords = null;
            CCxNotebookRecord cxReinsert = null;
            int nInsertIndex = -1;
            bool bStatus = false;
            if (this.CxNotebooks == null) {
                return false;
            } else if (cxNotebook == null) {
                return false;
            }
            try {
                if (cxNotebook.CxParent != null) {
                    if (cxNotebook.CxParent.CxChildren.Count == 0) {
                        cxNotebook.CxParent.Fill();
                    }
                    updateRecords = cxNotebook.CxParent.CxChildren;
                } else {
                    updateRecords = m_cxRootNotebook.CxChildren;
                }
                if (updateRecords != null) {
                    if (cxInsertAt != null) {
                        // Inserting after the anchor means the position one past it. If that is
                        // past the end, -1 is used, which means a plain append.
                        nInsertIndex = updateRecords.IndexOf(cxInsertAt);
                        if (!bBefore) {
                            nInsertIndex++;
                            if (nInsertIndex >= updateRecords.Count) {
                                nInsertIndex = -1;
                            }
                        }
                    } 
                    cxNotebook.DisplayOrder = updateRecords.GetNextDisplayOrder();
                    // A null result from Add means the record was not added, and false is
                    // returned.
                    if (updateRecords.Add(cxNotebook) != null) {
                        if ((cxNotebook.CxParent != null) && (cxNotebook.CxParent.Collection != null)) {
                            cxNotebook.CxParent.ChildCount = updateRecords.Count;
                            cxNotebook.CxParent.Collection.Update(cxNotebook.CxParent);
                        }
                        if (nInsertIndex >= 0) {
                            // The record is removed from the in-memory list only, after it has
                            // been added. The count therefore ends where it was after the add, and
                            // the saved ChildCount stays correct.
                            updateRecords.RemoveList(cxNotebook);
                            reinsertRecords = new CCxNotebookRecords();
                            while (nInsertIndex < updateRecords.Count) {
                                cxReinsert = updateRecords[nInsertIndex];
                                reinsertRecords.AddList(cxReinsert);
                                updateRecords.RemoveList(cxReinsert);
                            }
                            cxNotebook.DisplayOrder = updateRecords.GetNextDisplayOrder();
                            updateRecords.AddList(cxNotebook);
                            updateRecords.Update(cxNotebook);
                            foreach (CCxNotebookRecord cxItem in reinsertRecords) {
                                // Each held record is given the next display order as it is
                                // re-appended after the inserted one, in its earlier relative
                                // order.
                                cxItem.DisplayOrder = updateRecords.GetNextDisplayOrder();
                                updateRecords.AddList(cxItem);
                                updateRecords.Update(cxItem);
                            }
                        }
                        bStatus = true;
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "Insert", m_errFormatter.Message(NM_EF_INSERT_EX), ex);
            }
            return bStatus;
        }
        //============================================================================
        private bool CheckForDuplicates(CCxNotebookRecord cxParent, COCObjects addObjects, bool bAllowDuplicates) {
            // Returns true to go ahead when confirmation is turned off in AppSettings, when there
            // is nothing to add, or when the target is the top level. It gathers the media sources
            // already under the parent and adds each incoming media record. A record seen a second
            // time, whether already present or repeated within the batch, counts as a duplicate.
            // For example, with M1 present and M1, M2, M2 incoming, both M1 and M2 are listed.
            CCxCaseRecords houseMedia = null;
            CCxCaseRecords dupMedia = null;
            CCxCaseRecord cxMedia = null;
            bool bStatus = true;
            string strMessage = "";
            try {
                if ((CaseDatabase.AppSettings != null) && (!CaseDatabase.AppSettings.ConfirmNotebookDuplicates)) {
                    return true;
                } else if (addObjects == null || addObjects.Count == 0) {
                    return true;
                } else if (cxParent == null) {
                    return true;
                } else if ((cxParent.CxChildren == null) || (cxParent.CxChildren.Count == 0)) {
                    cxParent.Fill();
                }
                houseMedia = new CCxCaseRecords();
                dupMedia = new CCxCaseRecords();
                foreach (CCxNotebookRecord cxRecord in cxParent.CxChildren) {
                    if ((cxRecord.IsMedia()) && (cxRecord.GetCxSource(true) != null)) {
                        houseMedia.AddList(cxRecord.GetCxSource(true));
                    }
                }
                foreach (COCObject cxObject in addObjects) {
                    if ((cxMedia = (CCxCaseRecord)cxObject.GetMediaRecord()) != null) {
                        if (houseMedia.Contains(cxMedia)) {
                            dupMedia.AddList(cxMedia);
                        } else {
                            houseMedia.AddList(cxMedia);
                        }
                    }
                }
                if (dupMedia.Count > 0) {
                    // With prompting allowed, the user sees the barcodes and can answer No to
                    // cancel. Without it, any duplicate cancels without asking.
                    if (bAllowDuplicates) {
                        strMessage = string.Format("Adding duplicate media to {0}\n\n", cxParent.Name);
                        foreach (CCxCaseRecord cxMediaItem in dupMedia) {
                            strMessage += cxMediaItem.GetBarcode() + "\n";
                        }
                        strMessage += "\nOK to continue?";
                        if (MessageBox.Show(strMessage, "Add Duplicates", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            bStatus = false;
                        }
                    } else {
                        bStatus = false;
                    }
                }
            } catch { }
            return bStatus;
        }
        //============================================================================
        private bool DeleteCxRecord(CCxNotebookRecord cxDeleteRecord, 
                       EOCDeleteModes deleteMode, COCObjects mediaRecords, COCObjects trashCan) {
            // Deletes a record and its subtree depth first. The record's wrapper goes into
            // trashCan, and each child's wrapper goes into that wrapper's SubObjects. Non-media
            // records are filled first so unloaded children are deleted too. For media records,
            // the source and its parent are added to mediaRecords for the caller.
            COCObject delObject = null;
            bool bStatus = false;
            CCxCaseRecord cxMedia = null;
            COCObject mlParent = null;
            try {
                if ((this.CxNotebooks != null) && (cxDeleteRecord != null)) {
                    delObject = new COCObject();
                    delObject.INotebook = cxDeleteRecord;
                    delObject.DataType = EOCDataTypes.Notebook;
                    if ((!cxDeleteRecord.IsMedia()) && (cxDeleteRecord.CxChildren.Count == 0)) {
                        cxDeleteRecord.Fill();
                    }
                    // The loop always takes index 0, so it ends only if each pass removes that
                    // child from the list. When the recursive delete fails, RemoveList removes it
                    // here.
                    while (cxDeleteRecord.CxChildren.Count > 0) {
                        if (!DeleteCxRecord(cxDeleteRecord.CxChildren[0], deleteMode, mediaRecords, delObject.SubObjects)) {
                            cxDeleteRecord.CxChildren.RemoveList(cxDeleteRecord.CxChildren[0]);
                        }
                    }
                    if ((mediaRecords != null) && (cxDeleteRecord.IsMedia())) {
                        if ((cxMedia = cxDeleteRecord.GetCxSource(true)) != null) {
                            mlParent = new COCObject(cxMedia.GetParent());
                            mlParent.SubObjects.Add(new COCObject(cxMedia));
                            mediaRecords.Add(mlParent);
                        }
                    }
                    // The record is deleted through its own containing collection, so it must have
                    // one.
                    cxDeleteRecord.Collection.Delete(cxDeleteRecord);
                    bStatus = true;
                    if (trashCan != null) {
                        trashCan.Add(delObject);
                    }
                }
            } catch (Exception ex) {
                m_sysEventTrigger.FireError(this, "DeleteCxRecord", m_errFormatter.Message(NM_EF_DELETE_CX_RECORD_EX, cxDeleteRecord.Name), ex);
            }
            // The live cache is cleared on every call, even when the delete fails. The next
            // GetLiveNotebook call then resolves it again, falling back when the stored notebook
            // no longer resolves.
            m_cxLiveNotebook = null;
            return bStatus;
        }
        //============================================================================
        #region Error and Event Handling

        //============================================================================
        private void FillFormatter() {
            // The position of each string in this list is the value of its NM_EF_ constant.
            // Inserting or reordering strings changes which message every error reports.
            if (m_errFormatter == null) {
                return;
            } else if (m_errFormatter.FormatStrings == null) {
                return;
            }
            m_errFormatter.FormatStrings.Add("Exception while searching for notebook records: source = %1");
            m_errFormatter.FormatStrings.Add("Exception while opening the notebooks manager.");
            m_errFormatter.FormatStrings.Add("Exception while closing the notebooks manager.");
            m_errFormatter.FormatStrings.Add("Exception while filling the root notebooks collection.");
            m_errFormatter.FormatStrings.Add("Exception while retriving the OblaRo Live notebook.");
            m_errFormatter.FormatStrings.Add("Exception while assigning the OblaRo Live notebook: ID=%1");
            m_errFormatter.FormatStrings.Add("Exception while attempting to delete the notebook records");
            m_errFormatter.FormatStrings.Add("Exception while attempting to delete the notebook record: %1");
            m_errFormatter.FormatStrings.Add("Exception while attempting to delete the requested notebook records.");
            m_errFormatter.FormatStrings.Add("Exception while attempting to create a new notebook record.");
            m_errFormatter.FormatStrings.Add("Exception while attempting to add a notebook record.");
            m_errFormatter.FormatStrings.Add("Exception while attempting to insert a notebook record.");
            m_errFormatter.FormatStrings.Add("Exception while attempting to move the requested records.");
        }

        #endregion
        //============================================================================
        #region Components

        //============================================================================
        public COCSysEventTrigger SysEventTrigger {
            // Every error this class catches and reports goes out through this trigger's
            // FireError.
            get { return m_sysEventTrigger; }
        }

        #endregion
        //============================================================================
        #region Properties
        //============================================================================
        public COCCaseDatabase CaseDatabase {
            get { return m_caseDatabase; }
            // Setting the database here does not rebuild the root or reopen the children, unlike
            // Open.
            set { m_caseDatabase = value; }
        }
        //============================================================================
        public CCxNotebookRecord CxRootNotebook {
            get { return m_cxRootNotebook; }
        }
        //============================================================================
        public CCxNotebookRecords CxNotebooks {
            // Null until Open succeeds and again after Close. Methods in this class use it as
            // their check that the manager is open.
            get { return ((m_cxRootNotebook != null) ?  m_cxRootNotebook.CxChildren : null); }
        }
        //============================================================================
        public CCxNotebookRecord CxLiveNotebook {
            // Reading this property can resolve the live notebook and, on fallback, write it to
            // LocalSettings.
            get { return GetLiveNotebook(); }
        }

        #endregion
    }
}
