/*
 * Shows case media in a tree grouped by media type: each CVMediaTreeGroup in m_mediaGroups owns a
 * header node, or none when the view is limited to one L1Type, plus the level-one nodes of that
 * type, and every group shares the m_L1Sorter order. Fill and SetCxCaseRecord rebuild the groups
 * from the database, and after Fill, registration, adds and sorts, SortL1Records rewrites the
 * database's level-one record list into the order the tree shows. Database notifications patch
 * single nodes, using GetNode to walk from a record's level-one owner down through scene and link
 * nodes, and they refresh the scene nodes under presentations because those scenes display their
 * source designations and clips. Command visibility, enablement and the print, scrub, report and
 * export lists treat a selection of group header nodes as all the level-one records in those
 * groups. Initialize(xml) reads the saved text mode and sorter settings before running
 * Initialize(), and Terminate writes the same keys back.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinExplorerBar;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;

using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Views;

namespace RENLAREL.OblaRo.Views
{
    /// <summary>
    /// Media Tree Control
    /// </summary>
    public class CVMediaTree : CVCaseTree
    {
		#region Constants

        /// <summary>
        /// Keys for the level-one sorter settings, read in Initialize and written in Terminate
        /// under the pane's settings group; changing a key means previously saved values are no
        /// longer found and the sorter keeps its current values.
        /// </summary>
        protected const string XMLKEY_L1_SORT_FIELD           = "L1SortField";
        protected const string XMLKEY_L1_SORT_ASCENDING       = "L1SortAscending";
        protected const string XMLKEY_L1_SORT_CASE_SENSITIVE  = "L1SortCaseSensitive";

        #endregion

        #region Fields

        /// <summary>
        /// One group per displayed level-one media type; each group holds the L1Nodes for that type
        /// and, in multi-type mode, the root header node. Created here so the constructor can
        /// attach its event trigger; Clear empties it and Fill or SetCxCaseRecord repopulate it.
        /// </summary>
        protected CVMediaTreeGroups m_mediaGroups = new CVMediaTreeGroups();

        #endregion

        #region Construction, Initialization and Termination

		/// <summary>
		/// Constructor.
		/// </summary>
		public CVMediaTree()
		{
            // The base tree may not exist, so its trigger is only renamed when present.
            if (m_caseTree != null) m_caseTree.SysEventTrigger.Name = "Media Tree View";
            // A single sorter instance is shared by every group's L1Nodes (assigned in
            // Add(COCMediaTypes), Fill and SetCxCaseRecord), so changing SortOn, Ascending or
            // CaseSensitive affects all groups at once; it starts sorting on media ID.
            m_L1Sorter = new COCBaseTreeSorter();
            m_L1Sorter.SysEventTrigger.Name = "MediaTree L1Sorter";
            m_L1Sorter.SortOn = EOCTreeSortFields.MediaID;
			// Attaching the sorter's and the group collection's triggers to this view's trigger
			// forwards their events through the view.
			m_sysEventTrigger.Attach(m_L1Sorter.SysEventTrigger);
            m_sysEventTrigger.Attach(m_mediaGroups.SysEventTrigger);
        }
	
		
        /// <summary>
        /// Finalize control after it has been registered.
        /// </summary>
        /// <param name="srcFolder">Source folder containing registered media.</param>
        /// <param name="eAppView">Parent application view to notify.</param>
        /// <param name="iChildViewId">Child view id to notify.</param>
        public override void OnRegistered(COCSourceFolder srcFolder, EOCAppViews eAppView, int iChildViewId)
		{
            // All three are needed: the folder supplies records, the tree receives nodes and the
            // groups decide where nodes go. If any is null only a diagnostic is fired and the tree
            // is untouched.
            if (srcFolder != null && m_caseTree != null && m_mediaGroups != null)
            {								
				// BeginUpdate suspends tree repainting while a whole folder hierarchy is added; it
				// is paired with EndUpdate below.
				m_caseTree.BeginUpdate();	        
                Cursor.Current = Cursors.WaitCursor;

                SysEventTrigger.FireDiagnostic(this, "OnRegistered", "Adding to: " + Name + " tree");
                AddRegistered(srcFolder);

                SysEventTrigger.FireDiagnostic(this, "OnRegistered", "Sorting: " + Name + " tree");
                // Unknown makes SortL1Records visit every group, so the database's level-one list
                // is rewritten to match the tree after the new nodes are in place.
                this.SortL1Records(EOCMediaTypes.Unknown);

                Cursor.Current = Cursors.Default;
				m_caseTree.EndUpdate();            
				            
                // Re-evaluated after EndUpdate, since the tree now holds the registered nodes.
                SetGoToEnabled();
            }
            else
            {
                SysEventTrigger.FireDiagnostic(this, "OnRegistered", "Skipping: " + Name + " tree");
            }
        }

        /// <summary>
        /// Initialize the control using the given xml settings.
        /// </summary>
        /// <param name="xmlSettings">Settings to read from.</param>
        /// <returns>True if successful.</returns>
        public override bool Initialize(COCXmlSettings xmlSettings)
        {
            // Nothing is read unless the base initialization succeeds; the failure is passed on as
            // false.
            if (!base.Initialize(xmlSettings)) return false;

            // If the pane's group is absent the current text mode and sorter values stay as they
            // are.
            if (xmlSettings.SetGroup(m_strPaneName))
            {
                // Each read passes the current value as the default, so a missing key leaves that
                // setting unchanged; the sorter values are read only when a sorter exists.
                this.L1TextMode = (EOCTextModes)xmlSettings.ReadEnum(SETTING_KEY_L1_TEXT_MODE, m_eL1TextMode);

                if (!object.ReferenceEquals(m_L1Sorter, null))
                {
                    m_L1Sorter.SortOn        = (EOCTreeSortFields)xmlSettings.ReadEnum(XMLKEY_L1_SORT_FIELD, m_L1Sorter.SortOn);
                    m_L1Sorter.Ascending     = xmlSettings.ReadBool(XMLKEY_L1_SORT_ASCENDING, m_L1Sorter.Ascending);
                    m_L1Sorter.CaseSensitive = xmlSettings.ReadBool(XMLKEY_L1_SORT_CASE_SENSITIVE, m_L1Sorter.CaseSensitive);
                }
            }

            // The parameterless overload runs after the stored values have been applied, so its
            // toolbar setup sees the loaded state.
            return Initialize();
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool Initialize()
        {
            if (!base.Initialize()) return false;

            // Level-two and level-three text modes are forced to Name on every initialization;
            // only the level-one text mode is persisted by this class.
            m_eL2TextMode = EOCTextModes.Name;
            m_eL3TextMode = EOCTextModes.Name;

            // Reapplies the stored toolbar flag so toolbar and status bar visibility match the
            // current L1Type.
            SetUltraBarsVisible(m_bUltraBarsVisible);
            return true;
        }

        /// <summary>
        /// Save the control settings before termination.
        /// </summary>
        /// <param name="xmlSettings">Settings to write to.</param>
        public override void Terminate(COCXmlSettings xmlSettings)
        {
            // Writes the same keys Initialize reads, so the next session restores this text mode
            // and sort order; the sorter values are skipped when no sorter exists.
            if (xmlSettings.SetGroup(m_strPaneName))
            {
                xmlSettings.Write(SETTING_KEY_L1_TEXT_MODE, m_eL1TextMode);

                if (m_L1Sorter != null)
                {
                    xmlSettings.Write(XMLKEY_L1_SORT_FIELD, m_L1Sorter.SortOn);
                    xmlSettings.Write(XMLKEY_L1_SORT_ASCENDING, m_L1Sorter.Ascending);
                    xmlSettings.Write(XMLKEY_L1_SORT_CASE_SENSITIVE, m_L1Sorter.CaseSensitive);
                }
            }

            // The base saves its own settings after this class has written its pane values.
            base.Terminate(xmlSettings);
        }

        #endregion

        #region Abstract Member Implementation

        /// <summary>
        /// Selects the node found for the given COC object.
        /// </summary>
        /// <param name="O">COC object to find and select (system wrapper around COC media record).</param>
        /// <param name="bActivate">If true, do necessary work for activation.</param>
        /// <param name="bEnsureVisible">If true, tree will scroll to ensure tree node is visible.</param>
        public virtual bool Select(COCObject O, bool bActivate, bool bEnsureVisible)
        {
            // Returns true only when a node for the object was found and selected; every exception
            // inside the try ends in false.
            COCCaseTreeNode node      = null;
            bool            bSelected = false;            

            try
            {
                // bFill true lets GetNode load collapsed parent nodes on the way down, so a scene
                // or link that was never expanded can still be reached and selected.
                if ((node = GetNode(O, true)) != null)
                {
                    // The flag is raised only while this method changes the selection and is
                    // cleared in finally, even when an exception is swallowed.
                    m_bIgnoreSelection = true;

                    m_caseTree.SetSelection(node);

                    if (bEnsureVisible) m_caseTree.EnsureVisible(node);
                    // Activation is queued as an async command for the selected node rather than
                    // run here.
                    if (bActivate) FireAsyncCommand(EOCCommands.Activate, node);

                    bSelected = true;
                }
                else                
                {
					// When the object has no node the selection is cleared, so a previously
					// selected node does not stay highlighted for a different object.
					m_caseTree.SetSelection((COCBaseTreeNode)null);
                }
            }
            catch
            {
                // Drop through
            }
            finally
            {
                // Runs on every path so the ignore flag never stays set and the status bar
                // reflects the final selection.
                m_bIgnoreSelection = false;
                this.SetStatusBarText();                
            }

            return bSelected;
        }		

        /// <summary>
        /// Refresh the nodes affected by a reordered record.
        /// </summary>
        /// <param name="ocObject">Object which was reordered.</param>
        public override void OnReordered(COCObject ocObject)
        {
            // Designations and clips are not shown as their own nodes here; they appear as scene
            // nodes under presentations, found by matching each scene's source record.
            COCCaseTreeNodes sceneNodes = null;
            COCCaseTreeNode  treeNode   = null;

            // For these two types only the scene nodes are refreshed and the method returns
            // without looking up a normal node.
            if (ocObject.MediaType == EOCMediaTypes.Designation || ocObject.MediaType == EOCMediaTypes.Clip)
            {
                sceneNodes = new COCCaseTreeNodes();

                GetSceneNodes(sceneNodes, (CCxCaseRecord)ocObject.GetMediaRecord());

                foreach (COCCaseTreeNode sceneNode in sceneNodes)
                {
                    Refresh(sceneNode);
                }

                sceneNodes.Clear();
                return;
            }

            // GetNode is called without filling, so a record whose branch was never loaded is
            // ignored; a node with level None is a group header and has nothing to refresh.
            if ((treeNode = GetNode(ocObject, false)) != null && treeNode.MediaLevel != EOCMediaLevels.None)
            {
                Refresh(treeNode);

                // A change to any non-presentation record may alter what scene nodes display, so
                // every scene under every loaded presentation is refreshed; presentation changes
                // only affect their own node.
                if (treeNode.MediaType != EOCMediaTypes.Presentation)
                {
                    RefreshSceneNodes();
                }
            }
        }

        /// <summary>
        /// Add nodes for the records added to the given parent.
        /// </summary>
        /// <param name="parentObject">Parent of the added records.</param>
        /// <param name="addObjects">Objects which were added.</param>
        public override void OnAdded(COCObject parentObject, COCObjects addObjects)
        {
            COCCaseTreeNode  addedNode  = null;
            COCCaseTreeNode  selectNode = null;
            COCCaseTreeNode  parentNode = null;
            CVMediaTreeGroup mediaGroup = null;
            CCxCaseRecord    cxRecord   = null;
            bool             bAdd       = true;

            // Updates are suspended and the tree's sort settings captured before any node is
            // inserted; both are restored in finally even if adding throws.
            m_caseTree.BeginUpdate();
            TreeSortSettings sortSettings = TreeSortSettings.FromTree(m_caseTree, true);

            try
            {
                if (addObjects != null && addObjects.Count > 0)
                {
                    // A parent at level None is a top-level parent: the added objects are new
                    // level-one records that go into the group matching their media type.
                    if (parentObject.MediaLevel == EOCMediaLevels.None)
                    {
                        foreach (COCObject addObject in addObjects)
                        {
                            // Objects with no matching group or no level-one record are skipped.
                            if ((mediaGroup = m_mediaGroups.Find(addObject.MediaType)) != null && addObject.IL1Record != null)
                            {
                                // Presentation records are filtered the same way Fill filters
                                // them: a DepoRun view keeps only playlist records and a
                                // MixedMedia view keeps only non-playlist ones.
                                if (addObject.IL1Record.GetMediaType() == EOCMediaTypes.Presentation)
                                {
                                    if (this.PresentationType == EOCPresentationTypes.DepoRun)
                                    {
                                        bAdd = ((CCxL1Record)addObject.IL1Record).Playlist;
                                    }
                                    else if (this.PresentationType == EOCPresentationTypes.MixedMedia)
                                    {
                                        bAdd = !((CCxL1Record)addObject.IL1Record).Playlist;
                                    }
                                }

                                if (bAdd)
                                {
                                    addedNode = this.Add(mediaGroup, (CCxL1Record)addObject.IL1Record, true);
                                    // The database list is re-synced after each added record so
                                    // its order follows the tree as each node arrives.
                                    this.SortL1Records(EOCMediaTypes.Unknown);

                                    // Only the first added node becomes the selection target when
                                    // m_bSelectOnAdd is set.
                                    if (m_bSelectOnAdd && selectNode == null && addedNode != null)
                                    {
                                        selectNode = addedNode;
                                    }
                                }
                            }
                        }

                        if (m_bSelectOnAdd && addedNode != null)
                        {
                            m_caseTree.SetSelection(selectNode, true);
                            selectNode.BringIntoView(false);
                        }
                    }
                    else if (parentObject.MediaType == EOCMediaTypes.Designation ||
                             (parentObject.MediaType == EOCMediaTypes.Clip && !((CCxL3Record)parentObject.GetMediaRecord()).NoScene))
                    {
                        if (parentObject.IL3Record != null)
                        {
                            AddLinks((CCxL3Record)parentObject.IL3Record, addObjects);
                        }
                    }
                    else if ((parentNode = GetNode(parentObject, true)) != null)
                    {
                        // Children are added only when the parent is already loaded or expanded;
                        // an unloaded collapsed parent loads them later on expansion, so here it
                        // only gets a CheckOnExpand indicator.
                        if (parentNode.Nodes != null && (parentNode.Nodes.Count > 0 || parentNode.Expanded))
                        {
                            foreach (COCObject addObject in addObjects)
                            {
                                if ((cxRecord = (CCxCaseRecord)addObject.GetMediaRecord()) != null)
                                {
                                    // Clips are added as children only when they have no scene,
                                    // and designations are never added here, since both otherwise
                                    // appear as scene nodes; Find by auto id skips records already
                                    // present.
                                    if (cxRecord.MediaType == EOCMediaTypes.Clip)
                                    {
                                        if (((CCxL3Record)cxRecord).NoScene && Find(parentNode, addObject.GetMediaRecord()) == null)
                                        {
                                            AddNode(parentNode, addObject.GetMediaRecord());
                                        }
                                    }
                                    else if (cxRecord.MediaType != EOCMediaTypes.Designation && Find(parentNode, addObject.GetMediaRecord()) == null)
                                    {
                                        AddNode(parentNode, addObject.GetMediaRecord());
                                    }
                                }
                            }
                        }
                        else if (!parentNode.HasExpansionIndicator)
                        {
                            parentNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                        }

                        // The parent's display is refreshed after its children change, then
                        // scenes, because scene nodes can display data from a changed
                        // non-presentation record.
                        Refresh(parentNode);

                        if (parentNode.MediaType != EOCMediaTypes.Presentation)
                        {
                            RefreshSceneNodes();
                        }
                    }

                    SetGoToEnabled();
                }
            }
            finally
            {
                sortSettings.Restore();
                m_caseTree.EndUpdate();
            }

            // The flag is consumed by a single OnAdded call, whether or not anything was added.
            m_bSelectOnAdd = false;
        }

        /// <summary>
        /// Called after the records of the given parents were deleted.
        /// </summary>
        /// <param name="parentObjects">Parents of the deleted records.</param>
        public override void OnDeleted(COCObjects parentObjects)
        {
            // The base removes nodes for the deleted records; go-to availability is then
            // recomputed from the shrunken tree.
            base.OnDeleted(parentObjects);
            SetGoToEnabled();
        }

        /// <summary>
        /// Remove the node of the deleted record.
        /// </summary>
        /// <param name="parentObject">Parent of the deleted record.</param>
        /// <param name="deletedObject">Object which was deleted.</param>
        public override void OnDeleted(COCObject parentObject, COCObject deletedObject)
        {
            COCCaseTreeNode  deletedNode = null;
            COCCaseTreeNodes sceneNodes  = null;

            // A deleted link lives under every scene node whose source is the link's level-three
            // record, so each such scene's children are searched by reference for the level-four
            // record.
            if (deletedObject.MediaType == EOCMediaTypes.Link)
            {
                if (deletedObject.IL4Record != null && deletedObject.IL3Record != null)
                {
                    sceneNodes = new COCCaseTreeNodes();

                    // Scenes are found through the presentation group; if no presentations are
                    // loaded nothing is removed.
                    GetSceneNodes(sceneNodes, (CCxCaseRecord)deletedObject.IL3Record);

                    foreach (COCCaseTreeNode sceneNode in sceneNodes)
                    {
                        if (sceneNode.Nodes != null && sceneNode.Nodes.Count > 0)
                        {
                            foreach (COCCaseTreeNode child in sceneNode.Nodes)
                            {
                                if (object.ReferenceEquals(child.GetMediaRecord(), deletedObject.IL4Record))
                                {
                                    deletedNode = child;
                                    // Only the first matching child of each scene is removed.
                                    break;
                                }
                            }
                        }

                        if (deletedNode != null)
                        {
                            // The node is removed and its scene refreshed; deletedNode is reset so
                            // the next scene's search starts empty and does not remove the same
                            // node again.
                            OnDeleted(deletedNode);
                            Refresh(sceneNode);
                            deletedNode = null;
                        }
                    }
                }
            }
            else if (deletedObject.MediaType != EOCMediaTypes.Unknown)
            {
                if ((deletedNode = GetNode(deletedObject, false)) != null)
                {
                    OnDeleted(deletedNode);
                }
            }
        }

        /// <summary>
        /// Set the display text of the given node.
        /// </summary>
        /// <param name="caseNode">Node to receive the text.</param>
        /// <param name="bChildren">If true, set the text of the children too.</param>
        /// <returns>True if successful.</returns>
        protected override bool SetText(COCCaseTreeNode caseNode, bool bChildren)
        {
            // Group header nodes (level None) get their text from the media groups and the call
            // reports success even when no groups exist; all other nodes use the base text rules.
            if (caseNode.MediaLevel == EOCMediaLevels.None)
            {
                if (m_mediaGroups != null)
                {
                    m_mediaGroups.SetText(caseNode);
                }
                return true;
            }

            return base.SetText(caseNode, bChildren);
        }

        /// <summary>
        /// Gets the drop positions allowed for the drop source.
        /// </summary>        
        protected override EOCTreeDropPositions GetDropSourcePositionsAllowed()
        {
            // Dropping is allowed only onto a node, and only when the destination already resolved
            // to a command; otherwise no position is allowed.
            if (m_dropDestination.eCommand != ECaseTreeDropCommands.None)
            {
                return EOCTreeDropPositions.OnNode;
            }
            else
            {
                return EOCTreeDropPositions.None;
            }
        }

        /// <summary>
        /// Gets drop command to perform on drop source.
        /// </summary>
        protected override CVCaseTree.ECaseTreeDropCommands GetDropSourceCommand()
        {
            // A drop means Add when there is no destination node or the destination has the same
            // media type as the dragged source; any other destination gets no command.
            if (m_dropDestination.node == null || m_dropDestination.node.MediaType == m_eSourceMediaType)
            {
                return ECaseTreeDropCommands.Add;
            }
            else
            {
                return ECaseTreeDropCommands.None;
            }
        }

        /// <summary>
        /// Adjust drop node if it is not allowed as a drop target.
        /// </summary>
        protected override void AdjustDropNode(ref Point CursorPosition)
        {
            // Only drags from the source view are adjusted: hovering a node of the source's media
            // type retargets the drop to that type's group header node.
            if (m_eDragSourceType == COCBaseView.EDragSourceTypes.Source)
            {
                if (m_dropDestination.node != null)
                {
                    if (m_dropDestination.node.MediaType == m_eSourceMediaType)
                    {
                        // In single-type mode groups have no header node, so the destination
                        // becomes null and the cursor is left unchanged.
                        if ((m_dropDestination.node = m_mediaGroups.GetNode(m_eSourceMediaType)) == null)
                            return;

                        // The cursor is moved to the centre of the header node's bounds; for Left
                        // 10, Width 100, Top 40, Height 20 this gives X 60 and Y 50.
                        CursorPosition.X = m_dropDestination.node.Bounds.Left + (m_dropDestination.node.Bounds.Width / 2);
                        CursorPosition.Y = m_dropDestination.node.Bounds.Top  + (m_dropDestination.node.Bounds.Height / 2);       
                    }
                }            
            }
        }

        /// <summary>
        /// Fill tree control with records from the current database.
        /// </summary>
        protected override void OnDatabaseChanged()
        {
            // The base updates its database state first, then the tree is rebuilt from the new
            // database.
            base.OnDatabaseChanged();

            if (m_caseTree != null && m_caseTree.Nodes != null)
            {
                // In UseCaseRecord mode the tree shows one record's owner and is built by
                // SetCxCaseRecord, so here it is only cleared, as it is when the database has no
                // level-one records.
                if (m_caseDatabase != null && m_caseDatabase.CxL1Records != null && !UseCaseRecord)
                {							        
                    Fill(m_caseDatabase.CxL1Records);
                }
                else
                {
                    Clear();
                }                
            }            
        }

        /// <summary>
        /// On L1 Text mode changed. Set case tree L1 node text.
        /// </summary>
        protected override void OnL1TextModeChanged()
        {
            // Group header and level-one text is updated through the groups; a resort is needed
            // only when sorting on Text, since then the order depends on the text just changed.
            if (m_mediaGroups != null && m_mediaGroups.Count > 0)
            {
                m_mediaGroups.SetL1TextMode(m_eL1TextMode);

                if (L1Sorter != null && L1Sorter.SortOn == EOCTreeSortFields.Text)
                {
                    this.Sort();
                }
            }

            if (m_ctrlL1Editor != null)
            {
                // The inline level-one editor uses its mask only while level-one nodes display
                // media IDs.
                m_ctrlL1Editor.MaskEnabled = (this.L1TextMode == EOCTextModes.MediaId);
            }
        }


        /// <summary>
        /// On pause indicator seconds changed, update scenes with presentations.
        /// </summary>
        protected override void OnPauseIndicatorSecondsChanged()
        {
            // Only scenes under loaded presentations whose source is a designation have their
            // image recomputed, since their image depends on this setting.
            CVMediaTreeGroup      treeGroup  = null; 
            CCxL2Record           cxScene    = null;
            int                   iImageIndex = 0;

            // Without a presentation group there are no scene nodes to update.
            if (m_mediaGroups != null) treeGroup = m_mediaGroups.Find(EOCMediaTypes.Presentation);
            if (treeGroup == null) return;

            if (treeGroup.L1Nodes != null && treeGroup.L1Nodes.Count > 0)
            {
                foreach (COCCaseTreeNode treePresentation in treeGroup.L1Nodes)
                {
                    // Presentation nodes without the Added flag or without a child collection are
                    // skipped.
                    if (treePresentation.Added == true && treePresentation.Nodes != null)
                    {
                        foreach (COCCaseTreeNode treeChild in treePresentation.Nodes)
                        {
                            if ((cxScene = (CCxL2Record)treeChild.GetMediaRecord()) != null)
                            {
                                if (cxScene.GetSource() != null && cxScene.GetSource().MediaType == EOCMediaTypes.Designation)                                
                                {
                                    // The image is assigned only when the index differs, avoiding
                                    // needless appearance changes.
                                    iImageIndex = GetImage1Index(treeChild);
                                    if(iImageIndex != (int)treeChild.Override.NodeAppearance.Image) 
                                        treeChild.Override.NodeAppearance.Image = iImageIndex;
                                }
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Respond to records dropped on the case tree control.
        /// </summary>
        protected override void OnDroppedRecords(ECaseTreeDropCommands eDropCommand)
        {
            // The drop is ignored unless the destination belongs to a level-one record and the
            // drag carries at least one media object.
            if (m_dropDestination.node == null) return;            
            if (m_dropDestination.node.ICxL1 == null) return;            
            if (m_dragSource == null) return;
            if (m_dragSource.SourceObjects == null) return;
            if (m_dragSource.SourceObjects.Count == 0) return;
            if (!m_dragSource.SourceObjects.ContainsMedia(true)) return;
            
            SysEventTrigger.FireDiagnostic(this, "OnDroppedRecords", "Drop Command = " + eDropCommand.ToString());

            // Reordering needs a destination inside a presentation (an L2 record); dropping above
            // the node inserts before it, otherwise after. The method returns afterwards whether
            // or not it reordered.
            if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.Reorder)
            {
                if (m_dropDestination.node.ICxL2 != null)
                {
                    this.Reorder(m_dragSource.SourceObjects, m_dropDestination.node, (m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode));
                }
                return;
            }

            // Dropping on a presentation adds with both flags false; dropping on a scene passes
            // true for the third argument and true for the fourth only when dropped above the
            // scene. Drops on other node types do nothing.
            if (m_dropDestination.node.MediaType == EOCMediaTypes.Presentation)
            {
                this.Add(m_dropDestination.node, m_dragSource.SourceObjects, false, false);
            }
            else if (m_dropDestination.node.MediaType == EOCMediaTypes.Scene)
            {
                if (m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
                {
                    this.Add(m_dropDestination.node, m_dragSource.SourceObjects, true, true);
                }
                else
                {
                    this.Add(m_dropDestination.node, m_dragSource.SourceObjects, true, false);
                }
            }        
        }

        /// <summary>
        /// Refresh node display text for personalization changes (names, show un-designated designations, etc.).
        /// </summary>
        public override void RefreshText()
        {
            // Each level is updated in its own try, so a failure at one level does not stop the
            // other levels from being refreshed.
            try { this.SetText(EOCMediaLevels.L2); }
            catch {}

            try { this.SetText(EOCMediaLevels.L3); }
            catch {}

            try { this.SetText(EOCMediaLevels.L4); }
            catch {}

            // Level-one text is reapplied through the groups; the groups are resorted only when
            // the sort field is Text.
            if (m_mediaGroups != null && m_mediaGroups.Count > 0)            
            {                
                m_mediaGroups.SetL1TextMode(m_eL1TextMode);
                
                if (m_L1Sorter != null && m_L1Sorter.SortOn == EOCTreeSortFields.Text)
                {
                    m_mediaGroups.Sort();
                }
            }
        }
        #endregion

        #region Overridable Helper Methods        

        /// <summary>
        /// Fill given node with L2/L3 children records.
        /// </summary>
        /// <param name="caseNode">Parent node to receive children.</param>
        protected override bool Fill(COCCaseTreeNode caseNode)
        {    					
            // A missing node or child collection counts as success and nothing is filled.
            if (caseNode == null) return true;
            if (caseNode.Nodes == null) return true;
            
            // Existing children are removed first so a repeated fill does not duplicate them.
            if (caseNode.Nodes.Count > 0)
            {
                caseNode.Nodes.Clear();
            }
			
			return base.Fill(caseNode); 
        }

        #endregion

        #region Command Visibility/Enabled
		                
        /// <summary>
        /// Determine if the given cmd should be visible for the given nodes.
        /// </summary>
        protected override bool GetCommandVisible(ECaseTreeCommands eCommand, COCCaseTreeNodes selectedNodes)
        {
            // Commands not handled below keep this default or defer to the base; the first block
            // hides every new and insert command of this tree.
            bool bVisible = true;            

            switch (eCommand)
            {
                case ECaseTreeCommands.NewMenu:
                case ECaseTreeCommands.NewNotebook:
                case ECaseTreeCommands.NewDocument:
                case ECaseTreeCommands.NewAudioVisual:
                case ECaseTreeCommands.NewPresentation:
                case ECaseTreeCommands.NewDepoRun:
                case ECaseTreeCommands.NewBarcodes:                             
                case ECaseTreeCommands.InsertBeforeMenu:
                case ECaseTreeCommands.InsertNotebookBefore:
                case ECaseTreeCommands.InsertDocumentBefore:
                case ECaseTreeCommands.InsertAudioVisualBefore:
                case ECaseTreeCommands.InsertPresentationBefore:
                case ECaseTreeCommands.InsertDepoRunBefore:
                case ECaseTreeCommands.InsertBarcodesBefore:
                case ECaseTreeCommands.InsertAfterMenu:
                case ECaseTreeCommands.InsertNotebookAfter:
                case ECaseTreeCommands.InsertDocumentAfter:
                case ECaseTreeCommands.InsertAudioVisualAfter:
                case ECaseTreeCommands.InsertPresentationAfter:
                case ECaseTreeCommands.InsertDepoRunAfter:
                case ECaseTreeCommands.InsertBarcodesAfter:                    
                    bVisible = false;
                    break;

                case ECaseTreeCommands.DepoRunBeforeDesignations:
                case ECaseTreeCommands.DepoRunAfterDesignations:
                {
                    // All on an empty selection is true, so with nothing selected these commands
                    // are visible; with a selection, every selected node must be a scene of a
                    // playlist level-one record.
                    bool bDepoRun = selectedNodes.OfType<COCCaseTreeNode>().
                                     All(n => (n.MediaType == EOCMediaTypes.Scene && n.ICxL1.GetFlag((long)EOCL1Flags.Playlist)));
                    return bDepoRun;
                }

                case ECaseTreeCommands.PresentationNewMenu:
                case ECaseTreeCommands.PresentationNewPresentation:
                case ECaseTreeCommands.PresentationNewDesignations:
                case ECaseTreeCommands.PresentationNewClips:
                case ECaseTreeCommands.PresentationNewBarcodes:
                case ECaseTreeCommands.PresentationBeforeMenu:
                case ECaseTreeCommands.PresentationBeforeDesignations:
                case ECaseTreeCommands.PresentationBeforeClips:
                case ECaseTreeCommands.PresentationBeforeBarcodes:
                case ECaseTreeCommands.PresentationAfterMenu:
                case ECaseTreeCommands.PresentationAfterDesignations:
                case ECaseTreeCommands.PresentationAfterClips:
                case ECaseTreeCommands.PresentationAfterBarcodes:
                {
                    // The same test hides the presentation commands when every selected node is a
                    // playlist scene, and therefore also when nothing is selected. Otherwise they
                    // are visible only for exactly one node whose level-one record is a
                    // presentation.
                    bool bDepoRun = selectedNodes.OfType<COCCaseTreeNode>().
                                     All(n => (n.MediaType == EOCMediaTypes.Scene && n.ICxL1.GetFlag((long)EOCL1Flags.Playlist)));
                    if (bDepoRun) return false;

                    if (selectedNodes == null) 
                    {
                        bVisible = false;                        
                    }
                    else if (selectedNodes.Count != 1) 
                    {
                        bVisible = false;                        
                    }
                    else if (selectedNodes[0].ICxL1 == null) 
                    {
                        bVisible = false; 
                    }
                    else if (selectedNodes[0].ICxL1.GetMediaType() != EOCMediaTypes.Presentation)
                    {
                        bVisible = false; 
                    }
                    break;
                }

                // Only the first selected node is examined. Nodes with a case record hide Delete
                // for documents, audio-visual items, pages and unknown types, and show it for
                // segments unless they belong to an audio-visual record; nodes without a case
                // record, such as group headers, show it.
                case ECaseTreeCommands.Delete:
                { 
                    if (selectedNodes == null)
                    {
                        bVisible = false;
                    }
                    else if (selectedNodes.Count == 0)
                    {
                        bVisible = false;
                    }
                    else if (selectedNodes[0].GetCaseRecord(true) != null)
                    {
                        switch (selectedNodes[0].GetMediaType())
                        {
                            case EOCMediaTypes.Document:
                            case EOCMediaTypes.AudioVisual:
                            case EOCMediaTypes.Page:
                            case EOCMediaTypes.Unknown:
                                bVisible = false;
                                break;
                            case EOCMediaTypes.Segment:
                                bVisible = (selectedNodes[0].ICxL1.GetMediaType() != EOCMediaTypes.AudioVisual);
                                break;                                       
                        }
                    }
                    else
                    {
                        bVisible = true;
                    }

                    break;	
                }

                case ECaseTreeCommands.DeleteMenu:
                case ECaseTreeCommands.DeleteRecords:
                case ECaseTreeCommands.DeleteRecordsAndFiles:
                    // The delete menu items are the inverse of Delete: selecting a document node
                    // hides Delete and shows these items.
                    bVisible = !GetCommandVisible(ECaseTreeCommands.Delete, selectedNodes);
                    break;

                // With no selection New appears only when the view is restricted to presentations;
                // with a selection it is the inverse of the presentation new menu, so only one of
                // the two is shown.
                case ECaseTreeCommands.New:
                    if (selectedNodes == null || selectedNodes.Count == 0)
                    {
                        bVisible = (this.L1Type == EOCMediaTypes.Presentation);
                    }
                    else 
                    {
                        bVisible = !GetCommandVisible(ECaseTreeCommands.PresentationNewMenu, selectedNodes);
                    }                    
                    break;

                // Notebook import, export and live notebook commands are never shown in this tree.
                case ECaseTreeCommands.ImportAsciiNotebooks:
                case ECaseTreeCommands.ImportXMLNotebooks:
                case ECaseTreeCommands.ExportAsciiNotebooks:
                case ECaseTreeCommands.ExportXMLNotebooks:
                case ECaseTreeCommands.SetLiveNotebook:
                    bVisible = false;
                    break;

                default:
                    bVisible = base.GetCommandVisible(eCommand, selectedNodes);
                    break;
            }

            return bVisible;
        }


        /// <summary>
        /// Determine if the given cmd should be enabled for the given nodes.
        /// </summary>
        protected override bool GetCommandEnabled(ECaseTreeCommands eCommand, COCCaseTreeNodes selectedNodes)
        {            
            // A handled case either returns false at its first failed check or breaks to the final
            // return true; unhandled commands go to the base.
            switch (eCommand)
            {
                case ECaseTreeCommands.DepoRunBeforeDesignations:
                case ECaseTreeCommands.DepoRunAfterDesignations:
				{    
					// Depo-run insertion needs exactly one scene node of a playlist record that
					// has an L2 record and is not a notebook.
					if (selectedNodes.Count != 1) return false;								
					if (selectedNodes[0].ICxL1 == null) return false;
                    if (selectedNodes[0].ICxL1.GetFlag((long)EOCL1Flags.Playlist) == false) return false;                    
                    if (selectedNodes[0].ICxL2 == null) return false;
                    if (selectedNodes[0].MediaType != EOCMediaTypes.Scene) return false;
					if (selectedNodes[0].ICxNotebook != null) return false;                             
					break;
				}

                case ECaseTreeCommands.PresentationNewMenu:
                case ECaseTreeCommands.PresentationNewPresentation:
                case ECaseTreeCommands.PresentationNewDesignations:
                case ECaseTreeCommands.PresentationNewBarcodes:
                {    
                    // Creating children of a presentation needs exactly one selected node backed
                    // by a level-one record and shown as a presentation.
                    if (selectedNodes.Count != 1) return false;								
                    if (selectedNodes[0].ICxL1== null) return false;	                    
                    if (selectedNodes[0].MediaType != EOCMediaTypes.Presentation) return false;                    							
                    break;
                }

                // Clips additionally require a non-playlist presentation.
                case ECaseTreeCommands.PresentationNewClips:
                {    
                    if (selectedNodes.Count != 1) return false;								
                    if (selectedNodes[0].ICxL1== null) return false;	                    
                    if (selectedNodes[0].MediaType != EOCMediaTypes.Presentation) return false;
                    if (((CCxL1Record)selectedNodes[0].ICxL1).Playlist) return false;
                    break;
                }

                // Inserting clips before or after needs exactly one non-notebook scene whose
                // level-one record is not a playlist.
                case ECaseTreeCommands.PresentationBeforeClips:
                case ECaseTreeCommands.PresentationAfterClips:
                {
                    if (selectedNodes.Count != 1) return false;
                    if (selectedNodes[0].ICxL2 == null) return false;
                    if (selectedNodes[0].MediaType != EOCMediaTypes.Scene) return false;
                    if (selectedNodes[0].ICxNotebook != null) return false;
                    if (((CCxL1Record)selectedNodes[0].ICxL1).Playlist) return false;
                    break;
                }

                // The remaining before and after inserts need exactly one non-notebook scene of a
                // non-playlist level-one record.
                case ECaseTreeCommands.PresentationBeforeMenu:
                case ECaseTreeCommands.PresentationBeforeDesignations:
                case ECaseTreeCommands.PresentationBeforeBarcodes:
                case ECaseTreeCommands.PresentationAfterMenu:
                case ECaseTreeCommands.PresentationAfterDesignations:
                case ECaseTreeCommands.PresentationAfterBarcodes:
                {    
                    if (selectedNodes.Count != 1) return false;
                    if (selectedNodes[0].ICxL1.GetFlag((long)EOCL1Flags.Playlist)) return false;
                    if (selectedNodes[0].ICxL2 == null) return false;
                    if (selectedNodes[0].MediaType != EOCMediaTypes.Scene) return false;
                    if (selectedNodes[0].ICxNotebook != null) return false;
					break;
				}

				// Import commands depend only on a loaded database with level-one records, not on
				// the selection.
				case ECaseTreeCommands.ImportMenu:
				case ECaseTreeCommands.ImportAsciiPresentations:
                case ECaseTreeCommands.ImportAsciiDepoRuns:
				case ECaseTreeCommands.ImportAsciiNotebooks:
                case ECaseTreeCommands.ImportXMLPresentations:
				case ECaseTreeCommands.ImportXMLDepoRuns:
                case ECaseTreeCommands.ImportXMLNotebooks:
                    return (this.m_caseDatabase != null && this.m_caseDatabase.CxL1Records != null);
				
				default:
					return base.GetCommandEnabled(eCommand,selectedNodes);                    
            }

			return true;
        }        
        #endregion

        #region Command Objects

		/// <summary>
        /// Get case objects for Command_Print operation. 
		/// </summary>        
        /// <remarks>
        /// The GetCmdPrintObjects() member function of the derived view class 
        /// shall get all the objects necessary to complete the command, including 
        /// children of the selected objects.
        /// </remarks>
        protected override COCObjects GetCmdPrintObjects(COCCaseTreeNodes treeNodes)
        {
            // Null or empty selections give null rather than an empty collection.
            COCObjects cmdObjects = null;

            if (treeNodes == null) return null;
            if (treeNodes.Count == 0) return null;            

            // Only the first node decides: if it belongs to a level-one record the base handles
            // the whole selection; otherwise the nodes are treated as group header nodes and each
            // expands to every level-one record in its group.
            if (treeNodes[0].ICxL1 != null)
            {
                return base.GetCmdPrintObjects(treeNodes);
            }
            else 
            {
                cmdObjects = new COCObjects();
                
                foreach (COCCaseTreeNode n in treeNodes)
                {
                    if (n.MediaType != EOCMediaTypes.Unknown && n.MediaType != EOCMediaTypes.Unknown)
                    {
                        GetGroupCmdObjects(n, cmdObjects, false);
                    }
                }
            }
            
            return cmdObjects;
        }

        /// <summary>
        /// Get case objects for Command_Scrubber operation. 
        /// </summary>        
        /// <remarks>
        /// The GetCmdScrubberObjects() member function of the derived view class 
        /// shall get all the objects necessary to complete the command, including 
        /// children of the selected objects.
        /// </remarks>
        protected override int GetCmdScrubberObjects(COCCaseTreeNodes treeNodes, COCObjects        cmdObjects,
                                                     ECaseTreeCommands eCommand, bool bExpandDocuments, bool bBreakOnFirst)
        {
            // Returns the number of objects this call appended to cmdObjects, computed as the
            // count after minus the count before.
            COCObjects cmdObjBuffer = null;
            int        iTotal1      = 0;
            int        iTotal2      = 0;

            if (treeNodes != null && treeNodes.Count > 0 && cmdObjects != null)
            {
                // Again only the first node decides whether the base handles the selection.
                if (treeNodes[0].ICxL1 != null)
                {
                    return base.GetCmdScrubberObjects(treeNodes, cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst);
                }

                iTotal1 = cmdObjects.Count;
                
                foreach (COCCaseTreeNode treeNode in treeNodes)
                {
                    // Only document and presentation header nodes are expanded; each level-one
                    // object in the group is passed to the record overload.
                    if (treeNode.MediaType == EOCMediaTypes.Document || treeNode.MediaType == EOCMediaTypes.Presentation)
                    {
                        cmdObjBuffer = new COCObjects();

                        GetGroupCmdObjects(treeNode, cmdObjBuffer, false);

                        foreach (COCObject cmdObject in cmdObjBuffer)
                        {
                            if (GetCmdScrubberObjects((CCxCaseRecord)cmdObject.GetMediaRecord(), 
                                                       cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst) > 0)
                            {
                                // bBreakOnFirst leaves only the loop over the current group's
                                // objects once one of them produced objects; later header nodes
                                // are still visited.
                                if (bBreakOnFirst) break;    
                            }
                        }                        
                    }  
                }

                iTotal2 = (cmdObjects.Count - iTotal1);   
            }

            return iTotal2;             
        }


        /// <summary>
        /// Get objects for Command_Report operation. 
        /// </summary>
        /// <remarks>
        /// Select the object(s) necessary to complete the operation. This may include
        /// all the child objects of the specified node.
        /// </remarks>
        protected override int GetCmdReportObjects(COCCaseTreeNodes treeNodes, COCObjects cmdObjects, 
                                                   EOCReportTypes eReportType, bool bBreakOnFirst)
        {
            // Returns how many objects were appended; if cmdObjects held 3 on entry and 8 on exit
            // the result is 5.
            int icOriginal = 0;
            int icSelected = 0;

            if (treeNodes != null && treeNodes.Count > 0 && cmdObjects != null)
            {
                if (treeNodes[0].ICxL1 != null)
                {
                    return base.GetCmdReportObjects(treeNodes, cmdObjects, eReportType, bBreakOnFirst);
                }

                icOriginal = cmdObjects.Count;

                foreach (COCCaseTreeNode n in treeNodes)
                {
                    // Presentation header nodes always contribute their group's records;
                    // Unknown-type nodes contribute only for an Unknown report type. bBreakOnFirst
                    // stops after the first node that contributed.
                    if (n.MediaType == EOCMediaTypes.Presentation)
                    {
                        this.GetGroupCmdObjects(n, cmdObjects, false);

                        if (bBreakOnFirst) break;
                    }
                    else
                    {
                        if (n.MediaType == EOCMediaTypes.Unknown && eReportType == EOCReportTypes.Unknown)
                        {
                            GetGroupCmdObjects(n, cmdObjects, false);
                            
                            if (bBreakOnFirst) break;
                        }
                    }
                }

                icSelected = (cmdObjects.Count - icOriginal);   
            }

            return icSelected; 
        }


        /// <summary>
        /// Get objects for Command_Export operation. 
        /// </summary>
        /// <remarks>
        /// Select the object(s) necessary to complete the operation. This may include
        /// all the child objects of the specified node.
        /// </remarks>
        protected override COCObjects GetCmdExportObjects(COCCaseTreeNodes treeNodes, 
                                                          EOCExportFormats eFormat, bool bBreakOnFirst)
        {            
            // Null or empty selections and notebook formats give null before anything else is
            // examined.
            COCObjects cmdObjects = null;

            if (treeNodes == null) return null;
            if (treeNodes.Count == 0) return null;
            if (eFormat == EOCExportFormats.AsciiNotebook) return null;            
            if (eFormat == EOCExportFormats.XMLNotebook)   return null;            
                                        
            // If the first node belongs to a level-one record the base builds the list for every
            // node.
            if (treeNodes[0].ICxL1 != null)
            {
                return base.GetCmdExportObjects(treeNodes, eFormat, bBreakOnFirst);
            }
            else 
            {
                cmdObjects = new COCObjects();
                
                foreach (COCCaseTreeNode treeNode in treeNodes)
                {
                    // Only presentation and exhibit-list formats collect from presentation header
                    // nodes; other formats return an empty collection rather than null.
                    switch (eFormat)
                    {   
                        case EOCExportFormats.AsciiPresentation:
                        case EOCExportFormats.XMLPresentation:
                        case EOCExportFormats.ExhibitList:
                            if (treeNode.MediaType == EOCMediaTypes.Presentation)
                            {
                                GetGroupCmdObjects(treeNode, cmdObjects, bBreakOnFirst);                            
                            }
                            break;
                    }

                    // With bBreakOnFirst, GetGroupCmdObjects adds at most one object and the loop
                    // stops as soon as anything was collected.
                    if (bBreakOnFirst && cmdObjects.Count > 0) break;
                }
            }

            return cmdObjects;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Sort tree.
        /// </summary>
        protected override void Sort()
        {
            // Groups are sorted first and the database list then follows the new tree order for
            // the current L1Type; exceptions are swallowed so sorting never throws to callers.
            try
            {
                if (m_L1Sorter != null && m_mediaGroups != null && m_mediaGroups.Count > 0)
                {
                    m_mediaGroups.Sort();

                    this.SortL1Records(this.L1Type);
                }
            }
            catch
            {
                // Don't throw
            }
        }


        /// <summary>
        /// Sort level1 tree control contents.
        /// </summary>
        /// <param name="eType">Type of level1 media to sort</param>
        protected override void Sort(EOCMediaTypes eType)
        {
            // Re-syncs only records of the given type (Unknown means all); exceptions are
            // swallowed.
            try
            {
                if (m_L1Sorter != null)
                {                    
                    this.SortL1Records(eType);
                }
            }
            catch
            {
                // Don't throw
            }
        }


        /// <summary>
        /// Sorts the media in the given tree group.
        /// </summary>
        /// <param name="eType">Tree type</param>        
        protected virtual bool SortL1Records(EOCMediaTypes eType)
        {
            // Rewrites the level-one record list into the order of the tree: every record is
            // marked Holding and the list is emptied, nodes are walked group by group and their
            // records re-added while clearing Holding, and records with no node are appended last
            // in their previous order. Example: list [A, B, C] with tree order C, A and no node
            // for B becomes [C, A, B].
            ArrayList                 holding  = null;
            CCxL1Records              records  = null;

            if (m_caseTree != null && m_caseTree.Nodes != null && m_caseDatabase != null)
            {    
                // Unknown works on the database's own list; a specific type collects only records
                // of that type into a separate list.
                if (eType == EOCMediaTypes.Unknown)
                {                    
                    records = m_caseDatabase.CxL1Records;
                }
                else
                {                    
                    records = new CCxL1Records();

                    foreach (CCxL1Record L1Rec in m_caseDatabase.CxL1Records)
                    {
                        if (L1Rec.MediaType == eType) records.AddList(L1Rec);
                    }
                }                
            }

            // False means no tree or database to work with; a list of fewer than two records is
            // already in order.
            if (records == null) return false;
            if (records.Count < 2) return true;

            holding = new ArrayList(records.Count);

            foreach (CCxL1Record L1Record in records)
            {
                holding.Add(L1Record);
                L1Record.Holding = true;
            }

            records.Clear();
          
            foreach (CVMediaTreeGroup group in m_mediaGroups)
            {
                // Unknown visits every group without resorting them; a specific type sorts its own
                // group first and stops after that group.
                if (eType == EOCMediaTypes.Unknown || eType == group.MediaType)
                {                                                  
                    if (eType != EOCMediaTypes.Unknown && group.MediaType == eType)
                    {
                        group.Sort();	
                    }

                    if (group.L1Nodes != null)
                    {
                        foreach (COCCaseTreeNode L1Node in group.L1Nodes)
                        {
                            // The Holding check keeps a record from being added twice and skips
                            // nodes whose record was not in the collected list.
                            if (L1Node.GetMediaRecord() != null && ((CCxCaseRecord)L1Node.GetMediaRecord()).Holding)
                            {                                    
                                records.AddList((CCxBaseRecord)L1Node.GetMediaRecord());
                                ((CCxCaseRecord)L1Node.GetMediaRecord()).Holding = false;
                            }                        
                        }
                    }

                    if (eType != EOCMediaTypes.Unknown && group.MediaType == eType)
                    {
                        break;
                    }                       
                }                
            }
            
            // Runs only when fewer records were re-collected than were held; records still marked
            // Holding are appended in their original order and their flag cleared.
            if (holding.Count != records.Count && holding.Count > records.Count)
            {
                foreach (CCxL1Record record in holding)
                {
                    if (record.Holding)
                    {
                        records.AddList(record);
                        record.Holding = false;
                    }
                }                
            }

            holding.Clear();
            return true;
        }        

		/// <summary>
		/// Remove the tree node corresponding to a deleted record.
		/// </summary>
		/// <param name="caseNode">Node corresponding to record which was deleted.</param>
		protected virtual void OnDeleted(COCCaseTreeNode caseNode)
		{
			// Removes one node and keeps a sensible selection; callers pass nodes already found by
			// GetNode or by searching scene children.
			COCCaseTreeNode parentNode     = null;
			COCCaseTreeNode selectNode     = null;
			CVMediaTreeGroup mediaTypGroup = null;
			
			// When the deleted node is selected the replacement is the next sibling, else the
			// previous sibling, else the parent, and is selected after removal.
			if (caseNode.Selected)
			{
				if ((selectNode = (COCCaseTreeNode)caseNode.GetSibling(NodePosition.Next)) == null)
				{
					selectNode = (COCCaseTreeNode)caseNode.GetSibling(NodePosition.Previous);
				}

				if (selectNode == null)
				{
					selectNode = (COCCaseTreeNode)caseNode.Parent;	
				}

				caseNode.Selected = false;
			}
			
			// The active node is cleared if it is the node being removed.
			if (m_caseTree.ActiveNode != null && object.ReferenceEquals(m_caseTree.ActiveNode, caseNode))
			{				
				m_caseTree.ActiveNode = null;			    
			}

            switch (caseNode.MediaLevel)
            {
                case EOCMediaLevels.L1:
                {
                    // Level-one nodes are removed through their group so the group's L1Nodes and
                    // the tree stay in step.
                    if ((mediaTypGroup = m_mediaGroups.Find(caseNode.MediaType)) != null)
                    {
                        mediaTypGroup.Remove(caseNode);
                    }
                    break;
                }

                default:
                {
			        if ((parentNode = (COCCaseTreeNode)caseNode.Parent) != null &&
                        parentNode.Nodes != null)
                    {
					    if (caseNode.Selected)
					    {
						    caseNode.Selected = false;
					    }

					    // Deeper nodes are removed from their parent's children; the parent is
					    // refreshed, and scene nodes too unless the parent is a presentation or a
					    // link.
					    parentNode.Nodes.Remove(caseNode);

					    Refresh(parentNode);
					    				    
                        if (parentNode.MediaType != EOCMediaTypes.Presentation &&
					        parentNode.MediaType != EOCMediaTypes.Link)
					    {
						    RefreshSceneNodes();
					    }
                    
				        // A scene (level two) left with no children loses its expansion indicator.
				        if (parentNode.MediaLevel == EOCMediaLevels.L2)
				        {
					        if (parentNode.Nodes.Count == 0)
					        {
						        parentNode.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Never;
					        }
			            }
                    }
                    break;
                }
            }
            
			if (selectNode != null)
			{
				m_caseTree.SetSelection(selectNode);
			}
		}
		
		/// <summary>
		/// Get the collection of nodes which correspond to scenes given case record.
		/// </summary>
		/// <param name="sceneNodes">Collection to receive scene nodes.</param>
		/// <param name="cxSource">Source case record.</param>
		/// <returns>
		/// The number of nodes found; 0 if no nodes found. 
		/// </returns>
		protected virtual long GetSceneNodes(COCCaseTreeNodes sceneNodes, CCxCaseRecord cxSource)
		{
			// Scenes are the children of loaded presentation nodes; a scene matches when its
			// source record is the same object as cxSource, compared by reference.
			CVMediaTreeGroup   mediaTypGroup = null; 
			CCxL2Record        cxScene       = null;

			if (m_mediaGroups != null) 
			{
				mediaTypGroup = m_mediaGroups.Find(EOCMediaTypes.Presentation);
			}

			// No presentation group means no scenes and a result of 0.
			if (mediaTypGroup == null) return 0;

			if (mediaTypGroup.L1Nodes != null && mediaTypGroup.L1Nodes.Count > 0)			
			{
				foreach (COCCaseTreeNode presNode in mediaTypGroup.L1Nodes)
				{
					if (presNode.Added == true && presNode.Nodes != null)					
					{
						foreach (COCCaseTreeNode child in presNode.Nodes)
						{
							if ((cxScene = (CCxL2Record)child.ICxL2) != null)
							{
								if (object.ReferenceEquals(cxScene.GetSource(), cxSource))
								{
									sceneNodes.Add(child);
								}
							}
						}

					}
				}
			}

			// Returns the size of the whole collection, so nodes already in sceneNodes before the
			// call are counted too.
			return sceneNodes.Count;
		}		
				

		/// <summary>
		/// Refresh the display text of the scene nodes.
		/// </summary>
		protected virtual void RefreshSceneNodes()
		{
			// Every child of every loaded presentation node is refreshed, which is why callers
			// reach this after any non-presentation change.
			CVMediaTreeGroup mediaTypGroup = null; 

			if (m_mediaGroups != null) mediaTypGroup = m_mediaGroups.Find(EOCMediaTypes.Presentation);
			if (mediaTypGroup == null) return;

			if (mediaTypGroup.L1Nodes != null && mediaTypGroup.L1Nodes.Count > 0)
			{
				foreach (COCCaseTreeNode presNode in mediaTypGroup.L1Nodes)
				{
					if (presNode.Added == true && presNode.Nodes != null)
					{
						foreach (COCCaseTreeNode child in presNode.Nodes)
						{
							Refresh(child);
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Find child node given a parent node and a record.
		/// </summary>
		/// <param name="parentNode">Node to begin search from.</param>
		/// <param name="ICxRecord">Record associated with the child to find.</param>
		/// <returns>
		/// Found node; null if not found.
		/// </returns>
        protected virtual COCCaseTreeNode Find(COCCaseTreeNode parentNode, ICxCaseRecord ICxRecord)
        {				
			// Children are matched by auto id rather than by reference, so a different record
			// instance with the same id still finds the node; children without a case record are
			// skipped.
			ICxCaseRecord  cxChild  = null;
			COCCaseTreeNode childNode = null;

			if (parentNode != null && parentNode.Nodes != null && parentNode.Nodes.Count > 0)
			{
				foreach (COCCaseTreeNode child in parentNode.Nodes)
				{
					if ((cxChild = child.GetCaseRecord(true)) != null)
					{
						if (ICxRecord.GetAutoId() == cxChild.GetAutoId())
						{
							childNode = child;
							break;
						}
					}
				}
			}

			// Null when the parent is null, has no children or none matches.
			return childNode;
		}

		/// <summary>
		/// Get node corresponding to the given COC object.
		/// </summary>
		/// <param name="O">COC object to find.</param>
		/// <param name="bFill">If object is found but its tree node has not been filled, then 
        /// fill the node if this argument is true.</param>
        protected virtual COCCaseTreeNode  GetNode(COCObject O, bool bFill)
        {
			// Resolves the record chain of the object, then descends the tree one level at a time:
			// group by level-one media type, level-one node by auto id, then Find at each further
			// level.
			CVMediaTreeGroup   mediaTypGroup   = null;
			COCCaseTreeNode    level1Node      = null;
			COCCaseTreeNode    level2Node      = null;
			COCCaseTreeNode    level3Node      = null;
			ICxCaseRecord             level1Record    = null;
			ICxCaseRecord             level2Record    = null;
			ICxCaseRecord             level3Record    = null;
			ICxCaseRecord             level4Record    = null;
			CCxL2Record        level2Rec       = null;


            // Objects without a level-one record have no place in the tree.
            if (O.IL1Record == null) return null;

            switch (O.MediaType)
            {
                case EOCMediaTypes.Clip:
                case EOCMediaTypes.Designation:
                    // Designations and clips are located as the scene that uses them, so their
                    // node is that scene under its presentation.
                    if ((level2Rec = base.Database.GetSceneFromSource((CCxCaseRecord)O.GetMediaRecord())) != null)
                    {
                        level1Record = level2Rec.CxL1;
                        level2Record = level2Rec;                                               
                    }
                    break;

                case EOCMediaTypes.Link:
                    // A link resolves to its scene, with the link record itself as the third
                    // level, so the link node is searched among the scene's children.
                    if ((level2Rec = base.Database.GetSceneFromLink((CCxL4Record)O.GetMediaRecord())) != null)
                    {
                        level1Record = level2Rec.CxL1;
                        level2Record = level2Rec;
                        level3Record = O.GetMediaRecord(); 
                    }
                    break;

                // Other types use the object's own level records directly.
                default:
                    level1Record = O.IL1Record;
                    level2Record = O.IL2Record;
                    level3Record = O.IL3Record;
                    break;
            }
            
			if (level1Record == null) return null;
			
			// A level-one type with no group is not displayed by this view.
			if ((mediaTypGroup = m_mediaGroups.Find(level1Record.GetMediaType())) == null) return null;

			if ((level1Node = mediaTypGroup.L1Nodes.Find(level1Record.GetAutoId())) == null) return null;
			
			// Each level stops and returns the node reached once the chain has no further record.
			if (level2Record == null) return level1Node;
			
		    // A node with no children is filled when bFill is true; otherwise the deeper node is
		    // treated as absent and null is returned.
		    if (level1Node.Nodes == null || level1Node.Nodes.Count == 0)
			{
			    if (bFill) Fill(level1Node);
				else return null;
			}

			if ((level2Node = Find(level1Node, level2Record)) == null)
			{
				return null;
			}

			if (level3Record == null) return level2Node;
			
		    if (level2Node.Nodes == null || level2Node.Nodes.Count == 0)
			{
			    if (bFill) Fill(level2Node);
				else return null;
			}

			if ((level3Node = Find(level2Node, level3Record)) == null)
			{
				return null;
			}

			if (level4Record == null) return level3Node;
			
		    if (level3Node.Nodes == null || level3Node.Nodes.Count == 0)
			{
			    if (bFill) Fill(level3Node);
				else return null;
			}
			
			return Find(level3Node, level4Record);
		}
		
		/// <summary>
		/// Add registered source folder children to corresponding media type group.
		/// </summary>
		/// <param name="srcFolder">Source folder to iterate.</param>
		protected virtual void AddRegistered(COCSourceFolder srcFolder)
		{
			// Adds a node for each folder that has a level-one record of a displayed type, adds
			// its files as children, then recurses into subfolders.
			COCCaseTreeNode       srcNode = null;
			CVMediaTreeGroup      mediaTypGroup = null;

            if (srcFolder.IL1Record != null) 
            {
    			if ((mediaTypGroup = m_mediaGroups.Find(srcFolder.IL1Record.GetMediaType())) != null)
                {
                    if ((srcNode = this.CreateNode(srcFolder)) != null)
                    {
                        try
                        {
                            // Files are added only when the group accepted the folder's node; any
                            // exception is logged with the folder path and the remaining folders
                            // are still processed.
                            if (mediaTypGroup.Add(srcNode))
                            {        
                                // Add files to source folder
                                foreach (COCSourceFile file in srcFolder.Files)
                                {
                                    AddNodeFromFile(srcNode, file);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SysEventTrigger.FireError(this, "Add", m_errFormatter.Message(8, srcFolder.FullPath), ex);
                        }
                    }			    
                }
            }
			
			// Recurse for sub folders
			if (srcFolder.SubFolders != null && srcFolder.SubFolders.Count > 0)
			{
				// Subfolders are visited even when this folder had no level-one record or failed
				// to add.
				foreach (COCSourceFolder subFolder in srcFolder.SubFolders)
				{
					AddRegistered(subFolder);
				}
			}
		}

		/// <summary>
		/// Add links to proper scene in the tree.
		/// </summary>
		/// <param name="cxParent">Parent link record (scene).</param>
		/// <param name="linkObjects">Objects associated with links.</param>
		protected virtual void AddLinks(CCxL3Record cxParent, COCObjects linkObjects)
		{
			// Links are added under every scene whose source is the given record; scenes that are
			// neither loaded nor expanded only get a CheckOnExpand indicator so their links load
			// on expansion.
			COCCaseTreeNodes sceneNodes = new COCCaseTreeNodes();
	
			if (GetSceneNodes(sceneNodes, cxParent) > 0)
			{ 
				foreach (COCCaseTreeNode sceneNode in sceneNodes)
				{
					if (sceneNode.Nodes != null)
					{
						if (sceneNode.Nodes.Count > 0 || sceneNode.Expanded)
						{					
							AddLinks(sceneNode, linkObjects);
                            Refresh(sceneNode);
						}
						else if (!sceneNode.HasExpansionIndicator)
						{
							sceneNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Add links to proper scene in the tree.
		/// </summary>
		/// <param name="sceneNode">Parent node (scene) to add to.</param>
		/// <param name="linkObjects">Objects associated with links.</param>
		protected virtual void AddLinks(COCCaseTreeNode sceneNode, COCObjects linkObjects)
		{			
			// Objects without a media record and records already present by auto id are skipped,
			// so repeated notifications do not duplicate links.
			foreach (COCObject child in linkObjects)
			{
				if (child.GetMediaRecord() != null && Find(sceneNode, child.GetMediaRecord()) == null)
				{
					AddNode(sceneNode, child.GetMediaRecord());
				}
			}
		}
		

		/// <summary>
		/// Add given media types to the tree control.
		/// </summary>
		protected virtual void Add(COCMediaTypes mediaTypes)
		{
			// Creates one root header node and one group per media type, in the order of
			// mediaTypes; nothing happens without types or a tree.
			COCCaseTreeNode     mediaTypeNode  = null;
            CVMediaTreeGroup    mediaTypGroup = null;

			if (mediaTypes == null) return;
			if (m_caseTree == null) return;            
			if (mediaTypes.Count == 0) return;

			foreach (COCMediaType mediaType in mediaTypes)
			{
				if ((mediaTypeNode = CreateNode(mediaType)) != null)
				{	
					// Header nodes get their image and no expansion indicator; the group is linked
					// to its header and given the shared level-one sorter.
					mediaTypeNode.SetProps(this.GetImage1Index(mediaTypeNode), -1);
					mediaTypeNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
					m_caseTree.Nodes.Add(mediaTypeNode);

					mediaTypGroup = new CVMediaTreeGroup(this, mediaType.L1Type);
				    m_sysEventTrigger.Attach(mediaTypGroup.SysEventTrigger);
				    mediaTypGroup.CaseTreeNode = mediaTypeNode;
					mediaTypGroup.L1Nodes.Sorter = m_L1Sorter;
					
					m_mediaGroups.Add(mediaTypGroup);
				}
			}
		}

        /// <summary>
        /// Create case tree node using media type data object
        /// </summary>
        protected virtual COCCaseTreeNode CreateNode(COCMediaType eMediaType)
        {                        
            // Checkbox style follows m_bCheckBoxesEnabled; if an exception occurs the node created
            // so far, or null, is returned.
            COCCaseTreeNode newNode = null;

            try
            {
                newNode = new COCCaseTreeNode(eMediaType.Name);
                newNode.MediaType = eMediaType.L1Type;

                if (m_bCheckBoxesEnabled)
                {
                    newNode.Override.NodeStyle = NodeStyle.CheckBox;
                }
                return newNode;
            }
            catch
            {                
                return newNode;
            }
        }


		/// <summary>
		/// Add the given level1 record to the appropriate media group. 
		/// </summary>
        /// <param name="mediaGroup">Media group to receive the node.</param>
		/// <param name="cxL1Record">Case media record to create the node.</param>
		/// <param name="bReorder">Reorder tree after set is added.</param>
		/// <returns>
		/// The node added; null if nothing was added.
		/// </returns>
        protected virtual COCCaseTreeNode Add(CVMediaTreeGroup mediaGroup, CCxL1Record cxL1Record, bool bReorder)
        {    
			// Returns the new node only when the group accepted it and all its L2 children were
			// added; otherwise null.
			COCCaseTreeNode newNode = null;
            bool bRet = false;

            try
            {
                if (mediaGroup != null && cxL1Record != null)
                {                                
					if ((newNode = this.CreateNode(cxL1Record)) != null && mediaGroup.Add(newNode))
					{
                        foreach (CCxL2Record child in cxL1Record.CxL2Records)
						{
                            this.AddNode(newNode, child);
                        }
                        
                        bRet = true;
					}
                }
            }
			catch (Exception ex)
			{
                // Errors are logged with the record's auto id instead of being thrown.
                SysEventTrigger.FireError(this, "Add", m_errFormatter.Message(9, cxL1Record.AutoId), ex);				
			}

            if (bRet == false) return null;
            return newNode;
        }

        
        /// <summary>
        /// Fill the control with the given set of records.
        /// </summary>
        /// <param name="cxL1Records">Set of level1 media records from the database.</param>
        /// <returns>
        /// True if operation is successful, false otherwise.
        /// </returns>
        protected virtual bool Fill(CCxL1Records cxL1Records)
        {             
            // Builds the tree from scratch: clear, create the groups, prepare them, add a
            // level-one node per matching record, load the groups, then re-sync the database
            // order.
            CVMediaTreeGroup  mediaTypGroup = null;
            COCCaseTreeNode   L1Node        = null;

            if (m_caseTree == null) return false;
            if (m_caseTree.Nodes == null) return false;
            if (m_mediaTypes == null) return false;

            Clear();
		    
			m_caseTree.BeginUpdate();
            Cursor.Current = Cursors.WaitCursor;

            // Unknown L1Type gives one header node per media type; a specific type gives a single
            // group with no header node, so level-one nodes sit at the root.
            if (this.L1Type == EOCMediaTypes.Unknown)
            {	
			    this.Add(m_mediaTypes);
            }
            else 
            {
                mediaTypGroup = new CVMediaTreeGroup(this, this.L1Type);
				m_sysEventTrigger.Attach(mediaTypGroup.SysEventTrigger);
                mediaTypGroup.CaseTreeNode = null;
                mediaTypGroup.L1Nodes.Sorter = m_L1Sorter;
                m_mediaGroups.Add(mediaTypGroup);
            }

            // Prepare runs before nodes are added and Load after, the same order SetCxCaseRecord
            // uses.
            m_mediaGroups.Prepare();
            
            // In UseCaseRecord mode no records are added here.
            if (cxL1Records != null && cxL1Records.Count > 0 && !this.UseCaseRecord)
            {                            
                foreach (CCxL1Record cxL1Record in cxL1Records)
                {                    
                    if (this.L1Type == EOCMediaTypes.Unknown || this.L1Type == cxL1Record.MediaType)
                    {
                        // Presentation-only views drop playlist records in MixedMedia mode and
                        // non-playlist records in DepoRun mode.
                        if (this.L1Type == EOCMediaTypes.Presentation)
                        {
                            if (this.PresentationType == EOCPresentationTypes.DepoRun)
                            {
                                if (!cxL1Record.Playlist) continue;
                            }
                            else if (this.PresentationType == EOCPresentationTypes.MixedMedia)
                            {
                                if (cxL1Record.Playlist) continue;
                            }
                        }

                        // The last group found is reused while consecutive records share a media
                        // type, avoiding a lookup per record; records with no group are skipped.
                        if (mediaTypGroup == null || mediaTypGroup.MediaType != cxL1Record.MediaType)
                        {
		                    mediaTypGroup = m_mediaGroups.Find(cxL1Record.MediaType);
                        }
                    
	                    if (mediaTypGroup != null && mediaTypGroup.L1Nodes != null)
	                    {
	                        if ((L1Node = this.CreateNode(cxL1Record)) != null)
	                        {                             
	                            mediaTypGroup.L1Nodes.Add(L1Node);    
	                        }
	                    }
                    }
                }
            }

            // Groups finish loading their nodes only after every level-one node has been created.
            this.m_mediaGroups.Load();
			            
            this.SortL1Records(EOCMediaTypes.Unknown);
			
			m_caseTree.EndUpdate();
            Cursor.Current = Cursors.Default;
            return true;
        }

					
		/// <summary>
		/// Clear the contents of the control.
		/// </summary>
		protected virtual void Clear()
		{
			// Removes all tree nodes and all groups; exceptions are swallowed so clearing never
			// throws.
			try
			{
				if (m_caseTree != null && m_caseTree.Nodes != null)
				{
					m_caseTree.Nodes.Clear();
				}
				
				if (m_mediaGroups != null)
				{
					m_mediaGroups.Clear();
				}
			}
			catch
			{
				// Don't throw
			}
		}

        /// <summary>
        /// Send current async command args to media bar instance and listen for 
        /// ui updates.
        /// </summary>
        protected override void OnAsyncCmdArgsChanged()
        {
            // Both media bars, when present, receive the same async command arguments as this
            // view.
            if (m_mediaBar != null) m_mediaBar.AsyncCmdArgs = this.AsyncCmdArgs;
            if (m_mediaBarDesktop != null) m_mediaBarDesktop.AsyncCmdArgs = this.AsyncCmdArgs;
        }

		/// <summary>
		/// Sets the visibility of the Ultrabars.
		/// </summary>
		/// <param name="bVisible">If true, visible.</param>
		protected override void SetUltraBarsVisible(bool bVisible)
		{
			// The stored flag is updated first so later calls use the same value.
			UltraToolbar toolbar = null;		
						
			m_bUltraBarsVisible = bVisible;

			/* Notebook Toolbar
			*/
			if ((toolbar = this.GetToolbar(ULTRA_KEY_NOTEBOOK_TOOLBAR)) != null)
			{
				// The notebook toolbar is always hidden in this view.
				toolbar.Visible = false;			
			}
			
			/* Media Toolbar
			*/
			if ((toolbar = this.GetToolbar(ULTRA_KEY_MEDIA_TOOLBAR)) != null)
			{
				// The media toolbar shows only in multi-type mode (L1Type Unknown) and when bars
				// are enabled; the status bar follows the flag alone.
				toolbar.Visible = (this.L1Type == EOCMediaTypes.Unknown && m_bUltraBarsVisible);
			}

			m_ctrlStatusBar.Visible = m_bUltraBarsVisible;
            	
			this.SetGoToEnabled();
		}


        /// <summary>
        /// Set the case record object. Find the node associated with the record and
        /// select it.
        /// </summary>
        /// <param name="cxCaseRecord">Record to show.</param>
        protected override void SetCxCaseRecord(CCxCaseRecord cxCaseRecord)
        {
            // In UseCaseRecord mode the tree shows only the level-one owner of the given record
            // and selects the record inside it.
            CVMediaTreeGroup mediaGroup = null;
            CCxL1Record      L1Record = null;
            COCCaseTreeNode  L1Node   = null;                               

            try
            {
                m_caseTree.BeginUpdate();

                if (cxCaseRecord != null) L1Record = GetL1Owner(cxCaseRecord);
   
                // The tree is rebuilt only when the owner differs from the record currently shown;
                // otherwise, or outside UseCaseRecord mode, the record is just selected in the
                // existing tree.
                if (this.UseCaseRecord && !object.ReferenceEquals(m_cxCaseRecord, L1Record))
                {
                    this.Clear();                    
                    m_cxCaseRecord = L1Record;

                    if (L1Record != null)
                    {
                        // L1Type follows the owner, so the single headerless group matches its
                        // media type.
                        this.L1Type = L1Record.MediaType;

                        mediaGroup = new CVMediaTreeGroup(this, L1Record.MediaType);
				        m_sysEventTrigger.Attach(mediaGroup.SysEventTrigger);
                        mediaGroup.CaseTreeNode = null;
                        mediaGroup.L1Nodes.Sorter = m_L1Sorter;
                        m_mediaGroups.Add(mediaGroup);

                        m_mediaGroups.Prepare();

                        if ((L1Node = this.CreateNode(L1Record)) != null)
                        {                             
                            mediaGroup.L1Nodes.Add(L1Node);

                            m_mediaGroups.Load();                        

                            // Selection activates the node and scrolls it into view, filling
                            // collapsed levels as needed.
                            this.Select(new COCObject(cxCaseRecord), true, true);
                        }
                    }
                }
                else
                {
                    if (cxCaseRecord != null) this.Select(new COCObject(cxCaseRecord), true, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the record's barcode, or the word null when no record was
                // given; EndUpdate runs in finally on every path.
                SysEventTrigger.FireError(this, "SetCxCaseRecord", m_errFormatter.Message(10, ((cxCaseRecord != null) ? (cxCaseRecord.GetBarcode()) : "null")), ex);
            }
            finally
            {
                m_caseTree.EndUpdate();
            }
        }

        /// <summary>
        /// Get the case records associated with the children of the given node.
        /// </summary>
        private int GetGroupCmdObjects(COCCaseTreeNode treeNode, COCObjects cmdObjects, bool bBreakOnFirst)
        {
            // Collects a command object for each level-one node of a group, but only when the node
            // passed is that group's own header node; returns the number appended.
            CVMediaTreeGroup mediaGroup = null;
            int              iTotal1   = 0;
            int              iTotal2   = 0;

            if (treeNode != null && cmdObjects != null)
            {
                iTotal1 = cmdObjects.Count;
                
                if ((mediaGroup = this.m_mediaGroups.Find(treeNode.MediaType)) != null &&
                    object.ReferenceEquals(treeNode, mediaGroup.CaseTreeNode) &&
                    mediaGroup.L1Nodes != null)
                {
                    foreach (COCCaseTreeNode L1Node in mediaGroup.L1Nodes)                    
                    {
                        cmdObjects.Add(GetCommandObject(L1Node, false));
                        // With bBreakOnFirst at most one object is added per group.
                        if (bBreakOnFirst) break;
                    }
                    
                }

                iTotal2 = cmdObjects.Count - iTotal1;
            }

            return iTotal2;
        }
        
        /// <summary>
        /// Get the level 1 owner of the given case record.
        /// </summary>
        private CCxL1Record GetL1Owner(CCxCaseRecord cxCaseRecord)
        {
            // Uses the same resolution as GetNode: designations and clips through their scene,
            // links through the scene holding them, other records through their own level-one
            // record.
            CCxL1Record      L1Record = null;
            CCxL2Record      L2Record = null;
            COCObject        cocObject = null;

            if (cxCaseRecord == null) return null;

            try
            {
                switch (cxCaseRecord.MediaType)
                {
                    case EOCMediaTypes.Clip:
                    case EOCMediaTypes.Designation:
                        if ((L2Record = base.Database.GetSceneFromSource(cxCaseRecord)) != null)
                        {
                            L1Record = L2Record.CxL1;                            
                        }
                        break;

                    case EOCMediaTypes.Link:
                        if ((L2Record = base.Database.GetSceneFromLink((CCxL4Record)cxCaseRecord)) != null)
                        {
                            L1Record = L2Record.CxL1;
                        }
                        break;

                    default:
                        cocObject = new COCObject(cxCaseRecord);
                        if (cocObject.IL1Record != null)
                        {
                            L1Record = (CCxL1Record)cocObject.IL1Record;
                        }                        
                        break;
                }
            }
            catch (Exception ex)
            {
                // Lookup failures are reported as diagnostics and yield null.
                SysEventTrigger.FireDiagnostic(this, "GetL1Owner", "Exception while attempting to extract L1 owner", ex);
            }
            
            return L1Record;
        }
        #endregion        

        #region Component Designer generated code

        /// <summary>
        /// Designer setup for the tree column set and the menu and node image lists loaded from
        /// resources; the key order sets each image's index.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVMediaTree));
            ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_caseTree
            // 
            ultraTreeColumnSet1.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.m_caseTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            // 
            // m_ctrlMenuImages
            // 
            this.m_ctrlMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlMenuImages.ImageStream")));
            this.m_ctrlMenuImages.Images.SetKeyName(0, "Preferences_Main.png");
            this.m_ctrlMenuImages.Images.SetKeyName(1, "send_to_live.png");
            this.m_ctrlMenuImages.Images.SetKeyName(2, "add-notebook.png");
            this.m_ctrlMenuImages.Images.SetKeyName(3, "double_checkmark.png");
            this.m_ctrlMenuImages.Images.SetKeyName(4, "checkmark.png");
            // 
            // m_ctrlNodeImages
            // 
            this.m_ctrlNodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlNodeImages.ImageStream")));
            this.m_ctrlNodeImages.Images.SetKeyName(0, "Auto.png");
            this.m_ctrlNodeImages.Images.SetKeyName(1, "av.png");
            this.m_ctrlNodeImages.Images.SetKeyName(2, "av_segment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(3, "Transcripts-Segment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(4, "Transcripts-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(5, "Documents.png");
            this.m_ctrlNodeImages.Images.SetKeyName(6, "folder.png");
            this.m_ctrlNodeImages.Images.SetKeyName(7, "graphic_page.png");
            this.m_ctrlNodeImages.Images.SetKeyName(8, "link_not_tuned.png");
            this.m_ctrlNodeImages.Images.SetKeyName(9, "link_tuned.png");
            this.m_ctrlNodeImages.Images.SetKeyName(10, "linked_document.png");
            this.m_ctrlNodeImages.Images.SetKeyName(11, "Manual.png");
            this.m_ctrlNodeImages.Images.SetKeyName(12, "notebook.png");
            this.m_ctrlNodeImages.Images.SetKeyName(13, "notebook_live.png");
            this.m_ctrlNodeImages.Images.SetKeyName(14, "Presentations-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(15, "scanned_page.png");
            this.m_ctrlNodeImages.Images.SetKeyName(16, "split-screen_treatment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(17, "Treatment.png");
            this.m_ctrlNodeImages.Images.SetKeyName(18, "tuned_all_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(19, "tuned_all_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(20, "tuned_none_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(21, "tuned_none_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(22, "tuned_start_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(23, "tuned_start_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(24, "tuned_stop_no_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(25, "tuned_stop_w_delay.png");
            this.m_ctrlNodeImages.Images.SetKeyName(26, "Designations-Tree.png");
            this.m_ctrlNodeImages.Images.SetKeyName(27, "pdf_page.png");
            // 
            // CVMediaTree
            // 
            this.Name = "CVMediaTree";
            ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
