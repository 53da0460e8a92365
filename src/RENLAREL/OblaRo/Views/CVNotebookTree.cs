/*
 * Shows notebook records as a tree of folders that hold media nodes, on top of the case tree base
 * view. User actions such as new, copy, import, label edit, drag, drop and reorder are turned into
 * command objects and sent through FireCommand. The tree nodes are changed only later, when the
 * OnAdded, OnMoved, OnDeleted, OnReordered and OnUpdated callbacks arrive. Notebook nodes are
 * found by a recursive AutoId search, while media nodes are mostly left to the base class. During
 * a drag, OnStartDragRecords records flags in m_dropDestination, the GetDrop*Command methods read
 * those flags, and OnDroppedRecords dispatches the chosen command to Add, MoveTo or Reorder.
 */
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Views;
using System;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System.Collections;
using System.Drawing;
using System.Linq;

namespace RENLAREL.OblaRo.Views
{
  public class CVNotebookTree : CVCaseTree
  {
    /// <summary>
    /// Drop context for an add after a registration. GetAddRegisteredParams fills it and
    /// OnRegistered reads it. It holds the node under the drop line and that node's parent. It also
    /// holds whether the container that receives the items is the tree root, whether the items go
    /// beside dropNode rather than into it, and, for an insert, whether they go before it.
    /// </summary>
    protected struct SAddRegisteredParams
    {
      public COCCaseTreeNode dropNode;
      public COCCaseTreeNode dropParent;
      public bool bDroppedRoot;
      public bool bInsert;
      public bool bBefore;
    }

    /// <summary>
    /// Name given to the source file of the placeholder object that OnCmdNew sends with an Add
    /// command.
    /// </summary>
    private const string NOTEBOOK_DEFAULT_NEW_NAME = "New Notebook";

    /// <summary>
    /// Marks the base view as the notebook variant. The event trigger is renamed only if the inner
    /// tree control already exists when the constructor runs.
    /// </summary>
    public CVNotebookTree()
    {
      this.m_bIsNotebookView = true;
      if (m_caseTree != null)
        m_caseTree.SysEventTrigger.Name = "Notebook View";
    }

    /// <summary>
    /// Reads the level-1 text mode and the child-notebooks-duration flag from this pane's settings
    /// group. The current field values act as defaults for missing keys. If the group cannot be
    /// selected, the settings are skipped but initialization still continues through the
    /// parameterless overload.
    /// </summary>
    public override bool Initialize(COCXmlSettings xmlSettings)
    {
      if (!base.Initialize(xmlSettings))
        return false;

      if (xmlSettings.SetGroup(m_strPaneName))
      {
        this.L1TextMode = (EOCTextModes)xmlSettings.ReadEnum(CVNotebookTree.SETTING_KEY_L1_TEXT_MODE, this.m_eL1TextMode);
        this.m_bChildNotebooksDuration = xmlSettings.ReadBool(CVNotebookTree.SETTING_KEY_CHILD_NOTEBOOKS_DURATION, this.m_bChildNotebooksDuration);
      }
      return Initialize();
    }

    /// <summary>
    /// Whatever the saved settings say, the level-2 and level-3 text modes are forced to Name here.
    /// Toolbar visibility is then reapplied through the override below, so the media toolbar is
    /// hidden from the start.
    /// </summary>
    public override bool Initialize()
    {
      if (!base.Initialize())
        return false;
      this.m_eL2TextMode = EOCTextModes.Name;
      this.m_eL3TextMode = EOCTextModes.Name;
      this.SetUltraBarsVisible(this.m_bUltraBarsVisible);
      return true;
    }

    /// <summary>
    /// Writes back the same two keys that Initialize(xmlSettings) reads, so the values round-trip
    /// between sessions. The base class terminates afterwards.
    /// </summary>
    public override void Terminate(COCXmlSettings xmlSettings)
    {
      if (xmlSettings.SetGroup(m_strPaneName))
      {
        xmlSettings.Write(SETTING_KEY_L1_TEXT_MODE, this.m_eL1TextMode);
        xmlSettings.Write(SETTING_KEY_CHILD_NOTEBOOKS_DURATION, this.m_bChildNotebooksDuration);
      }
      base.Terminate(xmlSettings);
    }

    /// <summary>
    /// Computes two drag flags after the base class has captured the drag source. If the source
    /// itself has a media record, the defaults stand: dragging media and not all notebooks.
    /// Otherwise the scan sets bDraggingMedia when any object has a media record and clears
    /// bAllNotebooks when any object lacks a notebook. Example: a source holding one notebook
    /// object and one media object without a notebook ends with bDraggingMedia true and
    /// bAllNotebooks false.
    /// </summary>
    public override void OnStartDragRecords(COCObject O)
    {
      base.OnStartDragRecords(O);

      this.m_dropDestination.bDraggingMedia = true;
      this.m_dropDestination.bAllNotebooks = false;
      if (this.m_dragSource != null && this.m_dragSource.GetMediaRecord() == null)
      {
        this.m_dropDestination.bDraggingMedia = false;
        this.m_dropDestination.bAllNotebooks = true;
        foreach (COCObject O1 in this.m_dragSource.SourceObjects)
        {
          if (O1.GetMediaRecord() != null)
          {
            this.m_dropDestination.bDraggingMedia = true;
            // Stops early only once both flags have reached the values that no later object could
            // change.
            if (!this.m_dropDestination.bAllNotebooks)
              break;
          }
          if (O1.INotebook == null)
          {
            this.m_dropDestination.bAllNotebooks = false;
            if (this.m_dropDestination.bDraggingMedia)
              break;
          }
        }
      }
    }

    /// <summary>
    /// Clears the active node and the selection before acting on the drop. Add takes (insert,
    /// before): Add is (false, false), InsertAfter is (true, false) and InsertBefore is (true,
    /// true). MoveTo takes (into, before): MoveInto is (true, false), MoveAfter is (false, false)
    /// and MoveBefore is (false, true). Reorder goes before the drop node only for an AboveNode
    /// drop line. Any other command, such as None, does nothing.
    /// </summary>
    protected override void OnDroppedRecords(CVCaseTree.ECaseTreeDropCommands eDropCommand)
    {
      if (this.TreeCtrl.ActiveNode != null)
      {
        this.TreeCtrl.ActiveNode.Selected = false;
        this.TreeCtrl.ActiveNode = (UltraTreeNode)null;
      }
      this.TreeCtrl.SelectedNodes.Clear();
      if (this.m_dragSource == null || this.m_dropDestination.node == null || this.m_dragSource.SourceObjects == null || this.m_dragSource.SourceObjects.Count <= 0)
        return;

      if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.Add)
        this.Add(this.m_dropDestination.node, this.m_dragSource.SourceObjects, false, false);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.InsertAfter)
        this.Add(this.m_dropDestination.node, this.m_dragSource.SourceObjects, true, false);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.InsertBefore)
        this.Add(this.m_dropDestination.node, this.m_dragSource.SourceObjects, true, true);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.MoveInto)
        this.MoveTo(this.m_dropDestination.node, this.m_dragSource.SourceObjects, true, false);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.MoveAfter)
        this.MoveTo(this.m_dropDestination.node, this.m_dragSource.SourceObjects, false, false);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.MoveBefore)
        this.MoveTo(this.m_dropDestination.node, this.m_dragSource.SourceObjects, false, true);
      else if (eDropCommand == CVCaseTree.ECaseTreeDropCommands.Reorder)
        this.Reorder(this.m_dragSource.SourceObjects, this.m_dropDestination.node, this.m_dropDestination.ePosition 
            == EOCTreeDropPositions.AboveNode);
    }

    /// <summary>
    /// Reacts to a finished source-folder registration, but only for this view's app view id and
    /// child view id. Because of &amp;&amp; short-circuiting, additions are built only after
    /// GetAddRegisteredParams accepts the drop target, meaning the root or a node without a case
    /// record. When the drop landed at the root and the additions contain media, they are first
    /// wrapped into a single notebook object by CreateRegisteredParent.
    /// </summary>
    public override void OnRegistered(COCSourceFolder srcFolder, EOCAppViews eAppView, int iChildViewId)
    {
      CVNotebookTree.SAddRegisteredParams registeredParams = new CVNotebookTree.SAddRegisteredParams();
      COCObjects cocObjects = null;
      if (srcFolder != null && this.m_caseTree != null && ((int)eAppView == this.AppViewId && iChildViewId == this.ChildViewId)
        && this.GetAddRegisteredParams(ref registeredParams) && (cocObjects = this.GetRegisteredAdditions(srcFolder)) != null &&
        cocObjects.Count > 0)
      {
        if (registeredParams.bDroppedRoot && cocObjects.ContainsMedia(false))
          cocObjects = this.CreateRegisteredParent(cocObjects);
        this.Add(registeredParams.dropNode, cocObjects, registeredParams.bInsert, registeredParams.bBefore);
      }
    }

    /// <summary>
    /// Updates the tree after an Add command. Additions under a media parent go to OnAddToMedia.
    /// Otherwise the parent notebook's node is looked up without filling. If that node is not in
    /// the tree, nothing is added. A parent with no notebook means the root. After adding, the
    /// parent's children, or the root, are sorted. m_bSelectOnAdd is cleared on every path except
    /// the empty-list return.
    /// </summary>
    public override void OnAdded(COCObject parentObject, COCObjects addedObjects)
    {
      COCCaseTreeNode parentNode = null;
      COCCaseTreeNode selectNode = null;

      if (addedObjects.Count == 0)
        return;

      if (parentObject.GetMediaRecord() != null)
        this.OnAddToMedia((CCxCaseRecord)parentObject.GetMediaRecord(), addedObjects);
      else
      {
        // addedObjects is set to null here only as a signal that the parent notebook is not
        // displayed, which skips the block below.
        if (parentObject.INotebook != null && (parentNode = this.GetNode((CCxNotebookRecord)parentObject.INotebook, null, false)) == null)
          addedObjects = (COCObjects)null;
        if (addedObjects != null)
        {
          this.OnAddToNotebook(parentNode, addedObjects);
          if (parentNode != null)
            this.Sort(parentNode);
          else
            this.Sort(this.m_caseTree.Nodes);
          // m_bSelectOnAdd is raised only around OnCmdNew's FireCommand, so only notebooks created
          // from a New command get selected. The first added object whose notebook node is found
          // under the parent wins.
          if (this.m_bSelectOnAdd)
          {
            foreach (COCObject O in addedObjects)
            {
              if (O.INotebook != null && (selectNode = this.GetNode((CCxNotebookRecord)O.INotebook, parentNode, false)) != null)
                break;
            }
            if (selectNode != null)
            {
              this.m_caseTree.SetSelection((COCBaseTreeNode)selectNode, true);
              selectNode.BringIntoView(false);
            }
          }
        }
      }
      this.m_bSelectOnAdd = false;
    }

    /// <summary>
    /// Treats a move as a delete plus an add. Every existing node for each moved notebook is found
    /// from the root and removed without moving the selection. OnAdded then rebuilds the nodes
    /// under movedObject. A null or empty SubObjects list returns at once.
    /// </summary>
    public override void OnMoved(COCObject movedObject)
    {
      COCCaseTreeNode notebookNode = null;
      if (movedObject == null || movedObject.SubObjects == null || movedObject.SubObjects.Count <= 0)
        return;
      foreach (COCObject O in movedObject.SubObjects)
      {
        if (O.INotebook != null && (notebookNode = this.GetNode((CCxNotebookRecord)O.INotebook, null, false)) != null)
          this.DeleteNode(notebookNode, false);
      }
      this.OnAdded(movedObject, movedObject.SubObjects);
    }

    /// <summary>
    /// Starts the private recursive overload at each root node so that scene and designation images
    /// are recomputed across the whole tree.
    /// </summary>
    protected override void OnPauseIndicatorSecondsChanged()
    {
      if (this.m_caseTree == null || this.m_caseTree.Nodes == null)
        return;
      foreach (COCCaseTreeNode parentNode in (IEnumerable)this.m_caseTree.Nodes)
        OnPauseIndicatorSecondsChanged(parentNode);
    }

    /// <summary>
    /// Routes a delete notification by the parent's data type: notebook parents go to
    /// OnDeletedFromNotebook and media parents go to OnDeletedFromMedia. Other data types are
    /// ignored, and any exception from either handler is swallowed.
    /// </summary>
    public override void OnDeleted(COCObject parentObject)
    {      
      try
      {
        if (parentObject.DataType == EOCDataTypes.Notebook)
        {
          OnDeletedFromNotebook((CCxNotebookRecord)parentObject.INotebook, parentObject.SubObjects);
          return;
        }
        else if (parentObject.DataType == EOCDataTypes.Media)
        {
          OnDeletedFromMedia(parentObject, parentObject.SubObjects);          
        }
      }
      catch { }      
    }

    /// <summary>
    /// There are three cases. A non-media object refreshes its notebook's node, or, when it has no
    /// notebook, re-sorts and re-labels the root notebooks. A Designation or Scene record refreshes
    /// every scene node drawn from that record. Any other media refreshes each node showing it and,
    /// unless it is a Presentation, also refreshes every scene node in the tree, because a null
    /// source matches all of them.
    /// </summary>
    public override void OnReordered(COCObject reorderedObject)
    {
      COCCaseTreeNodes sceneNodes = null;
      COCCaseTreeNode node = null;
      if (reorderedObject.GetMediaRecord() == null)
      {
        if (reorderedObject.INotebook != null)
        {
          COCCaseTreeNode notebook = this.GetNode((CCxNotebookRecord)reorderedObject.INotebook, null, false);
          if (notebook != null)
            this.Refresh(notebook);
        }                  
        else
        {
          this.Sort(this.m_caseTree.Nodes);
          foreach (COCCaseTreeNode rootNode in (IEnumerable)this.m_caseTree.Nodes)
            this.SetText(rootNode, false);          
        }
      }
      else if (reorderedObject.MediaType == EOCMediaTypes.Designation || reorderedObject.MediaType == EOCMediaTypes.Scene)
      {
        COCCaseTreeNodes nodes = new COCCaseTreeNodes();
        this.GetSceneNodes(nodes, null, (CCxCaseRecord)reorderedObject.GetMediaRecord());
        foreach (COCCaseTreeNode sceneNode in (COCSortedCollection)nodes)
          this.Refresh(sceneNode);
      }
      else
      {
        COCCaseTreeNodes nodes = new COCCaseTreeNodes();
        this.GetNodes(nodes, null, reorderedObject.GetMediaRecord());
        foreach (COCCaseTreeNode node1 in (COCSortedCollection)nodes)
          this.Refresh(node1);
        if (reorderedObject.MediaType != EOCMediaTypes.Presentation)
          this.RefreshSceneNodes(null, (CCxCaseRecord)null);
      }
    }

    /// <summary>
    /// Both parts can run for one object. The media part is passed to the base class. The notebook
    /// part finds the notebook's node and, when the notebook's source record is no longer the same
    /// reference as the node's media record, rebinds the node before refreshing it.
    /// </summary>
    public override void OnUpdated(COCObject updatedObject)
    {      
      if (updatedObject == null)
        return;

      if (updatedObject.GetMediaRecord() != null)
        base.OnUpdated(updatedObject); 

      if (updatedObject.INotebook != null)
      {
        COCCaseTreeNode node = GetNode((CCxNotebookRecord)updatedObject.INotebook, null, false);
        if (node != null)
        {
          if (!object.ReferenceEquals(node.GetMediaRecord(), ((CCxNotebookRecord)updatedObject.INotebook).GetCxSource(true)))
            node.SetCaseRecord(((CCxNotebookRecord)updatedObject.INotebook).GetCxSource(true));

          Refresh(node);
        }
      }         
    }
        
    /// <summary>
    /// Rebuilds the root level from the database's notebook list. In case-record mode it leaves the
    /// tree alone, because SetCxCaseRecord then controls the root. BeginUpdate and EndUpdate
    /// bracket the rebuild, and a wait cursor is shown while it runs.
    /// </summary>
    protected override void OnDatabaseChanged()
    {
      base.OnDatabaseChanged();
      this.m_bSelectOnAdd = false;
      if (this.m_caseTree == null || this.m_caseTree.Nodes == null || this.UseCaseRecord)
        return;

      this.m_caseTree.BeginUpdate();
      Cursor.Current = Cursors.WaitCursor;
      this.m_caseTree.Nodes.Clear();
      if (this.m_caseDatabase != null && this.m_caseDatabase.CxNotebooks != null)
      {
        foreach (CCxNotebookRecord cxNotebook in (COCSortedCollection)this.m_caseDatabase.CxNotebooks)
          this.Add(cxNotebook, this.m_caseTree.Nodes);
      }
      this.m_caseTree.EndUpdate();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Builds command objects for the selected nodes and fires Copy with them. Nothing is fired for
    /// an empty selection or when no command objects come back. Exceptions are swallowed.
    /// </summary>
    protected override void OnCmdCopy(COCCaseTreeNodes selectedNodes)
    {
      COCObjects cocObjects = null;
      try
      {
        if (selectedNodes == null || selectedNodes.Count <= 0)
          return;
        COCObjects commandObjects = this.GetCommandObjects(selectedNodes, true);
        cocObjects = commandObjects;
        if (commandObjects == null || cocObjects.Count <= 0)
          return;
        this.FireCommand(EOCCommands.Copy, cocObjects);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Only a notebook node, meaning one with a notebook and no L1 record, can be made the live
    /// notebook. Any other node, or a null node, is ignored.
    /// </summary>
    protected override void OnCmdSetLiveNotebook(COCCaseTreeNode selectedNode)
    {
      try
      {
        if (selectedNode == null || selectedNode.ICxL1 != null || selectedNode.ICxNotebook == null)
          return;
        base.FireCommand(EOCCommands.SetLiveNotebook, selectedNode, false, (COCCommandParameters)null);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Builds the parent object for the new item. Without insert, the parent is the selected node's
    /// object, or a synthetic root notebook object (DataType Notebook, MediaType Unknown) when
    /// nothing is selected. With insert, the parent is the selected node's parent, or the root
    /// object for a top-level node, and the selected node is added as the position anchor. An
    /// insert with no selection has no parent and returns.
    /// </summary>
    protected override void OnCmdNew(EOCMediaTypes eMediaType, COCCaseTreeNode selectedNode, bool bInsert, bool bBefore,
      EOCPresentationTypes ePresentationType)
    {
      COCCommandParameters cocCommandParameters = null;
      COCObject cocObject1 = null;
      COCObject cocObject2 = null;
      COCObject cocObject3 = null;
      if (!bInsert)
      {
        if (selectedNode == null)
        {
          cocObject2 = new COCObject();
          cocObject2.DataType = EOCDataTypes.Notebook;
          cocObject2.MediaType = EOCMediaTypes.Unknown;          
        }
        else
          cocObject2 = this.GetCommandObject(selectedNode);        
      }
      else if (selectedNode != null)
      {
        if (selectedNode.Parent == null)
        {
          cocObject2 = new COCObject();
          cocObject2.DataType = EOCDataTypes.Notebook;
          cocObject2.MediaType = EOCMediaTypes.Unknown;          
        }
        else
          cocObject2 = this.GetCommandObject((COCCaseTreeNode)selectedNode.Parent);                
         // The anchor is taken for both insert branches, so OnAdded-side code can place the new
         // item before or after the selected node according to the Before parameter.
         cocObject3 = this.GetCommandObject(selectedNode);
      }
      // Reached with null when inserting with no selection, or when GetCommandObject yields
      // nothing. In either case no command is fired.
      if (cocObject2 == null)
         return;

      // A fixed presentation type adds a newly generated media id and the type itself to the
      // parameters. The Unknown type adds neither.
      cocCommandParameters = new COCCommandParameters();
      cocCommandParameters.Add(EOCCommandParameters.Before, bBefore);
      if (ePresentationType != EOCPresentationTypes.Unknown)
      {
        cocCommandParameters.Add(EOCCommandParameters.MediaID, this.GetNewMediaID(ePresentationType));
        cocCommandParameters.Add(EOCCommandParameters.FixedPresentationType, (int)ePresentationType);
      }
      cocObject1 = new COCObject();
      cocObject1.MediaType = eMediaType;
      cocObject1.DataType = EOCDataTypes.Notebook;
      cocObject1.SourceFile = new COCSourceFile(NOTEBOOK_DEFAULT_NEW_NAME);
      cocObject2.SourceObjects.Add(cocObject1);      
      if (cocObject3 != null)
        cocObject2.SubObjects.Add(cocObject3);
      // The flag is raised only for this FireCommand call, so that if OnAdded runs before it is
      // lowered, the new notebook gets selected. OnAdded also clears it.
      this.m_bSelectOnAdd = true;
      this.FireCommand(EOCCommands.Add, cocObject2, cocCommandParameters);
      this.m_bSelectOnAdd = false;
    }

    /// <summary>
    /// Runs the base import first and always returns its result. For presentation and
    /// deposition-run imports with exactly one selected node, the imported presentations are then
    /// added into that node's notebook. If the selected node has no notebook, the cast gives null
    /// and nothing extra happens.
    /// </summary>
    protected override COCObject OnCmdImport(COCCaseTreeNodes selectedNodes, CVCaseTree.ECaseTreeCommands eCommand)
    {
      COCObject cocObject = null;
      
      COCObjects cocObjects = null;
      CCxNotebookRecord cxNotebookRecord = null;
      if ((cocObject = base.OnCmdImport(selectedNodes, eCommand)) != null)
      {
        switch (eCommand)
        {
          case CVCaseTree.ECaseTreeCommands.ImportAsciiPresentations:
          case CVCaseTree.ECaseTreeCommands.ImportXMLPresentations:
          case CVCaseTree.ECaseTreeCommands.ImportAsciiDepoRuns:
          case CVCaseTree.ECaseTreeCommands.ImportXMLDepoRuns:
          case CVCaseTree.ECaseTreeCommands.ImportTextMapDepoRuns:
            if (selectedNodes != null && selectedNodes.Count == 1)
            {
              cxNotebookRecord = (CCxNotebookRecord)selectedNodes[0].ICxNotebook;
              break;
            }
            break;
        }
      }
      if (cxNotebookRecord == null)
        return cocObject;

      cocObjects = new COCObjects();

      // Presentations found in SubObjects are added without a containment check. Objects without a
      // media record are searched one level deeper through their own SubObjects.
      foreach (COCObject cocObject1 in cocObject.SubObjects)
      {
        if (cocObject1.GetMediaRecord() != null)
        {
          if (cocObject1.MediaType == EOCMediaTypes.Presentation)
            cocObjects.Add(new COCObject(cocObject1.GetMediaRecord()));
        }
        else
        {
          foreach (COCObject cocObject2 in cocObject1.SubObjects)
          {
            if (cocObject2.GetMediaRecord() != null && cocObject2.MediaType == EOCMediaTypes.Presentation)
              cocObjects.Add(new COCObject(cocObject2.GetMediaRecord()));
          }
        }
      }
      // Presentations from SourceObjects are added only if the notebook does not already contain
      // them. Example: if presentation P is already in the notebook and Q is new, only Q is added.
      foreach (COCObject cocObject1 in cocObject.SourceObjects)
      {
        if (cocObject1.GetMediaRecord() != null)
        {
          if (cocObject1.MediaType == EOCMediaTypes.Presentation && !cxNotebookRecord.Contains((CCxCaseRecord)cocObject1.GetMediaRecord(), true))
            cocObjects.Add(new COCObject(cocObject1.GetMediaRecord()));
        }
        else
        {
          foreach (COCObject cocObject2 in cocObject1.SubObjects)
          {
            if (cocObject2.GetMediaRecord() != null && cocObject2.MediaType == EOCMediaTypes.Presentation && !cxNotebookRecord.Contains((CCxCaseRecord)cocObject2.GetMediaRecord(), true))
              cocObjects.Add(new COCObject(cocObject2.GetMediaRecord()));
          }
        }
      }
      // Adds into the single selected node, as an add and not an insert, then empties the
      // temporary list.
      if (cocObjects != null && cocObjects.Count > 0)
      {
        this.Add(selectedNodes[0], cocObjects, false, false);
        cocObjects.Clear();
      }
      return cocObject;      
    }       

    /// <summary>
    /// Recomputes the primary image for the node that lost live status and for the node that gained
    /// it. Either record may be null, or its node may not be displayed, and in that case that side
    /// is skipped.
    /// </summary>
    public override void OnLiveNotebookChanged(CCxNotebookRecord cxPrevNotebook, CCxNotebookRecord cxLiveNotebook)
    {
      COCCaseTreeNode notebookNode = null;
      if (cxPrevNotebook != null && (notebookNode = this.GetNode(cxPrevNotebook, null, false)) != null)
        notebookNode.Override.NodeAppearance.Image = (object)this.GetImage1Index(notebookNode);
      if (cxLiveNotebook == null || (notebookNode = this.GetNode(cxLiveNotebook, null, false)) == null)
        return;
      notebookNode.Override.NodeAppearance.Image = (object)this.GetImage1Index(notebookNode);
    }

    protected override bool Fill(COCCaseTreeNode parentNode)
    {
      return this.Fill(parentNode, false);
    }

    /// <summary>
    /// Rebuilds a node's children from scratch. For a notebook node (notebook, no L1 record), child
    /// records are loaded lazily with Fill() when the list is empty. Child notebooks are added as
    /// nodes, and they inherit the parent's check state when checkboxes are on. Any other node uses
    /// the base fill, unless fillNotebooksOnly is set, in which case it is left empty and false is
    /// returned. A null node or null Nodes returns true.
    /// </summary>
    protected bool Fill(COCCaseTreeNode parentNode, bool fillNotebooksOnly)
    {
      CCxNotebookRecord cxNotebook = null;
      bool flag = false;
      if (parentNode == null)
        return true;
      if (parentNode.Nodes == null)
        return true;
      // Clearing first means a repeated fill replaces the children instead of appending
      // duplicates.
      if (parentNode.Nodes.Count > 0)
        parentNode.Nodes.Clear();
      if (parentNode.ICxNotebook != null && parentNode.ICxL1 == null)
      {
        cxNotebook = (CCxNotebookRecord)parentNode.ICxNotebook;
        if (cxNotebook.CxChildren == null || cxNotebook.CxChildren.Count == 0)
          cxNotebook.Fill();
        if (cxNotebook.CxChildren != null)
        {
          foreach (CCxNotebookRecord cxNotebook1 in (COCSortedCollection)cxNotebook.CxChildren)
            this.Add(cxNotebook1, parentNode.Nodes);
        }
        if (this.m_bCheckBoxesEnabled)
        {
          foreach (COCCaseTreeNode caseTreeNode in (IEnumerable)parentNode.Nodes)
            caseTreeNode.CheckedState = parentNode.CheckedState;
        }
        flag = true;
      }
      else if (!fillNotebooksOnly)
        flag = base.Fill(parentNode);

      return flag;
    }

    /// <summary>
    /// Renames notebook nodes only. An empty label or an unchanged name returns false without
    /// writing. Otherwise the name is written through SetProperty with the given property id, and
    /// an Update command is fired only if that write succeeds. Nodes that carry an L1 record or
    /// have no notebook are handled by the base class.
    /// </summary>
    protected override bool OnValidateLabelEdit(COCCaseTreeNode caseNode, string strLabel)
    {
      bool flag = false;
      CCxNotebookRecord notebookRecord = null;
      if (caseNode.ICxL1 == null && caseNode.ICxNotebook != null)
      {
        notebookRecord = (CCxNotebookRecord)caseNode.ICxNotebook;
        if (strLabel.Length > 0 && notebookRecord.Name != strLabel)
        {
          flag = notebookRecord.SetProperty(7, strLabel);
          if (flag)
            this.FireCommand(EOCCommands.Update, caseNode, false);
        }
      }
      else
        return base.OnValidateLabelEdit(caseNode, strLabel);
      return flag;
    }

    /// <summary>
    /// Preference and L1 display commands are always enabled. Every other command needs an open
    /// database with L1 records, and NewNotebook and NewMenu also need the notebook list. The
    /// remaining commands follow the per-command rules below, and anything not listed falls through
    /// to the base class.
    /// </summary>
    protected override bool GetCommandEnabled(CVCaseTree.ECaseTreeCommands eCommand, COCCaseTreeNodes selectedNodes)
    {
      if (eCommand == CVCaseTree.ECaseTreeCommands.PreferencesMenu || eCommand == CVCaseTree.ECaseTreeCommands.ShowL1ID || eCommand == CVCaseTree.ECaseTreeCommands.ShowL1Name)
        return true;
      if (this.m_caseDatabase == null)
        return false;
      if (this.m_caseDatabase.CxL1Records == null)
        return false;
      if (eCommand == CVCaseTree.ECaseTreeCommands.NewNotebook)
        return this.m_caseDatabase.CxNotebooks != null;
      else if (eCommand == CVCaseTree.ECaseTreeCommands.NewMenu)
        return this.m_caseDatabase.CxNotebooks != null;

      switch (eCommand)
      {
        // Plain New applies only to a single selected Document or AudioVisual node.
        case CVCaseTree.ECaseTreeCommands.New:
          if (selectedNodes.Count == 1)
          {
            if (selectedNodes[0].MediaType == EOCMediaTypes.Document)
              return true;
            if (selectedNodes[0].MediaType == EOCMediaTypes.AudioVisual)
              return true;
          }
          return false;
        // Creating a document, audio-visual item, presentation, deposition run or barcodes item
        // requires exactly one selected notebook node.
        case CVCaseTree.ECaseTreeCommands.NewDocument:
        case CVCaseTree.ECaseTreeCommands.NewAudioVisual:
        case CVCaseTree.ECaseTreeCommands.NewPresentation:
        case CVCaseTree.ECaseTreeCommands.NewDepoRun:
        case CVCaseTree.ECaseTreeCommands.NewBarcodes:
          return selectedNodes.Count == 1 && selectedNodes[0].ICxNotebook != null && selectedNodes[0].ICxL1 == null;
        // Insert commands need exactly one selected node. Beside a top-level node only notebooks,
        // and their menus, can be inserted, because the root holds only notebooks. Beside a deeper
        // node, any insert is allowed when the parent is a notebook node, meaning its media type
        // is Unknown and it has a notebook.
        case CVCaseTree.ECaseTreeCommands.InsertBeforeMenu:
        case CVCaseTree.ECaseTreeCommands.InsertNotebookBefore:
        case CVCaseTree.ECaseTreeCommands.InsertDocumentBefore:
        case CVCaseTree.ECaseTreeCommands.InsertAudioVisualBefore:
        case CVCaseTree.ECaseTreeCommands.InsertPresentationBefore:
        case CVCaseTree.ECaseTreeCommands.InsertDepoRunBefore:
        case CVCaseTree.ECaseTreeCommands.InsertBarcodesBefore:
        case CVCaseTree.ECaseTreeCommands.InsertAfterMenu:
        case CVCaseTree.ECaseTreeCommands.InsertNotebookAfter:
        case CVCaseTree.ECaseTreeCommands.InsertDocumentAfter:
        case CVCaseTree.ECaseTreeCommands.InsertAudioVisualAfter:
        case CVCaseTree.ECaseTreeCommands.InsertPresentationAfter:
        case CVCaseTree.ECaseTreeCommands.InsertDepoRunAfter:
        case CVCaseTree.ECaseTreeCommands.InsertBarcodesAfter:
          if (selectedNodes.Count != 1)
            return false;
          if (selectedNodes[0].Parent == null)
          {
            if (eCommand == CVCaseTree.ECaseTreeCommands.InsertBeforeMenu)
              return true;
            if (eCommand == CVCaseTree.ECaseTreeCommands.InsertNotebookBefore)
              return true;
            if (eCommand == CVCaseTree.ECaseTreeCommands.InsertAfterMenu)
              return true;
            if (eCommand == CVCaseTree.ECaseTreeCommands.InsertNotebookAfter)
              return true;
            return false;
          }
          else
          {
            if (((COCCaseTreeNode)selectedNodes[0].Parent).MediaType != EOCMediaTypes.Unknown)
              return false;
            if (((COCCaseTreeNode)selectedNodes[0].Parent).ICxNotebook == null)
              return false;
            return true;
          }
        // Copy is enabled only when every selected node has a case record. A single node without
        // one disables it.
        case CVCaseTree.ECaseTreeCommands.Copy:
          if (selectedNodes == null || selectedNodes.Count == 0)
            return false;
          foreach (COCCaseTreeNode caseNode in (COCSortedCollection)selectedNodes)
          {
            if (caseNode.GetCaseRecord(false) == null)
              return false;
          }
          return true;
        // Paste needs one selected node and a non-empty application clipboard. Pasting onto a
        // media node defers to the base rules, while pasting onto any other node is allowed.
        case CVCaseTree.ECaseTreeCommands.Paste:
          if (selectedNodes.Count != 1 || this.m_appClipboard == null || this.m_appClipboard.Count == 0)
            return false;
          if (selectedNodes[0].GetMediaRecord() != null)
            return base.GetCommandEnabled(eCommand, selectedNodes);

          return true;
        // At the root, paste beside a node is refused if any clipboard object is media, since the
        // root holds only notebooks. Under a non-media parent it is allowed, and under a media
        // parent the base class decides.
        case CVCaseTree.ECaseTreeCommands.PasteBefore:
        case CVCaseTree.ECaseTreeCommands.PasteAfter:
          if (selectedNodes.Count != 1 || this.m_appClipboard == null || this.m_appClipboard.Count == 0)
            return false;
          if (selectedNodes[0].Parent == null)
          {
            foreach (COCObject O in (CollectionBase)this.m_appClipboard)
            {
              if (O.GetMediaRecord() != null)
                return false;
            }
            return true;
          }
          if (((COCCaseTreeNode)selectedNodes[0].Parent).GetMediaRecord() == null)
            return true;

          return base.GetCommandEnabled(eCommand, selectedNodes);
        // With no selection only the notebook imports are allowed. With exactly one non-media node
        // selected, every import is allowed. Selecting several nodes, or a media node, disables
        // them.
        case CVCaseTree.ECaseTreeCommands.ImportAsciiPresentations:
        case CVCaseTree.ECaseTreeCommands.ImportAsciiDepoRuns:
        case CVCaseTree.ECaseTreeCommands.ImportAsciiNotebooks:
        case CVCaseTree.ECaseTreeCommands.ImportXMLPresentations:
        case CVCaseTree.ECaseTreeCommands.ImportXMLDepoRuns:
        case CVCaseTree.ECaseTreeCommands.ImportXMLNotebooks:
          if (selectedNodes == null || selectedNodes.Count == 0)
          {
            if (eCommand == CVCaseTree.ECaseTreeCommands.ImportAsciiNotebooks)
              return true;
            if (eCommand == CVCaseTree.ECaseTreeCommands.ImportXMLNotebooks)
              return true;
            return false;
          }
          if (selectedNodes.Count > 1)
            return false;
          if (selectedNodes[0].GetMediaRecord() != null)
            return false;
          return true;
        case CVCaseTree.ECaseTreeCommands.Delete:
          return selectedNodes.Count > 0;
        case CVCaseTree.ECaseTreeCommands.SetGoToActive:              
          return false;          
        case CVCaseTree.ECaseTreeCommands.DeleteMenu:
        case CVCaseTree.ECaseTreeCommands.DeleteRecords:
        case CVCaseTree.ECaseTreeCommands.DeleteRecordsAndFiles:
          return false;
        // Enabled for a single notebook node that is not already the database's live notebook,
        // compared by reference.
        case CVCaseTree.ECaseTreeCommands.SetLiveNotebook:
          if (selectedNodes.Count != 1)
            return false;

          if (selectedNodes[0].ICxL1 != null)
            return false;

          if (selectedNodes[0].ICxNotebook == null)
            return false;

          return !object.ReferenceEquals((object)this.m_caseDatabase.CxLiveNotebook, (object)selectedNodes[0].ICxNotebook);
        default:
          return base.GetCommandEnabled(eCommand, selectedNodes);
      }
    }

    /// <summary>
    /// Visibility rules. Several entries are defined as the negation of a matching presentation
    /// entry, so each pair of menus shows in turn depending on the selection. Sorting, go-to-active
    /// and the delete menus are hidden in this view, and other commands defer to the base class.
    /// </summary>
    protected override bool GetCommandVisible(CVCaseTree.ECaseTreeCommands eCommand, COCCaseTreeNodes selectedNodes)
    {
      switch (eCommand)
      {
        case CVCaseTree.ECaseTreeCommands.New:

          if (selectedNodes == null)
            return false;
          if (selectedNodes.Count != 1)
            return false;
          if (selectedNodes[0].GetMediaRecord() == null)
            return false;
          // Example: a selected presentation node makes PresentationNewMenu visible, so New is
          // hidden. A selected document node makes it invisible, so New shows.
          return !this.GetCommandVisible(CVCaseTree.ECaseTreeCommands.PresentationNewMenu, selectedNodes);
        // The New menu shows with no selection, because a new notebook goes to the root, or with a
        // single non-media node selected.
        case CVCaseTree.ECaseTreeCommands.NewMenu:
          if (selectedNodes == null)
            return true;
          if (selectedNodes.Count == 0)
            return true;
          if (selectedNodes.Count != 1)
            return false;
          if (selectedNodes[0].GetMediaRecord() != null)
            return false;
          return true;
        case CVCaseTree.ECaseTreeCommands.InsertBeforeMenu:
        case CVCaseTree.ECaseTreeCommands.InsertNotebookBefore:
        case CVCaseTree.ECaseTreeCommands.InsertDocumentBefore:
        case CVCaseTree.ECaseTreeCommands.InsertAudioVisualBefore:
        case CVCaseTree.ECaseTreeCommands.InsertPresentationBefore:
        case CVCaseTree.ECaseTreeCommands.InsertDepoRunBefore:
        case CVCaseTree.ECaseTreeCommands.InsertBarcodesBefore:
          return !this.GetCommandVisible(CVCaseTree.ECaseTreeCommands.PresentationBeforeMenu, selectedNodes);
        case CVCaseTree.ECaseTreeCommands.InsertAfterMenu:
        case CVCaseTree.ECaseTreeCommands.InsertNotebookAfter:
        case CVCaseTree.ECaseTreeCommands.InsertDocumentAfter:
        case CVCaseTree.ECaseTreeCommands.InsertAudioVisualAfter:
        case CVCaseTree.ECaseTreeCommands.InsertPresentationAfter:
        case CVCaseTree.ECaseTreeCommands.InsertDepoRunAfter:
        case CVCaseTree.ECaseTreeCommands.InsertBarcodesAfter:
          return !this.GetCommandVisible(CVCaseTree.ECaseTreeCommands.PresentationAfterMenu, selectedNodes);
        // Shown for a presentation node, or for a designation or clip node that has no notebook of
        // its own.
        case CVCaseTree.ECaseTreeCommands.PresentationNewMenu:
        case CVCaseTree.ECaseTreeCommands.PresentationNewDesignations:
        case CVCaseTree.ECaseTreeCommands.PresentationNewClips:
        case CVCaseTree.ECaseTreeCommands.PresentationNewBarcodes:
          if (selectedNodes == null)
            return false;
          if (selectedNodes.Count != 1)
            return false;
          if (selectedNodes[0].GetMediaRecord() == null)
            return false;
          if (selectedNodes[0].GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
            return true;
          if (selectedNodes[0].GetMediaRecord().GetMediaType() == EOCMediaTypes.Designation || selectedNodes[0].GetMediaRecord().GetMediaType() == EOCMediaTypes.Clip)
          {
            if (selectedNodes[0].ICxNotebook == null)
              return true;
          }
          return false;
        // Before and after presentation items show only for a single designation node that has no
        // notebook.
        case CVCaseTree.ECaseTreeCommands.PresentationBeforeMenu:
        case CVCaseTree.ECaseTreeCommands.PresentationBeforeDesignations:
        case CVCaseTree.ECaseTreeCommands.PresentationBeforeClips:
        case CVCaseTree.ECaseTreeCommands.PresentationBeforeBarcodes:
        case CVCaseTree.ECaseTreeCommands.PresentationAfterMenu:
        case CVCaseTree.ECaseTreeCommands.PresentationAfterDesignations:
        case CVCaseTree.ECaseTreeCommands.PresentationAfterClips:
        case CVCaseTree.ECaseTreeCommands.PresentationAfterBarcodes:
          if (selectedNodes == null)
            return false;
          if (selectedNodes.Count != 1)
            return false;
          if (selectedNodes[0].GetMediaRecord() == null)
            return false;
          if (selectedNodes[0].GetMediaRecord().GetMediaType() != EOCMediaTypes.Designation)
            return false;
          return selectedNodes[0].ICxNotebook == null;
        case CVCaseTree.ECaseTreeCommands.PresentationNewPresentation:
          return false;
        case CVCaseTree.ECaseTreeCommands.SortL1ID:
        case CVCaseTree.ECaseTreeCommands.SortL1Name:
        case CVCaseTree.ECaseTreeCommands.SortL1Date:
        case CVCaseTree.ECaseTreeCommands.SortL1Ascending:
        case CVCaseTree.ECaseTreeCommands.SetGoToActive:                    
        case CVCaseTree.ECaseTreeCommands.DeleteMenu:
        case CVCaseTree.ECaseTreeCommands.DeleteRecords:
        case CVCaseTree.ECaseTreeCommands.DeleteRecordsAndFiles:
          return false;        
        default:
          return base.GetCommandVisible(eCommand, selectedNodes);
      }
    }

    /// <summary>
    /// Stores the visibility flag so Initialize can reapply it. The media toolbar is always hidden
    /// here. The notebook toolbar and the status bar show only when the flag is set and no MediaBar
    /// is attached.
    /// </summary>
    protected override void SetUltraBarsVisible(bool bVisible)
    {
      UltraToolbar toolbar1 = (UltraToolbar)null;
      this.m_bUltraBarsVisible = bVisible;
      if ((toolbar1 = this.GetToolbar(CVCaseTree.ULTRA_KEY_MEDIA_TOOLBAR)) != null)
        toolbar1.Visible = false;
      UltraToolbar toolbar2;
      if ((toolbar2 = this.GetToolbar(CVCaseTree.ULTRA_KEY_NOTEBOOK_TOOLBAR)) != null)
        toolbar2.Visible = this.MediaBar == null && this.m_bUltraBarsVisible;
      this.m_ctrlStatusBar.Visible = this.MediaBar == null && this.m_bUltraBarsVisible;
    }

    /// <summary>
    /// Picks the target notebook object, which is the selected node's parent when inserting. If
    /// that target is a media node, GetNotebookObject returns null and the base Add handles it.
    /// Media sources are kept only when the target has a notebook. Example: dropping media at the
    /// root uses the synthetic root object, which has no notebook, so the media are filtered out,
    /// nothing is fired and false is returned.
    /// </summary>
    protected override bool Add(COCCaseTreeNode selectedNode, COCObjects sourceObjects, bool bInsert, bool bBefore)
    {
      COCCommandParameters cocCommandParameters = null;
      COCObject notebookObject = null;
      bool flag = false;
      if (sourceObjects == null)
        return false;
      if ((notebookObject = this.GetNotebookObject(selectedNode, bInsert)) == null)
        return base.Add(selectedNode, sourceObjects, bInsert, bBefore);
      
      cocCommandParameters = new COCCommandParameters();
      this.FillSourceObjects(notebookObject, sourceObjects, notebookObject.INotebook != null);
      if (notebookObject.SourceObjects != null && notebookObject.SourceObjects.Count > 0)
      {
        // For an insert, the selected node's object becomes the position anchor in SubObjects, and
        // the Before parameter says which side of it.
        if (bInsert && selectedNode != null)
        {
          notebookObject.SubObjects.Add(this.GetCommandObject(selectedNode));
          cocCommandParameters.Add(EOCCommandParameters.Before, bBefore);
        }
        flag = this.FireCommand(EOCCommands.Add, notebookObject, cocCommandParameters);
      }
      return flag;
    }

    /// <summary>
    /// Same target logic as Add, but the destination node itself is the target only when moving
    /// into it, and its parent is used otherwise. AllowDuplicates is always sent. The anchor is
    /// attached before the filtered sources are checked, and the Move command fires only when at
    /// least one source survives filtering.
    /// </summary>
    protected override bool MoveTo(COCCaseTreeNode destinationNode, COCObjects moveObjects, bool bInto, bool bBefore)
    {
      COCObject notebookObject = null;
      COCCommandParameters cocCommandParameters = null;
      bool flag = false;
      if (moveObjects == null)
        return false;
      if ((notebookObject = this.GetNotebookObject(destinationNode, !bInto)) == null)
        return base.MoveTo(destinationNode, moveObjects, bInto, bBefore);

      cocCommandParameters = new COCCommandParameters();
      cocCommandParameters.Add(EOCCommandParameters.AllowDuplicates, true);
      this.FillSourceObjects(notebookObject, moveObjects, notebookObject.INotebook != null);
      if (!bInto && destinationNode != null)
      {
        notebookObject.SubObjects.Add(this.GetCommandObject(destinationNode));
        cocCommandParameters.Add(EOCCommandParameters.Before, bBefore);
      }
      if (notebookObject.SourceObjects != null && notebookObject.SourceObjects.Count > 0)
        flag = this.FireCommand(EOCCommands.Move, notebookObject, cocCommandParameters);
      return flag;
    }

    /// <summary>
    /// After the base selection handling, the NewNotebook toolbar button is re-evaluated for the
    /// new selection.
    /// </summary>
    protected override void OnAfterSelect(COCCaseTreeNode caseNode)
    {
      base.OnAfterSelect(caseNode);
      this.SetNewNotebookEnabled();
    }

    /// <summary>
    /// Forwards the current async command arguments to whichever media bars exist.
    /// </summary>
    protected override void OnAsyncCmdArgsChanged()
    {
        if (this.m_mediaBar != null)
            this.m_mediaBar.AsyncCmdArgs = this.AsyncCmdArgs;
        if (this.m_mediaBarDesktop == null)
            return;
        this.m_mediaBarDesktop.AsyncCmdArgs = this.AsyncCmdArgs;
        return;
    }

    /// <summary>
    /// Only the first drag node's parent is consulted. Under a media parent the base class builds
    /// the drag object. Otherwise the drag object is that parent notebook's object, or a synthetic
    /// root object for top-level nodes, with every dragged node's command object as its sources.
    /// </summary>
    protected override COCObject GetCmdStartDragObject(COCCaseTreeNodes dragNodes)
    {
      COCObject cocObject = null;
      if (dragNodes[0].Parent != null)
      {
        if (((COCCaseTreeNode)dragNodes[0].Parent).GetMediaRecord() != null)
          return base.GetCmdStartDragObject(dragNodes);
        cocObject = this.GetCommandObject((COCCaseTreeNode)dragNodes[0].Parent);
      }
      else
      {
        cocObject = new COCObject();
        cocObject.DataType = EOCDataTypes.Notebook;
        cocObject.MediaType = EOCMediaTypes.Unknown;
      }
      cocObject.SourceObjects = this.GetCommandObjects(dragNodes);
      return cocObject;
    }

    /// <summary>
    /// Returns None unless there is a non-empty drag source and a drop node. It records the drop
    /// line position, then classifies the drop node's parent. No parent record uses the root rules,
    /// a notebook parent (media type Unknown) uses the in-notebook rules, and a media parent uses
    /// the base rules.
    /// </summary>
    protected override CVCaseTree.ECaseTreeDropCommands GetDropRecordsCommand()
    {
      ICxCaseRecord cxCaseRecord = (ICxCaseRecord)null;
      CVCaseTree.ECaseTreeDropCommands treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
      if (this.m_dragSource == null)
        return CVCaseTree.ECaseTreeDropCommands.None;
      if (this.m_dragSource.SourceObjects == null)
        return CVCaseTree.ECaseTreeDropCommands.None;
      if (this.m_dragSource.SourceObjects.Count == 0)
        return CVCaseTree.ECaseTreeDropCommands.None;
      if (this.m_dropDestination.node == null)
        return CVCaseTree.ECaseTreeDropCommands.None;
      this.m_dropDestination.ePosition = this.m_caseTreeDrawFilter.DropLinePosition;
      // The parent's media record takes precedence, and its notebook is used only when it has no
      // media record.
      if (this.m_dropDestination.node.Parent != null && (cxCaseRecord = ((COCCaseTreeNode)this.m_dropDestination.node.Parent).GetMediaRecord()) == null)
        cxCaseRecord = ((COCCaseTreeNode)this.m_dropDestination.node.Parent).ICxNotebook;
      if (cxCaseRecord == null)
        treeDropCommands = this.GetDropRecordsInRootCommand();
      else if (cxCaseRecord.GetMediaType() == EOCMediaTypes.Unknown)
        treeDropCommands = this.GetDropRecordsInNotebookCommand();
      else
        treeDropCommands = base.GetDropRecordsCommand();
      
      return treeDropCommands;
    }

    /// <summary>
    /// Decides what dropping source files does. With no drop node the files are added at the root.
    /// On a non-media node, above, below and on map to InsertBefore, InsertAfter and Add. On a
    /// media node whose parent is not media, only insertion beside it is allowed. Every other case
    /// yields None.
    /// </summary>
    protected override CVCaseTree.ECaseTreeDropCommands GetDropSourceCommand()
    {
      CVCaseTree.ECaseTreeDropCommands treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
      this.m_dropDestination.ePosition = this.m_caseTreeDrawFilter.DropLinePosition;
      if (this.m_dropDestination.node == null)
        treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
      else if (this.m_dropDestination.node.GetMediaRecord() == null)
      {
        if (this.m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertBefore;
        else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.BelowNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertAfter;
        else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.OnNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
      }
      else if (this.m_dropDestination.node.Parent != null && ((COCCaseTreeNode)this.m_dropDestination.node.Parent).GetMediaRecord() == null)
      {
        if (this.m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertBefore;
        else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.BelowNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertAfter;
      }
      return treeDropCommands;
    }

    /// <summary>
    /// Media nodes use the base text. Notebook nodes take their notebook's name, and the result is
    /// true only if this node's own text changed. Child updates requested with bChildren do not
    /// affect the result.
    /// </summary>
    protected override bool SetText(COCCaseTreeNode caseNode, bool bChildren)
    {
      bool flag = false;
      if (caseNode.GetMediaRecord() != null)
      {
        flag = base.SetText(caseNode, bChildren);
      }
      else if (caseNode.ICxNotebook != null)
      {
        if (caseNode.Text != ((CCxNotebookRecord)caseNode.ICxNotebook).Name)
        {
          caseNode.Text = ((CCxNotebookRecord)caseNode.ICxNotebook).Name;
          flag = true;
        }
        if (bChildren && caseNode.Nodes != null)
        {
          foreach (COCCaseTreeNode node in (IEnumerable)caseNode.Nodes)
            this.SetText(node, true);
        }
      }
      return flag;
    }

    /// <summary>
    /// Rebuilds the drop node's parent's child order and fires Reorder with it. Example: siblings
    /// A, B, C, D with B and D dragged above A. A is the anchor, B and D are removed to leave A, C,
    /// and they are reinserted at A's index to give B, D, A, C. Drops whose parent is media, or
    /// with no drop node or no objects, go to the base class.
    /// </summary>
    protected override void Reorder(COCObjects reorderObjects, COCCaseTreeNode dropNode, bool bBefore)
    {            
      COCObject cocObject1 = null;
      COCObject destinationObject = null;
      COCObject cocObject3 = null;
      COCObjects cocObjects = new COCObjects();
      COCObjects cocObjects2 = new COCObjects();
      int index1 = -1;
      int index2 = -1;
      int index3;
      if (dropNode == null || reorderObjects == null || (reorderObjects.Count == 0 || dropNode.ParentIsMedia))
      {
            base.Reorder(reorderObjects, dropNode, bBefore);
            return;
      }      

      cocObject1 = this.GetCommandObject((COCCaseTreeNode)dropNode.Parent, true);
      index2 = 0;
      for (; index2 < reorderObjects.Count; ++index2)
      {
        // If the first dragged object is the drop node itself, it is left out and the remaining
        // objects go after it.
        if (index2 == 0 && object.ReferenceEquals((object)reorderObjects[0].INotebook, (object)dropNode.ICxNotebook))
        {
          bBefore = false;          
        }
        else
          cocObjects.Add(reorderObjects[index2]);
      }
                  
      // Nothing to move once the drop node itself is excluded.
      if (cocObjects.Count == 0)
        return;
      
      index1 = cocObject1.SubObjects.IndexOfNotebook(dropNode.ICxNotebook);
      if (index1 < 0)
        return;

      // When the drop node is itself being moved it cannot serve as the anchor. The nearest
      // following sibling that is not moved is used instead, with the items placed before it.
      // Failing that, the nearest preceding one is used, with the items placed after it. Example:
      // siblings A, B, C with A and B dropped below B gives anchor C and placement before it.
      if (cocObjects.IndexOfNotebook(dropNode.ICxNotebook) >= 0)
      {
        for (index3 = index1 + 1; index3 < cocObject1.SubObjects.Count; ++index3)
        {
          if (cocObjects.IndexOfNotebook(cocObject1.SubObjects[index3].INotebook) < 0)
          {
            index1 = index3;
            bBefore = true;
            break;
          }
        }
        // index3 reaches the end only when the forward scan found no unmoved sibling, so the
        // backward scan is tried.
        if (index3 >= cocObject1.SubObjects.Count)
        {
          for (index3 = index1 - 1; index3 >= 0; --index3)
          {
            if (cocObjects.IndexOfNotebook(cocObject1.SubObjects[index3].INotebook) < 0)
            {
              index1 = index3;
              bBefore = false;
              break;
            }
          }
        }
        // index3 becomes negative only when every sibling is being moved. In that case there is no
        // anchor and the items are appended in drag order.
        if (index3 < 0)
          index1 = -1;
      }
      if (index1 >= 0 && index1 < cocObject1.SubObjects.Count)
        cocObject3 = cocObject1.SubObjects[index1];
      // Moved objects are taken out in drag order before the anchor index is recomputed, because
      // removals before the anchor shift it.
      foreach (COCObject cocObject4 in (CollectionBase)cocObjects)
      {
        if ((destinationObject = cocObject1.SubObjects.FindNotebook(cocObject4.INotebook)) != null)
        {
          cocObjects2.Add(destinationObject);
          cocObject1.SubObjects.Remove(destinationObject);
        }
      }

      if (cocObject3 != null)
      {
        index1 = cocObject1.SubObjects.IndexOf(cocObject3);

        // After the last sibling, the items are appended, since there is no later index to insert
        // at.
        if ((!bBefore && index1 == cocObject1.SubObjects.Count - 1))
        {

          foreach (COCObject subObject in cocObjects2)
          {
            cocObject1.SubObjects.Add(subObject);
          }
        }
        else
        {
          // Insertion after the anchor starts one past it. Each item then advances the index so
          // the drag order is preserved.
          if (!bBefore)
            ++index1;
          foreach (COCObject subObject in cocObjects2)
          {
            cocObject1.SubObjects.Insert(subObject, index1);
            ++index1;
          }
        }
      }
      else 
      {
        foreach (COCObject subObject in cocObjects2)
        {
          cocObject1.SubObjects.Add(subObject);          
        }
      }
      this.FireCommand(EOCCommands.Reorder, cocObject1);
    }

    /// <summary>
    /// A right-click on empty space clears the selection and the active node before the base
    /// handling, so that handling sees no selection.
    /// </summary>
    protected override void OnTreeMouseDown(object sender, MouseEventArgs e)
    {
      if (this.m_caseTree.GetNode(e.X, e.Y) == null && e.Button == MouseButtons.Right
        && (this.m_caseTree.SelectedNodes != null && this.m_caseTree.SelectedNodes.Count > 0))
      {
        this.m_caseTree.SelectedNodes.Clear();
        this.m_caseTree.ActiveNode = (UltraTreeNode)null;
      }
      base.OnTreeMouseDown(sender, e);
    }

    /// <summary>
    /// With drag-drop disabled nothing can be dragged. Media nodes follow the base rules, notebook
    /// nodes can always be dragged, and any other node cannot.
    /// </summary>
    protected override bool CanDrag(COCCaseTreeNode caseNode)
    {
      if (!this.m_bDragDropEnabled)
        return false;
      if (caseNode.GetMediaRecord() != null)
        return base.CanDrag(caseNode);

      if (caseNode.ICxNotebook != null)
        return true;

      return false;
    }

    /// <summary>
    /// Notebook nodes produce notebook command objects from the private builder unless
    /// bIgnoreNotebook is set. Every other node, and a null node, is handled by the base class.
    /// </summary>
    protected override COCObject GetCommandObject(COCCaseTreeNode notebookNode, bool bChildren, bool bIgnoreNotebook)
    {
      if (notebookNode == null || notebookNode.ICxNotebook == null || bIgnoreNotebook)
        return base.GetCommandObject(notebookNode, bChildren, bIgnoreNotebook);
      return this.GetCommandObject((CCxNotebookRecord)notebookNode.ICxNotebook, bChildren);
    }

    /// <summary>
    /// In case-record mode, a different record (compared by reference) clears the tree and shows
    /// only that notebook at the root, expanded. A non-notebook record leaves the tree empty. The
    /// same record changes nothing. Failures are reported with the record's name, or the text null,
    /// and EndUpdate always runs in finally.
    /// </summary>
    protected override void SetCxCaseRecord(CCxCaseRecord cxCaseRecord)
    {
      CCxNotebookRecord cxNotebook = null;
      COCCaseTreeNode node = null;
      try
      {
        this.m_caseTree.BeginUpdate();
        if (this.UseCaseRecord && !object.ReferenceEquals((object)this.m_cxCaseRecord, (object)cxCaseRecord))
        {
          this.m_caseTree.Nodes.Clear();
          this.m_cxCaseRecord = cxCaseRecord;
          if (this.m_cxCaseRecord != null && this.m_cxCaseRecord.GetDataType() == EOCDataTypes.Notebook)
            cxNotebook = (CCxNotebookRecord)this.m_cxCaseRecord;
          if (cxNotebook != null)
          {
            this.m_bSelectOnAdd = false;
            if ((node = this.Add(cxNotebook, this.m_caseTree.Nodes)) != null)
              node.Expanded = true;
          }
        }        
      }
      catch (Exception ex)
      {
        this.m_sysEventTrigger.FireError((object)this, "SetCxCaseRecord", this.m_errFormatter.Message(18, (object)(cxCaseRecord != null ? cxCaseRecord.GetName() : "null")), ex);
      }
      finally
      {
        this.m_caseTree.EndUpdate();
      }
    }
    
    /// <summary>
    /// Wraps the notebook's source record and sets INotebook on it. With bChildren set and a
    /// non-media notebook, child records are loaded lazily and the method recurses, so the object
    /// mirrors the whole sub-notebook tree. An exception is swallowed and whatever was built so far
    /// is returned.
    /// </summary>
    private COCObject GetCommandObject(CCxNotebookRecord notebookRecord, bool bChildren)
    {
      COCObject cocObject1 = null;
      COCObject cocObject2 = null;
      try
      {
        cocObject1 = new COCObject(notebookRecord.CxSource);
        cocObject1.INotebook = (ICxCaseRecord)notebookRecord;
        if (bChildren && !notebookRecord.IsMedia())
        {
          if (notebookRecord.CxChildren == null || notebookRecord.CxChildren.Count == 0)
            notebookRecord.Fill();
          if (notebookRecord.CxChildren != null && notebookRecord.CxChildren.Count > 0)
          {
            foreach (CCxNotebookRecord cxNotebook in (COCSortedCollection)notebookRecord.CxChildren)
            {
              if ((cocObject2 = this.GetCommandObject(cxNotebook, true)) != null)
                cocObject1.SubObjects.Add(cocObject2);
            }
          }
        }        
      }
      catch
      {
      }
      return cocObject1;
    }

    /// <summary>
    /// Returns null when the target node has a media record, which tells Add and MoveTo to use the
    /// base class. A null target, for example the parent of a top-level node when bUseParent is
    /// set, yields a synthetic root notebook object.
    /// </summary>
    private COCObject GetNotebookObject(COCCaseTreeNode caseNode, bool bUseParent)
    {
      COCObject cocObject = null;
      if (bUseParent && caseNode != null)
        caseNode = (COCCaseTreeNode)caseNode.Parent;
      if (caseNode == null || caseNode.GetMediaRecord() == null)
      {
        if (caseNode == null)
        {
          cocObject = new COCObject();
          cocObject.DataType = EOCDataTypes.Notebook;
          cocObject.MediaType = EOCMediaTypes.Unknown;
        }
        else
          cocObject = this.GetCommandObject(caseNode, false);
      }
      return cocObject;
    }

    /// <summary>
    /// Finds the notebook's node from the root, filling notebook nodes on the way so unloaded
    /// notebooks are reached. m_bIgnoreSelection is raised during SetSelection and reset in
    /// finally, where the status bar text is also updated. A notebook that is not found clears the
    /// selection. bActivate fires an asynchronous Activate command.
    /// </summary>
    public virtual bool Select(CCxNotebookRecord notebookRecord, bool bActivate, bool bEnsureVisible)
    {
      COCCaseTreeNode notebook = null;
      COCCaseTreeNode parentNode = null;
      bool flag = false;
      try
      {
        if ((notebook = this.GetNode(notebookRecord, parentNode, true, true)) != null)
        {
          this.m_bIgnoreSelection = true;
          this.m_caseTree.SetSelection((COCBaseTreeNode)notebook);
          if (bEnsureVisible)
            this.m_caseTree.EnsureVisible((COCBaseTreeNode)notebook);
          if (bActivate)
            this.FireAsyncCommand(EOCCommands.Activate, notebook);
          flag = true;
        }
        else
          this.m_caseTree.SetSelection((COCBaseTreeNode)null);
      }
      catch
      {
      }
      finally
      {
        this.m_bIgnoreSelection = false;
        this.SetStatusBarText();
      }
      return flag;
    }

    /// <summary>
    /// Depth-first search for a node whose notebook has the same AutoId. Every subtree is visited,
    /// media subtrees included, and the first match is returned. With bFill, a start node whose
    /// children have no L1 record is rebuilt by Fill, even if it already holds notebook children.
    /// The root level itself is never filled.
    /// </summary>
    private COCCaseTreeNode GetNode(CCxNotebookRecord notebookRecord, COCCaseTreeNode startNode, bool bFill, bool fillNotebooksOnly = false)
    {
      COCCaseTreeNode cocCaseTreeNode = null;
      TreeNodesCollection treeNodesCollection = null;
      if (startNode != null && startNode.Nodes != null)
      {
        if (!startNode.Nodes.OfType<COCCaseTreeNode>().Any<COCCaseTreeNode>((Func<COCCaseTreeNode, bool>)(n => n.ICxL1 != null)) && bFill)
          this.Fill(startNode, fillNotebooksOnly);
      }
      treeNodesCollection = startNode != null ? startNode.Nodes : this.m_caseTree.Nodes;
      if (treeNodesCollection == null)
        return (COCCaseTreeNode)null;

      foreach (COCCaseTreeNode caseTreeNode in (IEnumerable)treeNodesCollection)
      {
        if (caseTreeNode.ICxNotebook != null && (long)notebookRecord.AutoId == caseTreeNode.ICxNotebook.GetAutoId())
        {
          cocCaseTreeNode = caseTreeNode;
          break;
        }
        if (caseTreeNode.Nodes != null && (cocCaseTreeNode = this.GetNode(notebookRecord, caseTreeNode, bFill, fillNotebooksOnly)) != null)
          break;
      }
      return cocCaseTreeNode;
    }

    /// <summary>
    /// Collects every node showing mediaRecord and returns how many were added. A node matches if
    /// its media record is the same reference, or if it is a Designation whose source is that
    /// record. A matched node's own children are not searched. Null arguments return 0.
    /// </summary>
    private long GetNodes(COCCaseTreeNodes caseNodes, COCCaseTreeNode parentNode, ICxCaseRecord mediaRecord)
    {
      TreeNodesCollection nodes = null;
      CCxCaseRecord cxCaseRecord = null;
      EOCMediaTypes eocMediaTypes = EOCMediaTypes.Unknown;
      long count;
      if (caseNodes != null && mediaRecord != null)
      {
        count = (long)caseNodes.Count;
        if (parentNode != null && (cxCaseRecord = (CCxCaseRecord)parentNode.GetMediaRecord()) != null)
          eocMediaTypes = cxCaseRecord.MediaType;
        if (cxCaseRecord != null && object.ReferenceEquals((object)cxCaseRecord, (object)mediaRecord))
          caseNodes.Add((object)parentNode);
        else if (eocMediaTypes == EOCMediaTypes.Designation && object.ReferenceEquals((object)((CCxL2Record)cxCaseRecord).GetSource(), (object)mediaRecord))
          caseNodes.Add((object)parentNode);
        else if ((nodes = parentNode != null ? parentNode.Nodes : this.m_caseTree.Nodes) != null)
        {
          foreach (COCCaseTreeNode parentNode1 in (IEnumerable)nodes)
            this.GetNodes(caseNodes, parentNode1, mediaRecord);
        }
        return (long)caseNodes.Count - count;
      }
      return 0L;
    }

    /// <summary>
    /// Collects scene nodes and returns how many were added. Under a presentation node, each child
    /// whose L2 record has cxSource as its source matches, or every child when cxSource is null.
    /// Outside media nodes, designation nodes match by their own source, and other nodes are
    /// searched recursively. Other media nodes are not descended.
    /// </summary>
    private long GetSceneNodes(COCCaseTreeNodes sceneNodes, COCCaseTreeNode parentNode, CCxCaseRecord cxSource)
    {
      TreeNodesCollection nodes = null;
      CCxL2Record cxL2Record = null;
      if (sceneNodes == null)
        return 0L;
      
      long count = (long)sceneNodes.Count;
      if (parentNode != null && parentNode.GetMediaRecord() != null)
      {
        if (parentNode.MediaType == EOCMediaTypes.Presentation)
        {
          foreach (COCCaseTreeNode node in (IEnumerable)parentNode.Nodes)
          {
            if (cxSource == null)
            {
              sceneNodes.Add((object)node);
            }
            else
            {
              CCxL2Record cxl2;
              if ((cxl2 = (CCxL2Record)node.ICxL2 as CCxL2Record) != null && object.ReferenceEquals((object)cxl2.GetSource(), (object)cxSource))
                sceneNodes.Add((object)node);
            }
          }
        }
      }
      else if ((nodes = parentNode != null ? parentNode.Nodes : this.m_caseTree.Nodes) != null)
      {
        foreach (COCCaseTreeNode parentNode1 in (IEnumerable)nodes)
        {
          if (parentNode1.GetMediaRecord() != null && parentNode1.GetMediaType() == EOCMediaTypes.Designation)
          {
            if (cxSource == null)
            {
              sceneNodes.Add((object)parentNode1);
            }
            else
            {
              CCxL2Record cxl2;
              if ((cxl2 = (CCxL2Record)parentNode1.GetMediaRecord() as CCxL2Record) != null && object.ReferenceEquals((object)cxl2.GetSource(), (object)cxSource))
                sceneNodes.Add((object)parentNode1);
            }
          }
          else
            this.GetSceneNodes(sceneNodes, parentNode1, cxSource);
        }
      }
      return (long)sceneNodes.Count - count;
    }
    
    /// <summary>
    /// Searches only the direct children of parentNode, by reference to the media record, and fills
    /// an empty parent first when bFill is set. A null parent returns null.
    /// </summary>
    private COCCaseTreeNode GetMediaNode(COCCaseTreeNode parentNode, CCxCaseRecord mediaRecord, bool bFill)
    {
      COCCaseTreeNode cocCaseTreeNode = null;
      if (parentNode != null)
      {
        if (parentNode.Nodes.Count == 0 && bFill)
          this.Fill(parentNode);
        foreach (COCCaseTreeNode caseTreeNode in (IEnumerable)parentNode.Nodes)
        {
          if (caseTreeNode.GetMediaRecord() != null && object.ReferenceEquals((object)mediaRecord, (object)caseTreeNode.GetMediaRecord()))
          {
            cocCaseTreeNode = caseTreeNode;
            break;
          }
        }
      }
      return cocCaseTreeNode;
    }

    /// <summary>
    /// Replaces cmdObject's sources. An object with sub objects is flattened by CopySubToSource,
    /// and the copy is added in its place. Media are skipped unless bAllowMedia is set. True means
    /// the loop completed, even if nothing was added. False means a null input or a swallowed
    /// exception.
    /// </summary>
    private bool FillSourceObjects(COCObject cmdObject, COCObjects sourceObjects, bool bAllowMedia)
    {
      COCObject cocObject = null;
      bool flag = false;
      if (cmdObject == null)
        return false;
      if (sourceObjects == null)
        return false;
      try
      {
        cmdObject.SourceObjects.Clear();
        foreach (COCObject O in (CollectionBase)sourceObjects)
        {
          if (O.SubObjects != null && O.SubObjects.Count > 0)
          {
            COCObject cocObject1 = O.CopySubToSource();
            if ((cocObject = cocObject1) != null && (bAllowMedia || cocObject.GetMediaRecord() == null))
              cmdObject.SourceObjects.Add(cocObject);
          }
          else if (bAllowMedia || O.GetMediaRecord() == null)
            cmdObject.SourceObjects.Add(O);
        }
        flag = true;
      }
      catch
      {
      }
      return flag;
    }

    private void RefreshSceneNodes(COCCaseTreeNode parentNode, CCxCaseRecord cxSource)
    {
      COCCaseTreeNodes sceneNodes = new COCCaseTreeNodes();
      this.GetSceneNodes(sceneNodes, parentNode, cxSource);
      foreach (COCCaseTreeNode node in (COCSortedCollection)sceneNodes)
      {
        // Each refresh is guarded separately, so one failing node does not stop the others.
        try
        {
          this.Refresh(node);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Creates a notebook node and appends it to sisterNodes, or to the root when that is null. The
    /// expansion indicator appears only if the backing source record, or the notebook itself when
    /// there is none, has children. Presentation-backed nodes and plain notebooks auto-expand on
    /// drag hover only when the indicator shows, while other media-backed notebooks always expand.
    /// Returns null if creation fails.
    /// </summary>
    private COCCaseTreeNode Add(CCxNotebookRecord notebookRecord, TreeNodesCollection sisterNodes)
    {
      COCCaseTreeNode notebookNode = null;
      CCxCaseRecord cxCaseRecord = (CCxCaseRecord)null;
      bool flag = false;
      if ((notebookNode = this.CreateNode(notebookRecord)) != null)
      {
        cxCaseRecord = notebookRecord.GetCxSource(true);
        if (sisterNodes == null)
          sisterNodes = this.m_caseTree.Nodes;
        notebookNode.SetProps(this.GetImage1Index(notebookNode), this.GetImage2Index(notebookNode));
        flag = cxCaseRecord != null ? cxCaseRecord.ChildCount > 0L : ((CCxCaseRecord)notebookRecord).ChildCount > 0L;
        notebookNode.Override.ShowExpansionIndicator = flag ? ShowExpansionIndicator.CheckOnExpand : ShowExpansionIndicator.Never;
        sisterNodes.Add((UltraTreeNode)notebookNode);
        if (cxCaseRecord != null)
        {
          if (notebookNode.GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
            notebookNode.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible;
          else
            notebookNode.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHover;
        }
        else
          notebookNode.Override.AllowAutoDragExpand = AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible;
      }      
      return notebookNode;
    }

    /// <summary>
    /// Adds a node for a registered folder, then its subfolders recursively, then its files.
    /// Folders that are not registered are skipped. On an exception the error is reported with the
    /// folder path and null is returned, even if the node was already attached.
    /// </summary>
    private COCCaseTreeNode Add(COCCaseTreeNode parentNode, COCSourceFolder sourceFolder)
    {
      COCCaseTreeNode cocCaseTreeNode1 = (COCCaseTreeNode)null;
      try
      {
        if (sourceFolder != null && sourceFolder.IsRegistered)
        {
          COCCaseTreeNode cocCaseTreeNode2;
          if ((cocCaseTreeNode2 = this.CreateNode(sourceFolder)) != null)
          {
            if (parentNode != null && parentNode.Nodes != null)
              parentNode.Nodes.Add((UltraTreeNode)cocCaseTreeNode2);
            else
              this.m_caseTree.Nodes.Add((UltraTreeNode)cocCaseTreeNode2);
            cocCaseTreeNode1 = cocCaseTreeNode2;
            if (sourceFolder.SubFolders != null && sourceFolder.SubFolders.Count > 0)
            {
              foreach (COCSourceFolder subFolder in (CollectionBase)sourceFolder.SubFolders)
                this.Add(cocCaseTreeNode2, subFolder);
            }
            if (sourceFolder.Files != null && sourceFolder.Files.Count > 0)
            {
              foreach (COCSourceFile file in (COCSortedCollection)sourceFolder.Files)
                this.AddNodeFromFile(cocCaseTreeNode2, file);
            }
          }
        }
      }
      catch (Exception ex)
      {
        this.m_sysEventTrigger.FireError((object)this, "Add", this.m_errFormatter.Message(17, (object)sourceFolder.FullPath), ex);
        cocCaseTreeNode1 = (COCCaseTreeNode)null;
      }
      return cocCaseTreeNode1;
    }

    /// <summary>
    /// Wraps all registered objects in one notebook object whose folder is set from a path. The
    /// path comes from the first media object's RegisteredFrom value, or from its source folder.
    /// For non-deposition media the last path segment is cut, so A\B\C\ becomes A\B. With no media
    /// the list is returned unchanged, and an empty path uses the fixed fallback.
    /// </summary>
    private COCObjects CreateRegisteredParent(COCObjects registeredObjects)
    {
      COCObject destObject = null;
      string sourcePath = "";
      COCObject cocObject = null;
      int num = 0;
      try
      {
        if ((cocObject = registeredObjects.FindFirstMedia()) == null)
          return registeredObjects;
        sourcePath = ((CCxL1Record)cocObject.IL1Record).RegisteredFrom;
        if (sourcePath.Length == 0 && cocObject.SourceFolder != null)
          sourcePath = cocObject.SourceFolder.FullPath;
        if (sourcePath.Length > 0 && cocObject.MediaType != EOCMediaTypes.Deposition)
        {
          if (sourcePath.EndsWith("\\"))
            sourcePath = sourcePath.Substring(0, sourcePath.Length - 1);
          // Only a separator past the first character is cut, so a path with a single leading
          // separator keeps its full text.
          if ((num = sourcePath.LastIndexOf("\\")) > 0)
            sourcePath = sourcePath.Substring(0, num);
        }
        if (sourcePath.Length == 0)
          sourcePath = "c:\\_drop_registered_";
        destObject = new COCObject();
        destObject.DataType = EOCDataTypes.Notebook;
        if (destObject.SourceFolder == null)
          destObject.SourceFolder = new COCSourceFolder();
        destObject.SourceFolder.Initialize(sourcePath);
        destObject.SourceObjects = registeredObjects;
        registeredObjects = new COCObjects();
        registeredObjects.Add(destObject);
      }
      catch (Exception ex)
      {
        this.m_sysEventTrigger.FireError((object)this, "CreateRegisteredParent", this.m_errFormatter.Message(16), ex);
      }
      return registeredObjects;
    }

    /// <summary>
    /// If the parent has no child nodes yet, a full Fill picks up the additions from the records.
    /// Otherwise each added notebook gets a node only if none exists in the parent's subtree, or
    /// anywhere in the tree for root additions. Media objects are ignored here.
    /// </summary>
    private void OnAddToNotebook(COCCaseTreeNode parentNode, COCObjects addedObjects)
    {
      if (parentNode != null && parentNode.Nodes != null && parentNode.Nodes.Count == 0)
      {
        this.Fill(parentNode);
      }
      else
      {
        foreach (COCObject cocObject in (CollectionBase)addedObjects)
        {
          if (cocObject.INotebook != null)
          {
            if (parentNode != null)
            {
              if (this.GetNode((CCxNotebookRecord)cocObject.INotebook, parentNode, false) == null)
                this.Add((CCxNotebookRecord)cocObject.INotebook, parentNode.Nodes);
            }
            else if (this.GetNode((CCxNotebookRecord)cocObject.INotebook, null, false) == null)
              this.Add((CCxNotebookRecord)cocObject.INotebook, this.m_caseTree.Nodes);
          }
        }
      }
    }

    /// <summary>
    /// Finds every node showing the parent media, using scene nodes for Scene and Designation
    /// parents. Nodes already expanded or populated get the new media as children. Collapsed empty
    /// nodes only get an expansion indicator, so their content loads when expanded. Each node is
    /// refreshed.
    /// </summary>
    private void OnAddToMedia(CCxCaseRecord cxParent, COCObjects addedObjects)
    {
      COCCaseTreeNodes nodes = null;
      if (addedObjects == null || addedObjects.Count <= 0)
        return;

      if (cxParent.MediaType == EOCMediaTypes.Scene || cxParent.MediaType == EOCMediaTypes.Designation)
        this.GetSceneNodes(nodes = new COCCaseTreeNodes(), (COCCaseTreeNode)null, cxParent);
      else
        this.GetNodes(nodes = new COCCaseTreeNodes(), (COCCaseTreeNode)null, (ICxCaseRecord)cxParent);
      foreach (COCCaseTreeNode node in (COCSortedCollection)nodes)
      {
        if (node.Expanded || node.Nodes != null && node.Nodes.Count > 0)
        {
          foreach (COCObject O in (CollectionBase)addedObjects)
          {
            if (O.GetMediaRecord() != null)
              this.AddNode(node, O.GetMediaRecord());
          }
        }
        else
        {
          if (!node.HasExpansionIndicator)
            node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
        }
        this.Refresh(node);
      }
    }

    /// <summary>
    /// A notebook backed by a source record reuses the base node for that record and then attaches
    /// the notebook. A plain notebook gets a node titled with its name, MediaType Unknown, and
    /// checkbox style when checkboxes are enabled. Any exception yields null.
    /// </summary>
    private COCCaseTreeNode CreateNode(CCxNotebookRecord cxNotebook)
    {
      COCCaseTreeNode cocCaseTreeNode = (COCCaseTreeNode)null;
      try
      {
        if (cxNotebook.CxSource != null)
        {
          if ((cocCaseTreeNode = this.CreateNode(cxNotebook.CxSource)) != null)
            cocCaseTreeNode.ICxNotebook = (ICxCaseRecord)cxNotebook;
        }
        else
        {
          cocCaseTreeNode = new COCCaseTreeNode(((CCxCaseRecord)cxNotebook).Name);
          cocCaseTreeNode.ICxNotebook = (ICxCaseRecord)cxNotebook;
          cocCaseTreeNode.MediaType = EOCMediaTypes.Unknown;
          if (this.m_bCheckBoxesEnabled)
            cocCaseTreeNode.Override.NodeStyle = NodeStyle.CheckBox;
        }
      }
      catch
      {
        cocCaseTreeNode = (COCCaseTreeNode)null;
      }
      return cocCaseTreeNode;
    }

    /// <summary>
    /// The NewNotebook button is enabled exactly when the New menu would be visible for the current
    /// selection.
    /// </summary>
    private void SetNewNotebookEnabled()
    {
      ToolBase toolBase = (ToolBase)null;
      if ((toolBase = this.GetToolbarTool("NewNotebook")) == null)
        return;
      toolBase.SharedProps.Enabled = this.GetCommandVisible(CVCaseTree.ECaseTreeCommands.NewMenu, this.GetSelections(false));
    }
           
    /// <summary>
    /// Root-level drop rules. Dragged media can only drop onto a node: Ctrl, or a drag that is not
    /// all notebooks, copies, and otherwise it moves into the node. A source without a record, like
    /// the root object built for top-level drags, reorders between nodes, or adds or moves onto a
    /// node unless that node is one of the dragged notebooks. A notebook source copies with Ctrl
    /// and moves otherwise.
    /// </summary>
    private CVCaseTree.ECaseTreeDropCommands GetDropRecordsInRootCommand()
    {
      ICxCaseRecord cxCaseRecord1 = (ICxCaseRecord)null;
      CVCaseTree.ECaseTreeDropCommands treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
      if ((cxCaseRecord1 = m_dragSource.GetMediaRecord()) == null)
        cxCaseRecord1 = m_dragSource.INotebook;
      if (this.m_dropDestination.bDraggingMedia)
      {
        if (this.m_dropDestination.ePosition == EOCTreeDropPositions.OnNode)
        {
          if (this.GetControlPressed() || !this.m_dropDestination.bAllNotebooks)
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
          else
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveInto;
        }
      }
      else if (cxCaseRecord1 == null)
      {
        if (this.m_dropDestination.ePosition != EOCTreeDropPositions.OnNode)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Reorder;
        else
        {
          if (this.GetControlPressed())
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
          else
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveInto;
          foreach (COCObject O in (CollectionBase)this.m_dragSource.SourceObjects)
          {
            if (object.ReferenceEquals((object)O.INotebook, (object)this.m_dropDestination.node.ICxNotebook))
            {
              treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
              break;
            }
          }
        }
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.OnNode)
      {
        if (this.GetControlPressed())
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
        else
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveInto;
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
      {
        if (this.GetControlPressed())
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertBefore;
        else
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveBefore;
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.BelowNode)
      {
        if (this.GetControlPressed())
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertAfter;
        else
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveAfter;
      }
      return treeDropCommands;
    }

    /// <summary>
    /// Drop rules inside a notebook, comparing the drag source's record with the drop node's parent
    /// record. From the same parent, drops between nodes reorder. Drops on a node add to a
    /// presentation, or add or move into a notebook, and they are refused when the target is itself
    /// dragged. From elsewhere the Ctrl, mixed and all-notebook rules choose between Add, Insert
    /// and Move. Media-backed non-presentation targets get None.
    /// </summary>
    private CVCaseTree.ECaseTreeDropCommands GetDropRecordsInNotebookCommand()
    {
      ICxCaseRecord cxCaseRecord1 = (ICxCaseRecord)null;
      ICxCaseRecord cxCaseRecord2 = (ICxCaseRecord)null;
      CVCaseTree.ECaseTreeDropCommands treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
      bool flag = false;
      if (this.m_dropDestination.node == null)
        return CVCaseTree.ECaseTreeDropCommands.None;
      if (this.m_dropDestination.node.Parent == null)
        return CVCaseTree.ECaseTreeDropCommands.None;
      if ((cxCaseRecord2 = ((COCCaseTreeNode)this.m_dropDestination.node.Parent).GetMediaRecord()) == null)
        cxCaseRecord2 = ((COCCaseTreeNode)this.m_dropDestination.node.Parent).ICxNotebook;
      if ((cxCaseRecord1 = this.m_dragSource.GetMediaRecord()) == null)
        cxCaseRecord1 = this.m_dragSource.INotebook;
      if (cxCaseRecord1 != null && object.ReferenceEquals((object)cxCaseRecord1, (object)cxCaseRecord2))
      {
        if (this.m_dropDestination.ePosition == EOCTreeDropPositions.OnNode)
        {
          if (this.m_dropDestination.node.GetMediaRecord() != null)
          {
            if (this.m_dropDestination.node.GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
            {
              treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
              foreach (COCObject O in (CollectionBase)this.m_dragSource.SourceObjects)
              {
                // A presentation refuses a drop containing a deposition's own record or one of its
                // segments. Any such object turns the whole drop into None.
                if (O.IL1Record != null && O.IL1Record.GetMediaType() == EOCMediaTypes.Deposition)
                {
                  EOCMediaTypes mediaType;
                  if ((mediaType = O.GetMediaRecord().GetMediaType()) == EOCMediaTypes.Segment || mediaType == EOCMediaTypes.Deposition)
                    treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
                }
              }
            }
          }
          else if (this.GetControlPressed())
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
          else
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveInto;
          foreach (COCObject O in (CollectionBase)this.m_dragSource.SourceObjects)
          {
            if (object.ReferenceEquals((object)O.INotebook, (object)this.m_dropDestination.node.ICxNotebook))
            {
              treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
              break;
            }
          }
        }
        else
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Reorder;
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.OnNode)
      {
        if (this.m_dropDestination.node.GetMediaRecord() != null)
        {
          if (this.m_dropDestination.node.GetMediaRecord().GetMediaType() == EOCMediaTypes.Presentation)
          {
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
            foreach (COCObject O in (CollectionBase)this.m_dragSource.SourceObjects)
            {
              if (O.IL1Record != null && O.IL1Record.GetMediaType() == EOCMediaTypes.Deposition)
              {
                if (O.GetMediaRecord().GetMediaType() == EOCMediaTypes.Deposition || O.GetMediaRecord().GetMediaType() == EOCMediaTypes.Segment)
                  treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
              }
            }
          }
        }
        else if (this.GetControlPressed() || !this.m_dropDestination.bAllNotebooks)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.Add;
        else
        {
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveInto;
          flag = true;
        }
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
      {
        if (this.GetControlPressed() || !this.m_dropDestination.bAllNotebooks)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertBefore;
        else
        {
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveBefore;
          flag = true;
        }
      }
      else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.BelowNode)
      {
        if (this.GetControlPressed() || !this.m_dropDestination.bAllNotebooks)
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.InsertAfter;
        else
        {
          treeDropCommands = CVCaseTree.ECaseTreeDropCommands.MoveAfter;
          flag = true;
        }
      }
      // Move commands onto a notebook node are then refused if any dragged object has no notebook,
      // or if IsDescendant reports the drop node's notebook for a dragged notebook. The first
      // refusal ends the scan.
      if (this.m_dropDestination.node != null && this.m_dropDestination.node.ICxNotebook != null && flag)
      {
        foreach (COCObject O in (CollectionBase)this.m_dragSource.SourceObjects)
        {
          if (O.INotebook == null)
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
          else if (((CCxCaseRecord)O.INotebook).IsDescendant((CCxCaseRecord)this.m_dropDestination.node.ICxNotebook))
            treeDropCommands = CVCaseTree.ECaseTreeDropCommands.None;
          if (treeDropCommands == CVCaseTree.ECaseTreeDropCommands.None)
            break;
        }
      }
      return treeDropCommands;
    }

    /// <summary>
    /// If the parent notebook is not displayed, nothing happens. Otherwise each deleted notebook's
    /// node under it is removed, or anywhere in the tree when cxParent is null, and the selection
    /// moves to a neighbour. The parent is then refreshed, or the root is re-sorted and
    /// re-labelled. Finally the live notebook's image is reapplied.
    /// </summary>
    private void OnDeletedFromNotebook(CCxNotebookRecord cxParent, COCObjects deletedObjects)
    {
      COCCaseTreeNode notebookParent = null;
      COCCaseTreeNode notebookChild = null;
      if (cxParent != null && ((notebookParent = this.GetNode(cxParent, null, false)) == null))
        return;
      foreach (COCObject O in (CollectionBase)deletedObjects)
      {
        if (O.INotebook != null && (notebookChild = this.GetNode((CCxNotebookRecord)O.INotebook, notebookParent, false)) != null)
          this.DeleteNode(notebookChild);
      }
      if (notebookParent != null)
      {
        this.Refresh(notebookParent);
      }
      else
      {
        this.Sort(this.m_caseTree.Nodes);
        foreach (COCCaseTreeNode rootNode in (IEnumerable)this.m_caseTree.Nodes)
          this.SetText(rootNode, false);
      }
      this.OnLiveNotebookChanged((CCxNotebookRecord)null, this.m_caseDatabase.CxLiveNotebook);
    }
    
    /// <summary>
    /// Without a media parent, the deleted objects are media records themselves, so every node
    /// showing each of them is removed and its former parent refreshed. With a media parent, each
    /// populated node showing that parent loses its direct children for the deleted media and is
    /// refreshed. Nodes that are not yet populated are skipped.
    /// </summary>
    private void OnDeletedFromMedia(COCObject parentObject, COCObjects deletedObjects)
    {      
      COCCaseTreeNodes caseNodes = new COCCaseTreeNodes();
      COCCaseTreeNode refreshNode = null;
      COCCaseTreeNode node = null;
      if (parentObject.GetMediaRecord() == null)
      {
        foreach (COCObject O in (CollectionBase)deletedObjects)
        {
          if (O.GetMediaRecord() != null)
          {
            this.GetNodes(caseNodes, (COCCaseTreeNode)null, O.GetMediaRecord());            
            foreach (COCCaseTreeNode node1 in (COCSortedCollection)caseNodes)
            {              
              // The parent is captured before removal, because the detached node no longer reports
              // it.
              refreshNode = (COCCaseTreeNode)node1.Parent;
              this.DeleteNode(node1);
              if (refreshNode != null)
                this.Refresh(refreshNode);
            }
            caseNodes.Clear();
          }
        }
      }
      else
      {
        this.GetNodes(caseNodes, (COCCaseTreeNode)null, parentObject.GetMediaRecord());
        foreach (COCCaseTreeNode node1 in (COCSortedCollection)caseNodes)
        {          
          if (node1.Nodes != null && node1.Nodes.Count > 0)
          {
            foreach (COCObject O in (CollectionBase)deletedObjects)
            {
              if (O.GetMediaRecord() != null && (node = this.GetMediaNode(node1, (CCxCaseRecord)O.GetMediaRecord(), false)) != null)
                this.DeleteNode(node);
            }                        
            this.Refresh(node1);
          }
        }
        caseNodes.Clear();
      }
    }

    /// <summary>
    /// If a selected node is removed with bSetSelection, the new selection is the previous sibling,
    /// else the next sibling, else the parent. The node is deselected and, if active, deactivated
    /// before it is detached. The new selection is applied only after removal. An unselected node
    /// leaves the selection alone.
    /// </summary>
    private void DeleteNode(COCCaseTreeNode deleteNode, bool bSetSelection)
    {
      COCCaseTreeNode cocCaseTreeNode = null;
      if (deleteNode.Selected)
      {
        if (bSetSelection)
        {
          if ((cocCaseTreeNode = (COCCaseTreeNode)deleteNode.GetSibling(NodePosition.Previous)) == null)
            cocCaseTreeNode = (COCCaseTreeNode)deleteNode.GetSibling(NodePosition.Next);
          if (cocCaseTreeNode == null)
            cocCaseTreeNode = (COCCaseTreeNode)deleteNode.Parent;
        }
        deleteNode.Selected = false;
      }
      if (this.m_caseTree.ActiveNode != null && object.ReferenceEquals((object)this.m_caseTree.ActiveNode, (object)deleteNode))
        this.m_caseTree.ActiveNode = (UltraTreeNode)null;
      if (deleteNode.Parent == null)
        this.m_caseTree.Nodes.Remove((UltraTreeNode)deleteNode);
      else
        deleteNode.Parent.Nodes.Remove((UltraTreeNode)deleteNode);
      if (cocCaseTreeNode == null)
        return;
      this.m_caseTree.SetSelection((COCBaseTreeNode)cocCaseTreeNode);
    }

    private void DeleteNode(COCCaseTreeNode deleteNode)
    {
      this.DeleteNode(deleteNode, true);
    }

    /// <summary>
    /// Above and below drop lines mean inserting beside dropNode. On-node, or no node, means adding
    /// into dropNode. Returns true only when the receiving container, the parent for inserts or the
    /// node otherwise, is the root or has no case record. Example: dropping below a top-level node
    /// gives dropParent null, so bDroppedRoot is true and the method returns true.
    /// </summary>
    private bool GetAddRegisteredParams(ref CVNotebookTree.SAddRegisteredParams rParams)
    {
      bool flag = false;
      rParams.dropNode = (COCCaseTreeNode)null;
      rParams.dropParent = (COCCaseTreeNode)null;
      rParams.bDroppedRoot = false;
      rParams.bBefore = false;
      rParams.bInsert = false;
      if (this.m_dropDestination.node != null)
      {
        rParams.dropNode = this.m_dropDestination.node;
        rParams.dropParent = (COCCaseTreeNode)rParams.dropNode.Parent;
        if (this.m_dropDestination.ePosition == EOCTreeDropPositions.AboveNode)
        {
          rParams.bBefore = true;
          rParams.bInsert = true;
        }
        else if (this.m_dropDestination.ePosition == EOCTreeDropPositions.BelowNode)
        {
          rParams.bBefore = false;
          rParams.bInsert = true;
        }
      }
      if (rParams.bInsert)
      {
        if (rParams.dropParent == null || rParams.dropParent.GetCaseRecord(true) == null)
        {
          rParams.bDroppedRoot = rParams.dropParent == null;
          flag = true;
        }
      }
      else if (rParams.dropNode == null || rParams.dropNode.GetCaseRecord(true) == null)
      {
        rParams.bDroppedRoot = rParams.dropNode == null;
        flag = true;
      }
      return flag;
    }
        
    /// <summary>
    /// If the folder itself is selected for registration or carries an L1 record, additions are
    /// collected from it. Otherwise they come from each subfolder. An empty result or an exception
    /// gives null, so callers test only for null.
    /// </summary>
    private COCObjects GetRegisteredAdditions(COCSourceFolder srcFolder)
    {
      COCObjects result = null;
      try
      {
        result = new COCObjects();
        if (srcFolder.SelectedForRegistration || srcFolder.IL1Record != null)
        {
          GetRegisteredAdditions(srcFolder, result);
        }
        else
        {
          foreach (COCSourceFolder sf in (CollectionBase)srcFolder.SubFolders)
            GetRegisteredAdditions(sf, result);
        }
        if (result.Count == 0)
          result = null;
      }
      catch
      {
        result = null;
      }
      return result;
    }

    /// <summary>
    /// Maps the folder tree onto objects. A folder with an L1 record adds a media object. A folder
    /// with subfolders adds a notebook object holding their additions, kept only if it is
    /// non-empty. So one folder can add zero, one or two entries, and the return value is that
    /// count. Exceptions are swallowed and the count so far is returned.
    /// </summary>
    private long GetRegisteredAdditions(COCSourceFolder srcFolder, COCObjects addObjects)
    {
      COCObject cocObject1 = null;
      COCObject cocObject2 = null;
      long count = 0;
      try
      {
        count = (long)addObjects.Count;
        if (srcFolder.IL1Record != null)
        {
          cocObject1 = new COCObject(srcFolder.IL1Record);
          cocObject1.SourceFolder = srcFolder;
          addObjects.Add(cocObject1);
        }
        if (srcFolder.SubFolders != null && srcFolder.SubFolders.Count > 0)
        {
          cocObject2 = new COCObject();
          cocObject2.DataType = EOCDataTypes.Notebook;
          cocObject2.SourceFolder = srcFolder;
          foreach (COCSourceFolder sf in (CollectionBase)srcFolder.SubFolders)
            GetRegisteredAdditions(sf, cocObject2.SourceObjects);
          if (cocObject2.SourceObjects.Count > 0)
            addObjects.Add(cocObject2);
        }
      }
      catch
      {
      }
      return (long)addObjects.Count - count;
    }
              
    /// <summary>
    /// Presentation nodes and non-media nodes pass the walk down to their children. Scene and
    /// Designation nodes recompute their primary image and assign it only when it changed. Other
    /// media nodes are not descended. Exceptions are swallowed.
    /// </summary>
    private void OnPauseIndicatorSecondsChanged(COCCaseTreeNode caseNode) 
    {
      CCxCaseRecord cxCaseRecord = (CCxCaseRecord)null;
      int num = 0;
      try
      {
        if ((cxCaseRecord = (CCxCaseRecord)caseNode.GetMediaRecord()) != null)
        {
          if (cxCaseRecord.MediaType == EOCMediaTypes.Presentation)
          {
            if (caseNode.Nodes != null && caseNode.Nodes.Count > 0)
            {
              foreach (COCCaseTreeNode caseNode1 in (IEnumerable)caseNode.Nodes)
                this.OnPauseIndicatorSecondsChanged(caseNode1);
            }
          }
          else if (cxCaseRecord.MediaType == EOCMediaTypes.Scene || cxCaseRecord.MediaType == EOCMediaTypes.Designation)
          {
            num = this.GetImage1Index(caseNode);
            if (num != (int)caseNode.Override.NodeAppearance.Image)
              caseNode.Override.NodeAppearance.Image = (object)num;
          }
        }
        else
        {
          if (caseNode.Nodes == null || caseNode.Nodes.Count <= 0)
            return;
          foreach (COCCaseTreeNode caseNode1 in (IEnumerable)caseNode.Nodes)
            this.OnPauseIndicatorSecondsChanged(caseNode1);
        }
      }
      catch
      {
      }
    }
        
    /// <summary>
    /// Designer setup. It attaches a borderless root column set to the tree and loads the menu and
    /// node image lists from the class resources, naming each image by key.
    /// </summary>
    private void InitializeComponent()
    {
      UltraTreeColumnSet ultraTreeColumnSet = new UltraTreeColumnSet();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVNotebookTree));
      ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).BeginInit();
      this.SuspendLayout();
      // 
      // m_caseTree
      // 
      this.m_caseTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet;
      ultraTreeColumnSet.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            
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
      // CVNotebookTree
      // 
      this.Name = "CVNotebookTree";
      ((System.ComponentModel.ISupportInitialize)(this.m_caseTree)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
