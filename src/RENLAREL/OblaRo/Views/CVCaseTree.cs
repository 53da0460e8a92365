/*
 * Sets up the case tree view's event triggers, display-order sorter and drop state, and picks node
 * icons from each record's media type and flags. It maps viewer keys and accelerators to
 * ECaseTreeCommands and runs them only after GetCommandVisible and GetCommandEnabled accept them
 * for the current selections. It also turns tree selections into case or L1 records. Media bar
 * requests open popups or use the same command paths, and exceptions are reported through
 * m_sysEventTrigger with EF_CT_ message indexes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;

using Infragistics.Win.UltraWinToolbars;

using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;

namespace RENLAREL.OblaRo.Views
{
    /// <summary>
    /// Summary description for VCaseTree.
    /// </summary>
    public partial class CVCaseTree : RENLAREL.OblaRo.Base.Views.COCBaseView
    {
        #region Constants

        /// <summary>
        /// Image positions returned by GetImage1Index and GetImage2Index for tree nodes.
        /// </summary>
        private const int TREE_IMAGE_AUTO_ADVANCE = 0;
        private const int TREE_IMAGE_AV_FOLDER = 1;
        private const int TREE_IMAGE_AV_SEGMENT = 2;
        private const int TREE_IMAGE_DEPOSITION_SEGMENT = 3;
        private const int TREE_IMAGE_DEPOSITION_FOLDER = 4;
        private const int TREE_IMAGE_DOCUMENT_FOLDER = 5;
        private const int TREE_IMAGE_PLAIN_FOLDER = 6;
        private const int TREE_IMAGE_GRAPHIC_PAGE = 7;
        private const int TREE_IMAGE_LINK_NOT_TUNED = 8;
        private const int TREE_IMAGE_LINK_TUNED = 9;
        private const int TREE_IMAGE_LINKED_DOCUMENT = 10;
        private const int TREE_IMAGE_MANUAL_ADVANCE = 11;
        private const int TREE_IMAGE_NOTEBOOK = 12;
        private const int TREE_IMAGE_LIVE_NOTEBOOK = 13;
        private const int TREE_IMAGE_PRESENTATION_FOLDER = 14;
        private const int TREE_IMAGE_SCANNED_PAGE = 15;
        private const int TREE_IMAGE_SPLIT_SCREEN_TREATMENT = 16;
        private const int TREE_IMAGE_TREATMENT = 17;
        private const int TREE_IMAGE_DESG_BOTH_NO_DELAY = 18;
        private const int TREE_IMAGE_DESG_BOTH_W_DELAY = 19;
        private const int TREE_IMAGE_DESG_NONE_NO_DELAY = 20;
        private const int TREE_IMAGE_DESG_NONE_W_DELAY = 21;
        private const int TREE_IMAGE_DESG_START_NO_DELAY = 22;
        private const int TREE_IMAGE_DESG_START_W_DELAY = 23;
        private const int TREE_IMAGE_DESG_END_NO_DELAY = 24;
        private const int TREE_IMAGE_DESG_END_W_DELAY = 25;
        private const int TREE_IMAGE_DEPORUN_FOLDER = 26;
        private const int TREE_IMAGE_PDF_PAGE = 27;

        /// <summary>
        /// Menu image positions set on AppearanceOnMenu.Image; -1 is used for no image.
        /// </summary>
        private const int MENU_IMAGE_DOUBLE_CHECKMARK = 3;
        private const int MENU_IMAGE_SINGLE_CHECKMARK = 4;

        private const string SETTING_ATTRIBUTE_MEDIA_TYPE = "Media";
        private const string SETTING_ATTRIBUTE_TEXT_MODE = "Show";
        private const string SETTING_ATTRIBUTE_SORT_ON = "SortOn";
        private const string SETTING_ATTRIBUTE_SORT_ASCENDING = "Ascending";
        private const string SETTING_ATTRIBUTE_SORT_CASE_SENSITIVE = "CaseSensitive";
        protected const string SETTING_KEY_L1_TEXT_MODE = "L1TextMode";
        protected const string SETTING_KEY_CHILD_NOTEBOOKS_DURATION = "ChildNotebooksDuration";

        protected const string ULTRA_KEY_NOTEBOOK_TOOLBAR = "NotebookToolbar";
        protected const string ULTRA_KEY_MEDIA_TOOLBAR = "MediaToolbar";
        protected const string ULTRA_KEY_GOTO_TOOL = "GoTo";
        protected const string ULTRA_KEY_GOTO_LABEL_TOOL = "GoToLabel";

        /// <summary>
        /// Indexes passed to m_errFormatter.Message. They follow the order in which FillFormatter
        /// appends its strings, starting at 8.
        /// </summary>
        protected const int EF_MT_ADD_SOURCE_FOLDER_EX = 8;
        protected const int EF_MT_ADD_L1_EX = 9;
        protected const int EF_MT_SET_CASE_RECORD_EX = 10;
        protected const int EF_MT_PLACEHOLDER_4 = 11;
        protected const int EF_MT_PLACEHOLDER_5 = 12;
        protected const int EF_MT_PLACEHOLDER_6 = 13;
        protected const int EF_MT_PLACEHOLDER_7 = 14;
        protected const int EF_MT_PLACEHOLDER_8 = 15;

        protected const int EF_NT_CREATE_REGISTERED_PARENT_EX = 16;
        protected const int EF_NT_ADD_SOURCE_FOLDER_EX = 17;
        protected const int EF_NT_SET_CASE_RECORD_EX = 18;
        protected const int EF_NT_PLACEHOLDER_4 = 19;
        protected const int EF_NT_PLACEHOLDER_5 = 20;
        protected const int EF_NT_PLACEHOLDER_6 = 21;
        protected const int EF_NT_PLACEHOLDER_7 = 22;
        protected const int EF_NT_PLACEHOLDER_8 = 23;

        protected const int EF_CT_ADD_SOURCE_FILE_EX = 24;
        protected const int EF_CT_CREATE_SOURCE_FOLDER_EX = 25;
        protected const int EF_CT_CREATE_RECORD_EX = 26;
        protected const int EF_CT_ADD_RECORD_EX = 27;
        protected const int EF_CT_ON_COMMAND_EX = 28;
        protected const int EF_CT_GET_COMMAND_OBJECT_EX = 29;
        protected const int EF_CT_FIRE_ASYNC_COMMAND_EX = 30;
        protected const int EF_CT_ON_CMD_EXPORT_EX = 31;
        protected const int EF_CT_ON_CMD_IMPORT_EX = 32;
        protected const int EF_CT_ON_CMD_REPORT_EX = 33;
        protected const int EF_CT_SHOW_TOOL_TIP_EX = 34;
        protected const int EF_CT_SET_STATUS_BAR_TEXT_EX = 35;
        protected const int EF_CT_ON_MEDIA_BAR_COMMAND_EX = 36;
        protected const int EF_CT_ON_MEDIA_BAR_ADD_EX = 37;
        protected const int EF_CT_ON_MEDIA_BAR_SET_PREFERENCES_EX = 38;
        protected const int EF_CT_ON_MEDIA_BAR_PRINT_EX = 39;
        protected const int EF_CT_ON_MEDIA_BAR_EXPORT_EX = 40;

        #endregion // Constants

        #region Members

        private System.ComponentModel.IContainer components;
        protected COCBaseTreeDrawFilter m_caseTreeDrawFilter = new COCBaseTreeDrawFilter();

        /// <summary>
        /// Pending drop target, reset at each drag start.
        /// </summary>
        protected STreeDropDestination m_dropDestination;
        /// <summary>
        /// A free-order list (KeepSorted false) whose sorter orders by DisplayOrder ascending; both
        /// are set up in the constructor.
        /// </summary>
        protected COCCaseTreeNodes m_displayOrderSorter = new COCCaseTreeNodes();
        protected COCCaseTreeCtrl m_caseTree;

        protected CVMediaBar m_mediaBar;
        protected CVMediaBarDesktop m_mediaBarDesktop;
        /// <summary>
        /// Bit flags for what each level's node text shows: L1 starts with MediaId only and the
        /// other levels with Name. OnValidateLabelEdit tests the MediaId and Name bits of the L1
        /// mode.
        /// </summary>
        protected EOCTextModes m_eL1TextMode = EOCTextModes.MediaId;
        protected EOCTextModes m_eL2TextMode = EOCTextModes.Name;
        protected EOCTextModes m_eL3TextMode = EOCTextModes.Name;
        protected EOCTextModes m_eL4TextMode = EOCTextModes.Name;
        protected COCBaseTreeSorter m_L1Sorter;
        protected bool m_bDragDropEnabled = true;
        protected bool m_bContextMenuEnabled = true;
        protected bool m_bUltraBarsVisible = true;
        /// <summary>
        /// When set, OnAfterSelect skips activation and the media bar notice.
        /// </summary>
        protected bool m_bIgnoreSelection;
        protected bool m_bIgnoreChecked;
        protected bool m_bCheckBoxesEnabled;
        /// <summary>
        /// Raised only while a New command with a known presentation type is fired.
        /// </summary>
        protected bool m_bSelectOnAdd;
        /// <summary>
        /// Chooses XML notebook export over XML presentation export in OnMediaBarExport.
        /// </summary>
        protected bool m_bIsNotebookView;
        /// <summary>
        /// Passed with notebook records to SetHighlighterDurations in GetToolTipText.
        /// </summary>
        protected bool m_bChildNotebooksDuration;
        protected EOCMediaTypes m_eL1Type;
        protected EOCPresentationTypes m_ePresentationType;

        protected UltraStatusBar m_ctrlStatusBar;
        private UltraToolbarsManager m_ctrlToolbar;
        private UltraToolbarsDockArea m_ctrlDockAreaLeft;
        private UltraToolbarsDockArea m_ctrlDockAreaRight;
        private UltraToolbarsDockArea m_ctrlDockAreaTop;
        private UltraToolbarsDockArea m_ctrlDockAreaBottom;
        protected ImageList m_ctrlMenuImages;
        protected ImageList m_ctrlNodeImages;
        private UltraToolTipManager m_ctrlToolTip;
        protected UltraToolTipInfo m_toolTipInfo = new UltraToolTipInfo();
        protected double m_dPauseIndicatorSeconds;

        protected CCxCaseRecord m_cxCaseRecord;
        protected bool m_bUseCaseRecord;
        protected int m_iLabelEditTicks;

        /// <summary>
        /// Created in the constructor; OnKeyDown reads it without a null check.
        /// </summary>
        protected COCCaseTreeEditor m_ctrlL1Editor;

        #endregion // Members

        #region Methods

        /// <summary>
        /// Builds the designer components first, because the tree and other controls used below
        /// come from InitializeComponent. It then joins their event triggers to the view's,
        /// prepares the display sorter and drop state, and finally creates the L1 editor.
        /// </summary>
        public CVCaseTree() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The tree's SysEventTrigger is joined to this view's m_sysEventTrigger, as is the
            // display sorter's trigger below.
            if (m_caseTree != null)
            {
                this.m_sysEventTrigger.Attach(m_caseTree.SysEventTrigger);
            }

            if (m_caseTreeDrawFilter != null)
            {
                m_caseTreeDrawFilter.QueryStateAllowed += new RENLAREL.OblaRo.Base.Controls.COCBaseTreeDrawFilter.QueryStateAllowedHandler(this.OnDrawFilterQueryStateAllowed);
            }

            if (m_displayOrderSorter != null)
            {
                // Set the display sorter keep sorted property
                // to false to allow free reordering of the nodes.
                m_displayOrderSorter.KeepSorted = false;

                // Set the display order sorter to sort the nodes by Display Rank (True) the display order sorter.
                m_displayOrderSorter.Sorter = new RENLAREL.OblaRo.Base.Controls.COCBaseTreeSorter();
                m_displayOrderSorter.Sorter.SysEventTrigger.Name = "Display Sorter";
                m_displayOrderSorter.Sorter.Ascending = true;
                m_displayOrderSorter.Sorter.SortOn = EOCTreeSortFields.DisplayOrder;

                this.m_sysEventTrigger.Attach(m_displayOrderSorter.Sorter.SysEventTrigger);
            }

            // No drop target exists before the first drag, and media dragging is the default.
            m_dropDestination.bDraggingMedia = true;
            m_dropDestination.bAllNotebooks = false;
            m_dropDestination.eCommand = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeDropCommands.None;
            m_dropDestination.ePosition = EOCTreeDropPositions.None;
            m_dropDestination.node = null;

            // Created last; OnKeyDown and IsInEditMode use the editor it creates.
            CreateL1Editor();
        }

        #region Initialization

        /// <summary>
        /// Initialize the case tree using its application provided
        /// exchange manager.
        /// </summary>
        /// <returns> Returns true if the view is initialized otherwise returns false.</returns>
        public virtual bool Initialize()
        {
            // OPTIONAL:  You do not need to override this method unless you have special
            // initialization needs.

            bool bRet = true;

            // Nothing is prepared here, so the result is always true.
            return bRet;
        }

        #endregion // Initialization

        #region GetImageIndex

        /// <summary>
        /// Picks the main icon. A scene is resolved to its source record first, and a scene with no
        /// source shows a plain folder. When the node has no record, the node's own media type is
        /// used.
        /// </summary>
        public virtual int GetImage1Index(COCCaseTreeNode caseNode)
        {
            RENLAREL.OblaRo.Database.CCxCaseRecord cxCase = (RENLAREL.OblaRo.Database.CCxCaseRecord)caseNode.GetCaseRecord(true);
            RENLAREL.OblaRo.Database.CCxL3Record cxL3 = null;
            EOCMediaTypes eMediaType = EOCMediaTypes.Unknown;
            bool bTimeIndicatorDue = false;

            if ((cxCase != null) && (cxCase.MediaType == EOCMediaTypes.Scene))
            {
                if (((CCxL2Record)cxCase).GetSource() != null)
                {
                    cxCase = ((CCxL2Record)cxCase).GetSource();
                }
                else
                {
                    return TREE_IMAGE_PLAIN_FOLDER;
                }
            }

            if (cxCase != null)
            {
                eMediaType = cxCase.MediaType;
            }
            else
            {
                eMediaType = caseNode.MediaType;
            }

            switch (eMediaType)
            {
                case EOCMediaTypes.Deposition:
                    return TREE_IMAGE_DEPOSITION_FOLDER;

                case EOCMediaTypes.Document:
                    return TREE_IMAGE_DOCUMENT_FOLDER;

                case EOCMediaTypes.AudioVisual:
                    return TREE_IMAGE_AV_FOLDER;

                // A playlist presentation shows the deposition-run folder instead of the
                // presentation folder.
                case EOCMediaTypes.Presentation:
                    if (((CCxL1Record)cxCase).Playlist == true)
                    {
                        return TREE_IMAGE_DEPORUN_FOLDER;
                    } 
                    else
                    {
                        return TREE_IMAGE_PRESENTATION_FOLDER;
                    }


                // The PDF icon wins over the scanned icon when both flags are set.
                case EOCMediaTypes.Page:
                    if (((CCxL2Record)cxCase).IsPDF)
                        return TREE_IMAGE_PDF_PAGE;
                    if (((CCxL2Record)cxCase).Scanned)
                        return TREE_IMAGE_SCANNED_PAGE;

                    return TREE_IMAGE_GRAPHIC_PAGE;

                case EOCMediaTypes.Treatment:
                    if (((CCxL3Record)cxCase).CxSplitScreen != null)
                    {
                        return TREE_IMAGE_SPLIT_SCREEN_TREATMENT;
                    }
                    else
                    {
                        return TREE_IMAGE_TREATMENT;
                    }

                case EOCMediaTypes.Segment:
                    if (((CCxL2Record)cxCase).GetParentMediaType() == EOCMediaTypes.Deposition)
                    {
                        return TREE_IMAGE_DEPOSITION_SEGMENT;
                    }
                    else
                    {
                        return TREE_IMAGE_AV_SEGMENT;
                    }

                // Designations and clips get one of eight icons: the start and stop tuning flags
                // pick one of four, and a designation takes the delay variant when
                // PauseIndicatorSeconds is above zero and MaxLineTime reaches it. For example, a
                // threshold of 5 with MaxLineTime 7 and only start tuned gives
                // TREE_IMAGE_DESG_START_W_DELAY. Clips never take a delay variant.
                case EOCMediaTypes.Designation:
                case EOCMediaTypes.Clip:
                    cxL3 = (CCxL3Record)cxCase;

                    // The following code is for the Time Indicator Icons
                    if (m_caseSettings != null)
                    {
                        if ((m_caseSettings.PauseIndicatorSeconds > 0) &&
                            (eMediaType == EOCMediaTypes.Designation) && (cxL3.MaxLineTime >= m_caseSettings.PauseIndicatorSeconds))
                        {
                            bTimeIndicatorDue = true;
                        }
                    }

                    if (bTimeIndicatorDue == true)
                    {
                        // Time Indicator icons

                        // NOTE: we will be using the StartTuned and StopTuned property of the pause records to determine
                        //       and tuning status.
                        if (cxL3.StartTuned == true)
                        {
                            if (cxL3.StopTuned == true)
                            {
                                return TREE_IMAGE_DESG_BOTH_W_DELAY;
                            }
                            else
                            {
                                return TREE_IMAGE_DESG_START_W_DELAY;
                            }
                        }
                        else
                        {
                            if (cxL3.StopTuned == true)
                            {
                                return TREE_IMAGE_DESG_END_W_DELAY;
                            }
                            else
                            {
                                return TREE_IMAGE_DESG_NONE_W_DELAY;
                            }
                        }
                    }
                    else
                    {
                        if (cxL3.StartTuned == true)
                        {
                            if (cxL3.StopTuned == true)
                            {
                                return TREE_IMAGE_DESG_BOTH_NO_DELAY;
                            }
                            else
                            {
                                return TREE_IMAGE_DESG_START_NO_DELAY;
                            }
                        }
                        else
                        {
                            if (cxL3.StopTuned == true)
                            {
                                return TREE_IMAGE_DESG_END_NO_DELAY;
                            }
                            else
                            {
                                return TREE_IMAGE_DESG_NONE_NO_DELAY;
                            }
                        }
                    }

                case EOCMediaTypes.Link:

                    if (((CCxL4Record)cxCase).Tuned == true)
                    {
                        return TREE_IMAGE_LINK_TUNED;
                    }
                    else
                    {
                        return TREE_IMAGE_LINK_NOT_TUNED;
                    }

                // A node with no matched media type shows a notebook icon if it holds a notebook
                // record, and the live icon only when that record is the very object held as the
                // database's live notebook. Any other node shows a plain folder.
                default:
                    if (caseNode.ICxNotebook != null)
                    {
                        if (ReferenceEquals(caseNode.ICxNotebook, m_caseDatabase.CxLiveNotebook) == true)
                        {
                            return TREE_IMAGE_LIVE_NOTEBOOK;
                        }
                        else
                        {
                            return TREE_IMAGE_NOTEBOOK;
                        }
                    }
                    break;
            }

            return TREE_IMAGE_PLAIN_FOLDER;
        }

        /// <summary>
        /// Second icon for scenes only: auto or manual advance, with the meaning inverted inside
        /// playlists, so AutoAdvance true in a playlist shows the manual icon. Notebook entries and
        /// all other records return -1.
        /// </summary>
        public virtual int GetImage2Index(COCCaseTreeNode caseNode)
        {
            RENLAREL.OblaRo.Database.CCxCaseRecord cxCase = (RENLAREL.OblaRo.Database.CCxCaseRecord)caseNode.GetCaseRecord(true);

            int iRet = -1;
            bool bAutoAdvance = false;
            bool bPlaylist = false;

            if (caseNode.ICxNotebook == null)
            {
                if ((cxCase != null) && (cxCase.MediaType == EOCMediaTypes.Scene))
                {
                    bAutoAdvance = ((CCxL2Record)cxCase).AutoAdvance;
                    bPlaylist = ((CCxL2Record)cxCase).CxL1.Playlist;  

                    if (bPlaylist == true)
                    {
                        iRet = ((bAutoAdvance) ? TREE_IMAGE_MANUAL_ADVANCE : TREE_IMAGE_AUTO_ADVANCE);
                    }
                    else
                    {
                        iRet = ((bAutoAdvance) ? TREE_IMAGE_AUTO_ADVANCE : TREE_IMAGE_MANUAL_ADVANCE);
                    }
                }
            }

            return iRet;
        }
        #endregion // GetImageIndex

        #region UpdateNode

        /// <summary>
        /// Passes the updated media record to Update for each top-level node; objects without a
        /// media record are ignored.
        /// </summary>
        public override void OnUpdated(COCObject updatedObject)
        {
            ICxCaseRecord theUpdatedRecord = null;

            if (updatedObject != null)
                theUpdatedRecord = updatedObject.GetMediaRecord();

            if (theUpdatedRecord == null)
                return;

            if ((m_caseTree != null) && (m_caseTree.Nodes != null))
            {
                foreach (COCCaseTreeNode treeNode in m_caseTree.Nodes)
                {
                    this.Update(treeNode, theUpdatedRecord);
                }
            }
        }

        #endregion // UpdateNode

        #region RefreshText

        /// <summary>
        /// Updates all the caseview's node's text without reloading
        /// the case view from the database. Text for Records loaded
        /// on demand is not updated.
        /// </summary>
        public override void RefreshText()
        {
            // Each level is refreshed in its own try, so a failure at one level does not stop the
            // others.
            try
            {
                this.SetText(EOCMediaLevels.L1);
            }
            catch
            {
            }

            try
            {
                this.SetText(EOCMediaLevels.L2);
            }
            catch
            {
            }

            try
            {
                this.SetText(EOCMediaLevels.L3);
            }
            catch
            {
            }

            try
            {
                this.SetText(EOCMediaLevels.L4);
            }
            catch
            {
            }
        }

        #endregion // RefreshText


        #endregion // Methods

        #region JOKeyBoardShortcuts support
        /// <summary>
        /// Description: Called when the user has pressed a key while given focus to the
        ///              view. Specific handling will be need on a per view basis.
        /// </summary>
        /// <param name="eKey">The key value of keyboard key that was pressed.</param>
        /// <param name="eModifiers">The keyboard 'modifier' that was active when the key was pressed
        ///                          (control, alt, etc)</param>
        /// <returns></returns>
        public override bool OnKeyDown(Keys eKey, Keys eModifiers)
        {
            // Only the six viewer rotation commands are handled directly, and only when enabled
            // for GetSelections(false). Any other key goes to the L1 editor while it is editing. A
            // rotation key is never passed to the editor, even when its command is disabled.
            ECaseTreeCommands eCmd = CVCaseTree.ECaseTreeCommands.Invalid;
            bool bRet = false;

            switch (OCX.COcxViewer.GetCommand(eKey, eModifiers))
            {
                case OCX.EOcxViewerCommands.RotateCCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateCCW;
                    break;
                case OCX.EOcxViewerCommands.RotateCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateCW;
                    break;
                case OCX.EOcxViewerCommands.RotateSmallCCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateSmallCCW;
                    break;
                case OCX.EOcxViewerCommands.RotateSmallCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateSmallCW;
                    break;
                case OCX.EOcxViewerCommands.RotateLargeCCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateLargeCCW;
                    break;
                case OCX.EOcxViewerCommands.RotateLargeCW:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.RotateLargeCW;
                    break;
            }

            if (eCmd != CVCaseTree.ECaseTreeCommands.Invalid)
            {
                if (this.GetCommandEnabled(eCmd, GetSelections(false)) == true)
                {
                    // Sent to us directly from the client host
                    this.OnCommand(eCmd);

                    bRet = true;
                }
            }
            else if (m_ctrlL1Editor.IsInEditMode == true)
            {
                // Let the L1 editor get it first. We intercept the enter
                // key and the escape key.
                bRet = m_ctrlL1Editor.OnAppKeyDown(eKey, eModifiers);
            }

            // True tells the caller that the key was consumed.
            return bRet;
        }

        /// <summary>
        /// Handles message from OblaRoKeyboardMgr class if an accelerator was found
        /// for this view.
        /// Description: Called when the user has invoked a
        ///              registered accelerator command for this
        ///              view. The specific view needs to handle
        ///              the command since its not know a priori.
        /// </summary>
        /// <param name="eAccelerator">The command that was invoked.</param>
        /// <returns>bool : true if accelerator was handled by view</returns>
        public override bool OnPressAccelerator(EOCAccelerators eAccelerator)
        {
            // Maps accelerators to commands for GetSelections(true), and runs one only if it is
            // both visible and enabled for that selection.
            COCCaseTreeNodes oCaseNodes = null;
            ECaseTreeCommands eCmd = CVCaseTree.ECaseTreeCommands.Invalid;
            bool bRet = false;

            oCaseNodes = GetSelections(true);

            switch (eAccelerator)
            {
                case OblaRo.CSLib.EOCAccelerators.Copy:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.Copy;
                    break;
                case OblaRo.CSLib.EOCAccelerators.Delete:
                    // Delete falls back to DeleteRecords when plain Delete is not visible for the
                    // selection.
                    if (GetCommandVisible(ECaseTreeCommands.Delete, oCaseNodes) == true)
                    {
                        eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.Delete;
                    }
                    else
                    {
                        eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.DeleteRecords;
                    }
                    break;
                case OblaRo.CSLib.EOCAccelerators.GoTo:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.SetGoToActive;
                    break;
                case OblaRo.CSLib.EOCAccelerators.Paste:
                    // Paste tries Paste, then PasteBefore; with neither enabled eCmd stays Invalid
                    // and false is returned.
                    if (GetCommandEnabled(CVCaseTree.ECaseTreeCommands.Paste, oCaseNodes) == true)
                    {
                        eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.Paste;
                    }
                    else if (GetCommandEnabled(CVCaseTree.ECaseTreeCommands.PasteBefore, oCaseNodes) == true)
                    {
                        eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.PasteBefore;
                    }
                    break;
                case OblaRo.CSLib.EOCAccelerators.AddToLiveNotebook:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.AddToLiveNotebook;
                    break;
                case OblaRo.CSLib.EOCAccelerators.AddToActivePresentation:
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.AddToActivePresentation;
                    break;
            }

            if (eCmd != RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.Invalid)
            {
                if (GetCommandVisible(eCmd, oCaseNodes) == true)
                {
                    if (GetCommandEnabled(eCmd, oCaseNodes) == true)
                    {
                        // Sent to us directly from the client host
                        this.OnCommand(eCmd);
                        
                        bRet = true;
                    }
                }
            }

            return bRet;
        }
        #endregion // JOKeyBoardShortcuts support

        #region OnStartRegisterDrag

        /// <summary>
        /// Description: Called when drag operation beginning
        /// Called by the registry object using its OnStartRegisterDrag
        /// handler.
        /// </summary>
        /// <param name="eSourceType">The type of the source being dragged.</param>
        public override void OnStartRegisterDrag( EOCSourceTypes eSourceType )
        {
            /// Interceptor the the registry's default handler
            base.OnStartRegisterDrag( eSourceType );

            /// Clear the registry's drop destination to none.
            m_dropDestination.node = null;
            // The drop command is cleared and then recomputed by GetDropCommand for the registered
            // source being dragged.
            m_dropDestination.eCommand = ECaseTreeDropCommands.None;

            /// Figure out what we should do if the object is released.
            m_dropDestination.eCommand = this.GetDropCommand();
        }

        #endregion // OnStartRegisterDrag

        #region OnStartDragRecords

        public override void OnStartDragRecords(COCObject O)
        {
            base.OnStartDragRecords(O);

            // Dragging records starts with no target node and no drop command.
            m_dropDestination.node = null;
            m_dropDestination.eCommand = CVCaseTree.ECaseTreeDropCommands.None;
        }

        #endregion // OnStartDragRecords

        #region OnCompleteRegisterDrag
        /// <summary>
        /// Description: Called when drag operation completing.
        /// </summary>
        public override void OnCompleteRegisterDrag()
        {
            /// Reset the case tree to clear any highlights that cause painting issues 
            this.m_caseTreeDrawFilter.ClearDropHighlight();

            base.OnCompleteRegisterDrag();
        }
        #endregion // OnCompleteRegisterDrag

        #region Printing

        /// <summary>
        /// Prints the current selections, including whatever GetSelections(true) adds.
        /// </summary>
        public override RENLAREL.OblaRo.CSLib.COCObjects GetCmdPrintObjects()
        {
            return GetCmdPrintObjects(GetSelections(true));
        }

        #endregion // Printing

        #region GetSelections

        /// <summary>
        /// First record of GetCxSelections, or null when there is none.
        /// </summary>
        public virtual CCxCaseRecord GetCxSelection()
        {
            CCxCaseRecords theCxSelections = null;
            CCxCaseRecord theCxSelection = null;

            theCxSelections = GetCxSelections();

            if ((theCxSelections != null) && (theCxSelections.Count > 0))
            {
                theCxSelection = theCxSelections[0];
            }

            return theCxSelection;
        }

        /// <summary>
        /// Collects the records of the selected tree nodes and skips nodes that have none. It
        /// returns null rather than an empty list.
        /// </summary>
        public virtual CCxCaseRecords GetCxSelections()
        {
            CCxCaseRecords theCxSelections = null;
            COCCaseTreeNodes theTreeSelections = null;
            ICxCaseRecord theCxRecord = null;

            if (m_caseTree != null)
            {
                theTreeSelections = m_caseTree.GetSelections();
                if((theTreeSelections != null) && (theTreeSelections.Count > 0))
                {
                    theCxSelections = new CCxCaseRecords();

                    foreach (COCCaseTreeNode theCaseNode in theTreeSelections)
                    {
                        theCxRecord = theCaseNode.GetCaseRecord(false);
                        if (theCxRecord != null)
                            theCxSelections.AddList(theCxRecord as CCxCaseRecord);
                    }
                }
            }

            // Return null if no records in list
            if ((theCxSelections != null) && (theCxSelections.Count == 0))
            {
                theCxSelections = null;
            }

            return theCxSelections;
        }

        /// <summary>
        /// If the first selected node is L1, the L1 record of every selected node is returned.
        /// Otherwise the tree is walked upward from the first node only, which gives at most its L1
        /// ancestor. A first node at level None, or an empty result, returns null.
        /// </summary>
        public virtual CCxL1Records GetCxL1Selections()
        {
            CCxL1Records cases = null;
            COCCaseTreeNodes selections = null;
            COCCaseTreeNode parentNode = null;

            selections = GetSelections(true);
            if ((selections != null) && (selections.Count > 0))
            {
                cases = new CCxL1Records();

                if (selections[0].GetMediaLevel() == EOCMediaLevels.L1)
                {
                    foreach (COCCaseTreeNode treeNode in selections)
                    {
                        if (treeNode.ICxL1 != null)
                        {
                            cases.AddList(treeNode.ICxL1 as CCxL1Record);
                        }
                    }
                }
                else if (selections[0].GetMediaLevel() != EOCMediaLevels.None)
                {
                    parentNode = selections[0];
                    while (parentNode != null)
                    {
                        if (parentNode.GetMediaLevel() == EOCMediaLevels.L1)
                        {
                            if (parentNode.ICxL1 != null)
                            {
                                cases.AddList(parentNode.ICxL1 as CCxL1Record);
                            }

                            break;
                        }

                        parentNode = (COCCaseTreeNode)parentNode.Parent;
                    }
                }
            }

            // Return null if no records in list
            if ((cases != null) && (cases.Count == 0))
            {
                cases = null;
            }

            return cases;
        }

        /// <param name="bAllowMultiple">If true, returns first L1 in list if more than one is in list.</param>
        public virtual CCxL1Record GetCxL1Selection(bool bAllowMultiple)
        {
            // One L1 record is returned as is. With several, the first is returned only if
            // bAllowMultiple is set, otherwise null; with none, null is returned.
            CCxL1Records cases = null;
            CCxL1Record theCase = null;

            if ((cases = GetCxL1Selections()) != null)
            {
                if (cases.Count == 1)
                {
                    theCase = cases[0];
                }
                else if (cases.Count > 1)
                {
                    if (bAllowMultiple == true)
                    {
                        theCase = cases[0];
                    }
                }
            }

            return theCase;
        }
        #endregion // GetSelections

        #region Media toolbar commands

        /// <summary>
        /// Dispatches media bar requests; other values do nothing, and exceptions are reported
        /// through m_sysEventTrigger with the command in the message.
        /// </summary>
        public virtual void OnMediaBarCommand(CVMediaBar.EMediaBarTreeCommands eCommand)
        {
            /// Control is requesting the specified command be done using
            /// the case tree context menu command handler.

            try
            {
                switch (eCommand)
                {
                    case CVMediaBar.EMediaBarTreeCommands.Add:
                        OnMediaBarAdd();
                        break;

                    case CVMediaBar.EMediaBarTreeCommands.SetPreferences:
                        OnMediaBarSetPreferences();
                        break;

                    case CVMediaBar.EMediaBarTreeCommands.Print:
                        OnMediaBarPrint();
                        break;

                    case CVMediaBar.EMediaBarTreeCommands.Export:
                        OnMediaBarExport();
                        break;
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnMediaBarTreeCommand", m_errFormatter.Message(EF_CT_ON_MEDIA_BAR_COMMAND_EX, eCommand), e);
            }
        }

        /// <summary>
        /// Shows the Add popup near the view's top-right corner in screen coordinates, after
        /// DoEvents has processed pending messages. The point moves 44 pixels left and 10 up only
        /// when the coordinate exceeds that offset: X 500 becomes 456, while X 30 stays 30. The
        /// popup opens only when the toolbar, database and L1 records exist.
        /// </summary>
        public virtual void OnMediaBarAdd()
        {
            try
            {
                Application.DoEvents();
                Point ptLocation = PointToScreen(new Point(this.Right, this.Top));

                if (ptLocation.X > 44)
                    ptLocation.X -= 44;
                if (ptLocation.Y > 10)
                    ptLocation.Y -= 10;

                if ((m_ctrlToolbar != null) && (m_caseDatabase != null) && (m_caseDatabase.CxL1Records != null))
                {
                    m_ctrlToolbar.ShowPopup(CVCaseTree.ECaseTreeCommands.GroupHeaderAddMenu.ToString(), ptLocation);
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnMediaBarAdd", m_errFormatter.Message(EF_CT_ON_MEDIA_BAR_ADD_EX), e);
            }
        }

        /// <summary>
        /// Same placement as the Add popup, with a 28-pixel horizontal offset instead of 44.
        /// </summary>
        public virtual void OnMediaBarSetPreferences()
        {
            try
            {
                Application.DoEvents();
                Point ptLocation = PointToScreen(new Point(this.Right, this.Top));

                if (ptLocation.X > 28)
                    ptLocation.X -= 28;
                if (ptLocation.Y > 10)
                    ptLocation.Y -= 10;

                if (m_ctrlToolbar != null)
                {
                    m_ctrlToolbar.ShowPopup(CVCaseTree.ECaseTreeCommands.PreferencesMenu.ToString(), ptLocation);
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnMediaBarSetPreferences", m_errFormatter.Message(EF_CT_ON_MEDIA_BAR_SET_PREFERENCES_EX), e);
            }
        }

        /// <summary>
        /// Beeps instead of printing when Print is not enabled for the selection.
        /// </summary>
        public virtual void OnMediaBarPrint()
        {
            COCCaseTreeNodes selections = null;

            try
            {
                selections = GetSelections(true);
                if (GetCommandEnabled(ECaseTreeCommands.Print, selections) == true)
                {
                    this.OnCmdPrint(selections);
                }
                else
                {
                    COCHelper.Beep();
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnMediaBarPrint", m_errFormatter.Message(EF_CT_ON_MEDIA_BAR_PRINT_EX), e);
            }
        }

        /// <summary>
        /// A notebook view exports XML notebooks and any other view exports XML presentations; if
        /// the chosen export is not enabled, it beeps instead.
        /// </summary>
        public virtual void OnMediaBarExport()
        {
            RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands eCmd = CVCaseTree.ECaseTreeCommands.Invalid;
            COCCaseTreeNodes selections = null;

            try
            {
                if (m_bIsNotebookView == true)
                {
                    /// Export XML Notebooks
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.ExportXMLNotebooks;
                }
                else
                {
                    /// Export XML Presentations
                    eCmd = RENLAREL.OblaRo.Views.CVCaseTree.ECaseTreeCommands.ExportXMLPresentations;
                }

                selections = GetSelections(true);
                if (GetCommandEnabled(eCmd, selections) == true)
                {
                    OnCommand(eCmd);
                }
                else
                {
                    COCHelper.Beep();
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnMediaBarExport", m_errFormatter.Message(EF_CT_ON_MEDIA_BAR_EXPORT_EX), e);
            }
        }
        #endregion // Media toolbar commands

        #region Editor

        /// <summary>
        /// False when no editor exists.
        /// </summary>
        public override bool IsInEditMode()
        {
            return (m_ctrlL1Editor != null && m_ctrlL1Editor.IsInEditMode == true);
        }

        #endregion // Editor

        #region ToolTip

        /// <summary>
        /// Gets the text to show for tool tips regarding highlights for the specified nodes, if any.
        /// </summary>
        /// <remarks>Used by the case tree main tool tip</remarks>
        /// <returns>User readable highlight text</returns>
        public virtual string GetToolTipText()
        {
            // Builds an HTML paragraph with one entry per highlighter used by the selected
            // presentations or notebooks. It returns an empty string when there is no selection,
            // no highlighter list, no listed highlighter, or when any exception occurs.
            string theToolTip = "";

            COCCaseTreeNodes selections = null;
            int iToolTipCount = 0;

            try
            {
                selections = GetSelections(false);

                if ((selections != null) && (selections.Count > 0) && (m_caseDatabase.CxHighlighters != null))
                {
                    // SetHighlighterDurations is called with null before the per-node calls.
                    // Presentation media records and notebook records are passed to it, and other
                    // nodes are skipped.
                    this.SetHighlighterDurations((CCxCaseRecord)null);
                    foreach (COCCaseTreeNode theNode in selections)
                    {
                        if (theNode.GetMediaRecord() != null)
                        {
                            if (theNode.MediaType == EOCMediaTypes.Presentation)
                            {
                                this.SetHighlighterDurations((CCxCaseRecord)theNode.GetMediaRecord());
                            }
                        }
                        else if (theNode.ICxNotebook != null)
                        {
                            this.SetHighlighterDurations(theNode.ICxNotebook as CCxNotebookRecord, m_bChildNotebooksDuration);
                        }
                    }

                    theToolTip = "<p style=\"text-align:Right;\">";

                    foreach (CCxHighlighter theHighlighter in m_caseDatabase.CxHighlighters)
                    {
                        // A highlighter is listed only when its MediaDuration is at least 1 and
                        // its description is not empty.
                        if ((theHighlighter.MediaDuration >= 1) && (theHighlighter.Description.Length > 0))
                        {
                            theToolTip += GetToolTipText(theHighlighter);
                            iToolTipCount ++;
                        }
                    }

                    theToolTip += "</p>";
                }
            }
            catch
            {
                iToolTipCount = 0;
            }

            // A caught exception sets the count to zero, so no partial markup is returned.
            if (iToolTipCount <= 0)
            {
                theToolTip = "";
            }

            return theToolTip;
        }

        #endregion // ToolTip

    }

}
