/*
 * Supplies the rules the case tree applies while records are dragged, and the texts it shows on
 * tools, tooltips and the status bar. During a drag, GetDropCommand picks a command from the drag
 * source type, the node under the pointer and the drop line position. The two
 * GetDrop...PositionsAllowed methods map that command to the positions where a drop may land.
 * CanDrag decides which selections may start a drag, Reorder rearranges records in their parent's
 * sub-object list and fires a Reorder command, and GroupByDeposition lets the user order a
 * presentation's designations grouped by their owning L1 record.
 */
namespace RENLAREL.OblaRo.Views
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    using Boxes;
    using Controls;
    using CSLib;
    using Database;
    using Base.Controls;
    using Base.Views;


    public partial class CVCaseTree : COCBaseView
    {
        /// <summary>
        /// Moves reorderObjects to sit before or after dropNode among its siblings, working on the
        /// command object of dropNode's parent, and fires a Reorder command with the rearranged
        /// list. Nothing happens when an argument is missing, the dragged records are L1 or have no
        /// L1, or dropNode has no L1 or L2 record.
        /// </summary>
        protected virtual void Reorder(RENLAREL.OblaRo.CSLib.COCObjects reorderObjects, RENLAREL.OblaRo.Controls.COCCaseTreeNode dropNode, bool bBefore)
        {
            RENLAREL.OblaRo.CSLib.COCObject commandObject = null;
            RENLAREL.OblaRo.CSLib.COCObject subObject = null;
            RENLAREL.OblaRo.CSLib.COCObject anchorObject = null;
            RENLAREL.OblaRo.CSLib.COCObjects movedObjects = new RENLAREL.OblaRo.CSLib.COCObjects();
            RENLAREL.OblaRo.CSLib.COCObjects updatedObjects = new RENLAREL.OblaRo.CSLib.COCObjects();
            int objectCount = -1;
            int i = 0;

            if (dropNode == null)
            { return; }
            if (dropNode.ICxL1 == null)
            { return; }
            if (reorderObjects == null)
            { return; }
            if (reorderObjects.Count == 0)
            { return; }
            if (reorderObjects[0].MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L1)
            { return; }
            if (reorderObjects[0].IL1Record == null)
            { return; }
            if (dropNode.ICxL2 == null)
            { return; }

            // If the first dragged object is the drop node's own record, it stays put and the
            // insert switches to after it. For example, dragging A and B onto A moves only B,
            // placing it right after A.
            for (i = 0; i < reorderObjects.Count; i++)
            {
                if (i == 0 && object.ReferenceEquals(reorderObjects[0].GetMediaRecord(), dropNode.GetCaseRecord(true)))
                { bBefore = false; }
                else
                { movedObjects.Add(reorderObjects[i]); }
            }

            if (movedObjects.Count == 0)
            { return; }
            // The parent's command object holds the siblings as SubObjects, which is the list
            // rearranged here and sent with the command.
            commandObject = GetCommandObject((RENLAREL.OblaRo.Controls.COCCaseTreeNode)dropNode.Parent, true, true);
            if (commandObject == null)
            { return; }

            // The drop record must be in that list; if it is not, the move is abandoned.
            objectCount = commandObject.SubObjects.IndexOf(dropNode.GetCaseRecord(true));
            if (objectCount < 0)
            { return; }

            // When the drop record is itself being moved it cannot anchor the insert. The nearest
            // unmoved sibling after it becomes the anchor with insert-before, or failing that the
            // nearest unmoved sibling before it with insert-after. For example, moving B and C
            // with C as drop node in [A,B,C,D] anchors before D.
            if (movedObjects.IndexOf(dropNode.GetCaseRecord(true)) >= 0)
            {
                for (i = objectCount + 1; i < commandObject.SubObjects.Count; i++)
                {
                    if (movedObjects.IndexOf(commandObject.SubObjects[i].GetMediaRecord()) < 0)
                    {
                        objectCount = i;
                        bBefore = true;
                        break;
                    }
                }
                if (i >= commandObject.SubObjects.Count)
                {
                    for (i = objectCount - 1; i >= 0; i--)
                    {
                        if (movedObjects.IndexOf(commandObject.SubObjects[i].GetMediaRecord()) < 0)
                        {
                            objectCount = i;
                            bBefore = false;
                            break;
                        }
                    }
                }
                // When every sibling is being moved there is no anchor, and the moved records are
                // appended at the end.
                if (i < 0)
                { objectCount = -1; }
            }

            if ((objectCount >= 0) && (objectCount < commandObject.SubObjects.Count))
            { anchorObject = commandObject.SubObjects[objectCount]; }

            // Moved records are taken out of the list in the order they were dragged, so the
            // anchor index must be read again afterwards. Records not found in the parent list
            // drop out of the operation.
            foreach (RENLAREL.OblaRo.CSLib.COCObject movedObject in movedObjects)
            {
                if ((subObject = commandObject.SubObjects.Find(movedObject.GetMediaRecord())) != null)
                {
                    updatedObjects.Add(subObject);
                    commandObject.SubObjects.Remove(subObject);
                }
            }

            if (anchorObject == null)
            {
                foreach (RENLAREL.OblaRo.CSLib.COCObject updatedObject in updatedObjects)
                { commandObject.SubObjects.Add(updatedObject); }
            }
            else
            {
                // Worked example: in [A,B,C,D], B dragged below D leaves [A,C,D] after removal,
                // and D is last with bBefore false, so B is appended to give [A,C,D,B]. If B is
                // dropped above C instead, C's new index 1 is kept and B is inserted there, giving
                // [A,B,C,D].
                objectCount = commandObject.SubObjects.IndexOf(anchorObject);

                if (!bBefore && (objectCount == (commandObject.SubObjects.Count - 1)))
                {
                    foreach (RENLAREL.OblaRo.CSLib.COCObject updatedObject in updatedObjects)
                    { commandObject.SubObjects.Add(updatedObject); }
                }
                else
                {
                    // For insert-after the position steps past the anchor. Each insertion advances
                    // it, so the moved records keep their dragged order.
                    if (!bBefore)
                    { objectCount++; }
                    foreach (RENLAREL.OblaRo.CSLib.COCObject updatedObject in updatedObjects)
                    {
                        commandObject.SubObjects.Insert(updatedObject, objectCount);
                        objectCount++;
                    }
                }
            }

            updatedObjects.Clear();

            FireCommand(RENLAREL.OblaRo.CSLib.EOCCommands.Reorder, commandObject);
        }

        /// <summary>
        /// Groups the presentation's L2 children whose source is a Designation by the L1 record
        /// that owns that designation through CxL2 and CxL1. Groups are kept in order of first
        /// appearance, and each is sorted by a sorter that uses the source. With two or more groups
        /// the user orders them in a dialog, and Cancel makes the method return null. Children with
        /// other sources or with no owning L1 are left out.
        /// </summary>
        protected virtual System.Collections.ArrayList GroupByDeposition(RENLAREL.OblaRo.Database.CCxL1Record dxPresentation)
        {
            RENLAREL.OblaRo.Database.CCxL1Record dx = null;
            RENLAREL.OblaRo.Database.CCxCaseRecords dxGroup = null;
            RENLAREL.OblaRo.Database.CCxL3Record mediaRecord = null;
            System.Collections.ArrayList groups = new System.Collections.ArrayList();
            RENLAREL.OblaRo.Database.COCRecordSorter recordSorter = null;

            // Child records are loaded only when none are loaded yet.
            if (dxPresentation.CxL2Records == null || dxPresentation.CxL2Records.Count == 0)
            { dxPresentation.Fill(); }

            foreach (RENLAREL.OblaRo.Database.CCxL2Record childRecord in dxPresentation.CxL2Records)
            {
                if (childRecord.GetSource() != null && childRecord.GetSource().MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Designation)
                {
                    dx = null;
                    mediaRecord = (RENLAREL.OblaRo.Database.CCxL3Record)childRecord.GetSource();
                    if (mediaRecord.CxL2 != null && mediaRecord.CxL2.CxL1 != null)
                    { dx = mediaRecord.CxL2.CxL1; }

                    if (dx != null)
                    {
                        // The group used last is checked first, so consecutive children from the
                        // same L1 skip the search. Otherwise the existing groups are searched by
                        // reference before a new group is created.
                        if (dxGroup == null || !object.ReferenceEquals(dxGroup.Owner1, dx))
                        {
                            dxGroup = null;
                            foreach (RENLAREL.OblaRo.Database.CCxCaseRecords group in groups)
                            {
                                if (object.ReferenceEquals(group.Owner1, dx))
                                {
                                    dxGroup = group;
                                    break;
                                }
                            }

                            if (dxGroup == null)
                            {
                                recordSorter = new RENLAREL.OblaRo.Database.COCRecordSorter();
                                recordSorter.UseSource = true;
                                dxGroup = new RENLAREL.OblaRo.Database.CCxCaseRecords();
                                dxGroup.Owner1 = dx;
                                dxGroup.DisplayText = dx.GetText();
                                dxGroup.Comparer = recordSorter;
                                dxGroup.KeepSorted = false;
                                groups.Add(dxGroup);
                            }
                        }

                        if (dxGroup != null)
                        { dxGroup.AddList(childRecord); }
                    }
                }
            }

            // Each group is sorted once, after all children have been added.
            foreach (RENLAREL.OblaRo.Database.CCxCaseRecords group in groups)
            { group.Sort(); }

            // The ordering dialog appears only for two or more groups. With one group or none, the
            // list is returned as built.
            if (groups.Count > 1)
            {
                CFReorder orderForm = new CFReorder();

                orderForm.Original = groups;
                orderForm.Message = string.Format("{0} references these depositions. Move them up and down to set the sort order", dxPresentation.MediaId);
                orderForm.Caption = " Depositions";
                orderForm.ReorderCollection = true;

                if (orderForm.ShowDialog() == DialogResult.Cancel)
                {
                    groups.Clear();
                    groups = null;
                }
            }

            return groups;
        }

        /// <summary>
        /// A selection can be dragged only when drag and drop is enabled, the selection is not
        /// empty, and every node passes the single-node check; one failing node blocks the whole
        /// selection.
        /// </summary>
        protected virtual bool CanDrag(RENLAREL.OblaRo.Controls.COCCaseTreeNodes caseNodes)
        {
            if (caseNodes == null)
            { return false; }
            if (caseNodes.Count == 0)
            { return false; }

            if (!m_bDragDropEnabled)
            { return false; }

            foreach (RENLAREL.OblaRo.Controls.COCCaseTreeNode node in caseNodes)
            {
                if (!CanDrag(node))
                { return false; }
            }

            return true;
        }

        /// <summary>
        /// A node can be dragged when drag and drop is enabled, it belongs to an L1 record, it is
        /// not a Link and it is not a child record of a Deposition.
        /// </summary>
        protected virtual bool CanDrag(RENLAREL.OblaRo.Controls.COCCaseTreeNode caseNode)
        {
            if (!m_bDragDropEnabled)
            { return false; }

            if (caseNode == null)
            { return false; }
            if (caseNode.ICxL1 == null)
            { return false; }
            // A Deposition's own L1 node has no ICxL2, so it passes this check and can still be
            // dragged.
            if ((caseNode.ICxL1.GetMediaType() == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition) &&
                (caseNode.ICxL2 != null))
            { return false; }
            if (caseNode.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Link)
            { return false; }

            return true;
        }

        /// <summary>
        /// Dispatches on how the drag started. Any other source type yields None and sends a
        /// diagnostic on every drag-over event.
        /// </summary>
        protected virtual CVCaseTree.ECaseTreeDropCommands GetDropCommand()
        {
            CVCaseTree.ECaseTreeDropCommands eCommand = ECaseTreeDropCommands.None;

            if (m_eDragSourceType == RENLAREL.OblaRo.Base.Views.COCBaseView.EDragSourceTypes.Source)
            { eCommand = GetDropSourceCommand(); }
            else if (m_eDragSourceType == EDragSourceTypes.Records)
            { eCommand = GetDropRecordsCommand(); }
            else
            { m_sysEventTrigger.FireDiagnostic(this, "GetDropCommand", "Unhandled drag source type: " + m_eDragSourceType); }

            return eCommand;
        }

        /// <summary>
        /// A source drag only records the current drop line position and never gets a command.
        /// OnDragDrop registers such drops without looking at a command.
        /// </summary>
        protected virtual CVCaseTree.ECaseTreeDropCommands GetDropSourceCommand()
        {
            // last valid drag position
            m_dropDestination.ePosition = m_caseTreeDrawFilter.DropLinePosition;

            return ECaseTreeDropCommands.None;
        }

        /// <summary>
        /// Chooses what dropping the dragged records on the current node would do. It returns None
        /// when no node is under the pointer, the node has no L1, or the drag source has no media,
        /// and also when a dragged record from a Deposition is a Segment or a Deposition.
        /// </summary>
        protected virtual CVCaseTree.ECaseTreeDropCommands GetDropRecordsCommand()
        {
            CVCaseTree.ECaseTreeDropCommands eCommand = ECaseTreeDropCommands.None;
            RENLAREL.OblaRo.Controls.COCCaseTreeNode parentNode = null;
            bool bZoneToEntry = false;
            bool bZoneToTabZone = false;

            // last valid drag position
            m_dropDestination.ePosition = m_caseTreeDrawFilter.DropLinePosition;

            if (m_dropDestination.node == null)
            { return ECaseTreeDropCommands.None; }
            if (m_dropDestination.node.ICxL1 == null)
            { return ECaseTreeDropCommands.None; }
            if (m_dragSource == null)
            { return ECaseTreeDropCommands.None; }
            if (m_dragSource.SourceObjects == null)
            { return ECaseTreeDropCommands.None; }
            if (m_dragSource.SourceObjects.ContainsMedia(true) == false)
            { return ECaseTreeDropCommands.None; }

            foreach (RENLAREL.OblaRo.CSLib.COCObject sourceObject in m_dragSource.SourceObjects)
            {
                if (sourceObject.IL1Record != null && sourceObject.IL1Record.GetMediaType() == EOCMediaTypes.Deposition)
                {
                    RENLAREL.OblaRo.CSLib.EOCMediaTypes type = sourceObject.GetMediaRecord().GetMediaType();
                    if (type == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Segment || type == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Deposition)
                    { return ECaseTreeDropCommands.None; }
                }
            }

            // Notebook drags, and drags whose source is a notebook with no media record, are
            // handled like drags of whole L1 records.
            if ((m_dragSource.DataType == RENLAREL.OblaRo.CSLib.EOCDataTypes.Notebook) ||
                    (m_dragSource.INotebook != null && m_dragSource.GetMediaRecord() == null))
            { bZoneToEntry = true; }
            else if (m_dragSource.SourceObjects[0].MediaLevel == EOCMediaLevels.L1)
            { bZoneToTabZone = true; }

            // These drags may be added onto a Presentation node, or inserted above or below a
            // Scene node. Every other position gives None.
            if (bZoneToEntry || bZoneToTabZone)
            {
                if (m_dropDestination.node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
                {
                    if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode)
                    { eCommand = ECaseTreeDropCommands.Add; }
                }
                else if (m_dropDestination.node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Scene)
                {
                    if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode)
                    { eCommand = ECaseTreeDropCommands.InsertBefore; }
                    else if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode)
                    { eCommand = ECaseTreeDropCommands.InsertAfter; }
                }
            }
            else if (m_dropDestination.node.MediaLevel == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L1)
            {
                // Any other drop on an L1 node is accepted only as Add, directly onto a
                // Presentation.
                if (m_dropDestination.node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation &&
                    m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode)
                { eCommand = ECaseTreeDropCommands.Add; }
            }

            // selected record is from within the current record
            else
            {
                // For deeper nodes, the parent node's record is compared by reference with the
                // drag source's record. A match means the records are being moved among their own
                // siblings.
                parentNode = (RENLAREL.OblaRo.Controls.COCCaseTreeNode)m_dropDestination.node.Parent;
                // is same parent as the dropped media
                if (object.ReferenceEquals(parentNode.GetMediaRecord(), m_dragSource.GetMediaRecord()))
                {
                    // Sibling moves become Reorder at any drop position, unless the parent is
                    // composite media or a Scene.
                    if (RENLAREL.OblaRo.CSLib.COCMediaTypes.IsCompositeMedia(parentNode.MediaType) == false &&
                        parentNode.MediaType != EOCMediaTypes.Scene)
                    { eCommand = ECaseTreeDropCommands.Reorder; }
                }

                else if (m_dropDestination.node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
                {
                    if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode)
                    { eCommand = ECaseTreeDropCommands.Add; }
                }
                else if (m_dropDestination.node.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Scene)
                {
                    if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode)
                    { eCommand = ECaseTreeDropCommands.InsertBefore; }
                    else if (m_dropDestination.ePosition == RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode)
                    { eCommand = ECaseTreeDropCommands.InsertAfter; }
                }
            }

            return eCommand;
        }

        /// <summary>
        /// Maps the chosen command to the drop line positions it accepts, as combinable flags. For
        /// example, InsertAfter allows OnNode or BelowNode. For source drags, MoveAfter and unknown
        /// commands give None.
        /// </summary>
        protected virtual RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions GetDropSourcePositionsAllowed()
        {
            switch (m_dropDestination.eCommand)
            {
                case ECaseTreeDropCommands.Add:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode;
                case ECaseTreeDropCommands.InsertAfter:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode;
                case ECaseTreeDropCommands.InsertBefore:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode;
                case ECaseTreeDropCommands.Reorder:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode;
                case ECaseTreeDropCommands.None:
                case ECaseTreeDropCommands.MoveAfter:
                default:
                    break;
            }
            return EOCTreeDropPositions.None;
        }

        /// <summary>
        /// Gives the same mapping for record drags. Each Move command shares the positions of its
        /// Insert counterpart, and MoveInto shares those of Add.
        /// </summary>
        protected virtual RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions GetDropRecordsPositionsAllowed()
        {
            switch (m_dropDestination.eCommand)
            {
                case ECaseTreeDropCommands.Add:
                case ECaseTreeDropCommands.MoveInto:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode;
                case ECaseTreeDropCommands.InsertAfter:
                case ECaseTreeDropCommands.MoveAfter:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode;
                case ECaseTreeDropCommands.InsertBefore:
                case ECaseTreeDropCommands.MoveBefore:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.OnNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode;
                case ECaseTreeDropCommands.Reorder:
                    return RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.AboveNode | RENLAREL.OblaRo.Base.Controls.EOCTreeDropPositions.BelowNode;
                case ECaseTreeDropCommands.None:
                default:
                    break;
            }
            return EOCTreeDropPositions.None;
        }

        /// <summary>
        /// Returns the Add tool label, chosen from the first selected node's media type and level.
        /// With nothing selected, it depends only on the view's L1 type. Types not listed give an
        /// empty string.
        /// </summary>
        protected virtual string GetAddToolText(RENLAREL.OblaRo.Controls.COCCaseTreeNodes selectedNodes)
        {
            string text = "";

            if (selectedNodes != null && selectedNodes.Count > 0)
            {
                switch (selectedNodes[0].MediaType)
                {
                    case RENLAREL.OblaRo.CSLib.EOCMediaTypes.Document:
                        if (selectedNodes[0].GetMediaLevel() == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L1)
                        { text = "Add Page(s) ..."; }
                        else
                        { text = "New Document ..."; }
                        break;

                    case RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual:
                        if (selectedNodes[0].GetMediaLevel() == RENLAREL.OblaRo.CSLib.EOCMediaLevels.L1)
                        { text = "Add Segment(s) ..."; }
                        else
                        { text = "New Audio Visual ..."; }
                        break;

                    case RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation:
                        if (PresentationType == RENLAREL.OblaRo.CSLib.EOCPresentationTypes.DepoRun)
                        { text = "Designation List"; }
                        else
                        { text = "Presentation"; }
                        break;

                    case RENLAREL.OblaRo.CSLib.EOCMediaTypes.Segment:
                        // The cast requires the selected Segment node to have a parent node, and
                        // only segments under an AudioVisual node get a label.
                        if (((RENLAREL.OblaRo.Controls.COCCaseTreeNode)(selectedNodes[0]).Parent).MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.AudioVisual)
                        { text = "Add Clip(s) ..."; }
                        break;
                }
            }
            else
            {
                switch (this.L1Type)
                {
                case RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation:
                        if (PresentationType == RENLAREL.OblaRo.CSLib.EOCPresentationTypes.DepoRun)
                        { text = "New Designation List"; }
                        else
                        { text = "New Presentation"; }
                        break;
                }
            }

            return text;
        }

        /// <summary>
        /// Returns a group header command label. The wording depends on whether the view lists
        /// presentations and, if so, whether PresentationType is DepoRun; any other view uses
        /// notebook wording. Commands not listed give an empty string.
        /// </summary>
        protected virtual string GetGroupHeaderAddToolText(CVCaseTree.ECaseTreeCommands eCommand, RENLAREL.OblaRo.Controls.COCCaseTreeNodes selectedNodes)
        {
            string text = "";

            if (this.L1Type == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
            {
                if (PresentationType == RENLAREL.OblaRo.CSLib.EOCPresentationTypes.DepoRun)
                {
                    if (eCommand == ECaseTreeCommands.GroupHeaderAddNew)
                    { text = "New Designation List"; }
                    else if (eCommand == ECaseTreeCommands.GroupHeaderImportXml)
                    { text = "Import Designation List From XML"; }
                    else if (eCommand == ECaseTreeCommands.GroupHeaderImportAscii)
                    { text = "Import Designation List From Text"; }
                    else if (eCommand == ECaseTreeCommands.GroupHeaderImportTextMap)
                    { text = "Import TextMap Annotations File"; }
                }
                else if (eCommand == ECaseTreeCommands.GroupHeaderAddNew)
                { text = "New Presentation"; }
                else if (eCommand == ECaseTreeCommands.GroupHeaderImportXml)
                { text = "Import Presentation From XML"; }
                else if (eCommand == ECaseTreeCommands.GroupHeaderImportAscii)
                { text = "Import Presentation From Text"; }
                else if (eCommand == ECaseTreeCommands.GroupHeaderImportTextMap)
                { text = "Import TextMap Annotations File"; }
            }
            else if (eCommand == ECaseTreeCommands.GroupHeaderAddNew)
            { text = "New Notebook"; }
            else if (eCommand == ECaseTreeCommands.GroupHeaderImportXml)
            { text = "Import Notebook From XML"; }
            else if (eCommand == ECaseTreeCommands.GroupHeaderImportAscii)
            { text = "Import Notebook From Text"; }
            else if (eCommand == ECaseTreeCommands.GroupHeaderImportTextMap)
            { text = "Import TextMap Annotations File"; }

            return text;
        }

        /// <summary>
        /// Builds one formatted tooltip line for a highlighter: its description, then its duration
        /// in a span coloured with the highlighter's colour, ending with a line break.
        /// </summary>
        protected virtual string GetToolTipText(RENLAREL.OblaRo.Database.CCxHighlighter cxHighlighter)
        {
            string sText = "";
            string sDescription = "";

            sDescription = cxHighlighter.Description;
            // Every ampersand is removed from the description before formatting.
            sDescription = sDescription.Replace("&", "");

            sText += string.Format(
                "{0}  <span style=\"color:{1};\">{2}</span><br/>",
                sDescription,
                RENLAREL.OblaRo.CSLib.COCHelper.ColorToString("#", cxHighlighter.SysColor),
                RENLAREL.OblaRo.CSLib.COCHelper.SecondsToString(cxHighlighter.MediaDuration, 0));

            return sText;
        }

        /// <summary>
        /// Shows the total duration of the selected Presentation and notebook nodes in the status
        /// bar, and clears it when the total is zero. For example, two presentations of 90 and 30
        /// seconds show 120 seconds as formatted by SecondsToString. Other record types add
        /// nothing, and errors are reported rather than thrown.
        /// </summary>
        protected virtual void SetStatusBarText()
        {
            RENLAREL.OblaRo.Controls.COCCaseTreeNodes selectedNodes = null;
            double dbDuration = 0;

            try
            {
                selectedNodes = GetSelections(false);
                if (selectedNodes != null && selectedNodes.Count > 0)
                {
                    foreach( RENLAREL.OblaRo.Controls.COCCaseTreeNode selectNode in selectedNodes)
                    {
                        if (selectNode.GetMediaRecord() != null)
                        {
                            if (selectNode.MediaType == RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation)
                                dbDuration += selectNode.GetMediaRecord().GetDuration();
                        }
                        else if (selectNode.ICxNotebook != null)
                        {
                            // A notebook's duration is requested with the
                            // m_bChildNotebooksDuration flag.
                            dbDuration += ((RENLAREL.OblaRo.Database.CCxNotebookRecord)selectNode.ICxNotebook).GetDuration(m_bChildNotebooksDuration);
                        }
                    }
                }
                if (dbDuration > 0)
                {
                    m_ctrlStatusBar.Text = "Duration: " + RENLAREL.OblaRo.CSLib.COCHelper.SecondsToString(dbDuration, 0);
                }
                else
                {
                    m_ctrlStatusBar.Text = "";
                }
            }
            catch (System.Exception ex)
            { m_sysEventTrigger.FireError(this, "SetStatusBarText", m_errFormatter.Message(EF_CT_SET_STATUS_BAR_TEXT_EX), ex); }
        }

        /// <summary>
        /// Only stores the flag; no bar is shown or hidden here.
        /// </summary>
        protected virtual void SetUltraBarsVisible(bool bVisible)
        {
            m_bUltraBarsVisible = bVisible;
        }

        /// <summary>
        /// Shows the status bar tooltip when GetToolTipText returns text, and otherwise detaches
        /// the tooltip so that an empty one is not shown. Exceptions are discarded.
        /// </summary>
        protected virtual void ShowToolTip()
        {
            string sText = "";

            try
            {
                sText = GetToolTipText();
                // The tooltip is attached again before showing, since the empty case below removes
                // it from the status bar.
                if (sText.Length > 0)
                {
                    this.m_toolTipInfo.ToolTipTextFormatted = sText;
                    this.m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, m_toolTipInfo);
                    this.m_ctrlToolTip.ShowToolTip(m_ctrlStatusBar);
                }
                else
                {
                    this.m_toolTipInfo.ToolTipTextFormatted = "";
                    this.m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, null);
                }
            }
            catch (System.Exception) { }
        }
    }
}
