using System;
using System.Windows.Forms;
using System.Collections.Generic;
using RENLAREL.Win32;

using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

//********************************************************************
//
//	CVCaseTree View
//
//********************************************************************

namespace RENLAREL.OblaRo.Views
{
    public partial class CVCaseTree : RENLAREL.OblaRo.Base.Views.COCBaseView
    {
        //********************************************************************
        protected delegate  void AsyncCommandDelegate();
        //********************************************************************
        #region Ultra control events made virtual in derived classes

        //************************************************************************
        //***********BEGIN CONTROL EVENT HANDLERS **********//

        #region Toolbar/Menu Event Handlers

        //************************************************************************
        private void OnUltraBeforePopupMenu(PopupMenuTool ultraMenu, COCCaseTreeNodes caseNodes)
        {
            // Holds the command matched for each tool in turn, and is reassigned on every loop
            // pass.
            ECaseTreeCommands eCommand = 0;
            System.Windows.Forms.Shortcut ultraShortcut = Shortcut.None;

            // Set commands up in ultra menu
            if (m_ctrlToolbar == null || m_ctrlToolbar.Tools == null)
                return;

            // Tools whose key does not exactly match an ECaseTreeCommands name get Invalid from
            // GetCommand and are left exactly as they were.
            foreach (ToolBase item in ultraMenu.Tools)
            {
                if ((eCommand = GetCommand(item.Key)) != ECaseTreeCommands.Invalid)
                {
                    // Visibility is decided first, from the command and the nodes the menu applies
                    // to. Only visible tools get their enabled state, check state, caption and
                    // shortcut refreshed. Hidden tools keep whatever those settings were before.
                    if (GetCommandVisible(eCommand, caseNodes))
                    {
                        item.SharedProps.Visible = true;
                        item.SharedProps.Enabled = GetCommandEnabled(eCommand, caseNodes);
                        // Only the listed show and sort commands change a tool here. For any other
                        // command this call sets and clears m_bIgnoreChecked and does nothing
                        // else.
                        SetCheckState(eCommand, item);

                        switch (eCommand)
                        {
                            // The four group-header cases below use the same rule. The caption
                            // comes from GetGroupHeaderAddToolText, and when that returns "" the
                            // enum name is used instead. For example, GroupHeaderImportXml with no
                            // text shows "GroupHeaderImportXml".
                            case ECaseTreeCommands.GroupHeaderAddNew:
                                {
                                    item.SharedProps.Caption = GetGroupHeaderAddToolText(eCommand, caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = eCommand.ToString();
                                    }
                                    break;
                                }
                            case ECaseTreeCommands.GroupHeaderImportXml:
                                {
                                    item.SharedProps.Caption = GetGroupHeaderAddToolText(eCommand, caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = eCommand.ToString();
                                    }
                                    break;
                                }
                            case ECaseTreeCommands.GroupHeaderImportAscii:
                                {
                                    item.SharedProps.Caption = GetGroupHeaderAddToolText(eCommand, caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = eCommand.ToString();
                                    }
                                    break;
                                }
                            case ECaseTreeCommands.GroupHeaderImportTextMap:
                                {
                                    item.SharedProps.Caption = GetGroupHeaderAddToolText(eCommand, caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = eCommand.ToString();
                                    }
                                    break;
                                }
                            // For New, an empty caption from GetAddToolText hides the tool even
                            // though GetCommandVisible returned true. The placeholder caption is
                            // set on the hidden tool.
                            case ECaseTreeCommands.New:
                                {
                                    item.SharedProps.Caption = GetAddToolText(caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = "New " + "?";
                                        item.SharedProps.Visible = false;
                                    }
                                    break;
                                }
                            // Same rule as New. The caption comes from the selected nodes through
                            // GetAddToolText, not from the command.
                            case ECaseTreeCommands.PresentationNewPresentation:
                                {
                                    item.SharedProps.Caption = GetAddToolText(caseNodes);
                                    if (item.SharedProps.Caption.Length == 0)
                                    {
                                        item.SharedProps.Caption = "New " + "?";
                                        item.SharedProps.Visible = false;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }

                        // Set shortcuts
                        if ((ultraShortcut = GetUltraShortcut(eCommand)) != Shortcut.None)
                        {
                            // A shortcut is only assigned when GetUltraShortcut returns one.
                            // Otherwise the tool keeps any shortcut it already had.
                            item.SharedProps.Shortcut = ultraShortcut;
                        }
                    }
                    else
                    {
                        // Commands that are not visible for these nodes are hidden, but their
                        // other properties are left untouched.
                        item.SharedProps.Visible = false;
                    }
                }
            }
        }

        #endregion
        #region Ultra TreeView Event Handlers

        //************************************************************************
        private void OnTreeAfterCheck(object sender, NodeEventArgs e)
        {
            // Used to walk up the parent chain of the node that was just checked.
            UltraTreeNode ultraNode = null;

            try
            {
                // Nothing happens unless checkboxes are enabled. m_bIgnoreChecked is set before
                // the code changes any CheckedState, because each of those changes raises
                // AfterCheck again. The nested calls then see the flag and return at once instead
                // of recursing.
                if (this.m_bCheckBoxesEnabled && !m_bIgnoreChecked)
                {
                    m_bIgnoreChecked = true;

                    //disallow parent deselection if child is selected
                    if (e.TreeNode.CheckedState == CheckState.Checked)
                    {
                        // Checking a node checks every ancestor up to the root, so a checked node
                        // never has an unchecked parent. For example, checking a grandchild checks
                        // its parent and its grandparent. Unchecking a node leaves its ancestors
                        // as they are.
                        ultraNode = e.TreeNode.Parent;

                        while (ultraNode != null)
                        {
                            if (ultraNode.CheckedState != CheckState.Checked)
                            {
                                ultraNode.CheckedState = CheckState.Checked;
                            }
                            ultraNode = ultraNode.Parent;
                        }
                    }

                    //update child checkboxes
                    if (e.TreeNode.Nodes != null)
                    {
                        // Every descendant takes the node's new state, both on check and on
                        // uncheck. Unchecking a parent therefore clears its whole subtree.
                        this.SetCheckState(e.TreeNode.Nodes, e.TreeNode.CheckedState);
                    }
                    m_bIgnoreChecked = false;
                }
            }
            catch { }
        }
        //************************************************************************
        private void OnTreeBeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // One new selection goes to the single-node hook and several go to the collection
            // hook. No selection calls the single-node overload with null; the cast to
            // COCCaseTreeNode picks that overload. The hook's return value becomes e.Cancel, so
            // true keeps the old selection.
            if (e.NewSelections != null && e.NewSelections.Count > 0)
            {
                if (e.NewSelections.Count == 1)
                {
                    e.Cancel = this.OnBeforeSelect((COCCaseTreeNode)(e.NewSelections[0]));
                }
                else
                {
                    // GetOCNodes is called with true here, while the after-select handler calls it
                    // without the flag.
                    e.Cancel = this.OnBeforeSelect(m_caseTree.GetOCNodes(e.NewSelections, true));
                }
            }
            else
            {
                e.Cancel = this.OnBeforeSelect((COCCaseTreeNode)null);
            }
        }
        //************************************************************************
        private void OnTreeAfterSelect(object sender, SelectEventArgs e)
        {
            // Uses the same split as before-select. The tick count is stored only for a single
            // selection and reset to 0 for several. An empty selection leaves it unchanged.
            if (e.NewSelections != null && e.NewSelections.Count > 0)
            {
                if (e.NewSelections.Count == 1)
                {
                    this.OnAfterSelect((COCCaseTreeNode)(e.NewSelections[0]));
                    // Records when a single node became selected.
                    m_iLabelEditTicks = Kernel.GetTickCount();
                }
                else
                {
                    this.OnAfterSelect(m_caseTree.GetOCNodes(e.NewSelections));
                    // Zero marks that the last selection was not a single node.
                    m_iLabelEditTicks = 0;
                }
            }
            else
            {
                this.OnAfterSelect((COCCaseTreeNode)null);
            }
        }
        //************************************************************************
        private void OnTreeAfterCollapse(object sender, NodeEventArgs e)
        {
            // Null nodes are ignored. Every other node is cast to COCCaseTreeNode, which throws if
            // the tree holds another node type.
            if (e.TreeNode != null)
            {
                this.OnAfterCollapse((COCCaseTreeNode)(e.TreeNode));
            }
        }
        //************************************************************************
        private void OnTreeAfterExpand(object sender, NodeEventArgs e)
        {
            if (e.TreeNode != null)
            {
                // Forwards the expanded node to the virtual hook and does nothing else.
                this.OnAfterExpand((COCCaseTreeNode)(e.TreeNode));
            }
        }
        //************************************************************************
        private void OnTreeBeforeCollapse(object sender, CancelableNodeEventArgs e)
        {
            if (e.TreeNode != null)
            {
                // A true return from OnBeforeCollapse cancels the collapse. A null node leaves
                // Cancel at its default.
                e.Cancel = this.OnBeforeCollapse((COCCaseTreeNode)(e.TreeNode));
            }
        }
        //************************************************************************
        private void OnTreeBeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            if (e.TreeNode != null)
            {
                // A true return from OnBeforeExpand keeps the node collapsed.
                e.Cancel = this.OnBeforeExpand((COCCaseTreeNode)(e.TreeNode));
            }
        }
        //************************************************************************
        private void OnTreeMouseDoubleClick(object sender, MouseEventArgs e)
        {
            COCCaseTreeNode selectedNode = null;

            try
            {
                // Hit-tests the mouse position. Double-clicks on empty space or with a button
                // other than the left do nothing. Any exception from the handler chain is
                // swallowed.
                if ((selectedNode = m_caseTree.GetNode(e.X, e.Y)) != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        OnDblClickNode(selectedNode, e);
                    }
                }
            }
            catch { }
        }
        //************************************************************************
        private void OnTreeMouseClick(object sender, MouseEventArgs e)
        {
            COCCaseTreeNode cxNode = null;

            try
            {
                // Only left clicks on a node that is the sole selected node act here. Clicks that
                // change or extend the selection are left to the tree's own selection events.
                if ((cxNode = m_caseTree.GetNode(e.X, e.Y)) != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (COCHelper.IsShiftKeyPressed())
                        {
                            if (cxNode.Selected && m_caseTree.GetSelectionCount() == 1)
                            {
                                // Refreshes the single-selection tick count before the selection
                                // is set again.
                                m_iLabelEditTicks = Kernel.GetTickCount();
                                // Reset the selection to ensure the showlabel() events (which is after this method) fire off. The problem is that
                                // you take this route, return to COCCaseTreeCtrl::showlabel, which can't validate the press... so no label edit.
                                m_caseTree.SetSelection(cxNode, true);
                            }
                        }
                        else
                        {
                            if (cxNode.Selected && m_caseTree.GetSelectionCount() == 1)
                            {
                                // Without Shift, a click on the sole selected node sets the
                                // selection again through the one-argument overload.
                                m_caseTree.SetSelection(cxNode);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        //************************************************************************
        protected virtual void OnTreeMouseDown(object sender, MouseEventArgs e)
        {
            COCCaseTreeNode cxNode = null;

            try
            {
                if ((cxNode = m_caseTree.GetNode(e.X, e.Y)) != null)
                {
                    // A right-click on an unselected node, with neither Ctrl nor Shift held, makes
                    // that node the selection. With a modifier held, or on a node that is already
                    // selected, the current selection is kept.
                    if (e.Button == MouseButtons.Right)
                    {
                        if (!COCHelper.IsControlKeyPressed() && !COCHelper.IsShiftKeyPressed())
                        {
                            if (!cxNode.Selected)
                            {
                                m_caseTree.SetSelection(cxNode);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        //************************************************************************
        private void OnTreeBeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            bool bReadOnly = false;

            if (bReadOnly == false)
            {
                // e.Cancel ends up equal to OnBeforeLabelEdit's result. A true return blocks the
                // edit and false allows it.
                e.Cancel = (OnBeforeLabelEdit((COCCaseTreeNode)(e.TreeNode)) == false) ? (false) : (true);
            }
            else
            {
                e.Cancel = true;
            }
        }
        //************************************************************************
        private void OnTreeValidateLabelEdit(object sender, ValidateLabelEditEventArgs e)
        {
            // The hook returns true to reject the typed text. That value is passed straight to
            // e.Cancel.
            e.Cancel = OnValidateLabelEdit((COCCaseTreeNode)(e.Node), e.LabelEditText);
        }
        //************************************************************************
        protected virtual void OnTreeSelectionDragStart(object sender, EventArgs e)
        {
            // Holds the selected nodes, which are both the drag payload and the input for building
            // the command object.
            COCCaseTreeNodes caseNodesDragging = null;
            COCObject cmdObject = null;

            if (m_caseTree == null)
            {       // Checking for nulls when in dispose is problematic... but doh.
                return;
            }
            if (m_caseTree.IsDisposed)
            {       // Checking for nulls when in dispose is problematic... but doh.
                return;
            }
            // The drag starts only if there is a selection, CanDrag accepts it, and
            // GetCmdStartDragObject builds a command object for it. A null or false from any step
            // ends the drag silently.
            if ((caseNodesDragging = m_caseTree.GetSelections(true)) != null)
            {
                if (this.CanDrag(caseNodesDragging))
                {
                    if ((cmdObject = this.GetCmdStartDragObject(caseNodesDragging)) != null)
                    {
                        // StartDrag fires before DoDragDrop, which blocks until the drop completes
                        // or is cancelled. FinishDrag therefore fires once the whole operation is
                        // over, whatever effect was chosen.
                        this.FireCommand(EOCCommands.StartDrag, cmdObject);
                        // This is where the start drag starts!
                        this.m_caseTree.DoDragDrop(caseNodesDragging,
                            (DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link));
                        // Fired without a command object, unlike StartDrag.
                        this.FireCommand(EOCCommands.FinishDrag);
                    }
                }
            }
        }

        #endregion

        #region OnceX specific Event Handlers

        //************************************************************************
        private void SetCheckState(TreeNodesCollection treeNodes, CheckState checkState)
        {
            // Does a depth-first walk: each node is set, then its children are recursed into. The
            // recursion depth equals the depth of the subtree. Each assignment raises AfterCheck,
            // which OnTreeAfterCheck skips while m_bIgnoreChecked is true.
            try
            {
                if (treeNodes != null && treeNodes.Count > 0)
                {
                    foreach (UltraTreeNode ultraNode in treeNodes)
                    {
                        ultraNode.CheckedState = checkState;
                        if (ultraNode.Nodes != null && ultraNode.Nodes.Count > 0)
                        {
                            this.SetCheckState(ultraNode.Nodes, checkState);
                        }
                    }
                }
            }
            catch { }
        }
        //************************************************************************
        private void SetCheckState(ECaseTreeCommands eCommand, ToolBase cmdTool)
        {
            try
            {
                // The flag stays raised while the tool states are set from the view's modes and
                // sorter.
                m_bIgnoreChecked = true;
                switch (eCommand)
                {
                    case ECaseTreeCommands.ShowL1ID:
                        // ShowL1ID is checked when the MediaId bit is set, or when the Name bit is
                        // clear. No flags at all gives checked, Name alone gives unchecked, and
                        // MediaId plus Name gives checked.
                        if ((this.L1TextMode & EOCTextModes.MediaId) != 0)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else if ((this.L1TextMode & EOCTextModes.Name) == 0)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else
                        {
                            ((StateButtonTool)cmdTool).Checked = false;
                        }
                        break;
                    // Checked exactly when the Name bit of L1TextMode is set.
                    case ECaseTreeCommands.ShowL1Name:
                        ((StateButtonTool)cmdTool).Checked = ((this.L1TextMode & EOCTextModes.Name) != 0);
                        break;
                    // Checked exactly when the BatesNumber bit of L2TextMode is set.
                    case ECaseTreeCommands.ShowL2BatesNumber:
                        ((StateButtonTool)cmdTool).Checked = ((this.L2TextMode & EOCTextModes.BatesNumber) != 0);
                        break;
                    // The sort tools are checked only when L1Sorter exists and sorts on the
                    // matching field. With no sorter, all sort tools are unchecked.
                    case ECaseTreeCommands.SortL1ID:
                        if (this.L1Sorter != null && this.L1Sorter.SortOn == EOCTreeSortFields.MediaID)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else
                        {
                            ((StateButtonTool)cmdTool).Checked = false;
                        }
                        break;
                    case ECaseTreeCommands.SortL1Name:
                        if (this.L1Sorter != null && this.L1Sorter.SortOn == EOCTreeSortFields.Name)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else
                        {
                            ((StateButtonTool)cmdTool).Checked = false;
                        }
                        break;
                    case ECaseTreeCommands.SortL1Date:
                        if (this.L1Sorter != null && this.L1Sorter.SortOn == EOCTreeSortFields.Created)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else
                        {
                            ((StateButtonTool)cmdTool).Checked = false;
                        }
                        break;
                    // Follows the sorter's direction flag, independent of which field is sorted.
                    case ECaseTreeCommands.SortL1Ascending:
                        if (this.L1Sorter != null && this.L1Sorter.Ascending == true)
                        {
                            ((StateButtonTool)cmdTool).Checked = true;
                        }
                        else
                        {
                            ((StateButtonTool)cmdTool).Checked = false;
                        }
                        break;
                    default:
                        break;
                }
                m_bIgnoreChecked = false;
            }
            catch { }
        }
        //************************************************************************
        private COCCaseTreeNode GetNodeAtCursor()
        {
            // Asks the tree for the node under the cursor with the parameterless GetNode. It
            // returns null when there is no tree or the call throws.
            try
            {
                if (m_caseTree != null)
                {
                    return (m_caseTree.GetNode());
                }
            }
            catch { }
            return (null);
        }
        //************************************************************************
        private ECaseTreeCommands GetCommand(string strKey)
        {
            try
            {
                // Scans the enum values in order and compares names exactly, including case. For
                // example, "SortL1Name" returns SortL1Name, while "sortl1name" returns Invalid.
                foreach (ECaseTreeCommands eCommand in Enum.GetValues(typeof(ECaseTreeCommands)))
                {
                    if (eCommand.ToString() == strKey)
                    {
                        return (eCommand);
                    }
                }
            }
            catch { }
            return (ECaseTreeCommands.Invalid);
        }
        //************************************************************************
        private EOCTextModes GetTextMode(ICxCaseRecord caseRecord)
        {
            // Name is the starting value, but every branch of the switch overwrites or returns it.
            // caseRecord is used without a null check.
            EOCTextModes eTextMode = EOCTextModes.Name;

            switch (caseRecord.GetMediaLevel())
            {
                case EOCMediaLevels.L1:
                    {
                        // Deposition records at level L1 always display by name, whatever
                        // L1TextMode is set to.
                        if (caseRecord.GetMediaType() == EOCMediaTypes.Deposition)
                        {
                            return (EOCTextModes.Name);
                        }

                        eTextMode = this.m_eL1TextMode;
                        break;
                    }
                case EOCMediaLevels.L2:
                    {
                        eTextMode = this.m_eL2TextMode;
                        break;
                    }
                case EOCMediaLevels.L3:
                    {
                        eTextMode = this.m_eL3TextMode;
                        break;
                    }
                case EOCMediaLevels.L4:
                    {
                        eTextMode = this.m_eL4TextMode;
                        break;
                    }
                // A level outside L1 to L4 falls back to the L1 mode.
                default:
                    {
                        eTextMode = this.m_eL1TextMode;
                        break;
                    }
            }
            return (eTextMode);
        }
        //************************************************************************
        private ToolBase GetToolbarTool(ECaseTreeCommands eCommand)
        {
            // Tools are looked up by the enum name, the same key rule that GetCommand uses in
            // reverse.
            return (GetToolbarTool(eCommand.ToString()));
        }
        //************************************************************************
        private EOCExportFormats GetExportFormat(ECaseTreeCommands eCommand)
        {
            // Maps each export command to its format. Any other command returns Unknown.
            switch (eCommand)
            {
                case ECaseTreeCommands.ExportAsciiPresentations:
                    {
                        return (EOCExportFormats.AsciiPresentation);
                    }
                case ECaseTreeCommands.ExportXMLPresentations:
                    {
                        return (EOCExportFormats.XMLPresentation);
                    }
                case ECaseTreeCommands.ExportXMLNotebooks:
                    {
                        return (EOCExportFormats.XMLNotebook);
                    }
                case ECaseTreeCommands.ExportAsciiNotebooks:
                    {
                        return (EOCExportFormats.AsciiNotebook);
                    }
                case ECaseTreeCommands.ExportEDLPresentations:
                    {
                        return (EOCExportFormats.EDL);
                    }
                case ECaseTreeCommands.ExportVideoPresentations:
                    {
                        return (EOCExportFormats.Video);
                    }
                case ECaseTreeCommands.ExportTextMapDepoRuns:
                    {
                        return (EOCExportFormats.TextMap);
                    }
                default:
                    {
                        return (EOCExportFormats.Unknown);
                    }
            }
        }
        //************************************************************************
        private EOCReportTypes GetReportType(ECaseTreeCommands eCommand)
        {
            // Only two commands map to a report type. All others give Unknown.
            EOCReportTypes eReportType = EOCReportTypes.Unknown;

            switch (eCommand)
            {
                case ECaseTreeCommands.ReportPresentationRun:
                    {
                        eReportType = EOCReportTypes.PresentationRun;
                        break;
                    }
                case ECaseTreeCommands.ReportTranscript:
                    {
                        eReportType = EOCReportTypes.Transcript;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return (eReportType);
        }
        #endregion
        //***********END CONTROL EVENT HANDLER FUNCTIONS**********//
        #endregion	// Ultra control events made virtual in derived classes
        #region OblaRoX specific status bar stuff
        //*********************************************************************
        private void OnStatusBarMouseHover(object sender, EventArgs e)
        {
            // Shows the status bar tooltip while the pointer hovers over it.
            ShowToolTip();
        }
        //*********************************************************************
        private void OnStatusBarMouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Clears the status bar's tooltip by setting it to null when the pointer leaves.
                m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, null);
            }
            catch { }
        }
        #endregion	// OblaRoX specific status bar stuff
        #region	OblaRoX specific Tree ops

        //************************************************************************
        private void OnDblClickNode(COCCaseTreeNode caseNode, MouseEventArgs e)
        {
            // The selectable area of the node, whose direct children are searched for images.
            NodeSelectableAreaUIElement selectNode = null;
            List<ImageUIElement> imageElements = null;
            CCxL2Record cxL2 = null;

            try
            {
                // Case, Notebook, Notegroup, Note
                if (caseNode.GetMediaRecord() != null)
                {
                    // Toggle auto advance when its image is double-clicked on a notebook node
                    if (caseNode.MediaType == EOCMediaTypes.Scene)
                    {
                        // For Scene nodes, the node's direct child ImageUIElements are collected
                        // in order. The type test is exact, so subclasses of ImageUIElement are
                        // skipped.
                        if (caseNode.UIElement != null)
                        {
                            selectNode = (NodeSelectableAreaUIElement)caseNode.UIElement.GetDescendant(typeof(NodeSelectableAreaUIElement), caseNode);
                            if (selectNode != null && selectNode.HasChildElements)
                            {
                                imageElements = new List<ImageUIElement>();
                                foreach (UIElement element in selectNode.ChildElements)
                                {
                                    if (element.GetType() == typeof(ImageUIElement))
                                    {
                                        imageElements.Add(element as ImageUIElement);
                                    }
                                }

                                // Index 1 is the second image. The count check keeps a node with
                                // one image from being indexed out of range. Only a double-click
                                // inside that image toggles AutoAdvance and fires Update with the
                                // record.
                                if (imageElements.Count > 1 && imageElements[1].PointInElement(e.Location))
                                {
                                    cxL2 = (CCxL2Record)caseNode.GetMediaRecord();
                                    cxL2.AutoAdvance = !cxL2.AutoAdvance;

                                    FireCommand(EOCCommands.Update, new COCObject(cxL2));
                                }

                            }
                        }

                    }


                    // This runs whether or not the toggle happened. A selected node is opened even
                    // when its image was hit.
                    if (caseNode.Selected)
                    {
                        OnDblClickRecord((CCxCaseRecord)(caseNode.GetMediaRecord()));
                    }
                }
            }
            catch { }
        }

        //************************************************************************
        private void OnDblClickRecord(CCxCaseRecord cxRecord)
        {
            CCxCaseRecord cxMedia = null;
            COCObject cmdObject = null;
            COCCommandParameters cmdParameters = null;

            try
            {
                // Resolves which record decides the open parameters. A Scene uses its L2 source, a
                // Link uses its L4 source, and any other type uses itself.
                if (cxRecord.MediaType == EOCMediaTypes.Scene)
                {
                    cxMedia = ((CCxL2Record)cxRecord).CxSource;
                }
                else if (cxRecord.MediaType == EOCMediaTypes.Link)
                {
                    cxMedia = ((CCxL4Record)cxRecord).GetSource();
                }
                else
                {
                    cxMedia = cxRecord;
                }

                // A Scene or Link without a source opens nothing.
                if (cxMedia != null)
                {
                    cmdParameters = new COCCommandParameters();
                    // The source's media type picks the parameters. Types not listed leave
                    // cmdParameters empty, and then no Open is fired.
                    switch (cxMedia.MediaType)
                    {
                        case EOCMediaTypes.Document:
                        case EOCMediaTypes.Deposition:
                        case EOCMediaTypes.AudioVisual:
                        case EOCMediaTypes.Designation:
                            {
                                cmdParameters.Add("CASEMEDIALEVEL", true);
                                break;
                            }
                        case EOCMediaTypes.Presentation:
                            {
                                cmdParameters.Add("PRESENTATIONSTART", true);
                                cmdParameters.Add("PRESENTATIONREFRESH", true);	// so we know
                                // we are in a case presentation launched
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    if (cmdParameters.Count > 0)
                    {
                        // The command wraps the double-clicked record, not the resolved source.
                        // For example, a Scene whose source is a Presentation fires Open on the
                        // Scene record with PRESENTATIONSTART and PRESENTATIONREFRESH.
                        cmdObject = new COCObject(cxRecord);
                        this.FireCommand(EOCCommands.Open, cmdObject, cmdParameters);
                    }
                }
            }
            catch { }
        }
        //************************************************************************
        private void CreateL1Editor()
        {
            DefaultEditorOwnerSettings defaultEditorOwnerSettings = null;
            try
            {
                // The editor owner is configured to edit String values.
                defaultEditorOwnerSettings = new DefaultEditorOwnerSettings();
                defaultEditorOwnerSettings.DataType = typeof(String);

                m_ctrlL1Editor = new COCCaseTreeEditor(new DefaultEditorOwner(defaultEditorOwnerSettings));
                // The editor's SysEventTrigger is attached to the view's own trigger and given the
                // name "ID-Name Editor". Any failure is swallowed.
                m_sysEventTrigger.Attach(m_ctrlL1Editor.SysEventTrigger);
                m_ctrlL1Editor.SysEventTrigger.Name = "ID-Name Editor";
                (m_ctrlL1Editor).AcceptsTab = true;
            }
            catch { }
        }


        #endregion // oncuex specific Tree Ops
        #region properties
        public COCCaseTreeCtrl TreeCtrl
        {
            get { return (m_caseTree); }
        }
        public CVMediaBar MediaBar
        {
            get
            {
                return (m_mediaBar);
            }
            set { m_mediaBar = value; }
        }
        public CVMediaBarDesktop MediaBarDesktop
        {
            get { return (m_mediaBarDesktop); }
            set { m_mediaBarDesktop = value; }
        }
        public EOCMediaTypes L1Type
        {
            get { return (m_eL1Type); }
            set { m_eL1Type = value; }
        }
        public EOCPresentationTypes PresentationType
        {
            get { return (m_ePresentationType); }
            set { m_ePresentationType = value; }
        }
        public EOCTextModes L1TextMode
        {
            get { return (m_eL1TextMode); }
            set
            {
                // OnL1TextModeChanged runs on every assignment, even when the value is the same.
                m_eL1TextMode = value;
                OnL1TextModeChanged();
            }
        }
        public EOCTextModes L2TextMode
        {
            get { return (m_eL2TextMode); }
            set
            {
                // OnL2TextModeChanged runs only when the value actually changes.
                if (m_eL2TextMode != value)
                {
                    m_eL2TextMode = value;
                    this.OnL2TextModeChanged();
                }
            }
        }
        public EOCTextModes L3TextMode
        {
            get { return (m_eL3TextMode); }
            set
            {
                // Only Name is accepted, and only when the current mode is not already Name. For
                // example, assigning MediaId leaves m_eL3TextMode unchanged and raises no change
                // call.
                if (value == EOCTextModes.Name && m_eL3TextMode != EOCTextModes.Name)
                {
                    m_eL3TextMode = value;
                    this.OnL3TextModeChanged();
                }
            }
        }
        public EOCTextModes L4TextMode
        {
            get { return (m_eL4TextMode); }
            set
            {
                // Like L1TextMode, this setter always notifies, even when the value is unchanged.
                m_eL4TextMode = value;
                OnL4TextModeChanged();
            }
        }
        public COCBaseTreeSorter L1Sorter
        {
            // Read-only here. SetCheckState reads it to check the sort tools, and a null sorter
            // leaves them all unchecked.
            get { return (m_L1Sorter); }
        }
        public bool DragDropEnabled
        {
            get { return (m_bDragDropEnabled); }
            set
            {
                m_bDragDropEnabled = value;
            }
        }
        public bool ContextMenuEnabled
        {
            get { return (m_bContextMenuEnabled); }
            set
            {
                m_bContextMenuEnabled = value;
            }
        }
        public bool CheckBoxesEnabled
        {
            get { return (this.m_bCheckBoxesEnabled); }
            set
            {
                // OnTreeAfterCheck only propagates check states to parents and children while this
                // flag is true.
                this.m_bCheckBoxesEnabled = value;
            }
        }
        public bool UltraBarsVisible
        {
            get
            {
                // Returns the field, which this setter does not write directly;
                // SetUltraBarsVisible receives the new value.
                return (m_bUltraBarsVisible);
            }
            set
            {
                SetUltraBarsVisible(value);
            }
        }
        public CCxCaseRecord CxCaseRecord
        {
            get
            {
                return (m_cxCaseRecord);
            }
            set
            {
                // Assignment goes through SetCxCaseRecord rather than setting m_cxCaseRecord here.
                SetCxCaseRecord(value);
            }
        }
        public bool UseCaseRecord
        {
            get
            {
                return (m_bUseCaseRecord);
            }
            set
            {
                // Assignment goes through SetUseCaseRecord. The getter reads m_bUseCaseRecord,
                // which this setter does not write directly.
                SetUseCaseRecord(value);
            }
        }
        #endregion // properties
    }
}
