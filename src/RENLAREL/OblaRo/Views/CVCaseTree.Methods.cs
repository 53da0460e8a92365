/*
 * Builds the lists of command objects that the case tree view hands to its commands, starting from
 * the tree nodes the user selected, and fires the Add command. Most command families have one
 * entry point taking the node list, which sends each node to an overload for a case record or for
 * a notebook record. Notebook overloads either follow a media entry to its source record or walk
 * their children, filling them from storage when none are loaded and clearing them again
 * afterwards. Every overload appends to one shared COCObjects passed down the calls and measures
 * what it added by comparing the list's count before and after. Node-list wrappers return null
 * instead of an empty list, so callers test for null only.
 */
using System.Windows.Forms;

//Infragistics.
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

//App Library.
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
    public partial class CVCaseTree : COCBaseView
    {
        #region Methods.
        /// <summary>
        /// Convenience overload that forwards to the three-argument GetCommandObject with its last
        /// flag false.
        /// </summary>
        protected virtual COCObject GetCommandObject(COCCaseTreeNode caseNode, bool bChildren)
        {
            return GetCommandObject(caseNode, bChildren, false);
        }

        /// <summary>
        /// Forwards to the three-argument overload with both flags false, the same call as the
        /// two-argument overload with bChildren false.
        /// </summary>
        protected virtual COCObject GetCommandObject(COCCaseTreeNode caseNode)
        {
            return GetCommandObject(caseNode, false, false);
        }

        /// <summary>
        /// Fires the Add command to put sourceObjects under the selected node, returning false when
        /// nothing is fired. Insert mode needs a Scene that has a parent and targets that parent.
        /// Append mode needs a Presentation and targets the node itself. Any other node type leaves
        /// cmdObject null and returns false.
        /// </summary>
        protected virtual bool Add(COCCaseTreeNode selectedNode, COCObjects sourceObjects, bool bInsert, bool bBefore)
        {
            COCCommandParameters cmdParameters = null;
            COCObject cmdObject = null;
            bool bResult = false;

            if (selectedNode == null)
                return false;

            if (sourceObjects == null)
                return false;

            // Sources holding no media are refused here, before any command object or parameter is
            // built.
            if (!sourceObjects.ContainsMedia(true))
                return false;

            cmdParameters =
                new COCCommandParameters();
            // This parameter goes with every Add fired from this method, in insert mode and append
            // mode alike.
            cmdParameters.Add("AddDeSelectSource", true);

            if (bInsert == true)
            {
                // The command target is the parent presentation, and the scene next to which the
                // new items go rides along as its sub-object. bBefore chooses which side of that
                // scene they go on.
                if (selectedNode.Parent != null && selectedNode.MediaType == EOCMediaTypes.Scene)
                {
                    cmdParameters.Add(EOCCommandParameters.Before, bBefore);
                    cmdObject = GetCommandObject((COCCaseTreeNode)selectedNode.Parent, false);
                    cmdObject.SubObjects.Add(
                        GetCommandObject((COCCaseTreeNode)selectedNode, false)
                        );
                } // End if Parent && L2.
            } // End if insert.
            else
            {
                // Appending only works onto a presentation. A scene selected in append mode falls
                // through with cmdObject still null.
                if (selectedNode.MediaType == EOCMediaTypes.Presentation)
                    cmdObject =
                        GetCommandObject(
                            (COCCaseTreeNode)selectedNode, false);
            } //End if append.

            // And fire the command.
            if (cmdObject != null)
            {
                // Add the source objects.
                Pack(sourceObjects, true, cmdObject.SourceObjects);

                // Exec the cmd.
                bResult = FireCommand(EOCCommands.Add, cmdObject, cmdParameters);
            } // End if cmdObject.

            // Stays false when no command object was built. Otherwise it holds whatever
            // FireCommand reported.
            return bResult;
        }

        /// <summary>
        /// Returns false whatever the arguments and moves nothing. Because it is virtual, a derived
        /// view can supply the move.
        /// </summary>
        protected virtual bool MoveTo(COCCaseTreeNode destinationNode, COCObjects moveObjects, bool bInto, bool bBefore)
        {
            return false;
        }
        #endregion

        #region Protected Methods.
        //
        // Return the instance of the UltraToolbarsManager.
        //
        protected override UltraToolbarsManager GetToolbarsManager()
        {
            // Hands the base view the toolbar manager control held by this view.
            return this.m_ctrlToolbar;
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Print.
        protected virtual COCObjects GetCmdPrintObjects(COCCaseTreeNodes treeNodes)
        {
            // Only the first node is checked, and the whole list is then printed or refused as a
            // unit. If node 0 is a clip, nothing prints, even when later nodes are not clips.
            COCObjects cmdObjects = null;
            COCCaseTreeNodes printNodes = null;

            if (treeNodes == null)
                return null;

            if (treeNodes.Count == 0)
                return null;

            // Check clip list.
            if (treeNodes[0].ICxL1 != null)
            {
                // Any L1 media type other than Clip qualifies. For example, a first node that is a
                // presentation lets the full selection through to GetCommandObjects.
                if (treeNodes[0].ICxL1.GetMediaType() != EOCMediaTypes.Clip)
                    printNodes = treeNodes;
            }
            else if (treeNodes[0].ICxNotebook != null)
                printNodes = treeNodes;

            // Fill command objects.
            if (printNodes != null)
                cmdObjects =
                    GetCommandObjects(printNodes, false);

            // Null when the list was refused, or when the first node has neither an L1 record nor
            // a notebook entry.
            return cmdObjects;
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Common set of flat objects for export.
        protected virtual COCObjects GetCmdExportObjects(
            COCCaseTreeNodes caseNodes, 
            EOCExportFormats eFormat,
            bool bBreakOnFirst)
        {
            // Allocated before the argument checks. An early null return simply drops the empty
            // list.
            COCObjects cmdObjects = new COCObjects();
            COCObject cmdObject = null;

            if (caseNodes == null)
                return null;

            if (caseNodes.Count == 0)
                return null;

            foreach (COCCaseTreeNode caseNode in caseNodes)
            {
                // Nodes that carry a media record are judged only by that record. The notebook
                // branch below is reached only for nodes with no media record.
                if (caseNode.GetMediaRecord() != null)
                {
                    // PDF
                    switch(eFormat)
                    {
                        // These five formats take presentations only. Scenes and other media types
                        // under them add nothing, and any other format adds nothing for a media
                        // node.
                        case EOCExportFormats.AsciiPresentation:
                        case EOCExportFormats.XMLPresentation:
                        case EOCExportFormats.EDL:
                        case EOCExportFormats.Video:
                        case EOCExportFormats.TextMap:
                            // A selected scene does not bring in its parent presentation here,
                            // unlike the presentation and report builders.
                            if (caseNode.MediaType == EOCMediaTypes.Presentation)
                            {
                                cmdObject =
                                    GetCommandObject(caseNode, false);
                                cmdObjects.Add(cmdObject);
                            } // End if L1.
                        break;
                    } // End Switch.
                } // End if Media.
                else if (caseNode.ICxNotebook != null)
                {
                    switch (eFormat)
                    {
                        // A notebook node is accepted for both notebook formats and presentation
                        // formats. It is added as a whole, without unfolding its contents.
                        case EOCExportFormats.AsciiNotebook:
                        case EOCExportFormats.XMLNotebook:
                            // Get the node.
                            cmdObject =
                                GetCommandObject(caseNode, false);
                            cmdObjects.Add(cmdObject);
                        break;
                        case EOCExportFormats.AsciiPresentation:
                        case EOCExportFormats.XMLPresentation:
                        case EOCExportFormats.EDL:
                        case EOCExportFormats.Video:
                        case EOCExportFormats.TextMap:
                            // Get the node.
                            cmdObject =
                                GetCommandObject(caseNode, false);
                            cmdObjects.Add(cmdObject);
                        break;
                    } // End switch.
                } // End if notebook.
                        
                // With bBreakOnFirst, the loop stops once the list holds one object, which lets
                // callers test cheaply whether the command applies.
                if (bBreakOnFirst == true &&
                    cmdObjects.Count > 0)
                    break;
            } // End foreach.

            // Return.
            if (cmdObjects.Count > 0)
                return cmdObjects;

            // Null also covers a non-empty selection in which no node matched the format.
            return null;
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Common set of flat objects for the Designation command.
        protected virtual COCObjects GetCmdDesignationObjects(
            COCCaseTreeNodes caseNodes,
            bool bBreakOnFirst)
        {
            // Collects the scenes whose source is a video designation, unfolding presentations and
            // notebooks on the way down.
            COCObjects cmdObjects = null;

            if (caseNodes == null)
                return null;

            if (caseNodes.Count == 0)
                return null;

            cmdObjects = new COCObjects();
            foreach (COCCaseTreeNode caseNode in caseNodes)
            {
                // The record is cast to CCxCaseRecord and goes to the record overload. Nodes with
                // neither a record nor a notebook are passed over.
                if (caseNode.GetMediaRecord() != null)
                    GetCmdDesignationObjects(
                        (CCxCaseRecord)caseNode.GetMediaRecord(),
                        cmdObjects,
                        bBreakOnFirst);
                else if (caseNode.ICxNotebook != null)
                    GetCmdDesignationObjects(
                        (CCxNotebookRecord)caseNode.ICxNotebook, cmdObjects, bBreakOnFirst);

                // The early stop acts between selected nodes only. A single notebook still walks
                // its entire subtree before this check runs.
                if (bBreakOnFirst == true &&
                    cmdObjects.Count > 0)
                    break;
            } // End foreach.

            // Return.
            if (cmdObjects != null &&
                cmdObjects.Count > 0)
                return cmdObjects;

            return null;
        }

        /// <summary>
        /// Presentations unfold into their scenes. Only scenes are ever tested against the
        /// designation rule.
        /// </summary>
        protected virtual int GetCmdDesignationObjects(
            CCxCaseRecord caseRecord,
            COCObjects cmdObjects,
            bool bBreakOnFirst)
        {
            int iCommandCount = 0;

            CCxCaseRecord cxScene = null;
            CCxL1Record cx1 = null;
            CCxL3Record cx3 = null;
            COCObject cmdObject = null;

            if (caseRecord.MediaType == EOCMediaTypes.Presentation)
            {
                // In break-on-first mode the presentation itself stands in as the one object, so
                // its scenes are not loaded or tested.
                if (bBreakOnFirst == true)
                {
                    cmdObjects.Add(new COCObject(caseRecord));
                } // End if break on first.
                else
                {
                    cx1 = (CCxL1Record)caseRecord;
                    // Scenes are loaded only when none are in memory yet. Unlike the notebook
                    // overloads, this method does not clear them afterwards.
                    if (cx1.CxL2Records.Count == 0)
                        cx1.Fill();

                    foreach (CCxL2Record cxL2 in cx1.CxL2Records)
                        GetCmdDesignationObjects(
                            cxL2, cmdObjects, bBreakOnFirst);
                } // End if break no first.
            } // End if L1.
            else if (caseRecord.MediaType == EOCMediaTypes.Scene)
            {
                // Check scene.
                cxScene = ((CCxL2Record)caseRecord).GetSource();
                // A scene qualifies only when its source is a designation record and that record
                // is marked as a video designation. Every other scene adds nothing.
                if (cxScene != null &&
                    cxScene.MediaType == EOCMediaTypes.Designation)
                {
                    cx3 = (CCxL3Record)cxScene;
                    if (cx3.IsVideoDesignation == true)
                    {
                        // The object wraps the scene, not its designation, and is added before its
                        // owner is set, so the list entry carries that owner.
                        cmdObject =
                            new COCObject(caseRecord);

                        // Add the command object.
                        cmdObjects.Add(cmdObject);

                        // Get the limit highlighter.
                        if (cx3.CxLimit != null)
                            cmdObject.Owner1 = cx3.CxLimit.CxHighlighter;
                    } // End if designation allowed.
                } // End if comment.
            } // End if L2.

            return (cmdObjects.Count - iCommandCount);
        }

        protected virtual int GetCmdDesignationObjects(
            CCxNotebookRecord cxNotebook,
            COCObjects cmdObjects,
            bool bBreakOnFirst)
        {
            int iCommandCount = 0;
            bool bLoaded = false;

            // The count is taken before any descent, so the return value is the number of objects
            // this notebook's subtree added.
            iCommandCount = cmdObjects.Count;

            // A media entry stands for one case record, and that record's source is passed to the
            // case-record overload. A media entry with no source adds nothing.
            if (cxNotebook.IsMedia() == true)
            {
                if (cxNotebook.CxSource != null)
                    GetCmdDesignationObjects(
                        cxNotebook.CxSource, cmdObjects, bBreakOnFirst);
            } // End if Media.
            else if (cxNotebook.ChildCount > 0)
            {
                // ChildCount can be above zero while CxChildren is empty, which means the children
                // are not loaded yet. Only in that case are they filled here.
                if (cxNotebook.CxChildren.Count == 0)
                {
                    cxNotebook.Fill();
                    bLoaded = true;
                } // End if children.

                // Each child recurses through this same overload, so nested folders are searched
                // at any depth.
                foreach (CCxNotebookRecord cx in cxNotebook.CxChildren)
                    GetCmdDesignationObjects(cx, cmdObjects, bBreakOnFirst);
            
                // Clear children.
                if (bLoaded == true)
                    cxNotebook.CxChildren.Clear();
            } // End if child count.

            // For example, a list holding 2 objects that grows to 5 while this notebook is walked
            // returns 3.
            return (cmdObjects.Count - iCommandCount);
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Scenes.
        protected virtual COCObjects GetCmdSceneObjects(
            COCCaseTreeNodes caseNodes,
            bool bSkipPlaylists,
            bool bBreakOnFirst)
        {
            // Collects scene objects from the selection. With bSkipPlaylists set, presentations
            // that are playlists, and their scenes, are left out.
            COCObjects cmdObjects = null;

            if (caseNodes == null)
                return null;

            if (caseNodes.Count == 0)
                return null;

            cmdObjects = new COCObjects();
            foreach (COCCaseTreeNode caseNode in caseNodes)
            {
                if (caseNode.GetMediaRecord() != null)
                    GetCmdSceneObjects(
                        (CCxCaseRecord)caseNode.GetMediaRecord(),
                        cmdObjects,
                        bSkipPlaylists,
                        bBreakOnFirst);
                else if (caseNode.ICxNotebook != null)
                    GetCmdSceneObjects(
                        (CCxNotebookRecord)caseNode.ICxNotebook,
                        cmdObjects, bSkipPlaylists, bBreakOnFirst);

                // Stops after the first node that contributed, but only when bBreakOnFirst is set.
                if (bBreakOnFirst == true &&
                    cmdObjects.Count > 0)
                    break;
            } // End foreach.

            // Return.
            if (cmdObjects != null &&
                cmdObjects.Count > 0)
                return cmdObjects;

            return null;
        }

        // Scenes.
        protected virtual int GetCmdSceneObjects(
            CCxCaseRecord caseRecord,
            COCObjects cmdObjects,
            bool bSkipPlaylists,
            bool bBreakOnFirst)
        {
            // Presentations unfold to their scenes; scenes are added directly. Other media types
            // add nothing.
            int iCommandCount = 0;
            CCxL1Record cx1 = null;
            CCxL2Record cx2 = null;
            COCObject cmdObject = null;

            if (caseRecord.MediaType == EOCMediaTypes.Presentation)
            {
                cx1 = (CCxL1Record)caseRecord;
                // The playlist test is made on the presentation before any scene is loaded, so a
                // skipped playlist is never filled.
                if (bSkipPlaylists == false ||
                    cx1.Playlist == false)
                {
                    if (bBreakOnFirst == true)
                    {
                        // As in the designation builder, break-on-first adds the presentation
                        // object itself, without loading or checking its scenes.
                        cmdObjects.Add(new COCObject(cx1));
                    } // End if break on first.
                    else
                    {
                        // Scenes are filled only when none are loaded, and they stay loaded after
                        // the walk.
                        if (cx1.CxL2Records.Count == 0)
                            cx1.Fill();

                        foreach (CCxL2Record cx in cx1.CxL2Records)
                            GetCmdSceneObjects(cx, cmdObjects, bSkipPlaylists, bBreakOnFirst);
                    } // End if continue.
                } // End if not playlist.
            } // End if CCxL1Record.
            else if (caseRecord.MediaType == EOCMediaTypes.Scene)
            {
                cx2 = (CCxL2Record)caseRecord;
                // The playlist rule for a scene is read from its owning presentation through CxL1,
                // so a selected scene of a playlist is skipped as well.
                cx1 = cx2.CxL1;
                if (bSkipPlaylists == false ||
                    cx1.Playlist == false)
                {
                    cmdObject = new COCObject(cx2);

                    // Add the command object.
                    cmdObjects.Add(cmdObject);
                } // End if not playlist.
            } // End if CCxL2Record.

            return (cmdObjects.Count - iCommandCount);
        }

        protected virtual int GetCmdSceneObjects(
            CCxNotebookRecord cxNotebook,
            COCObjects cmdObjects,
            bool bSkipPlaylists,
            bool bBreakOnFirst)
        {
            int iCommandCount = 0;
            bool bLoaded = false;

            // The baseline is captured first, so the return value counts only additions made under
            // this notebook.
            iCommandCount = cmdObjects.Count;

            if (cxNotebook.IsMedia() == true)
            {
                // A media entry is replaced by its source record, which then follows the
                // presentation or scene rules above.
                if (cxNotebook.CxSource != null)
                    GetCmdSceneObjects(
                        cxNotebook.CxSource, cmdObjects, bSkipPlaylists, bBreakOnFirst);
            } // End if Media.
            else if (cxNotebook.ChildCount > 0)
            {
                if (cxNotebook.CxChildren.Count == 0)
                {
                    // bLoaded records that this call did the fill, so the same call can undo it
                    // below.
                    cxNotebook.Fill();
                    bLoaded = true;
                } // End if children.

                foreach (CCxNotebookRecord cx in cxNotebook.CxChildren)
                    GetCmdSceneObjects(cx, cmdObjects, bSkipPlaylists, bBreakOnFirst);
            
                // Clear children.
                if (bLoaded == true)
                    cxNotebook.CxChildren.Clear();
            } // End if child count.

            return (cmdObjects.Count - iCommandCount);
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Selected nodes to Case Presentation objects.
        protected virtual int GetCmdPresentationObjects(
            COCCaseTreeNodes caseNodes, 
            COCObjects cmdObjects, 
            bool bAllowScenes,
            bool bBreakOnFirst)
        {
            // Appends presentation objects for the selection into a list the caller supplies, and
            // returns how many were added.
            int iCommandCount = 0;
            int iCmdCount = 0;

            // A null or empty selection, or a null target list, returns zero and leaves the list
            // untouched.
            if (caseNodes != null && 
                caseNodes.Count > 0 &&
                cmdObjects != null)
            {
                iCommandCount = cmdObjects.Count;
                foreach (COCCaseTreeNode caseNode in caseNodes)
                {
                    if (caseNode.GetMediaRecord() != null)
                        GetCmdPresentationObjects(
                            (CCxCaseRecord)caseNode.GetMediaRecord(),
                            cmdObjects,
                            bAllowScenes,
                            bBreakOnFirst);
                    else if (caseNode.ICxNotebook != null)
                        GetCmdPresentationObjects(
                            (CCxNotebookRecord)caseNode.ICxNotebook,
                            cmdObjects, bAllowScenes, bBreakOnFirst);

                    // This checks the list's total count, so an early stop also fires when the
                    // caller's list already held objects before the call.
                    if (bBreakOnFirst == true &&
                        cmdObjects.Count > 0)
                        break;
                } // End foreach.

                // The count added is the list's size now minus its size on entry. For example, a
                // list going from 1 to 4 returns 3.
                iCmdCount = cmdObjects.Count - iCommandCount;
            } // End if count.

            return iCmdCount;
        }

        /// <summary>
        /// Wrapper that allocates a fresh list, fills it through the list-filling overload, and
        /// returns null when nothing was added.
        /// </summary>
        protected virtual COCObjects GetCmdPresentationObjects(
            COCCaseTreeNodes caseNodes,
            bool bAllowScenes,
            bool bBreakOnFirst)
        {
            COCObjects cmdObjects = null;

            if (caseNodes != null && caseNodes.Count > 0)
            {
                // Allocate.
                cmdObjects = new COCObjects();

                // Get objects.
                GetCmdPresentationObjects(
                    caseNodes, cmdObjects, bAllowScenes, bBreakOnFirst);
            } // End if caseNodes.

            // If any in the list, then return.
            if (cmdObjects != null && cmdObjects.Count > 0)
                return cmdObjects;
            
            return null;
        }
        
        // Record to Case Presentation objects.
        protected virtual int GetCmdPresentationObjects(
            CCxCaseRecord caseRecord, 
            COCObjects cmdObjects,
            bool bAllowScenes,
            bool bBreakOnFirst)
        {
            int iCommandCount = 0;

            // A presentation maps to itself. A scene maps to its parent presentation, but only
            // when bAllowScenes is set and the parent exists.
            if (caseRecord.MediaType == EOCMediaTypes.Presentation)
            {
                cmdObjects.Add(new COCObject(caseRecord));
            } // End if L1.
            else if (caseRecord.MediaType == EOCMediaTypes.Scene)
            {
                if (bAllowScenes == true)
                {
                    // No duplicate check is made here. Two selected scenes of one presentation
                    // therefore add that presentation twice.
                    if (caseRecord.GetParent() != null)
                        cmdObjects.Add(
                            new COCObject(caseRecord.GetParent()));
                } // End if L2 scenes allowed.
            } // End if L2.

            return cmdObjects.Count - iCommandCount;
        }
        
        // Notebook to Case Presentation objects.
        protected virtual int GetCmdPresentationObjects(
            CCxNotebookRecord cxNotebook,
            COCObjects cmdObjects,
            bool bAllowScenes,
            bool bBreakOnFirst)
        {
            int iCommandCount = 0;
            bool bLoaded = false;

            // Add media or children.
            iCommandCount = cmdObjects.Count;

            if (cxNotebook.IsMedia() == true)
            {
                if (cxNotebook.CxSource != null)
                    GetCmdPresentationObjects(
                        cxNotebook.CxSource, 
                        cmdObjects, 
                        bAllowScenes, 
                        bBreakOnFirst);
            } // End if Media.
            else if (cxNotebook.ChildCount > 0)
            {
                // Children are loaded on demand, and bLoaded marks that this call did the loading.
                if (cxNotebook.CxChildren.Count == 0)
                {
                    cxNotebook.Fill();
                    bLoaded = true;
                } // End if children.

                foreach (CCxNotebookRecord cx in cxNotebook.CxChildren)
                    GetCmdPresentationObjects(
                        cx, cmdObjects, bAllowScenes, bBreakOnFirst);

                // Clear children.
                if (bLoaded == true)
                    cxNotebook.CxChildren.Clear();
            } // End if child count.

            return cmdObjects.Count - iCommandCount;
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Common set of flat objects for the Report command.
        protected virtual int GetCmdReportObjects(
            COCCaseTreeNodes caseNodes, 
            COCObjects cmdObjects,
            EOCReportTypes eReportType,
            bool bBreakOnFirst)
        {
            // Appends report target objects for the selection into the caller's list and returns
            // how many were added.
            int iCommandCount = 0;
            int iCmdCount = 0;

            // If either input is missing or the selection is empty, the list is not touched and
            // zero is returned.
            if (caseNodes != null && 
                caseNodes.Count > 0 &&
                cmdObjects != null)
            {
                iCommandCount = cmdObjects.Count;
                foreach (COCCaseTreeNode caseNode in caseNodes)
                {
                    if (caseNode.GetMediaRecord() != null)
                        GetCmdReportObjects(
                            (CCxCaseRecord)caseNode.GetMediaRecord(),
                            cmdObjects, eReportType, bBreakOnFirst);
                    else if (caseNode.ICxNotebook != null)
                        GetCmdReportObjects(
                            (CCxNotebookRecord)caseNode.ICxNotebook,
                            cmdObjects, eReportType, bBreakOnFirst);

                    // With bBreakOnFirst, the walk ends after the first node that leaves the list
                    // non-empty.
                    if (bBreakOnFirst == true &&
                        cmdObjects.Count > 0)
                        break;
                } // End foreach.

                iCmdCount = cmdObjects.Count - iCommandCount;
            } // End if count.

            return iCmdCount;
        }

        /// <summary>
        /// Allocates the list, fills it through the list-filling overload, and returns it, or null
        /// if nothing qualified.
        /// </summary>
        protected virtual COCObjects GetCmdReportObjects(
            COCCaseTreeNodes caseNodes,
            EOCReportTypes eReportType,
            bool bBreakOnFirst)
        {
            COCObjects cmdObjects = null;

            if (caseNodes != null && caseNodes.Count > 0)
            {
                // Allocate.
                cmdObjects = new COCObjects();

                // Get objects.
                GetCmdReportObjects(
                    caseNodes, cmdObjects, eReportType, bBreakOnFirst);
            } // End if caseNodes.

            // If any in the list, then return.
            if (cmdObjects != null && cmdObjects.Count > 0)
                return cmdObjects;
            
            return null;
        }
        
        protected virtual int GetCmdReportObjects(
            CCxCaseRecord caseRecord, 
            COCObjects cmdObjects,
            EOCReportTypes eReportType,
            bool bBreakOnFirst)
        {
            // The media type is mapped to at most one report target, and that target is added only
            // if it is not already in the list.
            COCObject cmdObject = null;
            int iCommandCount = cmdObjects.Count;

            // Check media type.
            switch(caseRecord.MediaType)
            {
                case EOCMediaTypes.Presentation:
                    cmdObject = new COCObject(caseRecord);
                break;

                case EOCMediaTypes.Scene:
                    // A scene is reported through its parent presentation.
                    cmdObject = new COCObject(caseRecord.GetParent());
                break;

                case EOCMediaTypes.Clip:
                    // A clip is a report target only for transcript reports. Every other report
                    // type drops it.
                    if (eReportType == EOCReportTypes.Transcript)
                        cmdObject = new COCObject(caseRecord);
                break;

                case EOCMediaTypes.Link:
                    // A link counts only for transcript reports, and only when its parent is a
                    // clip. The parent clip then becomes the target.
                    if (eReportType == EOCReportTypes.Transcript &&
                        caseRecord.GetParent().MediaType == EOCMediaTypes.Clip)
                        cmdObject = 
                            new COCObject(caseRecord.GetParent());
                break;
            } // End Switch.

            // Add Case object.
            if (cmdObject != null &&
                cmdObjects.Find(cmdObject.GetMediaRecord()) == null)
                    cmdObjects.Add(cmdObject);

            // Returns 1 when a new target was added, and 0 when nothing mapped or the target was
            // already present.
            return (cmdObjects.Count - iCommandCount);
        }
        
        protected virtual int GetCmdReportObjects(
            CCxNotebookRecord cxNotebook, 
            COCObjects cmdObjects,
            EOCReportTypes eReportType,
            bool bBreakOnFirst)
        {
            // The baseline is read on entry, so the result counts every addition made during this
            // notebook's walk.
            int iCommandCount = cmdObjects.Count;
            bool bLoaded = false;

            // A media entry is sent on to its source case record, which then follows the
            // media-type rules of the case-record overload.
            if (cxNotebook.IsMedia() == true)
            {
                if (cxNotebook.CxSource != null)
                    GetCmdReportObjects(
                        cxNotebook.CxSource, cmdObjects, eReportType, bBreakOnFirst);
            } // Media.
            else if (cxNotebook.ChildCount > 0)
            {
                // Children that are not in memory are filled here, and bLoaded records that this
                // call did it.
                if (cxNotebook.CxChildren.Count == 0)
                {
                    cxNotebook.Fill();
                    bLoaded = true;
                } // End if loaded.

                foreach (CCxNotebookRecord cx in cxNotebook.CxChildren)
                    GetCmdReportObjects(
                        cx,  cmdObjects, eReportType, bBreakOnFirst);

                // Unload.
                if (bLoaded == true)
                    cxNotebook.CxChildren.Clear();
            } // End children count.

            return (cmdObjects.Count - iCommandCount);
        }

        //------------------------------------------------------------
        //
        // Common Command objects.
        //
        //------------------------------------------------------------
        // Selected nodes to Case Scrubber objects.
        protected virtual int GetCmdScrubberObjects(
            COCCaseTreeNodes caseNodes, 
            COCObjects cmdObjects, 
            ECaseTreeCommands eCommand,
            bool bExpandDocuments,
            bool bBreakOnFirst)
        {
            // Appends objects for the scrubber for the selection into the caller's list, and
            // returns how many were added.
            int iCommandCount = 0;
            int iCmdCount = 0;

            // Missing inputs or an empty selection give zero, and the list is left unchanged.
            if (caseNodes != null && 
                caseNodes.Count > 0 &&
                cmdObjects != null)
            {
                iCommandCount = cmdObjects.Count;
                foreach (COCCaseTreeNode caseNode in caseNodes)
                {
                    if (caseNode.GetMediaRecord() != null)
                        GetCmdScrubberObjects(
                            (CCxCaseRecord)caseNode.GetMediaRecord(),
                            cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst);
                    else if (caseNode.ICxNotebook != null)
                        GetCmdScrubberObjects(
                            (CCxNotebookRecord)caseNode.ICxNotebook,
                            cmdObjects, eCommand, bExpandDocuments, bBreakOnFirst);

                    // This stops between selected nodes. The unfolding inside each record has its
                    // own break-on-first handling.
                    if (bBreakOnFirst == true &&
                        cmdObjects.Count > 0)
                        break;
                } // End foreach.

                iCmdCount = cmdObjects.Count - iCommandCount;
            } // End if count.

            return iCmdCount;
        }

        // Record to Case Scrubber objects.
        protected virtual int GetCmdScrubberObjects(
            CCxCaseRecord caseRecord, 
            COCObjects cmdObjects,
            ECaseTreeCommands eCommand,
            bool bExpandDocuments,
            bool bBreakOnFirst)
        {
            // Each media type is mapped to at most one object here, or sent on to related records.
            // The final add skips anything the list already holds.
            COCObject cmdObject = null;
            int iCommandCount = cmdObjects.Count;

            // Check media type.
            switch(caseRecord.MediaType)
            {
                case EOCMediaTypes.Document:
                    // When expanding, the document is treated as a CCxL1Record and its child L2
                    // records are loaded on demand. Each child then goes back through this switch
                    // by its own media type.
                    if (bExpandDocuments == true)
                    {
                        // Check if loaded.
                        if (((CCxL1Record)caseRecord).CxL2Records.Count == 0)
                            ((CCxL1Record)caseRecord).Fill();

                        foreach (CCxL2Record cx2 in ((CCxL1Record)caseRecord).CxL2Records)
                        {
                            // Children are sent with expand and break-on-first both off. Only this
                            // loop's own break acts, and it stops after the first child.
                            GetCmdScrubberObjects(cx2, cmdObjects, eCommand, false, false);
                            if (bBreakOnFirst == true)
                                break;
                        } // End foreach.
                    } // End if expand.
                    else
                    {
                        // Goto to L2.
                        cmdObject = new COCObject(caseRecord);
                    } // End if no expand.
                break;

                case EOCMediaTypes.Treatment:
                    // Goto to stack.
                    cmdObject = new COCObject(caseRecord);
                break;

                case EOCMediaTypes.Page:
                    // Goto to L1.
                    cmdObject = new COCObject(caseRecord.GetParent());
                break;

                case EOCMediaTypes.Scene:
                    // Goto the source.
                    if (((CCxL2Record)caseRecord).CxSource != null) 
                    {
                        // Unfold source.
                        GetCmdScrubberObjects(
                            ((CCxL2Record)caseRecord).CxSource,
                            cmdObjects, eCommand, 
                            bExpandDocuments, bBreakOnFirst);
                    }
                break;

                case EOCMediaTypes.Presentation:
                    // Check if loaded.
                    if (((CCxL1Record)caseRecord).CxL2Records.Count == 0)
                        ((CCxL1Record)caseRecord).Fill();

                    foreach (CCxL2Record cx2 in ((CCxL1Record)caseRecord).CxL2Records)
                    {
                        // Each scene is sent on with both flags off, so it unfolds to its source,
                        // and with bBreakOnFirst set only the first scene is used.
                        GetCmdScrubberObjects(cx2, cmdObjects, eCommand, false, false);
                        if (bBreakOnFirst == true)
                            break;
                    } // End foreach.
                break;

                case EOCMediaTypes.Link:
                    // Goto the source.
                    if (((CCxL4Record)caseRecord).GetSource() != null)
                    {
                        // Unfold source.
                        GetCmdScrubberObjects(
                            ((CCxL4Record)caseRecord).GetSource(),
                            cmdObjects, eCommand,
                            bExpandDocuments, bBreakOnFirst);
                    }
                break;
            } // End Switch.

            // Add Case object.
            if (cmdObject != null &&
                cmdObjects.Find(cmdObject.GetMediaRecord()) == null)
                    cmdObjects.Add(cmdObject);

            // Because the baseline was taken on entry, the count includes objects added by the
            // recursive unfolding as well as any direct target.
            return (cmdObjects.Count - iCommandCount);
        }
        #endregion
    } // End Class.
} // End Namespace.
