/*
 * Handles drag and drop onto the case tree and builds the tree's nodes from case records and
 * source files. A drag of records ends by passing the drop command chosen during OnDragOver to
 * OnDroppedRecords. Files or folders dropped from the shell are packed into one source folder
 * object and sent as a RegisterFiles command, sometimes after a settings dialog. AddNode creates a
 * node through CreateNode and recurses through the record's loaded L1 to L4 children, while Fill
 * rebuilds a node's children on first expansion. Update walks a subtree and refreshes nodes
 * affected by a changed record. The shared drop state in m_dropDestination is written by
 * OnDragOver and read or reset by OnDragDrop and OnDragLeave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinStatusBar;

using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Views
{
    public partial class CVCaseTree : COCBaseView
    {

        #region Constants

        #endregion Constants

        /// <summary>
        /// The highlight is cleared and FinishDrag is fired before anything else, so the tree is
        /// restored even when the drop does nothing. A record drag acts on the eCommand that the
        /// last OnDragOver computed, and a None command means the drop is ignored.
        /// </summary>
        protected override void OnDragDrop(object sender, DragEventArgs e)
        {
            this.m_caseTreeDrawFilter.ClearDropHighlight();
            this.FireCommand(EOCCommands.FinishDrag);
            if (this.m_eDragSourceType == EDragSourceTypes.Records)
            {
                if (this.m_dropDestination.eCommand != ECaseTreeDropCommands.None)
                {
                    this.OnDroppedRecords(this.m_dropDestination.eCommand);
                }
            }
            else if (this.m_eDragSourceType == EDragSourceTypes.Source)
            {
                // Shell drops carry their paths as a string array under DataFormats.FileDrop. For
                // any other data the cast yields null and nothing is registered.
                string[] sRegisterFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                if ((sRegisterFiles != null) && sRegisterFiles.Any())
                {
                    COCSourceFolder srcRoot = new COCSourceFolder();
                    COCObjects caseRecsToRegister = new COCObjects();
                    COCObject ocRecordToRegister = new COCObject();

                    e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;

                    // The root folder comes from the first dropped path only. For example,
                    // dropping a file x.pdf and a folder b from the same directory gives a root at
                    // that directory holding one file and one subfolder.
                    srcRoot.Initialize(Path.GetDirectoryName(sRegisterFiles.First()));
                    foreach (string filePath in sRegisterFiles)
                    {
                        // Each path is classified by what exists on disk at drop time, and a path
                        // that is neither an existing directory nor an existing file is skipped.
                        if (Directory.Exists(filePath) == true)
                        {
                            COCSourceFolder childFolder = new COCSourceFolder(filePath);
                            srcRoot.SubFolders.Add(childFolder);
                        }
                        else if (File.Exists(filePath) == true)
                        {
                            srcRoot.Files.Add(new COCSourceFile(filePath));
                        }
                    }
                    
                    /// we need to call this manually because we called
                    /// initialize directory, which won't fill the source types
                    srcRoot.FillRegistrationSources(this.SourceTypes);
                    // The whole drop becomes one COCObject holding the root folder, so a single
                    // RegisterFiles command covers every dropped item.
                    ocRecordToRegister.SourceFolder = srcRoot;
                    caseRecsToRegister.Add(ocRecordToRegister);

                    
                    // Registration goes ahead by default. The dialog result decides only when
                    // settings exist and ShowOnDrop is set, and closing the dialog with anything
                    // but OK cancels the registration.
                    bool bOpenedOK = true;
                    if (this.m_registerSettings != null)
                    {
                        if (this.m_registerSettings.ShowOnDrop == true)
                        {
                            bOpenedOK = this.OpenRegisterSettings();
                        }
                    }

                    if (bOpenedOK == true)
                    {
                        this.FireCommand(EOCCommands.RegisterFiles, caseRecsToRegister);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the register settings dialog over m_registerSettings and returns true only when
        /// the user closes it with OK. Without settings it returns false and shows nothing. If
        /// showing the dialog throws, the error is reported, false is returned and the dialog is
        /// still disposed.
        /// </summary>
        private bool OpenRegisterSettings()
        {
            CFRegisterSettings regSettingsDialog = null;
            bool bDataChanged = false;
            if (this.m_registerSettings == null)
                return false;

            try
            {
                regSettingsDialog = new CFRegisterSettings();
                regSettingsDialog.RegisterSettings = this.m_registerSettings;
                if (regSettingsDialog.ShowDialog(this) == DialogResult.OK)
                {
                    bDataChanged = true;
                }         
            }
            catch (Exception exc)
            {
                this.SysEventTrigger.FireError(this, "OpenRegisterSettings", "Failed to open register settings", exc);
            }
            if (regSettingsDialog != null)
                regSettingsDialog.Dispose();

            return bDataChanged; 
        }

        private List<string> GetSubPaths(string folderName, bool recursive = false, List<string> pathList = null)
        {
            List<string> result = pathList == null ? new List<string>() : pathList;

            return result;
        }
        
        /// <summary>
        /// Forgets the remembered drop node and its position once the pointer leaves the control,
        /// so no highlight or target from this drag remains.
        /// </summary>
        protected override void OnDragLeave(object sender, System.EventArgs e)
        {
            this.m_caseTreeDrawFilter.ClearDropHighlight();
            this.m_dropDestination.node = null;
            this.m_dropDestination.ePosition = EOCTreeDropPositions.None;
            base.OnDragLeave(sender, e);
        }
        
        /// <summary>
        /// Runs on each pointer move during a drag and is where the drop target and command are
        /// computed. The screen point is converted to tree coordinates and the node under it is
        /// stored, then AdjustDropNode may change both the point and the node. GetDropCommand reads
        /// the draw filter's DropLinePosition, so it runs after SetDropHighlightNode has seen the
        /// adjusted point.
        /// </summary>
        protected override void OnDragOver(object sender, DragEventArgs e)
        {
            Point ptMouseLocation = this.m_caseTree.PointToClient(new Point(e.X, e.Y));
          
            this.m_dropDestination.node = this.m_caseTree.GetNode(ptMouseLocation);

            // The point is passed by ref, so the highlight below uses whatever location
            // AdjustDropNode leaves.
            this.AdjustDropNode(ref ptMouseLocation);
            
            bool bChanged = this.m_caseTreeDrawFilter.SetDropHighlightNode(this.m_dropDestination.node, ptMouseLocation);

            this.m_dropDestination.eCommand = this.GetDropCommand();
            e.Effect = this.GetDragDropEffect();

            // Repaints only when the highlight reported a change, so steady pointer moves do not
            // redraw the tree.
            if (bChanged == true)
            {
                this.m_caseTree.Invalidate();
            }
        }

        /// <summary>
        /// Empty hook that receives the command chosen during OnDragOver. Dropped records have no
        /// effect unless a derived view overrides it.
        /// </summary>
        protected virtual void OnDroppedRecords(ECaseTreeDropCommands eDropCommand)
        {

        }
        
        /// <summary>
        /// Attaches the draw filter that paints drop highlights, enables extended selection with
        /// automatic drag start, and turns on in-place label editing.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.m_caseTree.DrawFilter = this.m_caseTreeDrawFilter;
            this.m_caseTree.Override.SelectionType = SelectType.ExtendedAutoDrag;
            this.m_caseTree.Override.LabelEdit = DefaultableBoolean.True;
            
      
            // default tool tip info
            this.m_toolTipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;

            this.m_ctrlToolTip.SetUltraToolTip(this.m_ctrlStatusBar, this.m_toolTipInfo);
            
            // Each toolbar tool's Tag is set to the command that GetCommand maps from the tool's
            // key.
            foreach (ToolBase toolBase in this.m_ctrlToolbar.Tools)
            {
                toolBase.Tag = this.GetCommand(toolBase.Key);
            }
          
        }
        
        /// <summary>
        /// Adds a node for a source file under parentNode and returns it. It returns null when the
        /// parent, its Nodes collection or the file is null, and also when the file yields no node.
        /// Exceptions are reported through the event trigger instead of being thrown.
        /// </summary>
        protected virtual COCCaseTreeNode AddNodeFromFile(COCCaseTreeNode parentNode, COCSourceFile sourceFile)
        {
            COCCaseTreeNode newNode = null;
            if ((parentNode == null) || (parentNode.Nodes == null) || (sourceFile == null))
                return null;

            try
            {
                if ((newNode = this.CreateNode(sourceFile)) != null)
                {
                    newNode.SetProps(this.GetImage1Index(newNode), this.GetImage2Index(newNode));
                    parentNode.Nodes.Add(newNode);
                }
            }
            catch (Exception exc)
            {
                this.m_sysEventTrigger.FireError(this, "Add", this.m_errFormatter.Message(24, sourceFile.FullPath), exc);
            }
          
            return newNode;
        }

        /// <summary>
        /// Creates a node for caseRecord under parentNode, then adds nodes recursively for every
        /// child record already loaded on it, down to L4. It returns null when either argument is
        /// null, when a clip does not fit its parent or when CreateNode fails. An exception while
        /// adding is reported and also returns null.
        /// </summary>
        protected virtual COCCaseTreeNode AddNode(COCCaseTreeNode parentNode, ICxCaseRecord caseRecord)
        {
            if (parentNode == null)
                return null;

            if (caseRecord == null)
                return null;
            
            // Clip placement rule: a bounded clip never goes under a Segment node, and an
            // unbounded clip never goes under a Scene node. For example, an L3 clip with
            // IsUnboundedClip false is rejected when the parent is a Segment. The casts require
            // every Clip record to be a CCxL3Record.
            if (caseRecord.GetMediaType() == EOCMediaTypes.Clip)
            {
                if ((parentNode.GetMediaType() == EOCMediaTypes.Segment) && (((CCxL3Record)caseRecord).IsUnboundedClip == false))
                {
                    return null;
                }
                else if ((parentNode.GetMediaType() == EOCMediaTypes.Scene) && (((CCxL3Record)caseRecord).IsUnboundedClip == true))
                {
                    return null;
                }
            }

            COCCaseTreeNode newNode = null;
            if ((newNode = this.CreateNode(caseRecord)) == null)
            {
                return null;
            }

            try
            {
                newNode.SetProps(this.GetImage1Index(newNode), this.GetImage2Index(newNode));
                parentNode.Nodes.Add(newNode);

                // Each call adds one level and recurses, so an L1 record with loaded L2 and L3
                // lists becomes a full subtree in one call. A child list that is null is skipped
                // and adds nothing.
                EOCMediaLevels eMediaLevel = caseRecord.GetMediaLevel();
                switch (eMediaLevel)
                {
                    case EOCMediaLevels.L1:
                        if (((CCxL1Record)caseRecord).CxL2Records != null)
                        {
                            foreach (CCxL2Record cxL2 in ((CCxL1Record)caseRecord).CxL2Records)
                            {
                                this.AddNode(newNode, cxL2);
                            }
                        }
                        break;
                    case EOCMediaLevels.L2:
                        if (((CCxL2Record)caseRecord).CxL3Records != null)
                        {
                            foreach (CCxL3Record cxL3 in ((CCxL2Record)caseRecord).CxL3Records)
                            {
                                // Under a Segment only unbounded clips are passed on, which
                                // matches the clip check at the top of the method.
                                if (caseRecord.GetMediaType() == EOCMediaTypes.Segment)
                                {
                                    if (cxL3.IsUnboundedClip == true)
                                    {
                                        this.AddNode(newNode, cxL3);
                                    }
                                }
                                else 
                                {
                                    this.AddNode(newNode, cxL3);
                                }
                            }
                        }
                        break;

                    case EOCMediaLevels.L3:
                        if (((CCxL3Record)caseRecord).CxL4Records != null)
                        {
                            foreach (CCxL4Record cxL4 in ((CCxL3Record)caseRecord).CxL4Records)
                            {
                                this.AddNode(newNode, cxL4);
                            }
                        }
                        break;
                }

            }
            catch (Exception exc)
            {
                this.m_sysEventTrigger.FireError(this, "Add", this.m_errFormatter.Message(27, caseRecord.GetMediaType(), caseRecord.GetAutoId()), exc);
                return null;
            }

            return newNode;
        }

        /// <summary>
        /// Refreshes nodes in the subtree rooted at caseNode whose record is affected by a change
        /// to caseRecord. A node is refreshed when it shows caseRecord itself, or when the two
        /// records are parent and child and the node is a root or sits under a node without a
        /// record. It is also refreshed when the relationship is Grandparent and the node's record
        /// is a Deposition, or when caseRecord is related to the source of a Scene or Link record.
        /// </summary>
        protected virtual void Update(COCCaseTreeNode caseNode, ICxCaseRecord caseRecord)
        {
            CCxCaseRecord cxMediaRecord = null;
            CCxL2Record cxL2 = null;
            CCxL4Record cxClip = null;

            EOCRelationships eRelationship = EOCRelationships.None;
            if ((cxMediaRecord = (CCxCaseRecord)caseNode.GetMediaRecord()) != null)
            {
                // For Page nodes, the image indices are recomputed only when the selected L2 is
                // not a PDF and the node currently shows image 27.
                if (cxMediaRecord.MediaType == EOCMediaTypes.Page)
                { 
                    // may need to update image
                    CCxL2Record cxSelectedL2 = caseNode.GetCaseRecord(true) as CCxL2Record;
                    if ((cxSelectedL2 != null) && (cxSelectedL2.IsPDF == false))
                    {
                        if ((int)caseNode.Override.NodeAppearance.Image == 27)
                        {
                            caseNode.SetProps(this.GetImage1Index(caseNode), this.GetImage2Index(caseNode));
                        }
                    }
                }
                // This is reference equality, so only the same record instance counts as a direct
                // match. An equal but separate copy falls through to the relationship checks.
                if (Object.ReferenceEquals(cxMediaRecord, (CCxCaseRecord)caseRecord) == true)
                {
                    this.Refresh(caseNode);
                }
                else if ((eRelationship = caseRecord.GetRelationship(cxMediaRecord)) != EOCRelationships.None)
                {
                    if ((eRelationship == EOCRelationships.Parent) ||
                        (eRelationship == EOCRelationships.Child))
                    {
                        // A parent or child relation refreshes the node only at the top of the
                        // record hierarchy shown, meaning a root node or a node whose parent node
                        // has no media record.
                        if ((caseNode.Parent == null) || (((COCCaseTreeNode)caseNode.Parent).GetMediaRecord() == null))
                        {
                            this.Refresh(caseNode);
                        }
                    }
                    else if ((eRelationship == EOCRelationships.Grandparent) &&
                          (cxMediaRecord.MediaType == EOCMediaTypes.Deposition))
                    {
                        this.Refresh(caseNode);
                    }
                    
                }
                else if (cxMediaRecord.MediaType == EOCMediaTypes.Scene) 
                {
                    // check L2 media source change
                    cxL2 = (CCxL2Record)cxMediaRecord;
                    // A Scene is refreshed when caseRecord is related to the record that its L2
                    // takes its source from, even though neither record is its own.
                    if (cxL2.GetSource() != null)
                    {
                        if(caseRecord.GetRelationship(cxL2.GetSource()) != EOCRelationships.None)
                        {
                            this.Refresh(caseNode);
                        }
                    }
                }
                else if (cxMediaRecord.MediaType == EOCMediaTypes.Link)
                {
                    // check L4 source change
                    cxClip = (CCxL4Record)cxMediaRecord;
                    // Link nodes are treated the same way, refreshed when caseRecord is related to
                    // their L4 source.
                    if (cxClip.GetSource() != null)
                    {
                        if(caseRecord.GetRelationship(cxClip.GetSource()) != EOCRelationships.None)
                        {
                            this.Refresh(caseNode);
                        }
                    }
                }
            }

            // Recursion visits every loaded child whether or not this node matched, so each
            // affected descendant is also refreshed. The work grows with the number of loaded
            // nodes.
            if ((caseNode.Nodes != null) && (caseNode.Nodes.Count > 0))
            {
                foreach (COCCaseTreeNode childNode in caseNode.Nodes)
                {
                    this.Update(childNode, caseRecord);
                }
            }
        }       
     
        protected override void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            base.OnQueryContinueDrag(sender, e);
        }         
    
        /// <summary>
        /// Accepts the drag only when a case database is open and the data carries shell file
        /// paths, and then starts a register drag of Mixed source type. If there are no file paths,
        /// the effect is left as the event supplied it. An exception while reading the data rejects
        /// the drop and is reported.
        /// </summary>
        protected override void OnDragEnter(object sender, DragEventArgs e)
        {
            
            if ((this.m_caseDatabase != null) && (e.Data != null))
            {
                try
                {
                    string[] sRegisterFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                    
                    if ((sRegisterFiles != null) && (sRegisterFiles.Any() == true))
                    {
                        e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
                        OnStartRegisterDrag(EOCSourceTypes.Mixed);
                    }
                }
                catch (Exception exc)
                {
                    e.Effect = DragDropEffects.None;
                    this.m_sysEventTrigger.FireError(this, "OnDragEnter", "Error handling drag enter", exc);
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }


        /// <summary>
        /// A folder already linked to an L1 record gets an ordinary record node. Any other folder
        /// gets a node labelled with its full path and media type Unknown. Failures are reported
        /// and return null.
        /// </summary>
        protected virtual COCCaseTreeNode CreateNode(COCSourceFolder srcFolder)
        {
            COCCaseTreeNode newNode = null;
            if (srcFolder.IL1Record != null)
                return this.CreateNode(srcFolder.IL1Record);
            
            try
            {
                newNode = new COCCaseTreeNode(srcFolder.FullPath);
                newNode.MediaType = EOCMediaTypes.Unknown;
                return newNode;
            }
            catch (Exception exc)
            {
                this.m_sysEventTrigger.FireError(this, "CreateNode", this.m_errFormatter.Message(25, srcFolder.FullPath), exc);
                return null;
            }
        }
        
        /// <summary>
        /// Builds a node labelled with the record's text in the view's text mode and stores the
        /// record's ancestor chain on the node. For an L4 record, ICxL4, ICxL3, ICxL2 and ICxL1 are
        /// filled by walking CxL3, CxL2 and CxL1, stopping at the first null link. Other methods
        /// test these fields, such as ICxL1 in CanDrag and ICxL2 in Reorder, instead of walking up
        /// the tree.
        /// </summary>
        protected virtual COCCaseTreeNode CreateNode(ICxCaseRecord caseRecord)
        {
            COCCaseTreeNode newNode = null;
            EOCTextModes eTextMode = this.GetTextMode(caseRecord);
            try
            {
                newNode = new COCCaseTreeNode(caseRecord.GetText(eTextMode));
                newNode.MediaType = caseRecord.GetMediaType();
                
                newNode.MediaLevel = caseRecord.GetMediaLevel();
                switch (newNode.MediaLevel)
                {
                    case EOCMediaLevels.L1:
                        newNode.ICxL1 = caseRecord;
                        newNode.ICxL2 = null;
                        newNode.ICxL3 = null;
                        // Only L1 nodes get the custom L1 editor, and only when one exists.
                        // OnBeforeLabelEdit later sets its mask.
                        if (this.m_ctrlL1Editor != null)
                        {
                            newNode.Override.Editor = this.m_ctrlL1Editor;
                            newNode.Override.UseEditor = DefaultableBoolean.True;
                        }
                        break;
                    case EOCMediaLevels.L2:
                        newNode.ICxL2 = caseRecord;
                        newNode.ICxL1 = ((CCxL2Record)caseRecord).CxL1;
                        newNode.ICxL3 = null;
                        break;
                    case EOCMediaLevels.L3:
                        newNode.ICxL3 = caseRecord;
                        newNode.ICxL2 = ((CCxL3Record)caseRecord).CxL2;
                        if (newNode.ICxL2 != null)
                            newNode.ICxL1 = ((CCxL2Record)newNode.ICxL2).CxL1;
                        break;
                    case EOCMediaLevels.L4:
                        newNode.ICxL4 = caseRecord;
                        newNode.ICxL3 = ((CCxL4Record)caseRecord).CxL3;
                        if (newNode.ICxL3 != null)
                            newNode.ICxL2 = ((CCxL3Record)newNode.ICxL3).CxL2;
                        if (newNode.ICxL2 != null)
                            newNode.ICxL1 = ((CCxL2Record)newNode.ICxL2).CxL1;
                        break;
                }
                return newNode;

            }
            catch (Exception exc)
            {
                this.m_sysEventTrigger.FireError(this, "CreateNode", this.m_errFormatter.Message(26, caseRecord.GetAutoId(), caseRecord.GetMediaType()), exc);
                return null;
                
            }
        }

        /// <summary>
        /// Only files already linked to an L2 record produce a node. Any other file returns null,
        /// which AddNodeFromFile treats as nothing to add.
        /// </summary>
        protected virtual COCCaseTreeNode CreateNode(COCSourceFile sourceFile)
        {
            if (sourceFile.IL2Record != null)
                return this.CreateNode(sourceFile.IL2Record);
            else
                return null;
      }

        /// <summary>
        /// Rebuilds parentNode's children from the deepest record cached on it, first calling that
        /// record's own Fill when its child list is empty. An L4 node gets no children, and an L3
        /// node lists its L4 records. An L2 node lists its L3 records, or for a Scene the L4
        /// records of its source, and an L1 node lists its L2 records. It returns false for clip
        /// nodes and nodes without any record, and true otherwise, including for null input.
        /// </summary>
        protected virtual bool Fill(COCCaseTreeNode parentNode)
        {
            CCxL2Record cxL2 = null;
            CCxL1Record cxL1 = null;
            CCxL3Record cxL3 = null;
 
            // sanity check
            if (parentNode == null)
                return true;
            if (parentNode.Nodes == null)
                return true;

            // Repaints are suspended and the sort settings are captured before the change. Restore
            // and EndUpdate both sit in the finally block, so they also run on the early returns
            // inside the try and when an exception occurs.
            this.m_caseTree.BeginUpdate();
            TreeSortSettings tss = TreeSortSettings.FromTree(this.m_caseTree, true);
            try
            {
                // remove existing children records
                if (parentNode.Nodes.Count > 0)
                {
                    // Existing children are discarded first, so Fill always rebuilds the children
                    // and never appends to them.
                    parentNode.Nodes.Clear();
                }
                if (parentNode.ICxL4 != null)
                    return false; // clips don't have children, we are done
                else if (parentNode.ICxL3 != null)
                {
                    cxL3 = (CCxL3Record)parentNode.ICxL3;
                    if ((cxL3.CxL4Records == null) || (cxL3.CxL4Records.Count == 0))
                        cxL3.Fill();
                    if (cxL3.CxL4Records != null)
                    {
                        foreach (CCxL4Record cxL4 in cxL3.CxL4Records)
                        {
                            this.AddNode(parentNode, cxL4);
                        }
                    }
                }
                else
                {
                    if (parentNode.ICxL2 != null)
                    {
                        cxL2 = (CCxL2Record)parentNode.ICxL2;
                        switch (cxL2.MediaType)
                        {
                            case EOCMediaTypes.Page:
                            case EOCMediaTypes.Segment:
                                if ((cxL2.CxL3Records == null) || (cxL2.CxL3Records.Count == 0))
                                    cxL2.Fill();
                                if (cxL2.CxL3Records == null)
                                    break;
                                
                                foreach (CCxL3Record cxL3Child in cxL2.CxL3Records)
                                {
                                    // A Page shows all of its L3 children, while a Segment shows
                                    // only the L3 children with NoScene set.
                                    if (cxL2.MediaType == EOCMediaTypes.Page)
                                        this.AddNode(parentNode, cxL3Child);
                                    else if (cxL3Child.NoScene == true)
                                        this.AddNode(parentNode, cxL3Child);
                                }
                                break;
                            case EOCMediaTypes.Scene:
                                // For a Scene, the children shown are the L4 records of its source
                                // when that source is a Designation or Clip, and the cast requires
                                // such a source to be a CCxL3Record. Any other source leaves the
                                // Scene without children.
                                if ((cxL2.GetSource() != null) && ((cxL2.GetSource().MediaType == EOCMediaTypes.Designation) || (cxL2.GetSource().MediaType == EOCMediaTypes.Clip)))
                                {
                                    cxL3 = (CCxL3Record)cxL2.GetSource();
                                    if ((cxL3.CxL4Records == null) || (cxL3.CxL4Records.Count == 0))
                                        cxL3.Fill();
                                    if (cxL3.CxL4Records == null)
                                        break;
                                    foreach (CCxL4Record cxL4Child in cxL3.CxL4Records)
                                    {
                                        this.AddNode(parentNode, cxL4Child);
                                    }
                                }
                                break;
                        }
                    }
                    else if (parentNode.ICxL1 != null)
                    {
                        cxL1 = (CCxL1Record)parentNode.ICxL1;
                        if ((cxL1.CxL2Records == null) || (cxL1.CxL2Records.Count == 0))
                            cxL1.Fill();
                        if (cxL1.CxL2Records != null)
                        {
                            foreach (CCxL2Record cxL2Child in cxL1.CxL2Records)
                            {
                                this.AddNode(parentNode, cxL2Child);
                            }
                        }
                    }
                    else
                        return false; // unknown media record or notebook
                }

                // The expansion indicator is forced on once the node has children, so it stays
                // expandable.
                if (parentNode.Nodes.Count > 0)
                {
                    if (parentNode.HasExpansionIndicator == false)
                    {
                        parentNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
                    }
                    // if the parent node is checked,
                    // check all children
                    if (this.m_bCheckBoxesEnabled == true)
                    {
                        // With checkboxes enabled, each new child copies the parent's checked
                        // state, so expanding a checked node shows checked children.
                        foreach (COCCaseTreeNode childNode in parentNode.Nodes)
                        {
                            childNode.CheckedState = parentNode.CheckedState;
                        }
                    }
                }
      
            }
            finally
            {
                tss.Restore();
                this.m_caseTree.EndUpdate();
            }
          
            return true;
        }
      
        protected COCCaseTreeNode GetSelection()
        {
            return ((this.m_caseTree != null)? this.m_caseTree.GetSelection() : null); 
        }

        protected COCCaseTreeNodes GetSelections(bool bSortByPosition)
        {
            return ((this.m_caseTree != null) ? this.m_caseTree.GetSelections(bSortByPosition) : null); 
        }

        /// <summary>
        /// Sorts the selection in place by tree position before copying, so the result is in
        /// display order. A null collection gives an empty list, and the loop's cast requires every
        /// selected node to be a COCCaseTreeNode.
        /// </summary>
        protected COCCaseTreeNodes GetOCNodes(SelectedNodesCollection aCollection)
        {
            COCCaseTreeNodes aOCNodes = new COCCaseTreeNodes();
            
            if (aCollection != null)
            {
                aCollection.SortByPosition();
                
                foreach (COCCaseTreeNode aNode in aCollection)
                {
                    aOCNodes.Add(aNode);
                }
             }
            return aOCNodes;
        }
      
        /// <summary>
        /// Returns true without filling for a null node, a node without a Nodes collection, a
        /// Designation, or a Clip whose L3 has NoScene false. In every other case it returns false,
        /// and it fills only when the node has no children yet, so expanding again does not reload
        /// it.
        /// </summary>
        protected virtual bool OnBeforeExpand(COCCaseTreeNode caseNode)
        {
            if (caseNode == null)
                return true;
            if (caseNode.Nodes == null)
                return true;

            if (caseNode.MediaType == EOCMediaTypes.Designation)
                return true;
            else if (caseNode.MediaType == EOCMediaTypes.Clip)
            {
                if (((CCxL3Record)caseNode.GetMediaRecord()).NoScene == false)
                {
                    return true;
                }

            }

            if (caseNode.Nodes.Count > 0)
              return false;

            // The wait cursor is shown only around Fill, which may load child records.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.Fill(caseNode);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return false;
        }

        protected virtual bool OnBeforeCollapse(COCCaseTreeNode caseNode)
        {
            return false;
        }

        protected virtual bool OnBeforeSelect(COCCaseTreeNode caseNode)
        {
            return false;
        }

        protected virtual bool OnBeforeSelect(COCCaseTreeNodes caseNodes)
        {
            return false;
        }

        /// <summary>
        /// Returns true for a null node and for nodes that have neither an L1 nor a notebook
        /// record, including L2 and deeper nodes of an L1. It returns false for L1-level nodes and
        /// notebook nodes. It also sets the L1 editor's mask on each call.
        /// </summary>
        protected virtual bool OnBeforeLabelEdit(COCCaseTreeNode caseNode)
        {
          bool result = true;
          bool bMaskInPlaceEdit = false;
          if (caseNode != null)
          {
            if (caseNode.ICxL1 != null)
            {
                if (caseNode.MediaLevel == EOCMediaLevels.L1)
                {
                    result = false;
                    // A bit test on the text-mode flags: when L1TextMode includes MediaId, the
                    // mask follows InPlaceEditMasked, or defaults to true when there are no app
                    // settings.
                    if (((this.L1TextMode & EOCTextModes.MediaId) != 0) && ((this.L1TextMode & EOCTextModes.MediaId) != 0))
                    {
                        bMaskInPlaceEdit = (this.m_appSettings != null ? this.m_appSettings.InPlaceEditMasked : true);

                    }
                }
            }
            else if (caseNode.ICxNotebook != null)
            {
                result = false;
            }
          }

          // Every call writes the mask, and it is false for any node other than an L1 node with
          // MediaId, so the previous edit's mask does not carry over.
          if (this.m_ctrlL1Editor != null)
          {
              this.m_ctrlL1Editor.MaskEnabled = bMaskInPlaceEdit;
          }
          return result;
        }


        protected void ExchangeScrubberRotation(bool bSaveValue)
        {
            MaskedEditTool scrubberTool = null;
            ToolBase toolBase = null;
            try
            {
                if ((this.m_appSettings != null) && (this.m_appSettings.ScrubberSettings != null))
                {
                    if ((toolBase = this.GetToolbarTool("Rotation")) != null)
                    {
                        scrubberTool = (MaskedEditTool)toolBase;
                        if (bSaveValue == true)
                        {
                            // A null tool value leaves the stored rotation unchanged.
                            if (scrubberTool.Value != null)
                                this.m_appSettings.ScrubberSettings.PageRotation = Convert.ToDouble(scrubberTool.Value.ToString());
                        }
                        else
                            scrubberTool.Value = this.m_appSettings.ScrubberSettings.PageRotation;
                    }
                }
            }
            catch
            {

            }
        }


    }

}
