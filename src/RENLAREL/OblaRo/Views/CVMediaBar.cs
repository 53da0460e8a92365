/*
 * Hosts six category trees (documents, audio/visuals, depositions, depo runs, presentations and
 * notebooks) in an Infragistics explorer bar on the left, with an optional desktop panel on the
 * right and a find toolbar on top. The constructor maps each group key to its tree in
 * m_treeControls. Nearly every application event is forwarded by looping over that map and then,
 * for most events, to m_mediaBarDesktop. Group header button clicks are routed by button id to the
 * add, desktop toggle or preferences actions. The find box looks up records by barcode, walks the
 * trees from the selected group onward and activates the match by firing a command. Initialize
 * must run after construction so each tree gets its settings, ids and event wiring before it loads
 * its saved state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinStatusBar;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Views
{
  /// <summary>
  /// Summary description for CVMediaBar.
  /// </summary>
  public class CVMediaBar : COCBaseView
  {
    //------------------------------ Public Classes, Enums, and Constants --------------------------

    public enum EMediaBarTreeCommands {Add,Print,Export,SetPreferences}

    /// <summary>
    /// Constant string values that are used as the keys/names of the toolbar and its tools.
    /// </summary>
    private const string ULTRA_KEY_TOOLBAR_KEY  = "MediaToolbar";
    /// <summary>
    /// Keys of the find text box and its caption label. SetGoToEnabled enables or disables both
    /// together, and the toolbar key and click handlers compare tool keys against the text box key.
    /// </summary>
    private const string ULTRA_KEY_GOTO_TOOL    = "GoTo";
    private const string ULTRA_KEY_GOTO_LABEL_TOOL    = "GoToLabel";

    // Side Panel Bar Button Ids
    public const int MEDIA_BAR_GROUP_BUTTON_ADD             = 0;
    /// <summary>
    /// Button ids run from 0 to 3 (Add, Desktop, Preferences, Null) and MAX is 4.
    /// OnGroupHeaderButtonClick switches on these values, so a new button needs both a new id here
    /// and a new case there.
    /// </summary>
    public const int MEDIA_BAR_GROUP_BUTTON_DESKTOP         = MEDIA_BAR_GROUP_BUTTON_ADD + 1;
    public const int MEDIA_BAR_GROUP_BUTTON_PREFERENCES     = MEDIA_BAR_GROUP_BUTTON_DESKTOP + 1;
    public const int MEDIA_BAR_GROUP_BUTTON_NULL            = MEDIA_BAR_GROUP_BUTTON_PREFERENCES + 1;
    public const int MEDIA_BAR_GROUP_MAX_BUTTONS            = MEDIA_BAR_GROUP_BUTTON_NULL + 1;

    // Group key/name constants
    public  const string MEDIA_BAR_GROUP_KEY_DOCUMENTS      = "Documents";
    /// <summary>
    /// These keys are used both as explorer bar group keys and as m_treeControls keys. GetGroupTree
    /// looks trees up with the dictionary's default case-sensitive comparison, so a header's
    /// GroupKey must match exactly.
    /// </summary>
    public  const string MEDIA_BAR_GROUP_KEY_AUDIOVISUALS   = "AudioVisuals";
    public  const string MEDIA_BAR_GROUP_KEY_DEPOSITIONS    = "Depositions";
    public  const string MEDIA_BAR_GROUP_KEY_DEPORUNS       = "DepoRuns";
    public  const string MEDIA_BAR_GROUP_KEY_PRESENTATIONS  = "Presentations";
    public  const string MEDIA_BAR_GROUP_KEY_NOTEBOOKS      = "Notebooks";

    // Group header icon image constants
    public const int MEDIA_BAR_GROUP_IMAGE_AUDIOVISUALS  = 0;
    /// <summary>
    /// Indices into m_groupHeaderImages, counting up from AUDIOVISUALS = 0. They line up with the
    /// SetKeyName order in InitializeComponent: DEPORUNS = 1 is "Designations_Main.png",
    /// HIDE_DESKTOP = 7 is "FlyInPane_Main.png" and NULL_BUTTON = 10 is "Null_button.png". If the
    /// image list is reordered, these constants must be reordered with it.
    /// </summary>
    public const int MEDIA_BAR_GROUP_IMAGE_DEPORUNS      = MEDIA_BAR_GROUP_IMAGE_AUDIOVISUALS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_DEPOSITIONS   = MEDIA_BAR_GROUP_IMAGE_DEPORUNS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_DOCUMENTS     = MEDIA_BAR_GROUP_IMAGE_DEPOSITIONS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_NOTEBOOKS     = MEDIA_BAR_GROUP_IMAGE_DOCUMENTS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_PRESENTATIONS = MEDIA_BAR_GROUP_IMAGE_NOTEBOOKS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_ADD           = MEDIA_BAR_GROUP_IMAGE_PRESENTATIONS + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_HIDE_DESKTOP  = MEDIA_BAR_GROUP_IMAGE_ADD + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_SHOW_DESKTOP  = MEDIA_BAR_GROUP_IMAGE_HIDE_DESKTOP + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_PREFERENCES   = MEDIA_BAR_GROUP_IMAGE_SHOW_DESKTOP + 1;
    public const int MEDIA_BAR_GROUP_IMAGE_NULL_BUTTON   = MEDIA_BAR_GROUP_IMAGE_PREFERENCES + 1;

    /// <summary>
    /// Each EF_ constant is the index passed to m_errFormatter.Message, and the constants pair in
    /// order with the strings that FillFormatter appends. EF_SET_CREATION_FILTERS_EX goes with the
    /// creation filter text and EF_GET_ACTIVE_PRESENTATION_EX with the last string. A new message
    /// needs a constant here and a string there, both in the same position.
    /// </summary>
    private const int EF_SET_CREATION_FILTERS_EX         = 8;
    private const int EF_SET_DESKTOP_VISIBLE_EX          = EF_SET_CREATION_FILTERS_EX + 1;
    private const int EF_GET_GROUP_HEADER_EX             = EF_SET_DESKTOP_VISIBLE_EX + 1;
    private const int EF_ON_GROUP_HEADER_BUTTON_CLICK_BAD_ID   = EF_GET_GROUP_HEADER_EX + 1;
    private const int EF_ON_GROUP_HEADER_BUTTON_CLICK_EX       = EF_ON_GROUP_HEADER_BUTTON_CLICK_BAD_ID + 1;
    private const int EF_ON_GROUP_HEADER_ADD_EX                = EF_ON_GROUP_HEADER_BUTTON_CLICK_EX + 1;
    private const int EF_ON_GROUP_HEADER_SHOW_DESKTOP_EX       = EF_ON_GROUP_HEADER_ADD_EX + 1;
    private const int EF_ON_GROUP_HEADER_SET_PREFERENCES_EX    = EF_ON_GROUP_HEADER_SHOW_DESKTOP_EX + 1;
    private const int EF_SELECT_GROUP_EX                 = EF_ON_GROUP_HEADER_SET_PREFERENCES_EX + 1;
    private const int EF_CHECK_DESKTOP_VISIBILITY_EX     = EF_SELECT_GROUP_EX + 1;
    private const int EF_GET_GROUP_TREE_EX               = EF_CHECK_DESKTOP_VISIBILITY_EX + 1;
    private const int EF_GET_GROUP_TREE_SELECTION_EX     = EF_GET_GROUP_TREE_EX + 1;
    private const int EF_SET_DESKTOP_SELECTION_EX        = EF_GET_GROUP_TREE_SELECTION_EX + 1;
    private const int EF_SELECT_EX                       = EF_SET_DESKTOP_SELECTION_EX + 1;
    private const int EF_ON_DESKTOP_COLLAPSE_EX          = EF_SELECT_EX + 1;
    private const int EF_SET_STATUS_BAR_TEXT_EX          = EF_ON_DESKTOP_COLLAPSE_EX + 1;
    private const int EF_GET_ACTIVE_PRESENTATION_EX      = EF_SET_STATUS_BAR_TEXT_EX + 1;

    //------------------------------ Public and Protected Members ----------------------------------






    //------------------------------ Private Members -----------------------------------------------

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Contains the ultra toolbars manager used to display menus and toolbars
    /// of commands exected by the user whith a media bar window.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ctrlToolbar;

    /// <summary>
    /// The dock area of the media bar window for docking Infragistics Win toolbars.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaLeft;

    /// <summary>
    /// The dock area of the media bar window for docking Infragistics Win toolbars.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaRight;

    /// <summary>
    /// The dock area of the media bar window for docking Infragistics Win toolbars.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaTop;

    /// <summary>
    /// The dock area of the media bar window for docking Infragistics Win toolbars.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaBottom;

    /// <summary>
    /// Contains the image list displayed on the media bar group headers.
    /// </summary>
    private System.Windows.Forms.ImageList m_groupHeaderImages;
    /// <summary>
    /// Small images for the toolbar manager, loaded from the resource stream in
    /// InitializeComponent.
    /// </summary>
    private System.Windows.Forms.ImageList m_toolbarImages;

    /// <summary>
    /// Contains the UltraExplorerBar control that displays the list of media group headers.
    /// </summary>
    private UltraExplorerBar m_explorerBar;

    /// <summary>
    /// Contains the group creation filter for the ultra explorer bar which is used
    /// to add extended button controls to the group headers on the fly.
    /// </summary>
    private CVMediaBarGroupCreationFilter m_explorerBarFilter;

    /// <summary>
    /// The tree control that displays depo runs on the media bar window.
    /// </summary>
    private CVMediaTree m_treeDepoRuns;

    /// <summary>
    /// The tree control that displays presentations on the media bar window.
    /// </summary>
    private CVMediaTree m_treePresentations;

    /// <summary>
    /// The tree control that displays notebooks on the media bar window.
    /// </summary>
    private CVNotebookTree m_treeNotebooks;

    /// <summary>
    /// The tree control that displays documents on the media bar window.
    /// </summary>
    private CVMediaTree m_treeDocuments;

    /// <summary>
    /// The tree control that displays audio/visuals on the media bar window.
    /// </summary>
    private CVMediaTree m_treeAudioVisuals;

    /// <summary>
    /// The tree control that displays depositions on the media bar window.
    /// </summary>
    private CVMediaTree m_treeDepositons;

    /// <summary>
    /// The Ultra explorer bar group container that displays the depo run side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerDepoRuns;

    /// <summary>
    /// The Ultra explorer bar group container that displays the presentation side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerPresentations;

    /// <summary>
    /// The Ultra explorer bar group container that displays the notebook side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerNotebooks;

    /// <summary>
    /// The Ultra explorer bar group container that displays the document side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerDocuments;

    /// <summary>
    /// The Ultra explorer bar group container that displays the audio/visual side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerAudioVisuals;

    /// <summary>
    /// The Ultra explorer bar group container that displays the deposition side panel tree control when selected.
    /// </summary>
    private UltraExplorerBarContainerControl m_containerDepositions;

    /// <summary>
    /// Contains the control that splits the side panel controls from the media bar desktop.
    /// </summary>
    private UltraSplitter m_splitterVertical;

    /// <summary>
    /// Contains the control that displays the side panel.
    /// </summary>
    private UltraPanel m_panelLeft;

    /// <summary>
    /// Contains the control that displays the desktop.
    /// </summary>
    private UltraPanel m_panelRight;

    /// <summary>
    /// Contains the control that displays the status bar of the media bar window.
    /// </summary>
    private UltraStatusBar m_ctrlStatusBar;

    /// <summary>
    /// Contains the tool tip manager that is used to display tool tips when the user
    /// mouses over the status bar.
    /// </summary>
    private UltraToolTipManager         m_ctrlToolTip;

    /// <summary>
    /// The Media Bar Desktop that displays the work product tree controls on the media bar window.
    /// </summary>
    private CVMediaBarDesktop m_mediaBarDesktop;

    /// <summary>
    /// Contains a collection of media tree controls by media category key.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, CVCaseTree> m_treeControls = new System.Collections.Generic.Dictionary<string, CVCaseTree>();

    /// <summary>
    /// The desktop tree that last had focus together with a selection. OnTreeSelectionChanged sets
    /// it and clears it whenever a selection change fails those tests. GetSelectedGroupTree(true)
    /// prefers this tree while the desktop is shown.
    /// </summary>
    private CVCaseTree m_activeDesktopTree;

    /// <summary>
    /// Tooltip content for the status bar. ShowToolTip fills its formatted text with the selected
    /// tree's tip, and OnLoad sets it to formatted style.
    /// </summary>
    private UltraToolTipInfo m_toolTipInfo = new UltraToolTipInfo();


    /// <summary>
    /// InitializeComponent must run first, because it creates the tree controls that are then added
    /// to the map.
    /// </summary>
    public CVMediaBar(){
      InitializeComponent();
      // Each key here must equal the Key of the explorer bar group whose container holds the same
      // tree. Header clicks and selected-group lookups turn a group key into a tree through this
      // map.
      m_treeControls.Add(MEDIA_BAR_GROUP_KEY_DOCUMENTS,     m_treeDocuments);
			m_treeControls.Add(MEDIA_BAR_GROUP_KEY_AUDIOVISUALS,  m_treeAudioVisuals);
			m_treeControls.Add(MEDIA_BAR_GROUP_KEY_DEPOSITIONS,   m_treeDepositons);
      m_treeControls.Add(MEDIA_BAR_GROUP_KEY_DEPORUNS,      m_treeDepoRuns);
      m_treeControls.Add(MEDIA_BAR_GROUP_KEY_PRESENTATIONS, m_treePresentations);
      m_treeControls.Add(MEDIA_BAR_GROUP_KEY_NOTEBOOKS,     m_treeNotebooks);
      // The filter is installed only now because it is built from m_explorerBar and
      // m_groupHeaderImages, which InitializeComponent creates.
      SetCreationFilters();
    }


    /// <summary>
    /// Returns false if the base fails. Otherwise it returns true only if every tree initializes,
    /// and a failing tree does not stop the remaining trees from being initialized.
    /// </summary>
    public override bool Initialize(COCXmlSettings xmlSettings) {
      int iChildViewId = 1;
      bool bResult = true;

      if (!base.Initialize(xmlSettings))
        return false;

      // Selects the XML group named after this pane, so the desktop and the trees read their
      // settings beneath it.
      xmlSettings.SetGroup(m_strPaneName);

      m_mediaBarDesktop.MediaBar = this;
      // Attaching the desktop's event trigger routes its errors and diagnostics through this
      // view's trigger, and its commands go to OnOCCommand like tree commands.
      SysEventTrigger.Attach(m_mediaBarDesktop.SysEventTrigger);
      m_mediaBarDesktop.OCCommandEvent +=new OCCommandHandler(OnOCCommand);
      m_mediaBarDesktop.Initialize(xmlSettings); // Initialized before the trees so that attachments are parsed before loading from XML.

      // Child view ids are assigned from 1 upward in the map's enumeration order, so each tree
      // gets a distinct id.
      foreach (CVCaseTree caseTree in m_treeControls.Values) {
        if (!Initialize(caseTree, iChildViewId, xmlSettings))
          bResult = false;
        iChildViewId++;
			}

            return bResult;
    }

    /// <summary>
    /// Hides the desktop first, with notification, so the host sees it collapsed before settings
    /// are saved. The trees and the desktop save only if the pane's XML group can be selected. Any
    /// exception is swallowed so that shutdown continues.
    /// </summary>
    public override void Terminate(COCXmlSettings xmlSettings) {
      int iChildViewId = 1;

      base.Terminate(xmlSettings);

	    try {
        if (GetIsDesktopVisible())
          SetDesktopVisible(false, true);
        if (xmlSettings.SetGroup(m_strPaneName)) {
          foreach (CVCaseTree caseTree in m_treeControls.Values) {
            Terminate(caseTree, xmlSettings);
            iChildViewId++;
          }
          // The desktop saves its settings after all the trees.
          m_mediaBarDesktop.Terminate(xmlSettings);
        }
      } catch {}
    }


    //--------------------------------------- Event Handling ---------------------------------------

    public override void OnDeleted(COCObjects parentObjects) {
      // Deletion notices go to every tree and then to the desktop, so each list can drop the
      // affected nodes. The three overloads differ only in what they report as deleted.
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnDeleted(parentObjects);
      }
      m_mediaBarDesktop.OnDeleted(parentObjects);
    }

    public override void OnDeleted(COCObject parentObject) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnDeleted(parentObject);
      }
      m_mediaBarDesktop.OnDeleted(parentObject);
    }

    public override void OnDeleted(COCObject parentObject, COCObject deletedObject) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnDeleted(parentObject, deletedObject);
      }
      m_mediaBarDesktop.OnDeleted(parentObject, deletedObject);
    }


    /// <summary>
    /// Called when a tree's selection changes, and the status bar total is refreshed first. The
    /// tree becomes m_activeDesktopTree only if it has keyboard focus, has a selected record and
    /// sits on the desktop. Any other change clears it, so accelerators fall back to the selected
    /// group's tree.
    /// </summary>
    public void OnTreeSelectionChanged(CVCaseTree caseTree) {
      SetStatusBarText();
      if(caseTree.TreeCtrl.Focused && caseTree.GetCxSelection() != null && m_mediaBarDesktop.Contains(caseTree))
      {
        m_activeDesktopTree = caseTree;
      }
      else
      {
        m_activeDesktopTree = null;
      }
			// When the desktop is shown but empty, the first selection in a work-product tree
			// (depo runs, presentations or notebooks) seeds it. This code never replaces an
			// existing desktop record.
			if ((GetIsDesktopVisible())&&(IsWorkProductTree(caseTree))&&(m_mediaBarDesktop.CxCaseRecord == null)){
				m_mediaBarDesktop.CxCaseRecord = caseTree.GetCxSelection();
			}
    }


    /// <summary>
    /// Same broadcast pattern as the other notices: every tree first, then the desktop.
    /// </summary>
    public override void OnReordered(COCObject reorderedObject) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnReordered(reorderedObject);
      }
      m_mediaBarDesktop.OnReordered(reorderedObject);
    }


    public override void OnLiveNotebookChanged(CCxNotebookRecord cxPrevNotebook, CCxNotebookRecord cxLiveNotebook)
    {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnLiveNotebookChanged(cxPrevNotebook, cxLiveNotebook);
      }
      m_mediaBarDesktop.OnLiveNotebookChanged(cxPrevNotebook, cxLiveNotebook);
    }


    /// <summary>
    /// Registration notices go only to the trees, and the desktop is not told.
    /// </summary>
    public override void OnRegistered(COCSourceFolder srcFolder, EOCAppViews eAppView, int iChildViewId) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnRegistered(srcFolder, eAppView, iChildViewId);
      }
    }

    public override void OnAdded(COCObject parentObject, COCObjects addedObjects)
    {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnAdded(parentObject, addedObjects);
      }
      m_mediaBarDesktop.OnAdded(parentObject, addedObjects);
    }

    public override void OnMoved(COCObject movedObject) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnMoved(movedObject);
      }
      m_mediaBarDesktop.OnMoved(movedObject);
    }

    public override void OnUpdated(COCObject updatedObject) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnUpdated(updatedObject);
      }
      m_mediaBarDesktop.OnUpdated(updatedObject);
    }

    public override void OnUpdated(COCObjects updatedObjects) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnUpdated(updatedObjects);
      }
      m_mediaBarDesktop.OnUpdated(updatedObjects);
    }

    public override void OnEdited(COCObjects editedObjects, CGarteLixResults dbResults) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnEdited(editedObjects, dbResults);
      }
      m_mediaBarDesktop.OnEdited(editedObjects, dbResults);
    }

    public override void OnEdited(COCObject editedObject, CGarteLixResults dbResults) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnEdited(editedObject, dbResults);
      }
      m_mediaBarDesktop.OnEdited(editedObject, dbResults);
    }

    /// <summary>
    /// Clipboard updates are also forwarded only to the trees.
    /// </summary>
    public override void OnClipboardUpdated() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        caseTree.OnClipboardUpdated();
      }
    }

    /// <summary>
    /// Uses GetSelectedGroupTree(true). While the desktop is visible and one of its trees is
    /// active, that tree receives the accelerator instead of the selected group's tree. Returns
    /// false when no tree handles the accelerator or an exception occurs.
    /// </summary>
    public override bool OnPressAccelerator(EOCAccelerators eAccelerator) {
      CVCaseTree caseTree = null;
      bool       bResult = false;

      try
      {
        caseTree = GetSelectedGroupTree(true);
        if ((caseTree!=null)&&(caseTree.TreeCtrl!=null))
          bResult = caseTree.OnPressAccelerator(eAccelerator);
      }
      catch{}

      return bResult;
    }

    /// <summary>
    /// The base runs first. Disposed trees are skipped so that the drag notice is not sent to a
    /// control that no longer exists.
    /// </summary>
    public override void OnStartDragRecords(COCObject O) {
      base.OnStartDragRecords(O);
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        if (!caseTree.IsDisposed)
        {
          caseTree.OnStartDragRecords(O);
        }
      }
      m_mediaBarDesktop.OnStartDragRecords(O);
    }

    public override void OnStartRegisterDrag(EOCSourceTypes eSourceType) {
      base.OnStartRegisterDrag(eSourceType);
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        if (!caseTree.IsDisposed)
        {
          caseTree.OnStartRegisterDrag(eSourceType);
        }
      }
      m_mediaBarDesktop.OnStartRegisterDrag(eSourceType);
    }

    /// <summary>
    /// Provides keybaord handling for the specified key combination and modifier keys.
    /// </summary>
    /// <param name="eKey">The virtual key code.</param>
    /// <param name="eModifiers">The modifier keys.</param>
    /// <returns>True if the keyboard input was handled, false otherwise.</returns>
    public override bool OnKeyDown(Keys eKey, Keys eModifiers) {
      // Keys always go to the selected group's tree, never to the active desktop tree. Returns
      // false when no group is selected, when the tree does not handle the key, or when an
      // exception occurs.
      bool bResult = false;
      CVCaseTree caseTree = null;

      try
      {
        caseTree = GetSelectedGroupTree(false);
        if (caseTree != null)
        {
          bResult = caseTree.OnKeyDown(eKey, eModifiers);
        }
      }
      catch{}

      return bResult;
    }

    /// <summary>
    /// Reports the edit state of the selected group's tree, and false when there is none.
    /// </summary>
    public override bool IsInEditMode() {
      bool bResult = false;
      CVCaseTree caseTree = null;

      try
      {
        caseTree = GetSelectedGroupTree(false);
        if (caseTree != null)
        {
          bResult = caseTree.IsInEditMode();
        }
      }
      catch{}

      return bResult;
    }

    /// <summary>
    /// Collapses the desktop with notification before any tree reloads, so the desktop record is
    /// cleared and the host width is updated ahead of the workspace load.
    /// </summary>
    public override void OnBeforeLoadWorkspace() {
      OnDesktopCollapse();
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.OnBeforeLoadWorkspace();
      m_mediaBarDesktop.OnBeforeLoadWorkspace();
    }

    public override void OnAfterLoadWorkspace() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.OnAfterLoadWorkspace();
      m_mediaBarDesktop.OnAfterLoadWorkspace();
    }

    /// <summary>
    /// Preference changes are bracketed: every tree and the desktop get this call before the
    /// change, and later OnAfterSetPreferences with bCancelled.
    /// </summary>
    public override void OnBeforeSetPreferences() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.OnBeforeSetPreferences();
      m_mediaBarDesktop.OnBeforeSetPreferences();
    }

    public override void OnAfterSetPreferences(bool bCancelled) {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.OnAfterSetPreferences(bCancelled);
      m_mediaBarDesktop.OnAfterSetPreferences(bCancelled);
    }

    /// <summary>
    /// Routes the object to one tree. An object with an L1 record and no notebook goes to the tree
    /// that GetGroupTree matches to that record. An object with a notebook and no L1 record goes to
    /// the notebook tree. An object with both or neither set selects nothing, and the method
    /// returns false.
    /// </summary>
    public bool Select(COCObject O, bool bActivate, bool bEnsureVisible)
    {
      bool bResult = false;
      string strGroupKey = "";

      try
      {
        if ((O.INotebook == null)&&(O.IL1Record != null))
        {
          CVMediaTree caseTree = null;

          // A failed lookup or cast leaves caseTree null, and the method then returns false.
          try {caseTree = (CVMediaTree)GetGroupTree((CCxL1Record)O.IL1Record);}
          catch{}

          if (caseTree != null)
          {
            if (bEnsureVisible)
            {
              // The visible group is switched only when bEnsureVisible is set and the target tree
              // is not already the selected group's tree. A plain select leaves the explorer bar
              // as it is.
              if (!ReferenceEquals(caseTree, GetSelectedGroupTree(false)))
              {
                strGroupKey = GetGroupKey(caseTree);
                if (strGroupKey.Length > 0)
                {
                  SelectGroup(strGroupKey);
                }
              }
            }

            bResult = caseTree.Select(O, bActivate, bEnsureVisible);
          }
        }
        else if ((O.INotebook != null)&&(O.IL1Record == null))
        {
          // Takes the first tree in the map whose type is CVNotebookTree.
          CVNotebookTree notebookTree = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<CVNotebookTree>(m_treeControls.Values));
          if (notebookTree != null)
          {
            if (bEnsureVisible)
            {
              if (!ReferenceEquals(notebookTree, GetSelectedGroupTree(false)))
              {
                strGroupKey = GetGroupKey(notebookTree);
                if (strGroupKey.Length > 0)
                {
                  SelectGroup(strGroupKey);
                }
              }
            }

            bResult = notebookTree.Select((CCxNotebookRecord)O.INotebook, bActivate, bEnsureVisible);
          }
        }
      }
      catch(Exception e)
      {
        // The error text shows the object's barcode, or the word "null" when the object has no
        // media record.
        m_sysEventTrigger.FireError(this, "Select",
          m_errFormatter.Message(EF_SELECT_EX, (O.GetMediaRecord() != null ? O.GetMediaRecord().GetBarcode() : "null")), e);
      }

      return bResult;
    }

    //--------------------------------------- Public Members ---------------------------------------

    public override COCObjects GetCmdPrintObjects() {
      // Print objects come from the selected group's tree. The result is null when there is no
      // tree, the tree has no control, or the call throws.
      CVCaseTree caseTree = null;
      COCObjects O = null;

      try
      {
        caseTree = GetSelectedGroupTree(false);
        if ((caseTree!=null)&&(caseTree.TreeCtrl!=null))
          O = caseTree.GetCmdPrintObjects();
      }
      catch{}

      return O;
    }

    /// <summary>
    /// Entry point for clicks on group header buttons. An exception in any handler is reported with
    /// the group key and the button id.
    /// </summary>
    public void OnGroupHeaderButtonClick(CVMediaBarGroupHeader groupHeader,
      CVMediaBarGroupHeaderButton groupHeaderButton)
    {
      try
      {
        // MEDIA_BAR_GROUP_BUTTON_NULL is accepted and ignored. Any other unknown id is reported
        // through the bad-id message, with the group key as %1 and the id as %2.
        switch(groupHeaderButton.ButtonId)
        {
          case MEDIA_BAR_GROUP_BUTTON_ADD:
            OnGroupHeaderAdd(groupHeader, groupHeaderButton);
            break;

          case MEDIA_BAR_GROUP_BUTTON_DESKTOP:
            OnGroupHeaderShowDesktop(groupHeader, groupHeaderButton);
            break;

          case MEDIA_BAR_GROUP_BUTTON_PREFERENCES:
            OnGroupHeaderSetPreferences(groupHeader, groupHeaderButton);
            break;

          case MEDIA_BAR_GROUP_BUTTON_NULL:
            break;

          default:
            m_sysEventTrigger.FireError(this, "OnGroupHeaderButtonClick",
              m_errFormatter.Message(EF_ON_GROUP_HEADER_BUTTON_CLICK_BAD_ID, groupHeader.GroupKey, groupHeaderButton.ButtonId));
            break;
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "OnGroupHeaderButtonClick",
          m_errFormatter.Message(EF_ON_GROUP_HEADER_BUTTON_CLICK_EX, groupHeader.GroupKey, groupHeaderButton.ButtonId), e);
      }
    }

    /// <summary>
    /// Handles the desktop button on a group header.
    /// </summary>
    public void OnGroupHeaderShowDesktop(CVMediaBarGroupHeader groupHeader, CVMediaBarGroupHeaderButton groupHeaderButton)
    {
      try
      {
        // With bMakeSelection true, CheckGroupSelected returns true both for a group that is
        // already selected and for one it has just selected. So a click on an unselected header
        // selects that group and also toggles the desktop. The SelectGroup call below runs only
        // when CheckGroupSelected returned false.
        if (CheckGroupSelected(m_explorerBar, groupHeader.GroupKey, true)) {
          SetDesktopVisible(!GetIsDesktopVisible(), true);
        }
        else {
          SelectGroup(groupHeader.GroupKey);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "OnGroupHeaderShowDesktop",
          m_errFormatter.Message(EF_ON_GROUP_HEADER_SHOW_DESKTOP_EX, groupHeader.GroupKey), e);
    }
    }

    /// <summary>
    /// Handles the Add button on a group header. Errors are reported with the group key.
    /// </summary>
    public void OnGroupHeaderAdd(CVMediaBarGroupHeader groupHeader, CVMediaBarGroupHeaderButton groupHeaderButton)
    {
      CVCaseTree caseTree = null;
      COCObject O = null;
      COCCommandParameters parameters = null;

      try
      {
        // Same select-then-act rule as the desktop button: once the group is selected, or becomes
        // selected, the add runs.
        if (CheckGroupSelected(groupHeader.GroupKey, true)) {
          caseTree = GetGroupTree(groupHeader.GroupKey);
          // Work-product groups let their own tree carry out Add. Other groups raise an
          // application Add command carrying a new object typed with the tree's L1Type.
          if (groupHeader.IsWorkProductGroup)
          {
            if (caseTree != null)
              caseTree.OnMediaBarCommand(EMediaBarTreeCommands.Add);
          }
          else
          {
            if (caseTree != null) {
              O = new COCObject();
              O.MediaType = caseTree.L1Type;
            }

            // Deposition adds carry three extra command parameters. Their meaning is up to
            // whatever handles the Add command.
            if (O.MediaType == EOCMediaTypes.Deposition)
            {
              parameters = new COCCommandParameters();
              parameters.Add(new COCCommandParameter("ShowTree", true));
              parameters.Add(new COCCommandParameter("ShowDepositions", true));
              parameters.Add(new COCCommandParameter("TreeMode", 3));
            }

            FireCommand(EOCCommands.Add, O, parameters);
          }
        }
        else {
          SelectGroup(groupHeader.GroupKey);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "OnGroupHeaderAdd",
          m_errFormatter.Message(EF_ON_GROUP_HEADER_ADD_EX, groupHeader.GroupKey), e);
      }
    }

    /// <summary>
    /// Handles the Preferences button on a group header. It follows the same select-then-act rule,
    /// and the tree itself carries out the command.
    /// </summary>
    public void OnGroupHeaderSetPreferences(CVMediaBarGroupHeader groupHeader, CVMediaBarGroupHeaderButton groupHeaderButton)
    {
      CVCaseTree caseTree = null;

      try
      {
        if (CheckGroupSelected(groupHeader.GroupKey, true)) {
          caseTree = GetGroupTree(groupHeader.GroupKey);
          if (caseTree != null)
            caseTree.OnMediaBarCommand(EMediaBarTreeCommands.SetPreferences);
        }
        else {
          SelectGroup(groupHeader.GroupKey);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "OnGroupHeaderSetPreferences",
          m_errFormatter.Message(EF_ON_GROUP_HEADER_SET_PREFERENCES_EX, groupHeader.GroupKey), e);
      }
    }

    /// <summary>
    /// Hides the desktop and notifies the host, reporting any error instead of throwing it.
    /// </summary>
    public void OnDesktopCollapse()
    {
      try
      {
        SetDesktopVisible(false, true);
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "OnDesktopCollapse",
          m_errFormatter.Message(EF_ON_DESKTOP_COLLAPSE_EX), e);
      }
    }

    /// <summary>
    /// Returns a new object wrapping the presentations tree's L1 selection. The result is null when
    /// that tree has no L1 selection, or when an exception occurs and is reported.
    /// </summary>
    public COCObject GetActivePresentation()
    {
      COCObject O = null;
			CVCaseTree caseTree = null;
      CCxL1Record cxL1Presentation = null;

      try
      {
        if ((caseTree = GetGroupTree(MEDIA_BAR_GROUP_KEY_PRESENTATIONS)) != null)
        {
          if ((cxL1Presentation = caseTree.GetCxL1Selection(false)) != null)
          {
            O = new COCObject(cxL1Presentation);
          }
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "GetActivePresentation",
          m_errFormatter.Message(EF_GET_ACTIVE_PRESENTATION_EX), e);
      }

      return O;
    }

    //--------------------------------------- Protected Members ------------------------------------

    protected override void OnLoad(EventArgs e) {
      // The tooltip style is set before the tooltip info is attached to the status bar. The
      // desktop starts hidden with bNotify false, so no SetMediaDesktopVisible command is fired
      // during load. The Documents group is then selected.
      base.OnLoad (e);
      m_toolTipInfo.ToolTipTextStyle = ToolTipTextStyle.Formatted;
      m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, m_toolTipInfo);
      SetDesktopVisible(false, false);
      SelectGroup(m_explorerBar, MEDIA_BAR_GROUP_KEY_DOCUMENTS);
    }

    /// <summary>
    /// Every live tree and the desktop switch to the new database. The desktop record is cleared
    /// because it came from the previous database. The GoTo tools are then enabled or disabled by
    /// the new record count.
    /// </summary>
    protected override void OnDatabaseChanged() {
      base.OnDatabaseChanged ();
      foreach (CVCaseTree caseTree in m_treeControls.Values)
      {
        if (!caseTree.IsDisposed)
        {
          caseTree.Database = Database;
        }
      }
      m_mediaBarDesktop.Database = Database;
      m_mediaBarDesktop.CxCaseRecord = null;
      SetGoToEnabled();
    }

    /// <summary>
    /// Clipboard and settings changes are copied to every tree and to the desktop, so all of them
    /// hold the view's current instances.
    /// </summary>
    protected override void OnAppClipboardChanged() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.AppClipboard = AppClipboard;
      m_mediaBarDesktop.AppClipboard = AppClipboard;
    }

    protected override void OnAppSettingsChanged() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.AppSettings = AppSettings;
      m_mediaBarDesktop.AppSettings = AppSettings;
    }

    protected override void OnCaseSettingsChanged() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.CaseSettings = CaseSettings;
      m_mediaBarDesktop.CaseSettings = CaseSettings;
    }

    protected override void OnLocalSettingsChanged() {
      foreach (CVCaseTree caseTree in m_treeControls.Values)
        caseTree.LocalSettings = LocalSettings;
      m_mediaBarDesktop.LocalSettings = LocalSettings;
    }

    /// <summary>
    /// Gives the base view access to this view's toolbar manager.
    /// </summary>
    protected override UltraToolbarsManager GetToolbarsManager() {
      return m_ctrlToolbar;
    }

    /// <summary>
    /// The strings are appended in the same order as the EF_ constants, so the first one added here
    /// is the message for EF_SET_CREATION_FILTERS_EX. %1 and %2 are filled from the arguments
    /// passed to Message. The method returns quietly if the formatter or its string list is
    /// missing.
    /// </summary>
    protected override void FillFormatter() {
      base.FillFormatter ();
      if (m_errFormatter == null)
        return;
      if (m_errFormatter.FormatStrings == null)
        return;
      m_errFormatter.FormatStrings.Add("Exception while attempting to assign the group header creation filters.");
      m_errFormatter.FormatStrings.Add("Exception while attempting to set the visibility of the media desktop: bVisible = %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to get the header for the group named %1");
      m_errFormatter.FormatStrings.Add("Unhandled group header button click: Group = %1 ButtonId = %2");
      m_errFormatter.FormatStrings.Add("Exception while attempting to handle the group header button click: Group = %1 ButtonId = %2");
      m_errFormatter.FormatStrings.Add("Exception while attempting to handle the group header's Add button click: Group = %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to handle the group header's Show Desktop button click: Group = %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to handle the group header's Set Preferences button click: Group = %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to select the group named %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to check the visibility of the work product desktop");
      m_errFormatter.FormatStrings.Add("Exception while attempting to locate the tree for the group named %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to get the selected record for the group named %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to set the desktop selection for %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to set the current media selection to %1");
      m_errFormatter.FormatStrings.Add("Exception while attempting to collapse the desktop");
      m_errFormatter.FormatStrings.Add("Exception while attempting to set the status bar text");
      m_errFormatter.FormatStrings.Add("Exception while attempting to retrieve the active presentation");
    }

    /// <summary>
    /// Creates and lays out the child controls of the media bar.
    /// </summary>
    protected override void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVMediaBar));
      Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar(ULTRA_KEY_TOOLBAR_KEY);
      Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool(ULTRA_KEY_GOTO_LABEL_TOOL);
      Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool1 = new Infragistics.Win.UltraWinToolbars.TextBoxTool(ULTRA_KEY_GOTO_TOOL);
      Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("findButton");
      Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool(ULTRA_KEY_GOTO_LABEL_TOOL);
      Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool2 = new Infragistics.Win.UltraWinToolbars.TextBoxTool(ULTRA_KEY_GOTO_TOOL);
      Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("findButton");
      Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Next");
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Previous");
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Next");
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find Previous");
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
      Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
      m_containerDocuments = new UltraExplorerBarContainerControl();
      m_treeDocuments = new CVMediaTree();
      m_containerAudioVisuals = new UltraExplorerBarContainerControl();
      m_treeAudioVisuals = new CVMediaTree();
      m_containerDepositions = new UltraExplorerBarContainerControl();
      m_treeDepositons = new CVMediaTree();
      m_containerDepoRuns = new UltraExplorerBarContainerControl();
      m_treeDepoRuns = new CVMediaTree();
      m_containerPresentations = new UltraExplorerBarContainerControl();
      m_treePresentations = new CVMediaTree();
      m_containerNotebooks = new UltraExplorerBarContainerControl();
      m_treeNotebooks = new CVNotebookTree();
      m_toolbarImages = new System.Windows.Forms.ImageList(components);
      m_ctrlDockAreaTop = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      m_ctrlToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
      m_ctrlDockAreaBottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      m_ctrlDockAreaLeft = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      m_ctrlDockAreaRight = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      m_groupHeaderImages = new System.Windows.Forms.ImageList(components);
      m_panelRight = new UltraPanel();
      m_mediaBarDesktop = new CVMediaBarDesktop();
      m_splitterVertical = new UltraSplitter();
      m_panelLeft = new UltraPanel();
      m_explorerBar = new UltraExplorerBar();
      m_ctrlStatusBar = new UltraStatusBar();
      m_ctrlToolTip = new UltraToolTipManager(components);
      m_containerDocuments.SuspendLayout();
      m_containerAudioVisuals.SuspendLayout();
      m_containerDepositions.SuspendLayout();
      m_containerDepoRuns.SuspendLayout();
      m_containerPresentations.SuspendLayout();
      m_containerNotebooks.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(m_ctrlToolbar)).BeginInit();
      m_panelRight.ClientArea.SuspendLayout();
      m_panelRight.SuspendLayout();
      m_panelLeft.ClientArea.SuspendLayout();
      m_panelLeft.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(m_explorerBar)).BeginInit();
      m_explorerBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(m_ctrlStatusBar)).BeginInit();
      SuspendLayout();
      //
      // m_containerDocuments
      //
      m_containerDocuments.Controls.Add(m_treeDocuments);
      m_containerDocuments.Location = new System.Drawing.Point(2, 26);
      m_containerDocuments.Name = "m_containerDocuments";
      m_containerDocuments.Size = new System.Drawing.Size(154, 278);
      m_containerDocuments.TabIndex = 3;
      //
      // m_treeDocuments
      //
      m_treeDocuments.AllowDrop = true;
      m_treeDocuments.AppClipboard = null;
      m_treeDocuments.AppSettings = null;
      m_treeDocuments.AppViewId = 0;
      m_treeDocuments.AsyncCmdArgs = null;
      m_treeDocuments.CaseSettings = null;
      m_treeDocuments.CheckBoxesEnabled = false;
      m_treeDocuments.ChildViewId = -1;
      m_treeDocuments.ContextMenuEnabled = true;
      m_treeDocuments.CxCaseRecord = null;
      m_treeDocuments.Database = null;
      m_treeDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treeDocuments.DragDropEnabled = true;
      m_treeDocuments.L1TextMode = EOCTextModes.Barcode;
      m_treeDocuments.L1Type = EOCMediaTypes.Document;
      m_treeDocuments.L2TextMode = EOCTextModes.Name;
      m_treeDocuments.L3TextMode = EOCTextModes.Name;
      m_treeDocuments.L4TextMode = EOCTextModes.Name;
      m_treeDocuments.LocalSettings = null;
      m_treeDocuments.Location = new System.Drawing.Point(0, 0);
      m_treeDocuments.MediaBar = null;
      m_treeDocuments.MediaBarDesktop = null;
      m_treeDocuments.MediaTypes = null;
      m_treeDocuments.Name = "m_treeDocuments";
      m_treeDocuments.PaneName = "";
      m_treeDocuments.PaneVisible = false;
      m_treeDocuments.PresentationType = EOCPresentationTypes.Unknown;
      m_treeDocuments.RegisterSettings = null;
      m_treeDocuments.Size = new System.Drawing.Size(154, 278);
      m_treeDocuments.SourceTypes = null;
      m_treeDocuments.TabIndex = 3;
      m_treeDocuments.UltraBarsVisible = false;
      m_treeDocuments.UseCaseRecord = false;
      //
      // m_containerAudioVisuals
      //
      m_containerAudioVisuals.Controls.Add(m_treeAudioVisuals);
      m_containerAudioVisuals.Location = new System.Drawing.Point(-10000, -10000);
      m_containerAudioVisuals.Name = "m_containerAudioVisuals";
      m_containerAudioVisuals.Size = new System.Drawing.Size(154, 278);
      m_containerAudioVisuals.TabIndex = 4;
      m_containerAudioVisuals.Visible = false;
      //
      // m_treeAudioVisuals
      //
      m_treeAudioVisuals.AllowDrop = true;
      m_treeAudioVisuals.AppClipboard = null;
      m_treeAudioVisuals.AppSettings = null;
      m_treeAudioVisuals.AppViewId = 0;
      m_treeAudioVisuals.AsyncCmdArgs = null;
      m_treeAudioVisuals.CaseSettings = null;
      m_treeAudioVisuals.CheckBoxesEnabled = false;
      m_treeAudioVisuals.ChildViewId = -1;
      m_treeAudioVisuals.ContextMenuEnabled = true;
      m_treeAudioVisuals.CxCaseRecord = null;
      m_treeAudioVisuals.Database = null;
      m_treeAudioVisuals.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treeAudioVisuals.DragDropEnabled = true;
      m_treeAudioVisuals.L1TextMode = EOCTextModes.Barcode;
      m_treeAudioVisuals.L1Type = EOCMediaTypes.AudioVisual;
      m_treeAudioVisuals.L2TextMode = EOCTextModes.Name;
      m_treeAudioVisuals.L3TextMode = EOCTextModes.Name;
      m_treeAudioVisuals.L4TextMode = EOCTextModes.Name;
      m_treeAudioVisuals.LocalSettings = null;
      m_treeAudioVisuals.Location = new System.Drawing.Point(0, 0);
      m_treeAudioVisuals.MediaBar = null;
      m_treeAudioVisuals.MediaBarDesktop = null;
      m_treeAudioVisuals.MediaTypes = null;
      m_treeAudioVisuals.Name = "m_treeAudioVisuals";
      m_treeAudioVisuals.PaneName = "";
      m_treeAudioVisuals.PaneVisible = false;
      m_treeAudioVisuals.PresentationType = EOCPresentationTypes.Unknown;
      m_treeAudioVisuals.RegisterSettings = null;
      m_treeAudioVisuals.Size = new System.Drawing.Size(154, 278);
      m_treeAudioVisuals.SourceTypes = null;
      m_treeAudioVisuals.TabIndex = 2;
      m_treeAudioVisuals.UltraBarsVisible = false;
      m_treeAudioVisuals.UseCaseRecord = false;
      //
      // m_containerDepositions
      //
      m_containerDepositions.Controls.Add(m_treeDepositons);
      m_containerDepositions.Location = new System.Drawing.Point(-10000, -10000);
      m_containerDepositions.Name = "m_containerDepositions";
      m_containerDepositions.Size = new System.Drawing.Size(154, 278);
      m_containerDepositions.TabIndex = 5;
      m_containerDepositions.Visible = false;
      //
      // m_treeDepositons
      //
      m_treeDepositons.AllowDrop = true;
      m_treeDepositons.AppClipboard = null;
      m_treeDepositons.AppSettings = null;
      m_treeDepositons.AppViewId = 0;
      m_treeDepositons.AsyncCmdArgs = null;
      m_treeDepositons.CaseSettings = null;
      m_treeDepositons.CheckBoxesEnabled = false;
      m_treeDepositons.ChildViewId = -1;
      m_treeDepositons.ContextMenuEnabled = true;
      m_treeDepositons.CxCaseRecord = null;
      m_treeDepositons.Database = null;
      m_treeDepositons.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treeDepositons.DragDropEnabled = true;
      m_treeDepositons.L1TextMode = EOCTextModes.Barcode;
      m_treeDepositons.L1Type = EOCMediaTypes.Deposition;
      m_treeDepositons.L2TextMode = EOCTextModes.Name;
      m_treeDepositons.L3TextMode = EOCTextModes.Name;
      m_treeDepositons.L4TextMode = EOCTextModes.Name;
      m_treeDepositons.LocalSettings = null;
      m_treeDepositons.Location = new System.Drawing.Point(0, 0);
      m_treeDepositons.MediaBar = null;
      m_treeDepositons.MediaBarDesktop = null;
      m_treeDepositons.MediaTypes = null;
      m_treeDepositons.Name = "m_treeDepositons";
      m_treeDepositons.PaneName = "";
      m_treeDepositons.PaneVisible = false;
      m_treeDepositons.PresentationType = EOCPresentationTypes.Unknown;
      m_treeDepositons.RegisterSettings = null;
      m_treeDepositons.Size = new System.Drawing.Size(154, 278);
      m_treeDepositons.SourceTypes = null;
      m_treeDepositons.TabIndex = 3;
      m_treeDepositons.UltraBarsVisible = false;
      m_treeDepositons.UseCaseRecord = false;
      //
      // m_containerDepoRuns
      //
      m_containerDepoRuns.Controls.Add(m_treeDepoRuns);
      m_containerDepoRuns.Location = new System.Drawing.Point(-10000, -10000);
      m_containerDepoRuns.Name = "m_containerDepoRuns";
      m_containerDepoRuns.Size = new System.Drawing.Size(154, 278);
      m_containerDepoRuns.TabIndex = 0;
      m_containerDepoRuns.Visible = false;
      //
      // m_treeDepoRuns
      //
      m_treeDepoRuns.AllowDrop = true;
      m_treeDepoRuns.AppClipboard = null;
      m_treeDepoRuns.AppSettings = null;
      m_treeDepoRuns.AppViewId = 0;
      m_treeDepoRuns.AsyncCmdArgs = null;
      m_treeDepoRuns.CaseSettings = null;
      m_treeDepoRuns.CheckBoxesEnabled = false;
      m_treeDepoRuns.ChildViewId = -1;
      m_treeDepoRuns.ContextMenuEnabled = true;
      m_treeDepoRuns.CxCaseRecord = null;
      m_treeDepoRuns.Database = null;
      m_treeDepoRuns.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treeDepoRuns.DragDropEnabled = true;
      m_treeDepoRuns.L1TextMode = EOCTextModes.Barcode;
      m_treeDepoRuns.L1Type = EOCMediaTypes.Presentation;
      m_treeDepoRuns.L2TextMode = EOCTextModes.Name;
      m_treeDepoRuns.L3TextMode = EOCTextModes.Name;
      m_treeDepoRuns.L4TextMode = EOCTextModes.Name;
      m_treeDepoRuns.LocalSettings = null;
      m_treeDepoRuns.Location = new System.Drawing.Point(0, 0);
      m_treeDepoRuns.MediaBar = null;
      m_treeDepoRuns.MediaBarDesktop = null;
      m_treeDepoRuns.MediaTypes = null;
      m_treeDepoRuns.Name = "m_treeDepoRuns";
      m_treeDepoRuns.PaneName = "";
      m_treeDepoRuns.PaneVisible = false;
      m_treeDepoRuns.PresentationType = EOCPresentationTypes.DepoRun;
      m_treeDepoRuns.RegisterSettings = null;
      m_treeDepoRuns.Size = new System.Drawing.Size(154, 278);
      m_treeDepoRuns.SourceTypes = null;
      m_treeDepoRuns.TabIndex = 3;
      m_treeDepoRuns.UltraBarsVisible = false;
      m_treeDepoRuns.UseCaseRecord = false;
      //
      // m_containerPresentations
      //
      m_containerPresentations.Controls.Add(m_treePresentations);
      m_containerPresentations.Location = new System.Drawing.Point(-10000, -10000);
      m_containerPresentations.Name = "m_containerPresentations";
      m_containerPresentations.Size = new System.Drawing.Size(154, 278);
      m_containerPresentations.TabIndex = 1;
      m_containerPresentations.Visible = false;
      //
      // m_treePresentations
      //
      m_treePresentations.AllowDrop = true;
      m_treePresentations.AppClipboard = null;
      m_treePresentations.AppSettings = null;
      m_treePresentations.AppViewId = 0;
      m_treePresentations.AsyncCmdArgs = null;
      m_treePresentations.CaseSettings = null;
      m_treePresentations.CheckBoxesEnabled = false;
      m_treePresentations.ChildViewId = -1;
      m_treePresentations.ContextMenuEnabled = true;
      m_treePresentations.CxCaseRecord = null;
      m_treePresentations.Database = null;
      m_treePresentations.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treePresentations.DragDropEnabled = true;
      m_treePresentations.L1TextMode = EOCTextModes.Barcode;
      m_treePresentations.L1Type = EOCMediaTypes.Presentation;
      m_treePresentations.L2TextMode = EOCTextModes.Name;
      m_treePresentations.L3TextMode = EOCTextModes.Name;
      m_treePresentations.L4TextMode = EOCTextModes.Name;
      m_treePresentations.LocalSettings = null;
      m_treePresentations.Location = new System.Drawing.Point(0, 0);
      m_treePresentations.MediaBar = null;
      m_treePresentations.MediaBarDesktop = null;
      m_treePresentations.MediaTypes = null;
      m_treePresentations.Name = "m_treePresentations";
      m_treePresentations.PaneName = "";
      m_treePresentations.PaneVisible = false;
      m_treePresentations.PresentationType = EOCPresentationTypes.MixedMedia;
      m_treePresentations.RegisterSettings = null;
      m_treePresentations.Size = new System.Drawing.Size(154, 278);
      m_treePresentations.SourceTypes = null;
      m_treePresentations.TabIndex = 2;
      m_treePresentations.UltraBarsVisible = false;
      m_treePresentations.UseCaseRecord = false;
      //
      // m_containerNotebooks
      //
      m_containerNotebooks.Controls.Add(m_treeNotebooks);
      m_containerNotebooks.Location = new System.Drawing.Point(-10000, -10000);
      m_containerNotebooks.Name = "m_containerNotebooks";
      m_containerNotebooks.Size = new System.Drawing.Size(154, 278);
      m_containerNotebooks.TabIndex = 2;
      m_containerNotebooks.Visible = false;
      //
      // m_treeNotebooks
      //
      m_treeNotebooks.AllowDrop = true;
      m_treeNotebooks.AppClipboard = null;
      m_treeNotebooks.AppSettings = null;
      m_treeNotebooks.AppViewId = 0;
      m_treeNotebooks.AsyncCmdArgs = null;
      m_treeNotebooks.CaseSettings = null;
      m_treeNotebooks.CheckBoxesEnabled = false;
      m_treeNotebooks.ChildViewId = -1;
      m_treeNotebooks.ContextMenuEnabled = true;
      m_treeNotebooks.CxCaseRecord = null;
      m_treeNotebooks.Database = null;
      m_treeNotebooks.Dock = System.Windows.Forms.DockStyle.Fill;
      m_treeNotebooks.DragDropEnabled = true;
      m_treeNotebooks.L1TextMode = EOCTextModes.Barcode;
      m_treeNotebooks.L1Type = EOCMediaTypes.Unknown;
      m_treeNotebooks.L2TextMode = EOCTextModes.Name;
      m_treeNotebooks.L3TextMode = EOCTextModes.Name;
      m_treeNotebooks.L4TextMode = EOCTextModes.Name;
      m_treeNotebooks.LocalSettings = null;
      m_treeNotebooks.Location = new System.Drawing.Point(0, 0);
      m_treeNotebooks.MediaBar = null;
      m_treeNotebooks.MediaBarDesktop = null;
      m_treeNotebooks.MediaTypes = null;
      m_treeNotebooks.Name = "m_treeNotebooks";
      m_treeNotebooks.PaneName = "";
      m_treeNotebooks.PaneVisible = false;
      m_treeNotebooks.PresentationType = EOCPresentationTypes.Unknown;
      m_treeNotebooks.RegisterSettings = null;
      m_treeNotebooks.Size = new System.Drawing.Size(154, 278);
      m_treeNotebooks.SourceTypes = null;
      m_treeNotebooks.TabIndex = 0;
      m_treeNotebooks.UltraBarsVisible = false;
      m_treeNotebooks.UseCaseRecord = false;
      //
      // m_toolbarImages
      //
      m_toolbarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_toolbarImages.ImageStream")));
      m_toolbarImages.TransparentColor = System.Drawing.Color.Transparent;
      m_toolbarImages.Images.SetKeyName(0, "Preferences_Main.png");
      //
      // m_ctrlDockAreaTop
      //
      m_ctrlDockAreaTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      m_ctrlDockAreaTop.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
      m_ctrlDockAreaTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
      m_ctrlDockAreaTop.ForeColor = System.Drawing.SystemColors.ControlText;
      m_ctrlDockAreaTop.Location = new System.Drawing.Point(0, 0);
      m_ctrlDockAreaTop.Name = "m_ctrlDockAreaTop";
      m_ctrlDockAreaTop.Size = new System.Drawing.Size(414, 28);
      m_ctrlDockAreaTop.ToolbarsManager = m_ctrlToolbar;
      //
      // m_ctrlToolbar
      //
      m_ctrlToolbar.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
      m_ctrlToolbar.DesignerFlags = 1;
      m_ctrlToolbar.DockWithinContainer = this;
      m_ctrlToolbar.ImageListSmall = m_toolbarImages;
      m_ctrlToolbar.ImageTransparentColor = System.Drawing.Color.Transparent;
      m_ctrlToolbar.ShowFullMenusDelay = 500;
      m_ctrlToolbar.ShowToolTips = false;
      m_ctrlToolbar.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
      ultraToolbar1.DockedColumn = 0;
      ultraToolbar1.DockedRow = 0;
      labelTool1.InstanceProps.RecentlyUsed = false;
      textBoxTool1.InstanceProps.RecentlyUsed = false;
      popupMenuTool1.InstanceProps.RecentlyUsed = false;
      ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool1,
            textBoxTool1,
            popupMenuTool1});
      ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
      ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
      ultraToolbar1.ShowInToolbarList = false;
      ultraToolbar1.Text = "MediaBar";
      m_ctrlToolbar.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
      labelTool2.SharedPropsInternal.Caption = "Find: ";
      labelTool2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
      textBoxTool2.SharedPropsInternal.Spring = true;
      popupMenuTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
      appearance9.Image = resources.GetObject("appearance9.Image");
      popupMenuTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance9;
      appearance10.Image = resources.GetObject("appearance10.Image");
      popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
      popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2});
      buttonTool3.SharedPropsInternal.Caption = "Find &Next";
      buttonTool4.SharedPropsInternal.Caption = "Find &Previous";
      m_ctrlToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            labelTool2,
            textBoxTool2,
            popupMenuTool2,
            buttonTool3,
            buttonTool4});
      m_ctrlToolbar.AfterToolEnterEditMode += new Infragistics.Win.UltraWinToolbars.AfterToolEnterEditModeEventHandler(OnUltraAfterToolEnterEditMode);
      m_ctrlToolbar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(m_ctrlToolbar_ToolClick);
      m_ctrlToolbar.ToolKeyDown += new Infragistics.Win.UltraWinToolbars.ToolKeyEventHandler(OnUltraToolKeyDown);
      //
      // m_ctrlDockAreaBottom
      //
      m_ctrlDockAreaBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      m_ctrlDockAreaBottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
      m_ctrlDockAreaBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
      m_ctrlDockAreaBottom.ForeColor = System.Drawing.SystemColors.ControlText;
      m_ctrlDockAreaBottom.Location = new System.Drawing.Point(0, 477);
      m_ctrlDockAreaBottom.Name = "m_ctrlDockAreaBottom";
      m_ctrlDockAreaBottom.Size = new System.Drawing.Size(414, 0);
      m_ctrlDockAreaBottom.ToolbarsManager = m_ctrlToolbar;
      //
      // m_ctrlDockAreaLeft
      //
      m_ctrlDockAreaLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      m_ctrlDockAreaLeft.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
      m_ctrlDockAreaLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
      m_ctrlDockAreaLeft.ForeColor = System.Drawing.SystemColors.ControlText;
      m_ctrlDockAreaLeft.Location = new System.Drawing.Point(0, 28);
      m_ctrlDockAreaLeft.Name = "m_ctrlDockAreaLeft";
      m_ctrlDockAreaLeft.Size = new System.Drawing.Size(0, 449);
      m_ctrlDockAreaLeft.ToolbarsManager = m_ctrlToolbar;
      //
      // m_ctrlDockAreaRight
      //
      m_ctrlDockAreaRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      m_ctrlDockAreaRight.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
      m_ctrlDockAreaRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
      m_ctrlDockAreaRight.ForeColor = System.Drawing.SystemColors.ControlText;
      m_ctrlDockAreaRight.Location = new System.Drawing.Point(414, 28);
      m_ctrlDockAreaRight.Name = "m_ctrlDockAreaRight";
      m_ctrlDockAreaRight.Size = new System.Drawing.Size(0, 449);
      m_ctrlDockAreaRight.ToolbarsManager = m_ctrlToolbar;
      //
      // m_groupHeaderImages
      //
      m_groupHeaderImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_groupHeaderImages.ImageStream")));
      m_groupHeaderImages.TransparentColor = System.Drawing.Color.Transparent;
      m_groupHeaderImages.Images.SetKeyName(0, "Videos_Main.png");
      m_groupHeaderImages.Images.SetKeyName(1, "Designations_Main.png");
      m_groupHeaderImages.Images.SetKeyName(2, "Transcripts_Main.png");
      m_groupHeaderImages.Images.SetKeyName(3, "Documents_Main.png");
      m_groupHeaderImages.Images.SetKeyName(4, "Notebooks_Main.png");
      m_groupHeaderImages.Images.SetKeyName(5, "Presentations_Main.png");
      m_groupHeaderImages.Images.SetKeyName(6, "Add WorkProduct Main.png");
      m_groupHeaderImages.Images.SetKeyName(7, "FlyInPane_Main.png");
      m_groupHeaderImages.Images.SetKeyName(8, "FlyOutPane_Main.png");
      m_groupHeaderImages.Images.SetKeyName(9, "Media-Bar-Sort.png");
      m_groupHeaderImages.Images.SetKeyName(10, "Null_button.png");
      //
      // m_panelRight
      //
      m_panelRight.ClientArea.Controls.Add(m_mediaBarDesktop);
      m_panelRight.Dock = System.Windows.Forms.DockStyle.Right;
      m_panelRight.Location = new System.Drawing.Point(164, 28);
      m_panelRight.Name = "m_panelRight";
      m_panelRight.Size = new System.Drawing.Size(250, 449);
      m_panelRight.TabIndex = 36;
      //
      // m_mediaBarDesktop
      //
      m_mediaBarDesktop.AppClipboard = null;
      m_mediaBarDesktop.AppSettings = null;
      m_mediaBarDesktop.AppViewId = 0;
      m_mediaBarDesktop.AsyncCmdArgs = null;
      m_mediaBarDesktop.BackColor = System.Drawing.SystemColors.Control;
      m_mediaBarDesktop.CaseSettings = null;
      m_mediaBarDesktop.ChildViewId = -1;
      m_mediaBarDesktop.CxCaseRecord = null;
      m_mediaBarDesktop.Database = null;
      m_mediaBarDesktop.Dock = System.Windows.Forms.DockStyle.Fill;
      m_mediaBarDesktop.LocalSettings = null;
      m_mediaBarDesktop.Location = new System.Drawing.Point(0, 0);
      m_mediaBarDesktop.MediaBar = null;
      m_mediaBarDesktop.MediaTypes = null;
      m_mediaBarDesktop.Name = "m_mediaBarDesktop";
      m_mediaBarDesktop.PaneName = "";
      m_mediaBarDesktop.PaneVisible = false;
      m_mediaBarDesktop.RegisterSettings = null;
      m_mediaBarDesktop.Size = new System.Drawing.Size(250, 449);
      m_mediaBarDesktop.SourceTypes = null;
      m_mediaBarDesktop.TabIndex = 32;
      //
      // m_splitterVertical
      //
      m_splitterVertical.BackColor = System.Drawing.SystemColors.Control;
      m_splitterVertical.Dock = System.Windows.Forms.DockStyle.Right;
      m_splitterVertical.Location = new System.Drawing.Point(158, 28);
      m_splitterVertical.Name = "m_splitterVertical";
      m_splitterVertical.RestoreExtent = 158;
      m_splitterVertical.Size = new System.Drawing.Size(6, 449);
      m_splitterVertical.TabIndex = 37;
      //
      // m_panelLeft
      //
      m_panelLeft.ClientArea.Controls.Add(m_explorerBar);
      m_panelLeft.ClientArea.Controls.Add(m_ctrlStatusBar);
      m_panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      m_panelLeft.Location = new System.Drawing.Point(0, 28);
      m_panelLeft.Name = "m_panelLeft";
      m_panelLeft.Size = new System.Drawing.Size(158, 449);
      m_panelLeft.TabIndex = 38;
      //
      // m_explorerBar
      //
      m_explorerBar.AnimationEnabled = false;
      appearance1.Image = "Notebooks_Main.png";
      m_explorerBar.Appearance = appearance1;
      m_explorerBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      m_explorerBar.Controls.Add(m_containerDepoRuns);
      m_explorerBar.Controls.Add(m_containerPresentations);
      m_explorerBar.Controls.Add(m_containerNotebooks);
      m_explorerBar.Controls.Add(m_containerDocuments);
      m_explorerBar.Controls.Add(m_containerAudioVisuals);
      m_explorerBar.Controls.Add(m_containerDepositions);
      m_explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
      ultraExplorerBarGroup1.Container = m_containerDocuments;
      ultraExplorerBarGroup1.Key = MEDIA_BAR_GROUP_KEY_DOCUMENTS;
      appearance2.Image = "Documents_Main.png";
      ultraExplorerBarGroup1.Settings.AppearancesSmall.HeaderAppearance = appearance2;
      ultraExplorerBarGroup1.Text = MEDIA_BAR_GROUP_KEY_DOCUMENTS;
      ultraExplorerBarGroup2.Container = m_containerAudioVisuals;
      ultraExplorerBarGroup2.Key = MEDIA_BAR_GROUP_KEY_AUDIOVISUALS;
      appearance3.Image = "Videos_Main.png";
      ultraExplorerBarGroup2.Settings.AppearancesSmall.HeaderAppearance = appearance3;
      ultraExplorerBarGroup2.Text = "Videos";
      ultraExplorerBarGroup3.Container = m_containerDepositions;
      ultraExplorerBarGroup3.Key = MEDIA_BAR_GROUP_KEY_DEPOSITIONS;
      appearance4.Image = "Transcripts_Main.png";
      ultraExplorerBarGroup3.Settings.AppearancesSmall.HeaderAppearance = appearance4;
      ultraExplorerBarGroup3.Text = "Transcripts";
      ultraExplorerBarGroup4.Container = m_containerDepoRuns;
      ultraExplorerBarGroup4.Expanded = false;
      ultraExplorerBarGroup4.Key = MEDIA_BAR_GROUP_KEY_DEPORUNS;
      appearance5.Image = "Designations_Main.png";
      ultraExplorerBarGroup4.Settings.AppearancesSmall.HeaderAppearance = appearance5;
      ultraExplorerBarGroup4.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
      ultraExplorerBarGroup4.Text = "Designations";
      ultraExplorerBarGroup5.Container = m_containerPresentations;
      ultraExplorerBarGroup5.Expanded = false;
      ultraExplorerBarGroup5.Key = MEDIA_BAR_GROUP_KEY_PRESENTATIONS;
      appearance6.Image = "Presentations_Main.png";
      ultraExplorerBarGroup5.Settings.AppearancesSmall.HeaderAppearance = appearance6;
      ultraExplorerBarGroup5.Settings.ContainerHeight = 150;
      ultraExplorerBarGroup5.Text = MEDIA_BAR_GROUP_KEY_PRESENTATIONS;
      ultraExplorerBarGroup6.Container = m_containerNotebooks;
      ultraExplorerBarGroup6.Expanded = false;
      ultraExplorerBarGroup6.Key = MEDIA_BAR_GROUP_KEY_NOTEBOOKS;
      appearance7.Image = "Notebooks_Main.png";
      ultraExplorerBarGroup6.Settings.AppearancesSmall.HeaderAppearance = appearance7;
      ultraExplorerBarGroup6.Text = MEDIA_BAR_GROUP_KEY_NOTEBOOKS;
      m_explorerBar.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4,
            ultraExplorerBarGroup5,
            ultraExplorerBarGroup6});
      m_explorerBar.GroupSettings.ItemAreaOuterMargins.Bottom = 2;
      m_explorerBar.GroupSettings.ItemAreaOuterMargins.Left = 2;
      m_explorerBar.GroupSettings.ItemAreaOuterMargins.Right = 2;
      m_explorerBar.GroupSettings.ItemAreaOuterMargins.Top = 2;
      m_explorerBar.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
      m_explorerBar.ImageListSmall = m_groupHeaderImages;
      m_explorerBar.Location = new System.Drawing.Point(0, 0);
      m_explorerBar.Name = "m_explorerBar";
      m_explorerBar.ShowDefaultContextMenu = false;
      m_explorerBar.Size = new System.Drawing.Size(158, 426);
      m_explorerBar.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
      m_explorerBar.TabIndex = 11;
      m_explorerBar.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.Office2007;
      m_explorerBar.GroupClick += new Infragistics.Win.UltraWinExplorerBar.GroupClickEventHandler(OnExplorerBarGroupClick);
      //
      // m_ctrlStatusBar
      //
      appearance8.TextHAlignAsString = "Left";
      m_ctrlStatusBar.Appearance = appearance8;
      m_ctrlStatusBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.InsetSoft;
      m_ctrlStatusBar.Location = new System.Drawing.Point(0, 426);
      m_ctrlStatusBar.Name = "m_ctrlStatusBar";
      m_ctrlStatusBar.Size = new System.Drawing.Size(158, 23);
      m_ctrlStatusBar.TabIndex = 44;
      m_ctrlStatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
      m_ctrlStatusBar.WrapText = false;
      m_ctrlStatusBar.MouseLeave += new System.EventHandler(OnStatusBarMouseLeave);
      m_ctrlStatusBar.MouseHover += new System.EventHandler(OnStatusBarMouseHover);
      //
      // m_ctrlToolTip
      //
      appearance11.TextHAlignAsString = "Right";
      m_ctrlToolTip.Appearance = appearance11;
      m_ctrlToolTip.AutoPopDelay = 10000;
      m_ctrlToolTip.ContainingControl = this;
      m_ctrlToolTip.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
      m_ctrlToolTip.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
      //
      // CVMediaBar
      //
      Controls.Add(m_panelLeft);
      Controls.Add(m_splitterVertical);
      Controls.Add(m_panelRight);
      Controls.Add(m_ctrlDockAreaLeft);
      Controls.Add(m_ctrlDockAreaRight);
      Controls.Add(m_ctrlDockAreaBottom);
      Controls.Add(m_ctrlDockAreaTop);
      Name = "CVMediaBar";
      Size = new System.Drawing.Size(414, 477);
      m_containerDocuments.ResumeLayout(false);
      m_containerAudioVisuals.ResumeLayout(false);
      m_containerDepositions.ResumeLayout(false);
      m_containerDepoRuns.ResumeLayout(false);
      m_containerPresentations.ResumeLayout(false);
      m_containerNotebooks.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(m_ctrlToolbar)).EndInit();
      m_panelRight.ClientArea.ResumeLayout(false);
      m_panelRight.ResumeLayout(false);
      m_panelLeft.ClientArea.ResumeLayout(false);
      m_panelLeft.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(m_explorerBar)).EndInit();
      m_explorerBar.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(m_ctrlStatusBar)).EndInit();
      ResumeLayout(false);
    }

    //--------------------------------------- Private Members --------------------------------------
    #region Private Members

    /// <summary>
    /// Initializes the specified case tree and loads its settings.
    /// </summary>
    private bool Initialize(CVCaseTree caseTree, int iChildViewId, COCXmlSettings xmlSettings) {
      // Gives the tree what it needs from this view before the tree initializes: a back-reference,
      // media and source types, clipboard, settings, ids, and a pane name. The pane name is built
      // from this control's Name and the tree's L1Type, for example "CVMediaBar.Document". Any
      // exception is reported and yields false.
      bool bResult = true;
      try
      {
        caseTree.MediaBar = this;
        caseTree.MediaTypes = MediaTypes;
        caseTree.SourceTypes = SourceTypes;
        caseTree.AppClipboard = AppClipboard;
        caseTree.AppSettings = AppSettings;
        caseTree.LocalSettings = LocalSettings;
        caseTree.AppViewId = AppViewId;
        caseTree.ChildViewId = iChildViewId;
        caseTree.PaneName = Name + "." + caseTree.L1Type.ToString();
        caseTree.RegisterSettings = RegisterSettings;
        // Tree errors flow through this view's trigger, and tree commands arrive at OnOCCommand.
        SysEventTrigger.Attach(caseTree.SysEventTrigger);
        caseTree.OCCommandEvent += new OCCommandHandler(OnOCCommand);

        // Settings are loaded under the tree's group key, and only after the tree's own Initialize
        // succeeds.
        if ((bResult = caseTree.Initialize()) == true)
        {
          caseTree.LoadSettings(GetGroupKey(caseTree), xmlSettings);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "Initialize",
          "Exception while attempting to initialize the tree " + caseTree.Name, e);
        bResult = false;
      }

      return bResult;
    }

    /// <summary>
    /// Saves the settings of the specified case tree.
    /// </summary>
    private void Terminate(CVCaseTree caseTree, COCXmlSettings xmlSettings) {
      // Saves under the tree's group key. A tree that is not in the map has key "" and saves
      // nothing.
      string strGroupKey = GetGroupKey(caseTree);

      if (strGroupKey.Length > 0)
      {
        caseTree.SaveSettings(strGroupKey, xmlSettings);
      }

      return;
    }

    /// <summary>
    /// Enables and/or disables the Goto find tool button on the goto toolbar.
    /// </summary>
    /// <param name="bActivate">The Goto toolbar is activated if true.</param>
    private void SetGoToEnabled(bool bActivate) {
      UltraToolbar ultraToolbar = null;
      ToolBase ultraBarTool = null;
      ToolBase ultraBarLabel = null;
      bool bEnable = true;

      try {
        // The GoTo box and its label are enabled only when a case database with at least one L1
        // record is loaded. A missing database, a null collection or a count of zero disables
        // both.
        if (m_caseDatabase == null)
          bEnable = false;
        else if (m_caseDatabase.CxL1Records == null)
          bEnable = false;
        else if (m_caseDatabase.CxL1Records.Count == 0)
          bEnable = false;

      // Enabling goes through SharedProps, which applies to every instance of the tool.
      ultraBarTool = GetToolbarTool(ULTRA_KEY_GOTO_TOOL);
      if (ultraBarTool != null)
        ultraBarTool.SharedProps.Enabled = bEnable;
      ultraBarLabel = GetToolbarTool(ULTRA_KEY_GOTO_LABEL_TOOL);
      if (ultraBarLabel != null)
        ultraBarLabel.SharedProps.Enabled = bEnable;

      // With bActivate set and the tools enabled, the tool instance on the toolbar is fetched, put
      // into edit mode and given a full-text selection. This lets the user retype straight away
      // after a failed search.
      if ((bActivate)&&(ultraBarTool != null)){
        if (bEnable){
          ultraToolbar = GetToolbar(ULTRA_KEY_TOOLBAR_KEY);
          if (ultraToolbar != null){
            ultraBarTool = ultraToolbar.Tools[ULTRA_KEY_GOTO_TOOL];
            if (ultraBarTool != null){
              ((TextBoxTool)ultraBarTool).IsActiveTool = true;
              ((TextBoxTool)ultraBarTool).IsInEditMode = true;
              ((TextBoxTool)ultraBarTool).SelectionStart = 0;
              ((TextBoxTool)ultraBarTool).SelectionLength = ultraBarTool.Text.Length;
            }
          }
        }
      }
    } catch{}}

    /// <summary>
    /// Returns m_explorerBar only if it has a group with this key, and null otherwise. Callers
    /// treat null as an unknown group.
    /// </summary>
    private UltraExplorerBar GetUltraExplorerBar(string strGroupKey) {
      UltraExplorerBar ultraExplorerBar = null;
      UltraExplorerBarGroup ultraExplorerBarGroup = null;

      try
      {
        if (m_explorerBar != null)
        {
          ultraExplorerBarGroup = GetUltraGroup(m_explorerBar, strGroupKey);
        }
        if (ultraExplorerBarGroup != null)
        {
          ultraExplorerBar = m_explorerBar;
        }
      }
      catch{}

      return ultraExplorerBar;
    }

    /// <summary>
    /// Matches keys without regard to case and returns the first match. A null bar falls back to
    /// m_explorerBar.
    /// </summary>
    private UltraExplorerBarGroup GetUltraGroup(UltraExplorerBar ultraExplorerBar, string strKey) {
      UltraExplorerBarGroup ultraExplorerBarGroup = null;

      try
      {
        if (ultraExplorerBar != null)
        {
          if (ultraExplorerBar.Groups != null)
          {
            foreach (UltraExplorerBarGroup aGroup in ultraExplorerBar.Groups)
            {
              if (String.Compare(aGroup.Key, strKey, true) == 0)
              {
                ultraExplorerBarGroup = aGroup;
                break;
              }
            }
          }
        }
        else if (m_explorerBar != null)
        {
          ultraExplorerBarGroup = GetUltraGroup(m_explorerBar, strKey);
        }
      }
      catch{}

      return ultraExplorerBarGroup;
    }

    private UltraExplorerBarGroup GetUltraGroup(string strKey) {
      return GetUltraGroup(null, strKey);
    }

    /// <summary>
    /// Returns true only when the selection actually changes. Selecting the group that is already
    /// selected, or an unknown key, returns false. A null bar is resolved from the key.
    /// </summary>
    private bool SelectGroup(UltraExplorerBar ultraExplorerBar, string strKey) {
      UltraExplorerBarGroup ultraExplorerBarGroup = null;
      bool                  bResult = false;

      try
      {
        if (ultraExplorerBar == null)
        {
          ultraExplorerBar = GetUltraExplorerBar(strKey);
        }
        if (ultraExplorerBar != null)
        {
          ultraExplorerBarGroup = GetUltraGroup(ultraExplorerBar, strKey);
          if (ultraExplorerBarGroup != null)
          {
            // The selected group is replaced only when its key differs from the target key,
            // ignoring case.
            if ((ultraExplorerBar.SelectedGroup == null)||(String.Compare(ultraExplorerBar.SelectedGroup.Key, strKey, true) != 0))
            {
              ultraExplorerBar.SelectedGroup = ultraExplorerBarGroup;
              bResult = true;
            }
          }
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "SelectGroup",
          m_errFormatter.Message(EF_SELECT_GROUP_EX, strKey), e);
      }

      return bResult;
    }

    private bool SelectGroup(string strKey) {
      return SelectGroup(null, strKey);
    }

    /// <summary>
    /// Compares the selected group's key exactly, including case, unlike the case-insensitive
    /// lookup in SelectGroup. When the group is not selected and bMakeSelection is set, the result
    /// is SelectGroup's result, which is true when it switched to the group.
    /// </summary>
    public bool CheckGroupSelected(UltraExplorerBar ultraExplorerBar, string strKey, bool bMakeSelection) {
      bool bResult = false;

      try
      {
        if (ultraExplorerBar == null)
        {
          ultraExplorerBar = GetUltraExplorerBar(strKey);
        }
        if (ultraExplorerBar != null)
        {
          if ((ultraExplorerBar.SelectedGroup != null)&&(ultraExplorerBar.SelectedGroup.Key == strKey))
          {
            bResult = true;
          }
          else if (bMakeSelection)
          {
            bResult = SelectGroup(ultraExplorerBar, strKey);
          }
        }
      }
      catch{}

      return bResult;
    }

    /// <summary>
    /// Returns "" when there is no bar or no selected group. Callers test the Length.
    /// </summary>
    public string GetSelectedGroupKey(UltraExplorerBar ultraExplorerBar) {
      string strKey = "";

      try
      {
        if ((ultraExplorerBar != null)&&(ultraExplorerBar.SelectedGroup != null))
        {
          strKey = ultraExplorerBar.SelectedGroup.Key;
        }
      }
      catch{}

      return strKey;
    }

    /// <summary>
    /// Tree of the group selected in the given bar, or null when nothing is selected or the key has
    /// no tree.
    /// </summary>
    public CVCaseTree GetSelectedGroupTree(UltraExplorerBar ultraExplorerBar) {
      string strKey = "";
      CVCaseTree caseTree = null;

      try
      {
        strKey = GetSelectedGroupKey(ultraExplorerBar);
        if (strKey.Length > 0)
        {
          caseTree = GetGroupTree(strKey);
        }
      }
      catch{}

      return caseTree;
    }

    /// <summary>
    /// With returnDesktopIfSelected set, the active desktop tree wins while the desktop is visible.
    /// Otherwise, or when no desktop tree is active, it returns the tree of the selected explorer
    /// bar group, or null.
    /// </summary>
    public CVCaseTree GetSelectedGroupTree(bool returnDesktopIfSelected = false)
    {
      string strKey = "";
      CVCaseTree caseTree = null;

      try
      {
        if (returnDesktopIfSelected && GetIsDesktopVisible() && m_activeDesktopTree != null)
        {
          caseTree = m_activeDesktopTree;
        }
        else
        {
          strKey = GetSelectedGroupKey(m_explorerBar);
          if (strKey.Length > 0)
          {
            caseTree = GetGroupTree(strKey);
          }
        }
      }
      catch{}

      return caseTree;
    }

    public bool CheckGroupSelected(string strKey, bool bMakeSelection) {
      return CheckGroupSelected(null, strKey, bMakeSelection);
    }

    /// <summary>
    /// Enables and/or disables the GoTo-find tool button.
    /// </summary>
    private void SetGoToEnabled() {SetGoToEnabled(false);}

    /// <summary>
    /// Activates the GoTo-find tool button.
    /// </summary>
    private void SetGoToActive() {SetGoToEnabled(true);}

    /// <summary>
    /// Single and multiple selections are read from the selected group's tree control, never from
    /// the desktop.
    /// </summary>
    private COCCaseTreeNode GetSelection() {
      CVCaseTree caseTree = null;
      COCCaseTreeNode O = null;

      try
      {
        caseTree = GetSelectedGroupTree(false);
        if ((caseTree!=null)&&(caseTree.TreeCtrl!=null))
          O = caseTree.TreeCtrl.GetSelection();
      }
      catch{}

      return O;
    }

    private COCCaseTreeNodes GetSelections(bool bSortByPosition) {
      CVCaseTree caseTree         =       null;
      COCCaseTreeNodes selections     =       null;

      try
      {
        caseTree    =       GetSelectedGroupTree(false);
        if ((caseTree!=null)&&(caseTree.TreeCtrl!=null))
          selections    = caseTree.TreeCtrl.GetSelections(bSortByPosition);
      }
      catch{}

      return selections;
    }

    /// <summary>
    /// Sums durations over the nodes selected in the selected group's tree. Nodes with a media
    /// record count only if they are presentations. Notebook nodes add their notebook's
    /// GetDuration(false), and any other node adds nothing.
    /// </summary>
    private void SetStatusBarText() {
      COCCaseTreeNodes nodes = null;
      double           dtTotal = 0;

      try{
        nodes = GetSelections(false);
        if ((nodes != null) && (nodes.Count > 0))
        {
          foreach (COCCaseTreeNode O in nodes)
          {
            if (O.GetMediaRecord() != null)
            {
              if (O.MediaType == EOCMediaTypes.Presentation)
              {
                dtTotal += O.GetMediaRecord().GetDuration();
              }
            }
            else if (O.ICxNotebook != null)
            {
              dtTotal += ((CCxNotebookRecord)O.ICxNotebook).GetDuration(false);
            }
          }
        }
        // For two selected presentations of 90 and 30 seconds the total is 120, and the bar reads
        // "Duration: " followed by SecondsToString(120, 0). A total of 0 clears the text.
        if (dtTotal > 0) {
          m_ctrlStatusBar.Text = "Duration: " + COCHelper.SecondsToString(dtTotal, 0);
        }
        else {
          m_ctrlStatusBar.Text = "";
        }
      }
      catch(Exception e){
        m_sysEventTrigger.FireError(this, "SetStatusBarText",
          m_errFormatter.Message(EF_SET_STATUS_BAR_TEXT_EX), e);
      }
    }

    /// <summary>
    /// Invoked when a key is pressed by the user while the toolbar is active.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnUltraToolKeyDown(object sender, ToolKeyEventArgs e) {
      // Pressing Enter in the GoTo box searches forward and may show the not-found message. A hit
      // is activated; a miss puts focus back into the box with its text selected.
      string strQuery = "";

      if ((e.Tool.Key == ULTRA_KEY_GOTO_TOOL)&&(e.KeyCode == Keys.Return))
      {
        strQuery = ((TextBoxTool)e.Tool).Text;
        if (strQuery.Length > 0)
        {
          CCxCaseRecord cxRecord = Find(strQuery, false, false);
          if (cxRecord != null)
          {
            FireCmdActivate(cxRecord);
          }
          else
          {
            SetGoToActive();
          }
        }
        // The key is marked handled even when the box is empty, so Enter in the GoTo box is always
        // consumed here.
        e.Handled = true;
      }
    }

    /// <summary>
    /// Invoked when a tool is clicked in an enabled toolbar.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The event arguments.</param>
    private void m_ctrlToolbar_ToolClick(object sender, ToolClickEventArgs e) {
      // The query is read from the GoTo text tool. The dropdown's main segment and Find Next
      // search forward, and Find Previous searches backward, each with the same hit and miss
      // handling as Enter.
      string strQuery = ((TextBoxTool)m_ctrlToolbar.Tools[ULTRA_KEY_GOTO_TOOL]).Text;

      switch(e.Tool.Key)
      {
        case "findButton":
        case "Find Next":
          if (strQuery.Length > 0)
          {
            CCxCaseRecord cxRecord = Find(strQuery, false, false);
            if (cxRecord != null)
            {
              FireCmdActivate(cxRecord);
            }
            else
            {
              SetGoToActive();
            }
          }
          break;

        case "Find Previous":
          if (strQuery.Length > 0)
          {
            CCxCaseRecord cxRecord = Find(strQuery, true, false);
            if (cxRecord != null)
            {
              FireCmdActivate(cxRecord);
            }
            else
            {
              SetGoToActive();
            }
          }
          break;
      }
    }

    /// <summary>
    /// Finds a record by barcode.
    /// </summary>
    /// <param name="searchText">The text to search.</param>
    /// <param name="backward">Search for the next or previous record (forward or backward).</param>
    /// <param name="silent">If false then bring up a dialog if no record is found.</param>
    /// <returns>The record found or null if no match.</returns>
    private CCxCaseRecord Find(string searchText, bool backward, bool silent) {
      // Tries three strategies in order and stops at the first hit: a direct database lookup by
      // barcode, then two walks of the trees. Only the last walk may show the not-found message,
      // because the first walk runs silent. The direct lookup ignores direction and the current
      // selection, so repeating a search for an exact barcode returns the same record.
      CCxCaseRecord record = null;

      // search for exact match starting with first record.
      if (m_caseDatabase != null)
        if (m_caseDatabase.CxL1Records != null)
          record = m_caseDatabase.GetRecordFromBarcode(searchText, true);

      // if not found look for any matching record
      if (record == null)
      {
        // exact match
        record = Find(searchText, true, backward, true);
        if (record == null)
        {
          // starts with
          record = Find(searchText, false, backward, silent);
        }
      }

      return record;
    }

    /// <summary>
    /// Locates a CCxCaseRecord in the database by barcode.
    /// </summary>
    /// <param name="searchText">The string to search for.</param>
    /// <param name="exact">True if exact match should be used, false otherwise.</param>
    /// <param name="silent">Return record silently; true if no UI is allowed, false otherwise.</param>
    /// <param name="backward">Search backwards from current node.</param>
    /// <returns>The located CCxCaseRecord or null if none could be found.</returns>
    private CCxCaseRecord Find(string searchText, bool exact, bool backward, bool silent)
    {
      // Walks the trees starting at the selected group's tree and returns the first matching
      // record after the current selection, in each tree's own order, wrapping around. Nothing is
      // searched unless the database and both its L1 and notebook collections exist.
      CCxCaseRecord cxRecordFound = null;
      if ((m_caseDatabase != null) && (m_caseDatabase.CxL1Records != null) && (m_caseDatabase.CxNotebooks != null))
      {
        COCCaseTreeNode selectedNode;
        CCxCaseRecord selectedRec;

        // Snapshot of the trees in map order. iIndex starts at the position of the selected
        // group's tree, or 0 when no group is selected, and moves one step per pass in the search
        // direction.
        CVCaseTree[] arrCaseTrees = System.Linq.Enumerable.ToArray(m_treeControls.Values);
        CVCaseTree   groupTree         = GetSelectedGroupTree(false);

        int iIndex = groupTree != null? Array.IndexOf(arrCaseTrees, groupTree) : 0;

        // First we find the selected node. Its record must be searched last.
        selectedNode = GetSelection();

        selectedRec  = null;

        List<CCxCaseRecord> allRecs = new List<CCxCaseRecord>();
        IEnumerable<CCxCaseRecord> records = null;

        EOCMediaTypes? currL1Type = null;

        bool lastL1IsSelected = false;

        EOCTreeSortFields sort = EOCTreeSortFields.DisplayOrder;

        bool descending = false;

        // check for designations/presentations.
        if (selectedNode != null)
        {
          // Later checks override earlier ones, so a notebook outranks an L2 record, which
          // outranks an L1 record. The chosen record marks where the search starts and where it
          // ends.
          if (selectedNode.ICxL1 != null)
            selectedRec = selectedNode.ICxL1 as CCxCaseRecord;
          if (selectedNode.ICxL2 != null)
            selectedRec = selectedNode.ICxL2 as CCxCaseRecord;
          if (selectedNode.ICxNotebook != null)
            selectedRec = selectedNode.ICxNotebook as CCxCaseRecord;
        }

        // Runs Count + 1 passes, so with six trees the starting tree is visited twice. The first
        // pass takes records after the selection, and the last pass, after wrapping, takes records
        // up to it. For trees [A, B, C] with B selected, a forward search visits B, C, A, then B
        // again.
        for (int i = 0; i  <= arrCaseTrees.Count() && cxRecordFound == null; ++i)
        {
          groupTree = arrCaseTrees.ElementAt(iIndex);
          // Each tree's own L1 sort field and direction decide its order. A tree without a sorter
          // uses ascending display order.
          sort = groupTree.L1Sorter != null? groupTree.L1Sorter.SortOn : EOCTreeSortFields.DisplayOrder;
          descending = groupTree.L1Sorter != null? !groupTree.L1Sorter.Ascending : false;

         // In Play List, Depo Run, and Presentatiolns we search the L1s, so we don't need to call
         // search again for each one, we just need to check to see if we need to put the L1 selected record in the mix.

          if (!currL1Type.HasValue || groupTree.L1Type != currL1Type)
          {
            // The database is searched again only when the L1 type differs from the previous pass.
            // Consecutive trees with the same L1 type reuse the earlier result.
            currL1Type = groupTree.L1Type;
            records = m_caseDatabase.SearchForRecords(searchText, exact, groupTree.L1Type);
          }

          // Since we've gotta dig through all our trees, we may as well fully parse all the records into groups.
          allRecs.Clear();

          // The depo runs and presentations trees filter the search result on flag 1L. Records
          // with the flag set go to the depo runs tree and the others go to the presentations
          // tree.
          if (groupTree == m_treeDepoRuns)
          {
            allRecs.AddRange(records.Where(m => m.GetFlag(1L)));
          }
          else if (groupTree == m_treePresentations)
          {
            allRecs.AddRange(records.Where(m => !m.GetFlag(1L)));
          }
          else
          {
            allRecs.AddRange(records);
          }

          // lastL1IsSelected records whether the selected record matched the search on its own.
          lastL1IsSelected = allRecs.Contains(selectedRec);
          if ((i == 0 || i == arrCaseTrees.Count()))
          {
            // On the first and last pass the selected record is added when it did not match, so
            // its sorted position still marks where to start or stop.
            if (selectedRec != null && !lastL1IsSelected)
              allRecs.Add(selectedRec);
          }

          // Sorting uses the tree's comparer. The list is then reversed when the search runs
          // backward or when the tree sorts descending.
          allRecs.Sort(GetComparer(sort));

          if (backward || descending)
            allRecs.Reverse();

          int selIdx;
          if (selectedRec != null)
          {
            selIdx = allRecs.IndexOf(selectedRec);

            // First pass: only records after the selection qualify. For example, sorted [r1, sel,
            // r3] gives selIdx 1, Skip(2), and the hit r3.
            if (i == 0)
            {
              cxRecordFound = allRecs.Skip(selIdx + 1).FirstOrDefault();
            }
            else if (i == arrCaseTrees.Count())
            {
              // The last pass wraps to the top of the starting tree, so with [r1, sel, r3] the hit
              // is r1. If the selection matched on its own it stays in range, so a lone match
              // finds the selected record again. If it was only added as a marker, Take(selIdx)
              // leaves it out.
              if (lastL1IsSelected)
              {
                cxRecordFound = allRecs.Take(selIdx + 1).FirstOrDefault();
              }
              else
              {
                cxRecordFound = allRecs.Take(selIdx).FirstOrDefault();
              }
            }
            else
            {
              // Passes between the first and the last take the top record of their tree.
              cxRecordFound = allRecs.FirstOrDefault();
            }

          }
          else
          {
            // With no selection, every pass takes the top record of its tree.
            cxRecordFound = allRecs.FirstOrDefault();
          }

          // Steps to the next tree and wraps the index into 0..Count-1. With six trees, 6 becomes
          // 0 going forward and -1 becomes 5 going backward.
          if (!backward)
          {
            ++iIndex;
            while (iIndex >= arrCaseTrees.Count())
            {
              iIndex -= arrCaseTrees.Count();
            }
          }
          else
          {
            --iIndex;
            while (iIndex < 0)
            {
              iIndex += arrCaseTrees.Count();
            }
          }
        }
      }

      // notify the user to having found nothing.
      if ((cxRecordFound == null) && !silent && (base.Database != null))
        MessageBox.Show("Nothing was found matching '" + searchText + "'.", "Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);

      // Null here means no tree produced a match. When the search is not silent and a database is
      // set, the user has already been told.
      return cxRecordFound;
    }

    /// <summary>
    /// Activates a found record by firing an Activate command with ShowError and Activate set. A
    /// null record fires nothing and returns false.
    /// </summary>
    private bool FireCmdActivate(CCxCaseRecord cxRecord)
    {
      COCCommandParameters commandParameters = null;
      bool bResult = false;

      if (cxRecord != null)
      {
        commandParameters = new COCCommandParameters();
        commandParameters.Add("ShowError", true);
        commandParameters.Add(EOCCommandParameters.Activate, true);
        bResult = FireCommand(EOCCommands.Activate, new COCObject(cxRecord), commandParameters);
      }

      return bResult;
    }

    /// <summary>
    /// Builds a comparer that uses the tree's sort field as the primary key and breaks ties by
    /// display order. Any sort field not listed falls back to barcode order.
    /// </summary>
    protected IComparer<CCxCaseRecord> GetComparer(EOCTreeSortFields sort)
    {
      switch(sort){
        case EOCTreeSortFields.DisplayOrder:
          return new CCxCaseRecord.ComparerMulti<CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending>();
        case EOCTreeSortFields.Modified:
          return new CCxCaseRecord.ComparerMulti<CCxCaseRecord.ComparerDateModifiedAscending, CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending>();
        case EOCTreeSortFields.Created:
          return new CCxCaseRecord.ComparerMulti<CCxCaseRecord.ComparerDateCreatedAscending, CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending>();
        case EOCTreeSortFields.Name:
          return new CCxCaseRecord.ComparerMulti<CCxCaseRecord.ComparerNameAscending, CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending>();
      }


      return new CCxCaseRecord.ComparerMulti<CCxCaseRecord.ComparerBarcodeAscending, CCxCaseRecord.ComparerDisplayOrderAscending, CCxCaseRecord.ComparerDisplayOrderAscending>();
    }


    /// <summary>
    /// Sets the filter to generate extended button controls for the group headers.
    /// </summary>
    private void SetCreationFilters()
    {
      try
      {
        // Built with this view and the explorer bar, initialized with the header images, then
        // assigned as the bar's creation filter so it takes part in building the bar's UI
        // elements.
        m_explorerBarFilter = new CVMediaBarGroupCreationFilter(this, m_explorerBar);
        m_explorerBarFilter.Initialize(m_groupHeaderImages);
        m_explorerBar.CreationFilter = m_explorerBarFilter;
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "SetCreationFilters",
          m_errFormatter.Message(EF_SET_CREATION_FILTERS_EX), e);
      }
    }

    /// <summary>
    /// Asks the given filter for the header object of a group key, or m_explorerBarFilter when no
    /// filter is passed. The result is null if neither is available or the call throws.
    /// </summary>
    private CVMediaBarGroupHeader GetGroupHeader(CVMediaBarGroupCreationFilter groupFilter, string strKey) {
      CVMediaBarGroupHeader groupHeader = null;

      try
      {
        if (groupFilter != null) {
          groupHeader = groupFilter.GetGroupHeader(strKey);
        }
        else if ((groupHeader == null)&&(m_explorerBarFilter!= null)) {
          groupHeader = m_explorerBarFilter.GetGroupHeader(strKey);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "GetGroupHeader",
          m_errFormatter.Message(EF_GET_GROUP_HEADER_EX, strKey), e);
      }

      return groupHeader;
    }

    private CVMediaBarGroupHeader GetGroupHeader(string strKey)
    {
      return GetGroupHeader(null, strKey);
    }

    /// <summary>
    /// Exact-key lookup in the map. An unknown key returns null rather than throwing.
    /// </summary>
    private CVCaseTree GetGroupTree(string strKey) {
      CVCaseTree caseTree = null;

      try
      {
        if (!m_treeControls.TryGetValue(strKey, out caseTree))
          caseTree = null;
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "GetGroupTree",
          m_errFormatter.Message(EF_GET_GROUP_TREE_EX, strKey), e);
      }

      return caseTree;
    }

    /// <summary>
    /// Reverse lookup by reference identity. Returns "" when the tree is not in the map, which
    /// callers treat as no group.
    /// </summary>
    private string GetGroupKey(CVCaseTree caseTree) {
      string strKey = "";

      foreach (System.Collections.Generic.KeyValuePair<string, CVCaseTree> item in m_treeControls) {
        if (ReferenceEquals(item.Value, caseTree)) {
          strKey = item.Key;
          break;
        }
      }

      return strKey;
    }

    /// <summary>
    /// Gets the media tree control whose L1Type matches the <paramref name="cxL1Record"/> specified.
    /// </summary>
    /// <param name="cxL1Record"></param>
    /// <returns>The Infragistics Media tree control corresponding to the L1Type of the <paramref name="cxL1Record"/> record specified.</returns>
    private CVCaseTree GetGroupTree(CCxL1Record cxL1Record) {
      // Finds the first tree whose L1 type equals the record's media type. For Presentation
      // records the depo run tree takes only playlist records, and the other presentation tree
      // takes only non-playlist records. Exceptions are reported as diagnostics rather than
      // errors, and the result is null.
      CVCaseTree caseTree = null;

      try
      {
        if (cxL1Record != null)
        {
          foreach (CVCaseTree aCaseTree in m_treeControls.Values)
          {
            if (aCaseTree.L1Type == cxL1Record.MediaType)
            {
              if (aCaseTree.L1Type == EOCMediaTypes.Presentation)
              {
                if (aCaseTree.PresentationType == EOCPresentationTypes.DepoRun)
                {
                  if (!cxL1Record.Playlist)
                    continue;
                  caseTree = aCaseTree;
                  break;
                }
                else
                {
                  if (cxL1Record.Playlist)
                    continue;
                  caseTree = aCaseTree;
                  break;
                }
              }
              caseTree = aCaseTree;
              break;
            }
          }
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireDiagnostic(this, "GetGroupTree",
          "Exception when attempting to locate the tree for the specified record", e);
      }

      return caseTree;
    }


    /// <summary>
    /// Selected record of the given tree, or null for a null tree.
    /// </summary>
    private CCxCaseRecord GetGroupTreeSelection(CVCaseTree caseTree) {
      CCxCaseRecord cxRecord = null;

      try
      {
        if (caseTree != null)
        {
          cxRecord = caseTree.GetCxSelection();
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "GetGroupTreeSelection",
          m_errFormatter.Message(EF_GET_GROUP_TREE_SELECTION_EX, caseTree.Name), e);
      }

      return cxRecord;
    }

    /// <summary>
    /// Resolves the tree through the map first, then reads its selection.
    /// </summary>
    private CCxCaseRecord GetGroupTreeSelection(string strKey) {
      CVCaseTree caseTree = null;
      CCxCaseRecord cxRecord = null;

      try
      {
        if ((caseTree = GetGroupTree(strKey)) != null)
        {
          cxRecord = GetGroupTreeSelection(caseTree);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "GetGroupTreeSelection",
          m_errFormatter.Message(EF_GET_GROUP_TREE_SELECTION_EX, strKey), e);
      }

      return cxRecord;
    }

    /// <summary>
    /// Shows or hides the splitter and the right panel together and passes the state to the header
    /// filter. GetIsDesktopVisible reads the splitter, so these must stay in step.
    /// </summary>
    private void SetDesktopVisible(bool bVisible, bool bNotify)
    {
      COCCommandParameters parameters = null;
      CVMediaBarGroupHeader groupHeader = null;

      try
      {
        m_splitterVertical.Visible     = bVisible;
        m_panelRight.Visible           = bVisible;
        m_explorerBarFilter.IsDesktopVisible = bVisible;
        if (bVisible)
        {
          // Showing an empty desktop seeds it from the selected group's tree selection, but only
          // when that group is a work-product group. A desktop that already holds a record keeps
          // it.
          if ((m_explorerBar.SelectedGroup != null)&&(m_mediaBarDesktop.CxCaseRecord == null))
          {
            CVMediaBarGroupHeader groupHeaderSelected = GetGroupHeader(m_explorerBarFilter, m_explorerBar.SelectedGroup.Key);
            groupHeader = groupHeaderSelected;
            if ((groupHeaderSelected != null)&&(groupHeader.IsWorkProductGroup))
            {
              m_mediaBarDesktop.CxCaseRecord = GetGroupTreeSelection(groupHeader.GroupKey);
            }
          }
        }
        else
        {
          // Hiding always clears the desktop record, so the next show picks up a fresh selection.
          m_mediaBarDesktop.CxCaseRecord = null;
        }
        
        if (bNotify)
        {
          parameters = new COCCommandParameters();
          parameters.Add(EOCCommandParameters.MediaDesktopVisible, bVisible);
          if (bVisible)
          {
            // With the InitializeComponent sizes, the reported width is 158 + 6 + 250 = 414 when
            // shown and 158 when hidden. At run time the controls' current widths are used.
            parameters.Add(EOCCommandParameters.MediaDesktopWidth, (m_explorerBar.Width + m_splitterVertical.Width + m_panelRight.Width));
          }
          else 
          {
            parameters.Add(EOCCommandParameters.MediaDesktopWidth, m_explorerBar.Width);
          }
          // The host receives the new visibility and width through a SetMediaDesktopVisible
          // command with no objects.
          FireCommand(EOCCommands.SetMediaDesktopVisible, (COCObjects)null, parameters);
        }
      }
      catch(Exception e)
      {
        m_sysEventTrigger.FireError(this, "SetDesktopVisible",
          m_errFormatter.Message(EF_SET_DESKTOP_VISIBLE_EX, bVisible), e);
      }
    }

    private void OnUltraAfterToolEnterEditMode(object sender, AfterToolEnterEditModeEventArgs e)
    {
      TextBoxTool textTool = null;

      try
      {
        // Entering the GoTo box selects its existing text so typing replaces it. An empty box is
        // left alone.
        if (e.Tool.Key == ULTRA_KEY_GOTO_TOOL)
        {
          textTool = (TextBoxTool)e.Tool;
          if (textTool.Text.Length > 0)
	  {
	    textTool.SelectionStart = 0;
	    textTool.SelectionLength = textTool.Text.Length;
          }
        }
      }
      catch{}
    }

    private void OnExplorerBarGroupClick(object sender, GroupEventArgs e)
    {
    }

    /// <summary>
    /// The three trees whose selection can seed the desktop in OnTreeSelectionChanged. The
    /// documents, audio/visual and deposition trees return false.
    /// </summary>
    private bool IsWorkProductTree(CVCaseTree caseTree)
    {
      bool bResult = false;

      if (ReferenceEquals(caseTree, m_treeDepoRuns))
      {
        bResult = true;
      }
      else if (ReferenceEquals(caseTree, m_treePresentations))
      {
        bResult = true;
      }
      else if (ReferenceEquals(caseTree, m_treeNotebooks))
      {
        bResult = true;
      }

      return bResult;
    }

    /// <summary>
    /// Hovering over the status bar shows the selected tree's tip, and leaving it detaches the tip.
    /// </summary>
    private void OnStatusBarMouseHover(object sender, EventArgs e)
    {
      ShowToolTip();
    }

    private void OnStatusBarMouseLeave(object sender, EventArgs e)
    {
      try
      {
        m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, null);
      }
      catch{}
    }

    /// <summary>
    /// Shows the selected group tree's tooltip text as a balloon over the status bar. With no tree
    /// or empty text, the tip is cleared and detached. Errors are swallowed, and the method is
    /// virtual so a derived view can supply its own tip.
    /// </summary>
    protected virtual void ShowToolTip()
    {
      CVCaseTree caseTree  = null;
      string     strTipText = "";

      try
      {
        caseTree = GetSelectedGroupTree(false);
        if (caseTree != null)
        {
          strTipText = caseTree.GetToolTipText();
        }
        if (strTipText.Length > 0)
        {
          m_toolTipInfo.ToolTipTextFormatted = strTipText;
          m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, m_toolTipInfo);
          m_ctrlToolTip.ShowToolTip(m_ctrlStatusBar);
        }
        else
        {
          m_toolTipInfo.ToolTipTextFormatted = "";
          m_ctrlToolTip.SetUltraToolTip(m_ctrlStatusBar, null);
        }
      }
      catch{}
    }

    #endregion

    //--------------------------------------- Internal Members -------------------------------------

    #region Internal Methods

    public bool GetIsDesktopVisible()
    {
      bool bResult = false;

      // Visibility is read from the splitter, which SetDesktopVisible toggles together with the
      // right panel. A control's Visible reads false while any parent is hidden, so this also
      // returns false before the view itself is shown.
      if ((m_splitterVertical != null)&&(m_splitterVertical.Visible))
      {
        bResult = true;
      }

      return bResult;
    }

    #endregion
  }
}
