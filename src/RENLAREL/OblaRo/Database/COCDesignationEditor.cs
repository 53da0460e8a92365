/*
 * Edits the line range of designations that back scene records. For each scene whose source is a
 * designation, it loads the designation XML and the owning deposition's XML transcript, clamps the
 * requested PGLN range to the transcript and resolves a highlighter. It then either edits the
 * extents in place, splits off a new designation, or excludes part of the range. Initialize stores
 * the mode, range, highlighter id and the caller's results object and must run before Edit, and
 * CaseDatabase must be set before Edit runs. Per-scene state is cleared by Reset(false) each time
 * SetScene starts, while the deposition, transcript and XML transcript stay cached across scenes
 * that share one owner deposition until Reset(true) ends the Edit; changes go to the designation
 * XML file, the case database and the results lists. Failures are fired through the event trigger
 * with formatted messages and show up as false or null returns.
 */
using System;
using System.IO;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Edits the extents of designations: adjusts limits, splits and excludes ranges.
    /// </summary>
    public class COCDesignationEditor
    {
        #region Error Methods
        /// <summary>
        /// Error numbers are positions in m_errFormatter.FormatStrings. FillFormatter adds its
        /// strings in this same order, so EF_INITIALIZE_EX (0) selects the first string and
        /// EF_UPDATE_LINKS_EX (31) the thirty-second. Adding, removing or reordering a constant
        /// needs the matching change in FillFormatter, or messages come out shifted.
        /// </summary>
        protected const int EF_INITIALIZE_EX = 0;
        protected const int EF_SET_SOURCE_EX = 1;
        protected const int EF_SET_SCENE_EX = 2;
        protected const int EF_SET_DEPOSITION_EX = 3;
        protected const int EF_EDIT_EX = 4;
        protected const int EF_NO_DEPOSITION_RECORD = 5;
        protected const int EF_NO_TRANSCRIPT_RECORD = 6;
        protected const int EF_XML_DEPOSTION_INVALID_PATH = 7;
        protected const int EF_XML_DEPOSTION_NOT_FOUND = 8;
        protected const int EF_XML_DEPOSTION_OPEN_FAILED = 9;
        protected const int EF_CHECK_RANGE_EX = 10;
        protected const int EF_INVALID_EDIT_RANGE = 11;
        protected const int EF_EDIT_EXTENTS_EX = 12;
        protected const int EF_NO_HIGHLIGHTER_RECORD = 13;
        protected const int EF_INVALID_HIGHLIGHTER_ID = 14;
        protected const int EF_GET_CX_HIGHLIGHTER_EX = 15;
        protected const int EF_CREATE_DESIGNATIONS_EX = 16;
        protected const int EF_XML_DESIGNATION_INVALID_PATH = 17;
        protected const int EF_XML_DESIGNATION_OPEN_FAILED = 18;
        protected const int EF_UPDATE_EX = 19;
        protected const int EF_ADD_DESIGNATION_EX = 20;
        protected const int EF_ADD_DESIGNATIONS_EX = 21;
        protected const int EF_ADD_SCENES_EX = 22;
        protected const int EF_XML_SEGMENT_NOT_FOUND = 23;
        protected const int EF_TRANSFER_ACTIVE_PROPS_EX = 24;
        protected const int EF_DELETE_EX = 25;
        protected const int EF_EXCLUDE_EX = 26;
        protected const int EF_SAVE_DESIGNATION_FAILED = 27;
        protected const int EF_SPGLNIT_EX = 28;
        protected const int EF_MOVE_LINK_EX = 29;
        protected const int EF_UPDATE_LINK_EX = 30;
        protected const int EF_UPDATE_LINKS_EX = 31;
        #endregion Error Methods
        
        #region Member Data

        /// <summary>
        /// Channel for every error this class reports. Each FireError call passes the method name,
        /// the formatted message and, where one was caught, the exception; it is exposed through
        /// SysEventTrigger.
        /// </summary>
        protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();
        protected COCMessageFormatter m_errFormatter = new COCMessageFormatter();
        /// <summary>
        /// Stays null until the CaseDatabase property is set. SetScene, SetDeposition,
        /// GetCxHighlighter and every add, update and delete call dereference it without a null
        /// check, so it must be assigned before Edit.
        /// </summary>
        private COCCaseDatabase m_caseDatabase = null;
        
        /// <summary>
        /// Scene objects to edit, stored by SetSource during Initialize and cleared by Reset(true).
        /// </summary>
        private COCObjects m_sourceObjects = null;
        /// <summary>
        /// The caller's results object from Initialize. It may be null, and every use checks for
        /// that before appending to Added, Updated or Deleted or touching Selection and Edited.
        /// Reset(true) clears it, so it collects changes for one Edit call only.
        /// </summary>
        private CGarteLixResults m_dbResults = null;

        /// <summary>
        /// Per-scene state: the scene being edited, its source designation record and the
        /// highlighter chosen by GetCxHighlighter. SetScene fills these, and Reset(false) clears
        /// them before each scene.
        /// </summary>
        private CCxL2Record m_cxScene = null;
        private CCxL3Record m_cxDesignation = null;
        /// <summary>
        /// Deposition-level cache made of the owner deposition, its transcript record and its
        /// loaded XML transcript. SetDeposition keeps them while consecutive scenes share the same
        /// deposition object and replaces them when it changes; only Reset(true) clears them
        /// unconditionally.
        /// </summary>
        private CCxL1Record m_cxDeposition = null;
        private CCxHighlighter m_cxHighlighter = null;
        private CCxTranscript m_cxTranscript = null;
        private COCXmlDeposition m_xmlDeposition = null;
        /// <summary>
        /// XML of the designation being edited, loaded in SetScene; Reset closes it before the next
        /// scene.
        /// </summary>
        private COCXmlDesignation m_xmlDesignation = null;
        
        /// <summary>
        /// Links of the current designation, gathered in SetScene before any edit. CheckLinks
        /// counts them against the new range, and UpdateLinks moves them to the pieces produced by
        /// a split or exclusion. Reset(false) does not clear this list; SetScene clears it itself.
        /// </summary>
        private CCxL4Records m_cxLinks = new CCxL4Records();

        /// <summary>
        /// Operation inputs from Initialize, where -1 marks a PGLN or id that was not supplied and
        /// None a missing or unreadable mode. CheckRange may rewrite both PGLN limits in place, so
        /// later scenes in the same Edit see the clamped values.
        /// </summary>
        private EOCEditDesignationModes m_eMode = EOCEditDesignationModes.None;
        private long m_lFirstPGLN = -1;
        private long m_lLastPGLN = -1;
        private long m_lHighlighterID = -1;
        #endregion Member Data

        #region Construction
        /// <summary>
        /// FillFormatter must run here so that the error strings exist before any method formats a
        /// message. The trigger name labels the events this instance fires.
        /// </summary>
        public COCDesignationEditor()
        {
            FillFormatter();
            m_sysEventTrigger.Name = "Designation Editor";
        }
        #endregion Construction

        #region Method

        // Store relevant parameters
        public bool Initialize(COCObjects sourceObjects, COCCommandParameters cmdParameters, CGarteLixResults dbResults)
        {
            // Returns the result of SetSource, so it is true exactly when no exception occurs and
            // at least one source object was given. Missing mode, range or highlighter parameters
            // do not make it fail.
            COCCommandParameter cmdParameter = null;
            bool bStatus = false;
            try
            {
                // Clears everything left from an earlier run before the new parameters are stored.
                Reset(true);
                m_dbResults = dbResults;

                // Get operation mode from the command parm list
                cmdParameter = cmdParameters.Find(EOCCommandParameters.Mode);
                if (cmdParameter != null)
                {
                    try
                    {
                        // A failed conversion is swallowed, leaving the mode at None. Edit then
                        // still validates each scene, but the switch matches no case and nothing
                        // is changed.
                        m_eMode = (EOCEditDesignationModes)cmdParameter.AsInteger();
                    }
                    catch
                    {
                    }
                }

                // We use auxiliary long parameters for input values to simplify the utility

                // Get the Starting PGLN from the command parm list
                cmdParameter = cmdParameters.Find(EOCCommandParameters.FirstPGLN);
                if (cmdParameter != null)
                {
                    // Unlike the mode, a failed conversion here throws into the outer catch, which
                    // reports EF_INITIALIZE_EX and makes Initialize return false.
                    m_lFirstPGLN = cmdParameter.AsLong();
                }

                // Get the Ending PGLN from the command parm list
                cmdParameter = cmdParameters.Find(EOCCommandParameters.LastPGLN);
                if (cmdParameter != null)
                {
                    m_lLastPGLN = cmdParameter.AsLong();
                }

                // Get HighlighterID from the command parm list
                cmdParameter = cmdParameters.Find(EOCCommandParameters.Highlighter);
                if (cmdParameter != null)
                {
                    // A value of 0 or less makes GetCxHighlighter fall back to the designation's
                    // own highlighter.
                    m_lHighlighterID = cmdParameter.AsLong();
                }

                // Check the source
                bStatus = SetSource(sourceObjects);
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "Initialize", m_errFormatter.Message(EF_INITIALIZE_EX), e);
            }
            return bStatus;
        }

        // Execute the operation
        public bool Edit()
        {
            // Runs the configured operation on every source object. Scenes that fail SetScene,
            // CheckRange or GetCxHighlighter are skipped without stopping the loop. The return
            // values of EditExtents, Split and Exclude are ignored, so true only means the loop
            // finished without an exception.
            bool bStatus = false;
            try
            {
                // If Initialize was not called, or an earlier Edit already reset the state,
                // m_sourceObjects is null, the foreach throws and the catch reports EF_EDIT_EX.
                foreach (COCObject sourceObject in m_sourceObjects)
                {
                    // Get required information
                    if (SetScene(sourceObject))
                    {
                        // Validate the range
                        if (CheckRange() && GetCxHighlighter())
                        {
                            // Because of the short-circuit, GetCxHighlighter only runs after
                            // CheckRange has clamped the range to this scene's transcript, and no
                            // edit reads the range before that.
                            switch (m_eMode)
                            {
                                case EOCEditDesignationModes.Extents:
                                    EditExtents();
                                    break;
                                case EOCEditDesignationModes.SplitBefore:
                                case EOCEditDesignationModes.SplitAfter:
                                    Split(m_eMode == EOCEditDesignationModes.SplitBefore);
                                    break;
                                case EOCEditDesignationModes.Exclude:
                                    Exclude();
                                    break;
                            }
                        }
                    }
                }
                // Reached even when every scene was skipped.
                bStatus = true;
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "Edit", m_errFormatter.Message(EF_EDIT_EX), e);
            }
            finally
            {
                // Always clears all state, including the mode, range and results reference, so
                // every Edit needs its own Initialize call.
                Reset(true);
            }
            return bStatus;
        }

        /// <summary>
        /// Makes sceneObject the active scene; its media record must be a scene whose source is a
        /// designation. Failed type checks return false without firing an error, while a bad path
        /// or an unreadable file also fires one. On success the designation XML is loaded, its
        /// links are gathered and SetDeposition loads the owner's transcript, whose result becomes
        /// the result here.
        /// </summary>
        private bool SetScene(COCObject sceneObject)
        {
            // Reset(false) below drops the previous scene's designation and closes its XML, while
            // keeping the cached deposition for reuse.
            string strSpec = "";
            bool bStatus = false;

            // Clear existing
            Reset(false);
            try
            {
                // Make sure something is there
                if (sceneObject.GetMediaRecord() == null)
                    return false;

                // Verify it's a scene
                if (sceneObject.GetMediaRecord().GetMediaType() != EOCMediaTypes.Scene)
                    return false;

                // Save a cast local
                m_cxScene = (CCxL2Record)sceneObject.GetMediaRecord();

                // Validate the source
                if (m_cxScene.GetSource() == null)
                    return false;

                // Must be a deposition extract
                if (m_cxScene.GetSource().MediaType != EOCMediaTypes.Designation)
                    return false;

                // Save a local cast
                m_cxDesignation = (CCxL3Record)m_cxScene.GetSource();

                // Create the spec
                strSpec = m_caseDatabase.GetFileSpec(m_cxDesignation);
                // A null or empty path is treated as unusable and reported with the designation's
                // barcode.
                if (strSpec == null || strSpec.Length == 0)
                {
                    m_sysEventTrigger.FireError(this, "SetScene", m_errFormatter.Message(EF_XML_DESIGNATION_INVALID_PATH, m_cxDesignation.GetBarcode()));
                    return false;
                }

                // Create a missing designation
                if (System.IO.File.Exists(strSpec) == false)
                {
                    // A designation whose XML file does not exist yet is created from the database
                    // record first. If that fails, the scene is skipped with no error fired here.
                    if (m_caseDatabase.CreateXmlDesignation(m_cxDesignation, strSpec) == false)
                        return false;
                }

                // Load the designation
                m_xmlDesignation = new COCXmlDesignation();
                if (m_xmlDesignation.XPLoad(strSpec, false, true) == false)
                {
                    m_sysEventTrigger.FireError(this, "SetScene", m_errFormatter.Message(EF_XML_DESIGNATION_OPEN_FAILED, (strSpec)));
                    return false;
                }

                // Get any links
                m_cxLinks.Clear();
                // The designation's link collection is filled only when it is empty. The links are
                // then gathered into m_cxLinks, which was cleared just above so that links of an
                // earlier scene are not carried over.
                if (m_cxDesignation.CxL4Records.Count == 0)
                    m_cxDesignation.Fill();
                foreach (CCxL4Record cxLink in m_cxDesignation.CxL4Records)
                    m_cxLinks.AddList(cxLink);

                // Load the owner record and deposition
                bStatus = SetDeposition(m_cxDesignation);
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetScene", m_errFormatter.Message(EF_SET_SCENE_EX), e);
            }
            return bStatus;
        }
        /// <summary>
        /// Finds the deposition that owns cxDesignation through CxL2.CxL1 and makes sure its
        /// transcript record and XML transcript are loaded. Each piece is loaded only when missing,
        /// so several scenes on the same deposition reuse one parsed transcript.
        /// </summary>
        private bool SetDeposition(CCxL3Record cxDesignation)
        {
            CCxL1Record cxDeposition = null;
            string strSpec = "";
            bool bStatus = false;

            // Validate the transcript record
            try
            {
                if (cxDesignation != null)
                {
                    if (cxDesignation.CxL2 != null)
                        cxDeposition = cxDesignation.CxL2.CxL1;
                }
                if (cxDeposition == null)
                {
                    m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_NO_DEPOSITION_RECORD, cxDesignation.GetBarcode()));
                    return false;
                }

                // If Owner has changed, discard prior owner information
                if (!Object.ReferenceEquals(cxDeposition, m_cxDeposition))
                {
                    // A different owner invalidates the cached transcript and XML transcript. The
                    // old XML is cleared so that the loads below run again for the new deposition.
                    m_cxDeposition = cxDeposition;
                    m_cxTranscript = null;
                    if (m_xmlDeposition != null)
                    {
                        m_xmlDeposition.Clear();
                        m_xmlDeposition = null;
                    }
                }

                // Get the Transcript
                if (m_cxTranscript == null)
                {
                    // A deposition without a transcript record gives nothing to edit against, so
                    // the scene is rejected.
                    m_cxTranscript = m_cxDeposition.CxTranscript;
                    if (m_cxTranscript == null)
                    {
                        m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_NO_TRANSCRIPT_RECORD, cxDesignation.GetBarcode()));
                        return false;
                    }
                }

                // Unlike the designation XML, a missing transcript file is not created; it is
                // reported and the scene is skipped.
                if (m_xmlDeposition == null)
                {
                    // Construct the path to the XML transcript
                    strSpec = m_caseDatabase.GetFileSpec(m_cxTranscript);
                    if (strSpec == null || strSpec.Length == 0)
                    {
                        m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_XML_DEPOSTION_INVALID_PATH, cxDesignation.GetBarcode()));
                        return false;
                    }

                    // Make sure the file exists
                    if (!System.IO.File.Exists(strSpec))
                    {
                        m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_XML_DEPOSTION_NOT_FOUND, strSpec));
                        return false;
                    }

                    m_xmlDeposition = new COCXmlDeposition();
                    if (m_xmlDeposition.XPLoad(strSpec, true, true) == false)
                    {
                        m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_XML_DEPOSTION_OPEN_FAILED, strSpec));
                        return false;
                    }
                }

                // All is well
                bStatus = true;
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetDeposition", m_errFormatter.Message(EF_SET_DEPOSITION_EX), e);
            }
            return bStatus;
        }
        /// <summary>
        /// Stores the source list even when it is null or empty; only a list with at least one
        /// object gives true.
        /// </summary>
        private bool SetSource(COCObjects sourceObjects)
        {
            bool bStatus = false;

            try
            {
                m_sourceObjects = sourceObjects;

                if ((m_sourceObjects != null) && (m_sourceObjects.Count > 0))
                    bStatus = true;
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "SetSource", m_errFormatter.Message(EF_SET_SOURCE_EX), e);
            }
            return bStatus;
        }

        // Fetch the highlighter defined for the operation
        private bool GetCxHighlighter()
        {
            // Chooses the highlighter for this scene: an explicit id greater than zero wins,
            // otherwise the designation's limit supplies the id. For example, with no Highlighter
            // parameter the id is -1, so CxLimit.HighlighterId is looked up instead. An explicit
            // id that is not found fires EF_INVALID_HIGHLIGHTER_ID and returns at once; any other
            // path that ends with no highlighter fires EF_NO_HIGHLIGHTER_RECORD.
            bool bStatus = false;
            try
            {
                // Use the highlighter identified in the command line, if specified 
                if (m_lHighlighterID > 0)
                {
                    m_cxHighlighter = m_caseDatabase.CxHighlighters.Find(m_lHighlighterID);
                    if (m_cxHighlighter == null)
                    {
                        m_sysEventTrigger.FireError(this, "GetCxHighlighter", m_errFormatter.Message(EF_INVALID_HIGHLIGHTER_ID, m_lHighlighterID));
                        return false;
                    }
                }
                // Default to the highlighter associated with the designation
                else if (m_cxDesignation != null)
                {
                    // A designation without a limit leaves m_cxHighlighter null, because
                    // Reset(false) already cleared it, and that leads to the error below.
                    if (m_cxDesignation.CxLimit != null)
                        m_cxHighlighter = m_caseDatabase.CxHighlighters.Find(m_cxDesignation.CxLimit.HighlighterId);
                }

                // Make sure the we have something
                if (m_cxHighlighter != null) 
                    bStatus = true;
                else
                    m_sysEventTrigger.FireError(this, "GetCxHighlighter", m_errFormatter.Message(EF_NO_HIGHLIGHTER_RECORD));
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "GetCxHighlighter", m_errFormatter.Message(EF_GET_CX_HIGHLIGHTER_EX, m_lHighlighterID), e);
            }
            return bStatus;
        }

        // Reset non-essential stuff on each loop
        private void Reset(bool bComplete)
        {
            // A partial reset clears only per-scene state. A complete reset also drops the
            // deposition cache, the links, the inputs and the results reference.
            m_cxScene = null;
            m_cxDesignation = null;
            m_cxHighlighter = null;
            // The designation XML is closed whenever it is dropped, in both modes.
            if (m_xmlDesignation != null)
            {
                m_xmlDesignation.Close(true);
                m_xmlDesignation = null;
            }
            
            // Reset versus global
            if (bComplete)
            {
                if (m_xmlDeposition != null)
                {
                    m_xmlDeposition.Clear();
                    m_xmlDeposition = null;
                }
                if (m_cxLinks != null)
                    m_cxLinks.Clear();
                
                m_cxDeposition = null;
                m_cxTranscript = null;
                m_sourceObjects = null;

                // Restores the not-supplied markers that GetCxHighlighter and CheckRange test
                // against.
                m_lFirstPGLN = -1;
                m_lLastPGLN = -1;
                m_lHighlighterID = -1;
                m_eMode = EOCEditDesignationModes.None;
                m_dbResults = null;
            }

        }

        /// <summary>
        /// Clamps the requested range to the transcript, then rejects it if it is inverted; both
        /// limits are inclusive. With a transcript of 100 to 5000, a request of -1 to 999999
        /// becomes 100 to 5000, and a request of 300 to 200 fails with EF_INVALID_EDIT_RANGE. With
        /// that transcript, a last value that was never supplied stays -1 and the range is
        /// rejected.
        /// </summary>
        private bool CheckRange()
        {
            bool bStatus = false;
            try
            {
                // The limits are inclusive and may exceed the limits of the deposition
                if (m_lFirstPGLN < m_cxTranscript.FirstPGLN)
                    m_lFirstPGLN = m_cxTranscript.FirstPGLN;
                if (m_lLastPGLN > m_cxTranscript.LastPGLN)
                    m_lLastPGLN = m_cxTranscript.LastPGLN;

                // The check runs after clamping, so a request lying wholly past the transcript
                // also ends up inverted: 6000 to 7000 becomes 6000 to 5000 and fails.
                if (m_lLastPGLN < m_lFirstPGLN)
                {
                    m_sysEventTrigger.FireError(this, "CheckRange", m_errFormatter.Message(EF_INVALID_EDIT_RANGE, (m_lFirstPGLN), m_lLastPGLN));
                    return false;
                }
                bStatus = true;
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "CheckRange", m_errFormatter.Message(EF_CHECK_RANGE_EX), e);
            }
            return bStatus;
        }

        /// <summary>
        /// Counts the current designation's links by PGLN against an inclusive range. With bInside
        /// true it counts those between lFirstPGLN and lLastPGLN, otherwise those outside it. For
        /// links at 150, 400 and 900 and a range of 200 to 800, inside gives 1 and outside gives 2;
        /// no links gives 0.
        /// </summary>
        private int CheckLinks(long lFirstPGLN, long lLastPGLN, bool bInside)
        {
            int nLinks = 0;

            if (m_cxLinks == null)
                return 0;
            if (m_cxLinks.Count == 0)
                return 0;

            // Count links that would be lost
            foreach (CCxL4Record cxLink in m_cxLinks)
            {
                if (bInside)
                {
                    if ((cxLink.PGLN >= lFirstPGLN) && (cxLink.PGLN <= lLastPGLN))
                        nLinks++;
                }
                else
                {
                    if ((cxLink.PGLN < lFirstPGLN) || (cxLink.PGLN > lLastPGLN))
                        nLinks++;
                }
            }

            return nLinks;
        }


        // Adjust a designation's limits
        private bool EditExtents()
        {
            // Applies the clamped range to the current designation. When either limit differs from
            // the stored limit, the range is cut again with CreateDesignations. If the first piece
            // is on the same video, the current designation changes in place and further pieces
            // become new scenes. Otherwise the whole set is added as new scenes, the current scene
            // is deleted and its barcode id goes to the scene AddScenes returned. When the limits
            // are unchanged, only a changed highlighter is saved.
            COCXmlDesignations xmlDesignations = null;
            COCXmlDesignation xmlDesignation = null;
            bool bStatus = false;

            long lScene = 0;
            CCxL2Record cxScene = null;

            int nLinks = 0;
            string strWarning = "";

            try
            {
                // Did the limits change?
                if ((m_cxDesignation.CxLimit.FirstPGLN != m_lFirstPGLN)
                || (m_cxDesignation.CxLimit.LastPGLN != m_lLastPGLN))
                {
                    // Remind the customer if the operation will delete links
                    if ((m_cxLinks != null) && (m_cxLinks.Count > 0))
                    {
                        // Links outside the new range are counted, and the user may cancel;
                        // answering No returns before anything is written.
                        if ((nLinks = CheckLinks(this.m_lFirstPGLN, this.m_lLastPGLN, false)) > 0)
                        {
                            strWarning = string.Format("{0} links are outside the new range. Do you want to continue?", nLinks);
                            if (System.Windows.Forms.MessageBox.Show(strWarning, "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                                return false;
                        }
                    }

                    // Create the designations 
                    if ((xmlDesignations = CreateDesignations(false)) == null)
                        return false;

                    // Just update the current designation
                    if (xmlDesignations[0].VideoID == m_xmlDesignation.VideoID)
                    {
                        // New extents
                        m_xmlDesignation.EditExtents(xmlDesignations[0]);

                        // A "true" title assumes Starttuned and Stoptuned.  The default name is derived from  
                        // the exposed extents unless the name has been previously overridden.  
                        m_xmlDesignation.SetNameFromExtents(m_xmlDeposition);

                        //  Remove the leading entry and add regular designation/scene pairs for the remainder (remaining are contiguous to the first).
                        if (xmlDesignations.Count > 1)
                        {
                            // The first piece has been merged into the current designation, so it
                            // is removed. Only the remaining pieces are added as separate
                            // designation and scene pairs, before the current designation is
                            // saved.
                            xmlDesignations.RemoveAt(0);
                            this.AddScenes(xmlDesignations, false, null);
                        }
                        UpdateDesignation();
                    }
                    // New Designation
                    else
                    {
                        // Check outgoing designation for transcript alterations that may match another designation in the set
                        if ((xmlDesignation = xmlDesignations.SearchForVideoID(m_xmlDesignation.VideoID)) != null)
                            TransferActiveProps(xmlDesignation);

                        // Add entire set and delete current
                        cxScene = AddScenes(xmlDesignations, false, null);
                        // If adding the new set fails, the current scene is kept and nothing is
                        // deleted.
                        if (cxScene == null)
                            return false;

                        // Preserve current scene ID
                        lScene = m_cxScene.BarcodeId;

                        // Delete current instance
                        Delete();

                        // Modify the ID to fill the hole left by the operation
                        if (cxScene != null)
                        {
                            // Update the results if present
                            if (m_dbResults != null && m_dbResults.Selection != null)
                                m_dbResults.Selection.SetRecord(cxScene);
                            // The old scene's barcode id, read before Delete, is given to the new
                            // scene and saved. When a caller selection exists, it was pointed at
                            // that scene first.
                            cxScene.BarcodeId = lScene;
                            m_caseDatabase.Update(new COCObject(cxScene), null, null);
                        }
                    }
                }
                // Only the highlighter changed
                else
                {
                    // With the same limits, the designation is saved only when the chosen
                    // highlighter differs from the one on its limit, since UpdateDesignation
                    // writes the new highlighter id.
                    if (m_cxHighlighter != null)
                    {
                        if (m_cxDesignation.CxLimit.HighlighterId != m_cxHighlighter.AutoId)
                        {
                            if (!UpdateDesignation())
                                return false;
                        }
                    }
                }
                bStatus = true;
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "EditExtents", m_errFormatter.Message(EF_EDIT_EXTENTS_EX), e);
            }
            return bStatus;
        }


        // Exclude a range of data
        private bool Exclude()
        {
            // Removes the clamped range from the current designation; the user confirms first when
            // links fall inside that range. With a designation of 100 to 500, excluding 50 to 200
            // replaces the XML designation with the piece Split returns at 200, and excluding 50
            // to 600 covers everything and returns false without changes. Excluding 300 to 400
            // splits at 300, and when that piece ends after 400 it splits it again at 400 and adds
            // the result as a new designation and scene.
            COCObjects addedDesignations = null; 
            COCXmlDesignations xmlDesignations = null;
            COCXmlDesignation nextDesignation = null;
            
            int nLinks = 0;
            string strWarning = "";

            bool bStatus = false;
            try
            {
                // Remind the customer if the operation will delete links
                if ((nLinks = CheckLinks(this.m_lFirstPGLN, this.m_lLastPGLN, true)) > 0)
                {
                    strWarning = string.Format("{0} links are inside the exclusion range and will be lost. Do you want to continue?", nLinks);
                    if (System.Windows.Forms.MessageBox.Show(strWarning, "Links", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                        return false;
                }

                // Excluding the top or first part?
                if (this.m_lFirstPGLN <= m_xmlDesignation.FirstPGLN)
                {
                    // The exclusion starts at or before the designation's first line. If it ends
                    // before the last line, the current XML designation is replaced by the piece
                    // Split returns at m_lLastPGLN; if it reaches the last line, the whole
                    // designation would go, so nothing is changed.
                    if (this.m_lLastPGLN < m_xmlDesignation.LastPGLN)
                        m_xmlDesignation = m_xmlDesignation.Split(this.m_lLastPGLN, true, this.m_xmlDeposition);
                    
                    // Otherwise, the entirety of the designation is excluded.
                    else
                        return false;
                }

                // The exclusion retained or created a new segment at the tail of this designation 
                else
                {
                    // Exclusion is more than just the tail so perform an additional split
                    nextDesignation = m_xmlDesignation.Split(this.m_lFirstPGLN, false, this.m_xmlDeposition);
                    
                    // Any remaining text?
                    if (this.m_lLastPGLN < nextDesignation.LastPGLN)
                    {
                        // Exclude tail
                        nextDesignation = nextDesignation.Split(this.m_lLastPGLN, true, this.m_xmlDeposition);

                        // Create a new designation(s) from the remaining new designation
                        xmlDesignations = new COCXmlDesignations();
                        // Only a remainder after the exclusion becomes a new designation. When the
                        // exclusion reaches the end of the piece split at m_lFirstPGLN, that piece
                        // is not added, addedDesignations stays null and links are not
                        // redistributed below.
                        xmlDesignations.Add(nextDesignation);
                        addedDesignations = new COCObjects();
                        this.AddScenes(xmlDesignations, false, addedDesignations);
                    }
                }

                // Update original  
                UpdateDesignation();

                // Handle any affected links
                if ((addedDesignations != null) && (m_cxLinks != null) && (m_cxLinks.Count > 0))
                {
                    // The current designation is put first, carrying its revised XML, so
                    // UpdateLinks gets the pieces in PGLN order. UpdateDesignation has already
                    // synced its CxLimit, which UpdateLink reads.
                    addedDesignations.Insert(new COCObject(this.m_cxDesignation), 0);
                    addedDesignations[0].XmlDesignation = this.m_xmlDesignation;
                    this.UpdateLinks(addedDesignations);
                }
                bStatus = true;
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "Exclude", m_errFormatter.Message(EF_EXCLUDE_EX), e);
            }
            return bStatus;
        }

        // Split the segment
        private bool Split(bool bBefore)
        {
            // Cuts the current designation at one point and adds the piece Split returns as a new
            // designation and scene. SplitBefore cuts at m_lFirstPGLN, but only when that lies
            // after the designation's first line; SplitAfter cuts at m_lLastPGLN, but only when
            // that lies before the last line. With a designation of 100 to 500, SplitAfter with a
            // last value of 250 cuts at 250, while 500 or more makes no split and returns false.
            COCXmlDesignations xmlDesignations = null;
            COCXmlDesignation split = null;
            COCObjects addedDesignations = null; 
            bool bStatus = false;

            try
            {
                // Create a new segment preceeding the midpoint
                if (bBefore)
                {
                    if (m_lFirstPGLN > m_xmlDesignation.FirstPGLN)
                        split = m_xmlDesignation.Split(m_lFirstPGLN, false, m_xmlDeposition);
                }

                // Create a new segment trailing the midpoint
                else
                {
                    if (m_lLastPGLN < m_xmlDesignation.LastPGLN)
                        split = m_xmlDesignation.Split(m_lLastPGLN, true, m_xmlDeposition);
                }

                // Add the new designation and scene pairs
                if (split != null)
                {
                    xmlDesignations = new COCXmlDesignations(); 
                    xmlDesignations.Add(split);
                    addedDesignations = new COCObjects();
                    AddScenes(xmlDesignations, false, addedDesignations);

                    // Save the modified one
                    UpdateDesignation();

                    // Handle any affected links
                    if ((addedDesignations != null) && (m_cxLinks != null) && (m_cxLinks.Count > 0))
                    {
                        // Same link handling as in Exclude: the current designation goes first so
                        // UpdateLink can compare limits in order, after UpdateDesignation has
                        // synced them.
                        addedDesignations.Insert(new COCObject(this.m_cxDesignation), 0);
                        addedDesignations[0].XmlDesignation = this.m_xmlDesignation;
                        this.UpdateLinks(addedDesignations);
                    }
                    // True once the new piece has been processed. Failures inside AddScenes or
                    // UpdateDesignation are fired by those methods but do not change this result.
                    bStatus = true;
                }
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "Split", this.m_errFormatter.Message(EF_SPGLNIT_EX, bBefore), e);
            }
            return bStatus;
        }

        // Matching video IDs may share revised props
        private bool TransferActiveProps(COCXmlDesignation xmlTransfer)
        {
            // Carries edits from the current XML designation onto xmlTransfer, a newly cut
            // designation on the same video. Start props are copied only when both begin on the
            // same line and the source is start-tuned, and stop props likewise at the end. Edited
            // transcript lines copy their text and edited flag when the two ranges overlap: a
            // source of 100 to 500 and a target of 450 to 900 overlap because 900 is at least 100
            // and 450 is at most 500.
            COCXmlDepoLines sourceLines = null;
            int index = -1;
            bool bStatus = false;
            
            try
            {
                // Transfer start props if they were set on the source designation and the transfer targets the same first PGLN
                if (m_xmlDesignation.FirstPGLN == xmlTransfer.FirstPGLN)
                {
                    if (m_xmlDesignation.StartTuned)
                    {
                        xmlTransfer.StartTuned = true;
                        xmlTransfer.StartTime = m_xmlDesignation.StartTime; 
                    }
                }
                
                // Transfer stop props if they were set on the source designation and the transfer targets the same last PGLN
                if (m_xmlDesignation.LastPGLN == xmlTransfer.LastPGLN)
                {
                    if (m_xmlDesignation.StopTuned)
                    {
                        xmlTransfer.StopTuned = true;
                        xmlTransfer.StopTime = m_xmlDesignation.StopTime;
                    }
                }

                // If the target overlaps the transcript, save and reapply active props
                if (xmlTransfer.LastPGLN >= m_xmlDesignation.FirstPGLN && xmlTransfer.FirstPGLN <= m_xmlDesignation.LastPGLN)
                {
                    sourceLines = new COCXmlDepoLines();
                    
                    // Find any text changes
                    foreach (COCXmlDepoLine line in m_xmlDesignation.Transcript)
                    {
                        // Edited lines are gathered first, then each one is looked up in the
                        // target by PGLN; lines the target does not contain are skipped.
                        if (line.IsEdited)
                            sourceLines.Add(line);
                    }
                    
                    // Transfer them
                    if (sourceLines.Count > 0)
                    {
                        // Each Find receives the previous Find result as its first argument,
                        // starting from -1.
                        foreach (COCXmlDepoLine line in sourceLines)
                        {
                            // Find destination entry that contains the PGLN
                            if ((index = xmlTransfer.Transcript.Find(index, line.PGLN)) >= 0)
                            {
                                // transfer the text and flags
                                xmlTransfer.Transcript[index].Text = line.Text;
                                xmlTransfer.Transcript[index].IsEdited = true;
                            }
                        }

                        // Clear previous storage
                        sourceLines.Clear();
                    }
                    sourceLines = null;
                }
                bStatus = true;
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "TransferActiveProps", m_errFormatter.Message(EF_TRANSFER_ACTIVE_PROPS_EX, xmlTransfer.Name), e);
            }
            return bStatus;
        }

        // Create a pair of designations for everything matching the target highlighter within the range
        //      Handler certifies that a highlighter is never created on the fly
        private COCXmlDesignations CreateDesignations(bool bSilent)
        {
            // Asks the XML transcript to cut the clamped range into designations for the chosen
            // highlighter. Returns the collection, or null when the call fails, finds nothing or
            // throws. It also returns null when the user declines the prompt, which is shown when
            // more than one designation would result and bSilent is false.
            COCXmlDesignations xmlDesignations = null;
            string strWarn = "";
            bool bStatus = false;

            try
            {
                // The loop runs at most once and each path ends in a break, which gives every
                // early exit the same cleanup below.
                while (!bStatus)
                {
                    // Buffer that holds the created designations
                    xmlDesignations = new COCXmlDesignations();

                    // See if anything is there - break on failure or nothing is there 
                    if (m_xmlDeposition.CreateDesignations(xmlDesignations, this.m_lFirstPGLN, this.m_lLastPGLN, (int)this.m_cxHighlighter.AutoId) == false)
                        break;
                    if (xmlDesignations.Count == 0)
                        break;

                    // Make sure the user is "okay" with this if more than one appears
                    if ((xmlDesignations.Count > 1) && !bSilent)
                    {
                        // The prompt gives the count and then lists each resulting designation
                        // name on its own line.
                        strWarn = string.Format("The current selection will result in {0} designations\n\n", xmlDesignations.Count);
                        foreach (COCXmlDesignation xmlDesignation in xmlDesignations)
                            strWarn += xmlDesignation.Name + "\n";
                        strWarn += "\nDo you want to continue?";
                        if (System.Windows.Forms.MessageBox.Show(strWarn, "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            break;
                    }

                    // We're good
                    bStatus = true;
                    break;
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "CreateDesignations", m_errFormatter.Message(EF_CREATE_DESIGNATIONS_EX, m_lFirstPGLN, m_lLastPGLN), e);
            }

            // Clear on error
            if (bStatus == false)
            {
                // Any failure clears the partial collection, so the caller sees only null.
                if (xmlDesignations != null)
                {
                    xmlDesignations.Clear();
                    xmlDesignations = null;
                }
            }
            return xmlDesignations;
        }

        // Update an existing Designation with data from a revised instance
        private bool UpdateDesignation()
        {
            // Saves the current designation after an edit. It writes the highlighter into the XML
            // and the record, saves the XML file, copies the limits, times, tuned flags, max line
            // time and name from the XML onto the record, then updates the designation and the
            // scene in the database. Returns false without writing when the scene, XML
            // designation, designation or its limit is missing.
            COCObject cxOwner = null;
            bool bStatus = false;
            string strSpec = "";

            // Make sure we have the pieces
            if (this.m_cxScene == null)
                return false;
            if (this.m_xmlDesignation == null)
                return false;
            if (this.m_cxDesignation == null)
                return false;
            if (this.m_cxDesignation.CxLimit == null)
                return false;

            try
            {
                // Revise the highlighter
                if (this.m_cxHighlighter != null)
                {
                    m_xmlDesignation.Highlighter = (int)this.m_cxHighlighter.AutoId;
                    this.m_cxDesignation.CxLimit.HighlighterId = this.m_cxHighlighter.AutoId;
                }

                // Save designation modifications
                strSpec = this.m_caseDatabase.GetFileSpec(this.m_cxDesignation);

                // Assumes all t/s is in place before filling the database
                if (m_xmlDesignation.Save(strSpec) == false)
                {
                    // The file is saved before the record is synced, so a failed save returns
                    // before the database is updated.
                    m_sysEventTrigger.FireError(this, "Update", m_errFormatter.Message(EF_SAVE_DESIGNATION_FAILED, strSpec));
                    return false;
                }

                // Sync record
                this.m_cxDesignation.CxLimit.FirstPGLN = this.m_xmlDesignation.FirstPGLN;
                this.m_cxDesignation.CxLimit.Start = this.m_xmlDesignation.StartTime;
                this.m_cxDesignation.CxLimit.StartTuned = this.m_xmlDesignation.StartTuned;
                this.m_cxDesignation.CxLimit.LastPGLN = this.m_xmlDesignation.LastPGLN;
                this.m_cxDesignation.CxLimit.Stop = this.m_xmlDesignation.StopTime;
                this.m_cxDesignation.CxLimit.StopTuned = this.m_xmlDesignation.StopTuned;
                this.m_cxDesignation.CxLimit.MaxLineTime = this.m_xmlDesignation.GetMaxLineTime();
                this.m_cxDesignation.Name = this.m_xmlDesignation.Name;

                // Update results database
                cxOwner = new COCObject(this.m_cxDesignation);
                // Both updated objects are appended to Updated when a results object exists.
                this.m_caseDatabase.Update(cxOwner, null, null);
                if (m_dbResults != null)
                    m_dbResults.Updated.Add(cxOwner);

                // Update the scene
                cxOwner = new COCObject(this.m_cxScene);
                this.m_caseDatabase.Update(cxOwner, null, null);
                if (m_dbResults != null)
                    m_dbResults.Updated.Add(cxOwner);

                // Update the results object
                if ((m_dbResults != null) && (m_dbResults.Edited != null))
                {
                    // The Edited object is pointed at the scene and given the sub-objects of every
                    // object in Added at this moment. That includes objects appended by AddScenes
                    // earlier in the same edit.
                    m_dbResults.Edited.SetRecord(m_cxScene);
                    foreach (COCObject added in this.m_dbResults.Added)
                    {
                        COCObjects children = added.SubObjects;
                        foreach (COCObject child in children)
                            m_dbResults.Edited.SubObjects.Add(child);
                    }
                }
                bStatus = true;
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "Update", m_errFormatter.Message(EF_UPDATE_EX, this.m_cxScene.GetBarcode(), this.m_cxDesignation.GetBarcode()), e);
            }
            return bStatus;
        }

        // Delete the current scene and its constituent designation
        private bool Delete()
        {
            // Deletes the current scene by passing m_cxScene.CxL1 as the owner with the scene as
            // its sub-object, then records that object in Deleted. EditExtents calls it only after
            // the replacement scenes were added.
            COCObject cxDeletes = null;
            bool bStatus = false;

            try
            {
                // Delete the scene that references the active designation
                cxDeletes = new COCObject(m_cxScene.CxL1);
                cxDeletes.SubObjects.Add(new COCObject(m_cxScene));
                m_caseDatabase.Delete(cxDeletes, null, null);

                // Add to results
                if (m_dbResults != null)
                    m_dbResults.Deleted.Add(cxDeletes);

                bStatus = true;
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "Delete", m_errFormatter.Message(EF_DELETE_EX), e);
            }
            return bStatus;
        }
        /// <summary>
        /// Adds xmlDesignations as designation records, then one scene under m_cxScene.CxL1 that
        /// uses them as sources. Returns the scene record found as the first sub-object of the
        /// first added object, or null. New designation objects are appended to addedDesignations
        /// when the caller passes one, and on success everything added is appended to
        /// m_dbResults.Added.
        /// </summary>
        private CCxL2Record AddScenes(COCXmlDesignations xmlDesignations, bool bBefore, COCObjects addedDesignations)
        {
            CGarteLixResults results = null;
            COCObject cxOwner = null;
            COCCommandParameters cmdParameters = null;
            CCxL2Record cxScene = null;

            bool bStatus = false;

            // Validate the designations
            if (xmlDesignations == null)
                return null;
            if (xmlDesignations.Count == 0)
                return null;

            if (m_cxScene == null)
                return null;
            if (m_xmlDesignation == null)
                return null;
            if (m_cxDesignation == null)
                return null;
            if (m_cxDesignation.CxLimit == null)
                return null;

            try
            {
                // A null argument gets a local collection, because the scene add below needs the
                // designations as its sources; the caller then cannot see them.
                if(addedDesignations == null)
                    addedDesignations = new COCObjects();

                // First add designation(s)
                if (AddDesignations(xmlDesignations, addedDesignations) != null)
                {
                    // Now add scene that owns the designation(s)
                    cxOwner = new COCObject(m_cxScene.CxL1);
                    cxOwner.SourceObjects = addedDesignations;
                    // The current scene goes in as the sub-object of its owner, next to the new
                    // designations as sources.
                    cxOwner.SubObjects.Add(new COCObject(m_cxScene));

                    // The before flag tells the addscenes which direction to save the scene auto IDs
                    cmdParameters = new COCCommandParameters();
                    cmdParameters.Add(EOCCommandParameters.Before, bBefore);

                    // Add the scene
                    results = new CGarteLixResults();
                    bStatus = m_caseDatabase.Add(cxOwner, cmdParameters, results);

                    // Modify the caller's results
                    if (bStatus && results.Added.Count > 0)
                    {
                        // A successful add with no sub-object still copies the results but returns
                        // null.
                        if (results.Added[0].SubObjects.Count > 0)
                            cxScene = (CCxL2Record)results.Added[0].SubObjects[0].GetMediaRecord();

                        if (this.m_dbResults != null)
                        {
                            foreach (COCObject added in results.Added)
                                m_dbResults.Added.Add(added);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "AddScenes", m_errFormatter.Message(EF_ADD_SCENES_EX), e);
            }
            return cxScene;
        }
        /// <summary>
        /// Adds each XML designation through AddDesignation in order and stops at the first
        /// failure. When a failure follows at least one success, every record added so far is
        /// deleted again and null is returned. With addedObjects given, each new record is appended
        /// as an object carrying its XML designation.
        /// </summary>
        private CCxL3Records AddDesignations(COCXmlDesignations xmlDesignations, COCObjects addedObjects)
        {
            CCxL3Records cxDesignations = null;
            CCxL3Record cxDesignation = null;
            COCObject cxOwner = null;
            bool bStatus = true;

            // Check inputs
            if (xmlDesignations == null)
                return null;
            if (xmlDesignations.Count == 0)
                return null;

            try
            {
                // Add them one at a time 
                cxDesignations = new CCxL3Records();
                foreach (COCXmlDesignation xmlDesignation in xmlDesignations)
                {
                    if ((cxDesignation = AddDesignation(xmlDesignation)) != null)
                    {
                        // Save the reference to rollback
                        cxDesignations.AddList(cxDesignation);
                        if (addedObjects != null)
                        {
                            cxOwner = new COCObject(cxDesignation);
                            cxOwner.XmlDesignation = xmlDesignation;
                            addedObjects.Add(cxOwner);
                        }
                    }
                    else
                    {
                        bStatus = false;
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "AddDesignations", m_errFormatter.Message(EF_ADD_DESIGNATIONS_EX), e);
                bStatus = false;
            }

            if (bStatus == false)
            {
                if (cxDesignations != null)
                {
                    // Rollback any entries
                    if (cxDesignations.Count > 0)
                    {
                        foreach (CCxL3Record cxRollback in cxDesignations)
                        {
                            // Each rollback delete is wrapped on its own, so one failed delete
                            // does not stop the others.
                            try
                            {
                                cxOwner = new COCObject(cxRollback);
                                cxOwner.SubObjects.Add(new COCObject(cxRollback));
                                m_caseDatabase.Delete(cxOwner, null, null);
                            }
                            catch 
                            {
                            }
                        }
                        cxDesignations = null;
                    }
                }
            }
            return cxDesignations;
        }
        /// <summary>
        /// Adds one designation record under the deposition's video whose id matches
        /// xmlDesignation.VideoID, passing the XML designation through a source object. Returns the
        /// record taken from the first sub-object of the first added object, or null when the video
        /// is missing, the add fails or an exception occurs.
        /// </summary>
        private CCxL3Record AddDesignation(COCXmlDesignation xmlDesignation)
        {
            CCxL2Record cxVideo = null;
            CCxL3Record cxDesignation = null;
            CGarteLixResults addResults = null;
            COCObject cxOwner = null;

            if (xmlDesignation == null)
                return null;

            if (m_cxDeposition == null)
                return null;

            try
            {
                // Get the video object - a holdover from the quick Add operation
                cxVideo = m_cxDeposition.GetDepoVideo(xmlDesignation.VideoID);
                if (cxVideo == null)
                {
                    m_sysEventTrigger.FireError(this, "AddDesignation", m_errFormatter.Message(EF_XML_SEGMENT_NOT_FOUND, xmlDesignation.VideoID));
                    return null;
                }

                // Create a source object that contains the new designation's identity with a COCXmlDesignation in its source collection
                cxOwner = new COCObject(cxVideo);
                // The new designation's XML is handed over on an otherwise empty source object.
                cxOwner.SourceObjects.Add(new COCObject());
                cxOwner.SourceObjects[0].XmlDesignation = xmlDesignation;

                // Make the call
                addResults = new CGarteLixResults();
                if (m_caseDatabase.Add(cxOwner, null, addResults))
                {
                    if ((addResults.Added.Count > 0) && (addResults.Added[0].SubObjects.Count > 0))
                        cxDesignation = (CCxL3Record)addResults.Added[0].SubObjects[0].GetMediaRecord();
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "AddDesignation", m_errFormatter.Message(EF_ADD_DESIGNATION_EX), e);
            }
            return cxDesignation;
        }

        // Move the link to the new owning designation
        private bool MoveLink(COCObject newOwner, CCxL4Record cxLink)
        {
            // Moves cxLink from the current designation to newOwner. The link is deleted under the
            // current designation, its attributes are copied into a new COCXmlLink, and that link
            // is added under newOwner. Returns true without change when newOwner's record is the
            // current designation, and false when the add fails or yields nothing.
            CCxL3Record cxDesignation = null;
            COCXmlLink xmlLink = null;
            CGarteLixResults results = null;
            COCObject cxMove = null;
            COCObject cxAttr = null;
            bool bStatus = true;

            try
            {
                // Check for the owner
                cxDesignation = (CCxL3Record)newOwner.GetMediaRecord();

                // This situation should not occur but check anyway
                if (m_cxDesignation != null && Object.ReferenceEquals(cxDesignation, m_cxDesignation))
                    return true;

                // Remove the link from the designation that previously owned it
                if (m_cxDesignation != null)
                {
                    cxMove = new COCObject(this.m_cxDesignation);
                    cxMove.SubObjects.Add(new COCObject(cxLink));
                    m_caseDatabase.Delete(cxMove, null, null);
                    if (m_dbResults != null)
                        m_dbResults.Deleted.Add(cxMove);
                }

                // Add new link
                xmlLink = new COCXmlLink();
                cxLink.SetAttributes(xmlLink);
                
                // Database adds the link as an annotation so create an object to hold the revised properties 
                newOwner.SourceObjects.Clear();
                // newOwner's source list was cleared just above, so the add sees only this link's
                // attributes.
                cxAttr = new COCObject();
                cxAttr.XmlLink = xmlLink;
                newOwner.SourceObjects.Add(cxAttr);

                // Insert it
                results = new CGarteLixResults();
                if ((m_caseDatabase.Add(newOwner, null, results)) && (results.Added.Count > 0))
                {
                    if (m_dbResults != null)
                    {
                        foreach (COCObject added in results.Added)
                            m_dbResults.Added.Add(added);
                    }
                }
                else
                    bStatus = false;
            }
            catch (Exception e)
            {
                m_sysEventTrigger.FireError(this, "MoveLink", m_errFormatter.Message(EF_MOVE_LINK_EX, cxLink.GetBarcode()), e);
                bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// Moves each gathered link through UpdateLink. A failed link does not stop the rest, and
        /// any failure makes the result false.
        /// </summary>
        private bool UpdateLinks(COCObjects allDesignations)
        {
            bool bStatus = true;
            try
            {
                if ((m_cxLinks != null) && (m_cxLinks.Count > 0))
                {
                    foreach (CCxL4Record cxLink in m_cxLinks)
                    {
                        if (!UpdateLink(cxLink, allDesignations))
                            bStatus = false;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "UpdateLinks", m_errFormatter.Message(EF_UPDATE_LINKS_EX), e);
                bStatus = false;
            }
            return bStatus;
        }
        /// <summary>
        /// Picks the piece that receives cxLink, given allDesignations in PGLN order with the
        /// current designation first. A link up to the first piece's last line goes to the first
        /// piece, and a link at or after the last piece's first line goes to the last piece; others
        /// are searched in between. With pieces of 100 to 250 and 301 to 500, a link at 280 passes
        /// neither test, and the scan at index 1 finds it within 500, so it goes to the first
        /// piece; a link at 320 goes to the second. When nothing matches, the link stays put and
        /// true is returned.
        /// </summary>
        private bool UpdateLink(CCxL4Record cxLink, COCObjects allDesignations)
        {
            COCObject cxOwner = null;
            // The scan starts at the second piece because the first was already tested.
            int index = 1;
            bool bStatus = true;

            try
            {
                // If the link resides within the first designation => first edit scope
                if (cxLink.PGLN <= ((CCxL3Record)allDesignations[0].GetMediaRecord()).CxLimit.LastPGLN)
                {
                    cxOwner = allDesignations[0];
                }

                // If the link falls after the first designation ...
                else
                {
                    // ... but before the start of the last designation => search the intermediate scopes
                    if (cxLink.PGLN < ((CCxL3Record)allDesignations[allDesignations.Count - 1].GetMediaRecord()).CxLimit.FirstPGLN)
                    {
                        // Find the containing record
                        while (index < allDesignations.Count)
                        {
                            if (cxLink.PGLN <= ((CCxL3Record)allDesignations[index].GetMediaRecord()).CxLimit.LastPGLN)
                            {
                                cxOwner = allDesignations[index - 1];
                                break;
                            }
                            index++;
                        }
                    }
                    else
                        cxOwner = allDesignations[allDesignations.Count - 1];
                }

                // Move it
                if (cxOwner != null)
                    bStatus = MoveLink(cxOwner, cxLink);
            }
            
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "UpdateLink", m_errFormatter.Message(EF_UPDATE_LINK_EX, cxLink.GetBarcode()), e);
                bStatus = false;
            }
            return bStatus;
        }

        // The format strings match the error number arguments to the FireErr calls
        private void FillFormatter()
        {
            // Adds 32 strings, one for each EF_ constant from 0 to 31; %1 and %2 are filled from
            // the extra arguments passed to Message. A null formatter or string list leaves the
            // strings unset.
            if (m_errFormatter == null)
                return;

            // Check that the class is instantiated
            if (m_errFormatter.FormatStrings == null)
                return;

            // Add strings to the collection so that the currentl position defines the error number.
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to initialize the operation");
            m_errFormatter.FormatStrings.Add("Exception raised while assigning the source records");
            m_errFormatter.FormatStrings.Add("Exception raised while assigning the active scene");
            m_errFormatter.FormatStrings.Add("Exception raised while assigning the active deposition");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to perform the edit operation");
            m_errFormatter.FormatStrings.Add("Owner deposition not found: ID = %1");
            m_errFormatter.FormatStrings.Add("Source transcript not found: ID = %1");
            m_errFormatter.FormatStrings.Add("Unable to construct path to the the XML deposition: ID = %1");
            m_errFormatter.FormatStrings.Add("Unable to locate the XML deposition: filename = %1");
            m_errFormatter.FormatStrings.Add("Unable to open the XML deposition: filename = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to validate the range");
            m_errFormatter.FormatStrings.Add("Invalid range: Start = %1 Stop = %2");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to edit the designation's extents.");
            m_errFormatter.FormatStrings.Add("No highlighter identified for the operation");
            m_errFormatter.FormatStrings.Add("Unable to find the highlighter specified for the operation: HighlighterID = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the highlighter for the operation: HighlighterID = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to create designations for the specified range:  Start = %1 Stop = %2");
            m_errFormatter.FormatStrings.Add("Unable to construct path to the the XML designation: designation = %1");
            m_errFormatter.FormatStrings.Add("Unable to open the XML designation: filename = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to update the designation:  scene = %1 designation = %2");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to add a new designation record.");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to add new designation records.");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to add new scene records.");
            m_errFormatter.FormatStrings.Add("Unable to locate the deposition segment with the specified identifier: XMLID = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to synchronize the designation and source extents: designation = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to delete the scene.");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to perform the text exclusion");
            m_errFormatter.FormatStrings.Add("Unable to save the updated XML designation: filename = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to split the designation: SplitBefore = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while moving a link: link = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to update the link: ID = %1");
            m_errFormatter.FormatStrings.Add("Exception raised while attempting to update the links");
        }
        #endregion Method

        #region Properties
        /// <summary>
        /// Exposes the trigger that fires this editor's errors.
        /// </summary>
        public COCSysEventTrigger SysEventTrigger
        {
            get
            {
                return m_sysEventTrigger;
            }
        }
        /// <summary>
        /// Must be set before Edit. Reset leaves it untouched, so one assignment serves any number
        /// of Initialize and Edit runs.
        /// </summary>
        public COCCaseDatabase CaseDatabase
        {
            get { return m_caseDatabase; }
            set 
            { 
                m_caseDatabase = value;
            }
        }
        #endregion Properties
    }
}
