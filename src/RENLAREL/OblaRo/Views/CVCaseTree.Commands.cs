/*
 * Handles the case tree's command callbacks. Each OnCmd method turns the selected tree nodes into
 * COCObject wrappers, changes record fields or chooses parameters, and then raises a command
 * through the base view's FireCommand. The GetCommandObject family builds those wrappers. It
 * copies a node's notebook, its L1–L4 records and its media type, adds a chain of parent objects,
 * and can add the whole subtree as SubObjects. Record edits go out as Update commands, with the
 * designation (L3) record sent before the scene (L2) record that uses it. Some handlers drop
 * exceptions silently, others report them through m_sysEventTrigger, and the display and sort
 * toggles do nothing while m_bIgnoreChecked is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Boxes;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.Views
{
    public partial class CVCaseTree : RENLAREL.OblaRo.Base.Views.COCBaseView
    {
        //Command event callback section

        protected virtual void OnCmdAssignHighlighter(COCCaseTreeNodes caseNodes, int iCommand)
        {
            COCObjects cocObjs = null;
            CCxL2Record cxL2Rec = null;
            CCxL3Record cxL3Rec = null;
            CCxHighlighter aHighlighter = null;
            COCCommandParameters cmdParameters = null;

            int index = 0;

            if ((m_caseDatabase != null) && (m_caseDatabase.CxHighlighters != null))
            {
                // Command ids map onto the database's highlighter list by offset: iCommand 71
                // selects index 0 and 73 selects index 2. Ids below 71 or past the end of the list
                // leave aHighlighter null, which ends in the "Unable to locate" warning below.
                index = iCommand - 71;
                if ((index >= 0) && (index < m_caseDatabase.CxHighlighters.Count))
                {
                    aHighlighter = m_caseDatabase.CxHighlighters[index] as CCxHighlighter;
                }
            }

            if (aHighlighter != null)
            {
                // Only deposition video designations can take a highlighter here. A null or empty
                // result means the selection has none, and the user is warned.
                cocObjs = this.GetCmdDesignationObjects(caseNodes, false);

                if ((cocObjs != null) && (cocObjs.Count > 0))
                {
                    cmdParameters = new COCCommandParameters();
                    // DataChangedOnly is passed only with the designation update. The scene update
                    // that follows carries no parameters.
                    cmdParameters.Add("DataChangedOnly", true);

                    foreach (COCObject cocObj in cocObjs)
                    {
                        cxL2Rec = cocObj.GetMediaRecord() as CCxL2Record;

                        // The highlighter is stored on the limit of the designation (L3) record
                        // that is the scene's source. Scenes whose source has any other media type
                        // are skipped.
                        if ((cxL2Rec != null) && (cxL2Rec.GetSource() != null) && (cxL2Rec.GetSource().MediaType == EOCMediaTypes.Designation))
                        {
                            cxL3Rec = cxL2Rec.GetSource() as CCxL3Record;
                            // A designation with no limit, or whose limit already has this
                            // highlighter's AutoId, is left alone, so no Update is raised for it.
                            if ((cxL3Rec.GetCxLimit() != null) && (cxL3Rec.GetCxLimit().HighlighterId != aHighlighter.AutoId))
                            {
                                // Both the object reference and its AutoId are set, so the limit's
                                // in-memory link and its stored id stay in step.
                                cxL3Rec.GetCxLimit().CxHighlighter = aHighlighter;
                                cxL3Rec.GetCxLimit().HighlighterId = aHighlighter.AutoId;

                                // For each changed scene the designation is updated first, then
                                // the scene that shows it.
                                base.FireCommand(EOCCommands.Update,
                                    new COCObject(cxL3Rec), cmdParameters);
                                this.FireCommand(EOCCommands.Update, new COCObject(cxL2Rec));
                            }
                        }
                    }
                }
                else
                {
                    this.Warn("The current selection(s) does not contain any deposition video designations");
                }
            }
            else
            {
                this.Warn("Unable to locate the specified highlighter");
            }
        }

        protected virtual void OnCmdRenumberBarcodes(COCCaseTreeNodes caseNodes)
        {
            COCObjects cocObjs = null;

            // Any exception while collecting or firing ends the renumber command without a
            // message.
            try
            {
                cocObjs = new COCObjects();
                foreach (COCCaseTreeNode caseNode in caseNodes)
                {
                    if (caseNode.GetMediaRecord() != null)
                    {
                        // Documents, audio-visual items and presentations are sent as they are. A
                        // page or segment is sent only when its L2 record has children. Nodes
                        // without a media record, and other media types, are dropped.
                        switch (caseNode.MediaType)
                        {
                            case EOCMediaTypes.Document:
                            case EOCMediaTypes.AudioVisual:
                            case EOCMediaTypes.Presentation:
                                cocObjs.Add(new COCObject(caseNode.GetMediaRecord()));
                                break;

                            case EOCMediaTypes.Page:
                            case EOCMediaTypes.Segment:
                                if (((CCxL2Record)caseNode.ICxL2).GetChildCount() > 0)
                                {
                                    cocObjs.Add(new COCObject(caseNode.GetMediaRecord()));
                                }
                                break;
                        }
                    }
                }

                // If nothing was collected, no command is raised.
                if (cocObjs.Count > 0)
                {
                    this.FireCommand(EOCCommands.RenumberBarcodes, cocObjs);
                }
            }
            catch
            {
            }
        }

        protected virtual void OnCmdAutoAdvance(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            StateButtonTool autoAdvanceTool = null;
            MaskedEditTool toolMET = null;
            COCObjects cocObjs = null;
            CCxL2Record cxL2Rec = null;
            CCxL1Record cxL1Rec = null;

            bool bRecChanged = false;
            bool bAutoAdvance = false;
            // A value of -1 means the scenes' wait time is left unchanged.
            short iWaitSeconds = -1;

            try
            {
                // Only the SetAutoAdvance command reads the toggle's checked state. For any other
                // command autoAdvanceTool stays null, so AutoAdvance is not touched and only the
                // wait time below can change.
                if (eCommand == CVCaseTree.ECaseTreeCommands.SetAutoAdvance)
                {
                    autoAdvanceTool = (StateButtonTool)this.GetToolbarTool(CVCaseTree.ECaseTreeCommands.SetAutoAdvance.ToString());
                    if (autoAdvanceTool != null)
                    {
                        bAutoAdvance = autoAdvanceTool.Checked;
                    }
                }

                toolMET = (MaskedEditTool)this.GetToolbarTool(CVCaseTree.ECaseTreeCommands.SetAutoWaitSeconds.ToString());
                // The wait-seconds box is read for every command routed here. An empty box, text
                // that is not a number, or a value outside the short range leaves iWaitSeconds at
                // -1.
                if ((toolMET != null) && (toolMET.Value != null) && (toolMET.Value.ToString().Length > 0))
                {
                    try
                    {
                        iWaitSeconds = Convert.ToInt16(toolMET.Value.ToString());
                    }
                    catch
                    {
                        iWaitSeconds = -1;
                    }
                }

                // The scenes to change come from GetSelections(true), converted to scene objects.
                cocObjs = this.GetCmdSceneObjects(this.GetSelections(true), false, false);

                if ((cocObjs != null) && (cocObjs.Count > 0))
                {
                    foreach (COCObject cocObj in cocObjs)
                    {
                        cxL2Rec = (CCxL2Record)cocObj.IL2Record;
                        if (cxL2Rec != null)
                        {
                            bRecChanged = false;
                            if (autoAdvanceTool != null)
                            {
                                // The L1 record is looked up from the first scene that yields one,
                                // and is kept for the rest of the loop. If it is a playlist, the
                                // requested value is inverted once for all scenes. Example: the
                                // toggle is checked (true) and the parent is a playlist, so every
                                // scene gets AutoAdvance false.
                                if (cxL1Rec == null)
                                {
                                    cxL1Rec = cxL2Rec.CxL1 as CCxL1Record;
                                    if ((cxL1Rec != null) && (cxL1Rec.Playlist == true))
                                    {
                                        bAutoAdvance = !bAutoAdvance;
                                    }
                                }

                                // Only a differing value is written. bRecChanged gives each scene
                                // at most one Update, even when both its auto-advance and its wait
                                // time change.
                                if (cxL2Rec.AutoAdvance != bAutoAdvance)
                                {
                                    cxL2Rec.AutoAdvance = bAutoAdvance;
                                    bRecChanged = true;
                                }
                            }

                            // A wait time of 0 is applied; only the -1 marker is skipped.
                            if ((iWaitSeconds >= 0) && (cxL2Rec.WaitSeconds != iWaitSeconds))
                            {
                                cxL2Rec.WaitSeconds = iWaitSeconds;
                                bRecChanged = true;
                            }

                            if (bRecChanged)
                            {
                                this.FireCommand(EOCCommands.Update, new COCObject(cxL2Rec));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected virtual void OnCmdSplitDepoRun(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            // Only the first node's L1 record is split. If the first node has no CCxL1Record,
            // nothing happens.
            CCxL1Record cxL1Rec = caseNodes.GetFirst().ICxL1 as CCxL1Record;

            if (cxL1Rec != null)
            {
                CFSplitDepoRun splitter = new CFSplitDepoRun(m_caseDatabase, cxL1Rec);
                // The dialog gets the view's application settings before it is shown.
                splitter.AppSettings = base.AppSettings;

                // A cancelled dialog raises nothing. On OK, every record in SplitDepoRuns is sent
                // in one AddMediaBarItems command with SelectNewItems set to true.
                if (System.Windows.Forms.DialogResult.OK == splitter.ShowDialog())
                {
                    COCObjects cocObjs = new COCObjects();
                    foreach (CCxL1Record cxL1RecElem in splitter.SplitDepoRuns)
                    {
                        cocObjs.Add(new COCObject(cxL1RecElem));
                    }
                    COCCommandParameters cmdParameters = new COCCommandParameters();
                    cmdParameters.Add("SelectNewItems", true);
                    base.FireCommand(EOCCommands.AddMediaBarItems, cocObjs, cmdParameters);
                }
            }
        }

        protected virtual void OnCmdScrollingText(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            COCObjects cocObjs = null;
            CCxL2Record cxL2Rec = null;
            CCxL3Record cxL3Rec = null;
            COCCommandParameters cmdParameters = null;
            // ShowScrollingText turns scrolling on. Any other command routed here turns it off.
            bool bScrollingText = (eCommand == CVCaseTree.ECaseTreeCommands.ShowScrollingText);

            cocObjs = this.GetCmdDesignationObjects(caseNodes, false);
            if ((cocObjs != null) && (cocObjs.Count > 0))
            {
                cmdParameters = new COCCommandParameters();
                cmdParameters.Add("DataChangedOnly", true);

                foreach (COCObject cocObj in cocObjs)
                {
                    cxL2Rec = cocObj.GetMediaRecord() as CCxL2Record;
                    // As with highlighters, only scenes whose source is a designation are
                    // considered, and a scene is updated only when its designation's ScrollText
                    // differs from the requested value.
                    if ((cxL2Rec != null) && (cxL2Rec.GetSource() != null) && (cxL2Rec.GetSource().MediaType == EOCMediaTypes.Designation))
                    {
                        cxL3Rec = cxL2Rec.GetSource() as CCxL3Record;
                        if (cxL3Rec.ScrollText != bScrollingText)
                        {
                            cxL3Rec.ScrollText = bScrollingText;
                            // The designation is sent first with DataChangedOnly, then the scene.
                            base.FireCommand(EOCCommands.Update, new COCObject(cxL3Rec), cmdParameters);
                            this.FireCommand(EOCCommands.Update, new COCObject(cxL2Rec));
                        }
                    }
                }
            }
            else
            {
                this.Warn("The current selection(s) does not contain any deposition video designations");
            }
        }

        protected virtual void OnCmdCopy(COCCaseTreeNodes caseNodes)
        {
            // The nodes are sent as command objects without their children.
            FireCommand(EOCCommands.Copy, caseNodes, false);
        }

        protected virtual void OnCmdPaste(COCCaseTreeNode caseNode, bool bInsert, bool bBefore)
        {
            // Paste does nothing without a target node or when the application clipboard is null.
            // bInsert and bBefore pass straight to Add.
            if ((caseNode != null) && (m_appClipboard != null))
            {
                Add(caseNode, m_appClipboard, bInsert, bBefore);
            }
        }

        protected virtual void OnCmdPrint(COCCaseTreeNodes caseNodes)
        {
            COCObjects cocObjs = null;

            // When GetCmdPrintObjects returns null, no print command is raised.
            if ((cocObjs = this.GetCmdPrintObjects(caseNodes)) != null)
            {
                this.FireCommand(EOCCommands.Print, cocObjs);
            }
        }

        protected virtual void OnCmdSetLiveNotebook(COCCaseTreeNode selectedNode)
        {
        }

        protected virtual void OnCmdAddToLiveNotebook(COCCaseTreeNodes caseNodes)
        {
            // The selected nodes are sent without their children.
            this.FireCommand(EOCCommands.AddToLiveNotebook, caseNodes, false);
        }

        protected virtual void OnCmdAddToActivePresentation(COCCaseTreeNodes caseNodes)
        {
            this.FireCommand(EOCCommands.AddToActivePresentation, caseNodes, false);
        }

        protected virtual void OnCmdShowL1ID()
        {
            // While m_bIgnoreChecked is set the command is ignored. Otherwise one bit of
            // L1TextMode is flipped and the others are kept: MediaId|Name becomes Name, and a
            // second call restores MediaId|Name.
            if (!m_bIgnoreChecked)
            {
                if ((L1TextMode & EOCTextModes.MediaId) != 0)
                {
                    L1TextMode &= (~EOCTextModes.MediaId);
                }
                else
                {
                    L1TextMode |= EOCTextModes.MediaId;
                }
            }
        }

        protected virtual void OnCmdShowL1Name()
        {
            if (!m_bIgnoreChecked)
            {
                // Same toggle as above for the Name bit of L1TextMode.
                if ((L1TextMode & EOCTextModes.Name) != 0)
                {
                    L1TextMode &= (~EOCTextModes.Name);
                }
                else
                {
                    L1TextMode |= EOCTextModes.Name;
                }
            }
        }

        protected virtual void OnCmdShowL2BatesNumber()
        {
            if (!m_bIgnoreChecked)
            {
                // Same toggle for the BatesNumber bit of L2TextMode.
                if ((L2TextMode & EOCTextModes.BatesNumber) != 0)
                {
                    L2TextMode &= (~EOCTextModes.BatesNumber);
                }
                else
                {
                    L2TextMode |= EOCTextModes.BatesNumber;
                }
            }
        }

        protected virtual void OnCmdSortL1ID()
        {
            // The tree is resorted only when the sort field actually changes. Choosing the field
            // already in use does nothing.
            if ((this.L1Sorter != null) && (this.L1Sorter.SortOn != EOCTreeSortFields.MediaID) && (!m_bIgnoreChecked))
            {
                this.L1Sorter.SortOn = EOCTreeSortFields.MediaID;
                Sort();
            }
        }

        protected virtual void OnCmdSortL1Name()
        {
            if ((this.L1Sorter != null) && (this.L1Sorter.SortOn != EOCTreeSortFields.Name) && (!m_bIgnoreChecked))
            {
                this.L1Sorter.SortOn = EOCTreeSortFields.Name;
                Sort();
            }
        }

        protected virtual void OnCmdSortL1Date()
        {
            if ((this.L1Sorter != null) && (this.L1Sorter.SortOn != EOCTreeSortFields.Created) && (!m_bIgnoreChecked))
            {
                this.L1Sorter.SortOn = EOCTreeSortFields.Created;
                Sort();
            }
        }

        protected virtual void OnCmdSortL1Ascending()
        {
            // Unlike the field commands, every call reverses the direction and resorts, so the
            // same command switches between ascending and descending.
            if ((this.L1Sorter != null) && (!m_bIgnoreChecked))
            {
                this.L1Sorter.Ascending = !this.L1Sorter.Ascending;
                Sort();
            }
        }

        protected virtual void OnCmdSetGoToActive()
        {
            this.SetGoToActive();
        }

        protected virtual void OnCmdReport(COCCaseTreeNodes selectedNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            // The report type is worked out before the try block, so an exception from
            // GetReportType is not caught by this handler.
            EOCReportTypes eReportType = this.GetReportType(eCommand);

            try
            {
                COCObjects cocObjs = null;

                // If GetCmdReportObjects returns null, nothing is raised. Otherwise the report
                // type goes along as an int parameter.
                if ((cocObjs = this.GetCmdReportObjects(selectedNodes, eReportType, false)) != null)
                {
                    COCCommandParameters cmdParameters = new COCCommandParameters();
                    cmdParameters.Add(new COCCommandParameter(EOCCommandParameters.ReportType, (int)eReportType));
                    this.FireCommand(EOCCommands.GenerateReport, cocObjs, cmdParameters);
                }
            }
            catch (System.Exception e)
            {
                // Failures are reported through m_sysEventTrigger, with a message formatted from
                // the command.
                m_sysEventTrigger.FireError(this, "OnCmdReport", m_errFormatter.Message(CVCaseTree.EF_CT_ON_CMD_REPORT_EX, eCommand), e);
            }
        }

        protected virtual void OnCmdExport(COCCaseTreeNodes selectedNodes, EOCExportFormats eFormat)
        {
            COCObjects cocObjs = null;

            try
            {
                // Same pattern as reports: the export format goes along as an int parameter, and a
                // null from GetCmdExportObjects raises nothing.
                if ((cocObjs = this.GetCmdExportObjects(selectedNodes, eFormat, false)) != null)
                {
                    COCCommandParameters cmdParameters = new COCCommandParameters();
                    cmdParameters.Add(new COCCommandParameter(EOCCommandParameters.ExportFormat, (int)eFormat));
                    this.FireCommand(EOCCommands.Export, cocObjs, cmdParameters);
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnCmdExport", m_errFormatter.Message(CVCaseTree.EF_CT_ON_CMD_EXPORT_EX, eFormat), e);
            }
        }

        protected virtual COCObject OnCmdImport(COCCaseTreeNodes selectedNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            COCObject cocObj = null;
            COCCommandParameters cmdParameters = null;

            CCxCaseRecord cxNotebook = null;

            bool bNotebooks = false;

            try
            {
                // Only the two notebook import commands set bNotebooks. Every other command is
                // treated as a media import.
                switch (eCommand)
                {
                    case ECaseTreeCommands.ImportAsciiNotebooks:
                    case ECaseTreeCommands.ImportXMLNotebooks:
                        {
                            bNotebooks = true;
                        }
                        break;

                    default:
                        {
                            bNotebooks = false;
                        }
                        break;
                }

                // A notebook target is taken only for a notebook import with exactly one selected
                // node that belongs to a notebook. Otherwise the COCObject wraps a null record.
                if ((bNotebooks) && (selectedNodes != null) && (selectedNodes.Count == 1) && (selectedNodes[0].ICxNotebook != null))
                {
                    cxNotebook = (CCxCaseRecord)selectedNodes[0].ICxNotebook;
                }

                cocObj = new COCObject(cxNotebook);
                cmdParameters = new COCCommandParameters();
                // Every import is sent with PromptUser true and RequiresProcessing false.
                cmdParameters.Add(new COCCommandParameter("PromptUser", true));
                cmdParameters.Add(new COCCommandParameter("RequiresProcessing", false));

                if (bNotebooks)
                {
                    // Notebook imports use media type Unknown. This matches GetCommandObject,
                    // which treats Unknown as notebook data.
                    cocObj.DataType = EOCDataTypes.Notebook;
                    cocObj.MediaType = EOCMediaTypes.Unknown;

                    if (eCommand == CVCaseTree.ECaseTreeCommands.ImportXMLNotebooks)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.XMLNotebook);
                    }
                    else
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.AsciiNotebook);
                    }
                }
                else
                {
                    cocObj.DataType = EOCDataTypes.Media;
                    // Media imports are typed as presentations, and the format comes from the
                    // command. Any command not matched below falls through to AsciiPresentation.
                    cocObj.MediaType = EOCMediaTypes.Presentation;

                    if (eCommand == CVCaseTree.ECaseTreeCommands.ImportAsciiNames)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.AsciiNames);
                    }
                    else if (eCommand == CVCaseTree.ECaseTreeCommands.ImportAsciiBates)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.AsciiBates);
                    }
                    else if (eCommand == CVCaseTree.ECaseTreeCommands.ImportXMLDepoRuns)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.XMLDepoRun);
                    }
                    else if (eCommand == CVCaseTree.ECaseTreeCommands.ImportTextMapDepoRuns)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.TextMapDepoRun);
                    }
                    else if (eCommand == CVCaseTree.ECaseTreeCommands.ImportAsciiDepoRuns)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.AsciiDepoRun);
                    }
                    else if (eCommand == CVCaseTree.ECaseTreeCommands.ImportXMLPresentations)
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.XMLPresentation);
                    }
                    else
                    {
                        cmdParameters.Add(EOCCommandParameters.ImportFormat, (int)EOCImportFormats.AsciiPresentation);
                    }
                }

                // The result is read from ReturnObject after the command returns. If an exception
                // struck before cocObj was created, null is returned.
                this.FireCommand(EOCCommands.Import, cocObj, cmdParameters);
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "OnCmdImport", m_errFormatter.Message(CVCaseTree.EF_CT_ON_CMD_IMPORT_EX, eCommand), e);
            }

            return cocObj != null ? cocObj.ReturnObject : null;
        }

        protected virtual void OnCmdSortDesignations(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            COCObjects cocObjs = null;

            try
            {
                // Each selected presentation with an L1 record is sorted on its own. Other objects
                // in the selection are skipped.
                cocObjs = this.GetCmdPresentationObjects(caseNodes, false, false);
                if ((cocObjs != null) && (cocObjs.Count > 0))
                {
                    foreach (COCObject cocObj in cocObjs)
                    {
                        if ((cocObj.MediaType == EOCMediaTypes.Presentation) && (cocObj.IL1Record != null))
                        {
                            this.SortDesignations((CCxL1Record)cocObj.IL1Record, eCommand);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected virtual void OnCmdSortScenes(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {

            COCObjects cocObjs = null;

            try
            {
                cocObjs = this.GetCmdPresentationObjects(caseNodes, false, false);
                if ((cocObjs != null) && (cocObjs.Count > 0))
                {
                    foreach (COCObject cocObj in cocObjs)
                    {
                        // Same filter as designation sorting: only presentations with an L1 record
                        // have their scenes sorted.
                        if ((cocObj.MediaType == EOCMediaTypes.Presentation) && (cocObj.IL1Record != null))
                        {
                            this.SortScenes((CCxL1Record)cocObj.IL1Record, eCommand);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected virtual void OnCmdOptimizePageNow(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            try
            {
                COCObjects cocObjs = null;

                // With null nodes, or empty ones (GetCommandObjects returns null for those), no
                // command is raised.
                if (caseNodes != null)
                {
                    cocObjs = this.GetCommandObjects(caseNodes, false);
                }

                if (cocObjs != null)
                {
                    this.FireCommand(EOCCommands.OptimizePageNow, cocObjs);
                }
            }
            catch
            {
            }
        }

        protected virtual void OnCmdSortNotebook(COCCaseTreeNodes caseNodes, CVCaseTree.ECaseTreeCommands eCommand)
        {
            COCObjects cocObjs = null;

            try
            {
                if (caseNodes != null)
                {
                    cocObjs = this.GetCommandObjects(caseNodes, false);
                }

                if (cocObjs != null)
                {
                    foreach (COCObject cocObj in cocObjs)
                    {
                        // Only objects that carry a notebook and no L1 record are passed to
                        // SortNotebook.
                        if ((cocObj.IL1Record == null) && (cocObj.INotebook != null))
                        {
                            this.SortNotebook(cocObj.INotebook as CCxNotebookRecord, eCommand);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sort has no body here. The L1 sort commands call it after changing L1Sorter, so a
        /// derived view must override it for the tree to be reordered.
        /// </summary>
        protected virtual void Sort()
        {
        }

        protected virtual void Sort(EOCMediaTypes eType)
        {
        }

        protected virtual string GetNewMediaID(EOCPresentationTypes ePresentationType)
        {
            string szMediaID = "";

            try
            {
                // Without a database or an L1 record list, no name is built.
                if ((m_caseDatabase != null) && (m_caseDatabase.CxL1Records != null))
                {
                    if (ePresentationType == EOCPresentationTypes.DepoRun)
                    {
                        szMediaID = "New Designation List";
                    }
                    else
                    {
                        szMediaID = "New Presentation";
                    }

                    // Example: if "New Presentation" and "New Presentation 2" already exist, the
                    // first pass finds the base name taken and sets "... 2", the second pass finds
                    // that taken and sets "... 3", and the third pass finds it free and stops.
                    for (int i = 2; i < 1000; i++)
                    {
                        if (m_caseDatabase.CxL1Records.Find(szMediaID) == null)
                        {
                            break;
                        }

                        if (ePresentationType == EOCPresentationTypes.DepoRun)
                        {
                            szMediaID = string.Format("New Designation List {0}", i);
                        }
                        else
                        {
                            szMediaID = string.Format("New Presentation {0}", i);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors here raise a diagnostic, not an error, and whatever name was reached is
                // still returned.
                this.m_sysEventTrigger.FireDiagnostic(this, "GetNewMediaID", e);
            }

            return szMediaID;
        }

        //Protected utilities

        protected bool FireCommand(EOCCommands eCommand, COCCaseTreeNode caseNode, bool bChildren, COCCommandParameters cmdParameters)
        {
            COCObject cocObj = null;
            COCObjects cocObjs = null;

            // The node and its chain of parents become one object. A null from GetCommandObject
            // makes this return false without firing.
            if ((cocObj = this.GetCommandObject(caseNode, bChildren)) == null)
            {
                return false;
            }

            cocObjs = new COCObjects();
            cocObjs.Add(cocObj);

            return base.FireCommand(eCommand, cocObjs, cmdParameters);
        }

        protected bool FireCommand(EOCCommands eCommand, COCCaseTreeNode caseNode, bool bChildren)
        {
            return FireCommand(eCommand, caseNode, bChildren, null);
        }

        protected bool FireCommand(EOCCommands eCommand, COCCaseTreeNodes caseNodes, bool bChildren, COCCommandParameters cmdParameters)
        {
            COCObjects cocObjs = null;

            // With null or empty nodes, cocObjs stays null and the command is still raised with no
            // objects. Only a null from GetCommandObjects for a non-empty list stops it.
            if ((caseNodes != null) && (caseNodes.Count > 0))
            {
                if ((cocObjs = this.GetCommandObjects(caseNodes, bChildren)) == null)
                {
                    return false;
                }
            }

            return base.FireCommand(eCommand, cocObjs, cmdParameters);
        }

        protected bool FireCommand(EOCCommands eCommand, COCCaseTreeNodes caseNodes, bool bChildren)
        {
            return FireCommand(eCommand, caseNodes, bChildren, null);
        }

        protected bool FireAsyncCommand(EOCCommands eCommand, COCCaseTreeNode caseNode)
        {
            COCObject cocObj = null;
            bool bFired = false;

            try
            {
                // If no object can be built, bFired stays false. Exceptions are reported and also
                // leave it false.
                if ((cocObj = this.GetCommandObject(caseNode, false)) != null)
                {
                    bFired = base.FireAsyncCommand(eCommand, cocObj);
                }
            }
            catch (System.Exception e)
            {
                m_sysEventTrigger.FireError(this, "FireAsyncCommand", m_errFormatter.Message(CVCaseTree.EF_CT_FIRE_ASYNC_COMMAND_EX, eCommand), e);
            }

            return bFired;
        }

        protected virtual COCObjects GetCommandObjects(COCCaseTreeNodes caseNodes, bool bChildren, bool bIgnoreNotebook)
        {
            COCObjects cocObjs = null;

            // Null or empty input gives null. Otherwise the list holds one entry per node, in
            // order, and an entry is null when GetCommandObject failed for that node. If the loop
            // throws, the objects gathered so far are returned.
            if ((caseNodes != null) && (caseNodes.Count > 0))
            {
                try
                {
                    cocObjs = new COCObjects();
                    foreach (COCCaseTreeNode caseNode in caseNodes)
                    {
                        cocObjs.Add(GetCommandObject(caseNode, bChildren, bIgnoreNotebook));
                    }
                }
                catch
                {
                }
            }

            return cocObjs;
        }

        protected virtual COCObjects GetCommandObjects(COCCaseTreeNodes caseNodes, bool bChildren)
        {
            return GetCommandObjects(caseNodes, bChildren, false);
        }

        protected virtual COCObjects GetCommandObjects(COCCaseTreeNodes caseNodes)
        {
            return GetCommandObjects(caseNodes, false, false);
        }

        protected virtual COCObject GetCommandObject(COCCaseTreeNode caseNode, bool bChildren, bool bIgnoreNotebook)
        {
            COCObject cocObj = null;
            COCObject subCocObj = null;
            TreeNodesCollection subNodes = null;

            try
            {
                // The object is created before the null check, so a null node still yields an
                // object with media type Unknown.
                cocObj = new COCObject();

                if (caseNode != null)
                {
                    // bIgnoreNotebook is passed down to parents and children, so the notebook link
                    // is dropped from the whole built chain, not just this object.
                    if (!bIgnoreNotebook)
                    {
                        cocObj.INotebook = caseNode.ICxNotebook;
                    }
                    else
                    {
                        cocObj.INotebook = null;
                    }

                    cocObj.IL1Record = caseNode.ICxL1;
                    cocObj.IL2Record = caseNode.ICxL2;
                    cocObj.IL3Record = caseNode.ICxL3;
                    cocObj.IL4Record = caseNode.ICxL4;
                    cocObj.MediaType = caseNode.MediaType;

                    if (caseNode.Parent != null)
                    {
                        try
                        {
                            // Parents are built without children but recursively, so ParentObject
                            // chains up to the root node. A failure there leaves ParentObject
                            // unset, and the object is still returned.
                            cocObj.ParentObject = GetCommandObject((COCCaseTreeNode)caseNode.Parent, false, bIgnoreNotebook);
                        }
                        catch
                        {
                        }
                    }
                }

                // A known media type marks a media object. Unknown, which includes a null node,
                // marks a notebook object.
                if (cocObj.MediaType != EOCMediaTypes.Unknown)
                {
                    cocObj.DataType = EOCDataTypes.Media;
                }
                else
                {
                    cocObj.DataType = EOCDataTypes.Notebook;
                }

                if (bChildren)
                {
                    // With a null node and bChildren set, every root node of the tree becomes a
                    // sub object, so the result describes the whole tree.
                    if (caseNode == null)
                    {
                        subNodes = m_caseTree.Nodes;
                    }
                    else
                    {
                        subNodes = caseNode.Nodes;
                    }

                    if ((subNodes != null) && (subNodes.Count > 0))
                    {
                        foreach (COCCaseTreeNode childNode in subNodes)
                        {
                            // Children are built with bChildren true, so the whole subtree is
                            // copied depth first. Each child also gets its own ParentObject chain.
                            if ((subCocObj = GetCommandObject(childNode, true, bIgnoreNotebook)) != null)
                            {
                                cocObj.SubObjects.Add(subCocObj);
                            }
                        }
                    }
                }

                return cocObj;
            }
            catch (System.Exception e)
            {
                // The error message includes the node's FullPath, and null tells callers that the
                // object could not be built.
                m_sysEventTrigger.FireError(this, "GetCommandObject", m_errFormatter.Message(CVCaseTree.EF_CT_GET_COMMAND_OBJECT_EX, caseNode.FullPath), e);
                return null;
            }
        }
    }
}
