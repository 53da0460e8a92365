/*
 * Hosts a sidebar panel with a toolbar, two case trees (media and notebooks) and a status bar, and
 * shows one tree at a time according to the type of the current case record. The host sets
 * MediaBar and then calls Initialize. Initialize copies the media bar's shared services into this
 * view and into each tree, wires up the tree events and loads each tree's saved settings;
 * Terminate saves them back under the same keys. Base-view notifications are fanned out to both
 * trees through m_treeControls, and several of them also refresh the duration shown in the status
 * bar. Toolbar clicks are matched by tool key to a command, which goes to the visible tree or, for
 * Collapse, to the media bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.Base;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.Database;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinStatusBar;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// A COCBaseView that owns the media and notebook trees; most of its members relay base-view
	/// events and services to those trees.
	/// </summary>
	public class CVMediaBarDesktop : COCBaseView
	{
		//=============================================================
		// Constants and enums
		//=============================================================

		protected enum EMediaBarDesktopCommands
		{
			/// <summary>
			/// GetCommand returns Invalid for any tool key that names no member, such as the
			/// "Spacer" label, so that tool is never enabled, disabled or dispatched.
			/// </summary>
			Invalid = 0,
			/// <summary>
			/// The member names must equal the toolbar tool keys exactly, because GetCommand
			/// matches them with ToString().
			/// </summary>
			Print,
			Export,
			Collapse,
			SetPreferences,
		};

		//=============================================================
		// Private member variables
		//=============================================================

		private const string DESKTOP_MEDIA_TREE_SETTINGS_KEY = "SidebarMedia";
		/// <summary>
		/// Each tree's settings are loaded under these keys in Initialize and saved under them in
		/// Terminate, so a changed key no longer reads settings saved under the old one.
		/// </summary>
		private const string DESKTOP_NOTEBOOKS_TREE_SETTINGS_KEY = "SidebarNotebooks";

		/// <summary>
		/// These select m_errFormatter messages; FillFormatter appends one message per constant in
		/// this same ascending order, so inserting or reordering messages there must be mirrored
		/// here.
		/// </summary>
		private const int EF_ON_COMMAND_EX = 8;
		private const int EF_ON_CMD_PRINT_EX = 9;
		private const int EF_ON_CMD_EXPORT_EX = 10;
		private const int EF_ON_CMD_COLLAPSE_EX = 11;
		private const int EF_ON_CMD_SET_PREFERENCES_EX = 12;
		private const int EF_INITIALIZE_TREE_EX = 13;
		private const int EF_SET_CX_CASE_RECORD_EX = 14;
		private const int EF_SET_STATUS_BAR_TEXT_EX = 15;

		//ocxview controls
		private System.ComponentModel.IContainer components;
		private UltraToolbarsManager m_ctrlToolbarManager;
		private UltraPanel m_ctrlFillPanel;
		protected UltraToolbarsDockArea m_ctrlDockAreaLeft;
		protected UltraToolbarsDockArea m_ctrlDockAreaRight;
		protected UltraToolbarsDockArea m_ctrlDockAreaTop;
		protected UltraToolbarsDockArea m_ctrlDockAreaBottom;
		private ImageList m_ctrlToolbarImages;
		private CVMediaTree m_treeMedia;
		private CVNotebookTree m_treeNotebooks;
		private CVMediaBar m_mediaBar;
		/// <summary>
		/// Holds both trees in the order media, notebooks; every fan-out loop walks this list, so a
		/// tree added here receives all notifications and service pushes.
		/// </summary>
		private List<CVCaseTree> m_treeControls = new List<CVCaseTree>();
		private UltraStatusBar m_ctrlStatusBar;
		private UltraToolTipManager m_ctrlToolTip;
		/// <summary>
		/// Reused for every status-bar tooltip; ShowToolTip rewrites its text and attaches or
		/// detaches it.
		/// </summary>
		private UltraToolTipInfo m_toolTipInfo = new UltraToolTipInfo();
		private CCxCaseRecord m_cxCaseRecord;

		public CVMediaBarDesktop()
		{
			InitializeComponent();

			m_sysEventTrigger.Name = "MediaBarDesktop";

			// InitializeComponent creates the tree fields, so they can only be listed after it
			// runs; listing them earlier would put nulls in the list.
			m_treeControls.Add(m_treeMedia);
			m_treeControls.Add(m_treeNotebooks);
		}

		/// <summary>
		/// Returns false if the base fails, if either tree fails or if anything throws. The second
		/// tree is still attempted when the first fails, and a tree's settings are loaded only when
		/// its own initialization succeeded.
		/// </summary>
		public override bool Initialize(COCXmlSettings xmlSettings)
		{
			bool bRet = true;

			// Initialize the base-class
			if (!base.Initialize(xmlSettings)) return false;

			// The inherited services are read from m_mediaBar, so MediaBar must be set before this
			// call; if it is null the first dereference throws, the catch returns false and
			// neither tree is initialized.
			try
			{
				//media bar
				MediaBar = m_mediaBar;
				//inherited
				MediaTypes = m_mediaBar.MediaTypes;
				SourceTypes = m_mediaBar.SourceTypes;
				AppClipboard = m_mediaBar.AppClipboard;
				AppSettings = m_mediaBar.AppSettings;
				LocalSettings = m_mediaBar.LocalSettings;
				AppViewId = m_mediaBar.AppViewId;
				PaneName = "MediaBarDesktop";
				RegisterSettings = m_mediaBar.RegisterSettings;

				//media tree
				if (!Initialize(m_treeMedia)) 
				{
					bRet = false;
				}
				else
				{
					m_treeMedia.LoadSettings(DESKTOP_MEDIA_TREE_SETTINGS_KEY, xmlSettings);
				}

				//notebooks tree
				if (!Initialize(m_treeNotebooks)) 
				{
					bRet = false;
				}
				else
				{
					m_treeNotebooks.LoadSettings(DESKTOP_NOTEBOOKS_TREE_SETTINGS_KEY, xmlSettings);
				}

			}
			catch
			{
				bRet = false;
			}

			return bRet;
		}

		/// <summary>
		/// Saves both trees' settings under the keys read in Initialize, before the base tears
		/// down.
		/// </summary>
		public override void Terminate(COCXmlSettings xmlSettings)
		{
			//media tree
			m_treeMedia.SaveSettings(DESKTOP_MEDIA_TREE_SETTINGS_KEY, xmlSettings);
			//notebooks tree
			m_treeNotebooks.SaveSettings(DESKTOP_NOTEBOOKS_TREE_SETTINGS_KEY, xmlSettings);
		
			base.Terminate(xmlSettings);
		}

		/// <summary>
		/// Like the notification overrides below, forwards to both trees in list order, media tree
		/// first.
		/// </summary>
		public override void OnReordered(COCObject reorderedObject)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnReordered(reorderedObject);
			}
		}

		public override void OnLiveNotebookChanged(CCxNotebookRecord cxPrevNotebook, CCxNotebookRecord cxLiveNotebook)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnLiveNotebookChanged(cxPrevNotebook, cxLiveNotebook);
			}
		}

		public override void OnAdded(COCObject parentObject, COCObjects addedObjects)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnAdded(parentObject, addedObjects);
			}

			// Added records can change the case record's duration, so the status bar is
			// recomputed; the Moved, Reordered and Edited overrides do not refresh it.
			SetStatusBarText();
		}

		public override void OnDeleted(COCObjects parentObjects)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnDeleted(parentObjects);
			}

			SetStatusBarText();
		}

		public override void OnDeleted(COCObject parentObject)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnDeleted(parentObject);
			}

			SetStatusBarText();
		}

		public override void OnDeleted(COCObject parentObject, COCObject deletedObject)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnDeleted(parentObject, deletedObject);
			}

			SetStatusBarText();
		}

		public override void OnMoved(COCObject movedObject)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnMoved(movedObject);
			}
		}

		public override void OnUpdated(COCObject updatedObject)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnUpdated(updatedObject);
			}

			SetStatusBarText();
		}

		public override void OnUpdated(COCObjects updatedObjects)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnUpdated(updatedObjects);
			}

			SetStatusBarText();
		}

		public override void OnEdited(COCObject editedObject, CGarteLixResults dbResults)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnEdited(editedObject, dbResults);
			}
		}

		public override void OnEdited(COCObjects editedObjects, CGarteLixResults dbResults)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnEdited(editedObjects, dbResults);
			}
		}

		public override void OnClipboardUpdated()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnClipboardUpdated();
			}
		}

		public override void OnBeforeLoadWorkspace()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnBeforeLoadWorkspace();
			}
		}

		public override void OnAfterLoadWorkspace()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnAfterLoadWorkspace();
			}
		}

		public override void OnBeforeSetPreferences()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnBeforeSetPreferences();
			}
		}

		public override void OnAfterSetPreferences(bool bCancelled)
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.OnAfterSetPreferences(bCancelled);
			}
		}

		public override void OnStartDragRecords(COCObject O)
		{
			// The base is notified first, and trees already disposed are skipped.
			base.OnStartDragRecords(O);

			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				if (!ctrlCaseTree.IsDisposed) 
				{
					ctrlCaseTree.OnStartDragRecords(O);
				}
			}
		}

		public override void OnStartRegisterDrag(EOCSourceTypes eSourceType)
		{
			base.OnStartRegisterDrag(eSourceType);

			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				if (!ctrlCaseTree.IsDisposed) 
				{
					ctrlCaseTree.OnStartRegisterDrag(eSourceType);
				}
			}
		}

		/// <summary>
		/// Builds the toolbar, tree panel, status bar and tooltip manager. The control is 203
		/// pixels wide and stacks the top dock area (27 high), the fill panel holding both trees
		/// (324 high, from y=27) and the status bar (23 high, from y=351): 27 + 324 + 23 = 374, its
		/// height. Appearance image numbers index m_ctrlToolbarImages: 2 is the print image, 0
		/// (keyed Sidebar_sort.png) is used by SetPreferences and 1 by Collapse. Export is
		/// registered with the manager but not placed on MainToolbar. Initialize(CVCaseTree)
		/// replaces the tree locations and null services set here.
		/// </summary>
		protected override void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolPrint = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
			Infragistics.Win.UltraWinToolbars.LabelTool ultraToolSpacerL = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolCollapse = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse");
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolSetPreferences = new Infragistics.Win.UltraWinToolbars.ButtonTool("SetPreferences");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbarMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolButtonPrint = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolButtonExport = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export");
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolButtonSetPref = new Infragistics.Win.UltraWinToolbars.ButtonTool("SetPreferences");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.LabelTool ultraToolButtonSpacerL = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
			Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolButtonCollapse = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVMediaBarDesktop));
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.m_ctrlToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.m_ctrlToolbarImages = new System.Windows.Forms.ImageList(this.components);
			this.m_ctrlFillPanel = new Infragistics.Win.Misc.UltraPanel();
			this.m_ctrlStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.m_treeNotebooks = new CVNotebookTree();
			this.m_treeMedia = new CVMediaTree();
			this.m_ctrlDockAreaLeft = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlDockAreaRight = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlDockAreaTop = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlDockAreaBottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlToolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).BeginInit();
			this.m_ctrlFillPanel.ClientArea.SuspendLayout();
			this.m_ctrlFillPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).BeginInit();
			this.SuspendLayout();
			//
			// m_ctrlToolbarManager
			//
			this.m_ctrlToolbarManager.DesignerFlags = 1;
			this.m_ctrlToolbarManager.DockWithinContainer = this;
			this.m_ctrlToolbarManager.ImageListSmall = this.m_ctrlToolbarImages;
			this.m_ctrlToolbarManager.ShowFullMenusDelay = 500;
			ultraToolbarMain.DockedColumn = 0;
			ultraToolbarMain.DockedRow = 0;
			ultraToolbarMain.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraToolPrint,
            ultraToolSpacerL,
            ultraToolCollapse,
            ultraToolSetPreferences});
			ultraToolbarMain.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbarMain.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbarMain.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			ultraToolbarMain.ShowInToolbarList = false;
			ultraToolbarMain.Text = "MainToolbar";
			this.m_ctrlToolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbarMain});
			appearance1.Image = 2;
			ultraToolButtonPrint.SharedPropsInternal.AppearancesSmall.Appearance = appearance1;
			ultraToolButtonPrint.SharedProps.Caption = "Print";
			ultraToolButtonPrint.SharedProps.ToolTipText = "Print";
			ultraToolButtonExport.SharedProps.Caption = "Export";
			ultraToolButtonExport.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			appearance2.Image = 0;
			ultraToolButtonSetPref.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
			ultraToolButtonSetPref.SharedProps.Caption = "SetPreferences";
			ultraToolButtonSpacerL.SharedProps.Spring = true;
			appearance4.Image = 1;
			ultraToolButtonCollapse.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
			ultraToolButtonCollapse.SharedProps.Caption = "Close Sidebar";
			this.m_ctrlToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraToolButtonPrint,
            ultraToolButtonExport,
            ultraToolButtonSetPref,
            ultraToolButtonSpacerL,
		    ultraToolButtonCollapse});
			this.m_ctrlToolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnUltraToolClick);
		    //
			// m_ctrlToolbarImages
			//
			this.m_ctrlToolbarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlToolbarImages.ImageStream")));
			this.m_ctrlToolbarImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlToolbarImages.Images.SetKeyName(0, "Sidebar_sort.png");
			this.m_ctrlToolbarImages.Images.SetKeyName(1, "Sidebar In.png");
			this.m_ctrlToolbarImages.Images.SetKeyName(2, "Sidebar_print.png");
			//
			// m_ctrlFillPanel
			//
			this.m_ctrlFillPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_ctrlFillPanel.ClientArea.Controls.Add(this.m_treeNotebooks);
			this.m_ctrlFillPanel.ClientArea.Controls.Add(this.m_treeMedia);
			this.m_ctrlFillPanel.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_ctrlFillPanel.Location = new System.Drawing.Point(0, 27);
			this.m_ctrlFillPanel.Name = "m_ctrlFillPanel";
			this.m_ctrlFillPanel.Size = new System.Drawing.Size(203, 324);
			this.m_ctrlFillPanel.TabIndex = 0;
			// 
			// m_ctrlStatusBar
			// 
			appearance5.TextHAlignAsString = "Left";
			this.m_ctrlStatusBar.Appearance = appearance5;
			this.m_ctrlStatusBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.InsetSoft;
			this.m_ctrlStatusBar.Location = new System.Drawing.Point(0, 351);
			this.m_ctrlStatusBar.Name = "m_ctrlStatusBar";
			this.m_ctrlStatusBar.Size = new System.Drawing.Size(203, 23);
			this.m_ctrlStatusBar.TabIndex = 45;
			this.m_ctrlStatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			this.m_ctrlStatusBar.WrapText = false;
			this.m_ctrlStatusBar.MouseLeave += new System.EventHandler(this.OnStatusBarMouseLeave);
			this.m_ctrlStatusBar.MouseHover += new System.EventHandler(this.OnStatusBarMouseHover);
			// 
			// m_treeNotebooks
			// 
			this.m_treeNotebooks.AllowDrop = true;
			this.m_treeNotebooks.AppClipboard = null;
			this.m_treeNotebooks.AppSettings = null;
			this.m_treeNotebooks.AppViewId = 0;
			this.m_treeNotebooks.AsyncCmdArgs = null;
			this.m_treeNotebooks.CaseSettings = null;
			this.m_treeNotebooks.CheckBoxesEnabled = false;
			this.m_treeNotebooks.ChildViewId = -1;
			this.m_treeNotebooks.ContextMenuEnabled = true;
			this.m_treeNotebooks.CxCaseRecord = null;
			this.m_treeNotebooks.Database = null;
			this.m_treeNotebooks.DragDropEnabled = true;
			this.m_treeNotebooks.L1TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeNotebooks.L1Type = RENLAREL.OblaRo.CSLib.EOCMediaTypes.Unknown;
			this.m_treeNotebooks.L2TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeNotebooks.L3TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeNotebooks.L4TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeNotebooks.LocalSettings = null;
			this.m_treeNotebooks.Location = new System.Drawing.Point(8, 151);
			this.m_treeNotebooks.MediaBar = null;
			this.m_treeNotebooks.MediaBarDesktop = null;
			this.m_treeNotebooks.MediaTypes = null;
			this.m_treeNotebooks.Name = "m_treeNotebooks";
			this.m_treeNotebooks.PaneName = "";
			this.m_treeNotebooks.PaneVisible = false;
			this.m_treeNotebooks.PresentationType = RENLAREL.OblaRo.CSLib.EOCPresentationTypes.Unknown;
			this.m_treeNotebooks.RegisterSettings = null;
			this.m_treeNotebooks.Size = new System.Drawing.Size(189, 158);
			this.m_treeNotebooks.SourceTypes = null;
			this.m_treeNotebooks.TabIndex = 5;
			this.m_treeNotebooks.UltraBarsVisible = false;
			this.m_treeNotebooks.UseCaseRecord = false;
			// 
			// m_treeMedia
			// 
			this.m_treeMedia.AllowDrop = true;
			this.m_treeMedia.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_treeMedia.AppClipboard = null;
			this.m_treeMedia.AppSettings = null;
			this.m_treeMedia.AppViewId = 0;
			this.m_treeMedia.AsyncCmdArgs = null;
			this.m_treeMedia.CaseSettings = null;
			this.m_treeMedia.CheckBoxesEnabled = false;
			this.m_treeMedia.ChildViewId = -1;
			this.m_treeMedia.ContextMenuEnabled = true;
			this.m_treeMedia.CxCaseRecord = null;
			this.m_treeMedia.Database = null;
			this.m_treeMedia.DragDropEnabled = true;
			this.m_treeMedia.L1TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeMedia.L1Type = RENLAREL.OblaRo.CSLib.EOCMediaTypes.Presentation;
			this.m_treeMedia.L2TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeMedia.L3TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeMedia.L4TextMode = RENLAREL.OblaRo.CSLib.EOCTextModes.Name;
			this.m_treeMedia.LocalSettings = null;
			this.m_treeMedia.Location = new System.Drawing.Point(8, 8);
			this.m_treeMedia.MediaBar = null;
			this.m_treeMedia.MediaBarDesktop = null;
			this.m_treeMedia.MediaTypes = null;
			this.m_treeMedia.Name = "m_treeMedia";
			this.m_treeMedia.PaneName = "";
			this.m_treeMedia.PaneVisible = false;
			this.m_treeMedia.PresentationType = RENLAREL.OblaRo.CSLib.EOCPresentationTypes.Unknown;
			this.m_treeMedia.RegisterSettings = null;
			this.m_treeMedia.Size = new System.Drawing.Size(192, 114);
			this.m_treeMedia.SourceTypes = null;
			this.m_treeMedia.TabIndex = 4;
			this.m_treeMedia.UltraBarsVisible = false;
			this.m_treeMedia.UseCaseRecord = false;
			// 
			// m_ctrlDockAreaLeft
			// 
			this.m_ctrlDockAreaLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockAreaLeft.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlDockAreaLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.m_ctrlDockAreaLeft.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockAreaLeft.Location = new System.Drawing.Point(0, 27);
			this.m_ctrlDockAreaLeft.Name = "m_ctrlDockAreaLeft";
			this.m_ctrlDockAreaLeft.Size = new System.Drawing.Size(0, 324);
			this.m_ctrlDockAreaLeft.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlDockAreaRight
			// 
			this.m_ctrlDockAreaRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockAreaRight.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlDockAreaRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.m_ctrlDockAreaRight.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockAreaRight.Location = new System.Drawing.Point(203, 27);
			this.m_ctrlDockAreaRight.Name = "m_ctrlDockAreaRight";
			this.m_ctrlDockAreaRight.Size = new System.Drawing.Size(0, 324);
			this.m_ctrlDockAreaRight.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlDockAreaTop
			// 
			this.m_ctrlDockAreaTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockAreaTop.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlDockAreaTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.m_ctrlDockAreaTop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockAreaTop.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlDockAreaTop.Name = "m_ctrlDockAreaTop";
			this.m_ctrlDockAreaTop.Size = new System.Drawing.Size(203, 27);
			this.m_ctrlDockAreaTop.ToolbarsManager = this.m_ctrlToolbarManager;
			// 
			// m_ctrlDockAreaBottom
			// 
			this.m_ctrlDockAreaBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockAreaBottom.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlDockAreaBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.m_ctrlDockAreaBottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockAreaBottom.Location = new System.Drawing.Point(0, 351);
			this.m_ctrlDockAreaBottom.Name = "m_ctrlDockAreaBottom";
			this.m_ctrlDockAreaBottom.Size = new System.Drawing.Size(203, 0);
			this.m_ctrlDockAreaBottom.ToolbarsManager = this.m_ctrlToolbarManager;
			//
			// m_ctrlToolTip
			//
			appearance6.TextHAlignAsString = "Right";
			this.m_ctrlToolTip.Appearance = appearance6;
			this.m_ctrlToolTip.AutoPopDelay = 10000;
			this.m_ctrlToolTip.ContainingControl = this;
			this.m_ctrlToolTip.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
			this.m_ctrlToolTip.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
			//
			// CVMediaBarDesktop
			//
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.m_ctrlFillPanel);
			this.Controls.Add(this.m_ctrlDockAreaLeft);
			this.Controls.Add(this.m_ctrlDockAreaRight);
			this.Controls.Add(this.m_ctrlDockAreaBottom);
			this.Controls.Add(this.m_ctrlStatusBar);
			this.Controls.Add(this.m_ctrlDockAreaTop);
			this.Name = "CVMediaBarDesktop";
			this.Size = new System.Drawing.Size(203, 374);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbarManager)).EndInit();
			this.m_ctrlFillPanel.ClientArea.ResumeLayout(false);
			this.m_ctrlFillPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Appends this view's messages after the base formatter's; the EF_ constants select them
		/// by position.
		/// </summary>
		protected override void FillFormatter()
		{
			base.FillFormatter();

			if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				// OnCommand fills %1 with the command value; SetCxCaseRecord fills the root-record
				// message's %1 with a notebook name or a barcode.
				m_errFormatter.FormatStrings.Add("Exception while attempting to process the media bar desktop command: %1");
				m_errFormatter.FormatStrings.Add("Exception while attempting to process the media bar desktop's Print command");
				m_errFormatter.FormatStrings.Add("Exception while attempting to process the media bar desktop's Export command");
				m_errFormatter.FormatStrings.Add("Exception while attempting to process the media bar desktop's Collapse command");
				m_errFormatter.FormatStrings.Add("Exception while attempting to process the media bar desktop's Set Preferences command");
				m_errFormatter.FormatStrings.Add("Exception while attempting to initialize the media bar desktop tree");
				m_errFormatter.FormatStrings.Add("Exception while attempting to assign the media bar desktop's root record: %1");
				m_errFormatter.FormatStrings.Add("Exception while attempting to set the status bar text");
			}
		}
		
		/// <summary>
		/// Attaches the formatted tooltip to the status bar once the base has loaded; ShowToolTip
		/// and OnStatusBarMouseLeave later replace or remove it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

            this.m_toolTipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
            this.m_ctrlToolTip.SetUltraToolTip(this.m_ctrlStatusBar, this.m_toolTipInfo);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

		}

		/// <summary>
		/// Enabled states depend on the visible tree and the case record, so they are recomputed
		/// each time the panel becomes visible; hiding changes nothing.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible)
			{
				SetCommandsEnabled();
			}
		}

		/// <summary>
		/// Disposed trees are skipped here, whereas the clipboard and settings pushes below assign
		/// to every tree.
		/// </summary>
		protected override void OnDatabaseChanged()
		{
			base.OnDatabaseChanged();

			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				if (!ctrlCaseTree.IsDisposed) 
				{
					ctrlCaseTree.Database = Database;
				}
			}
		}

		protected override void OnAppClipboardChanged()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.AppClipboard = AppClipboard;
			}
		}

		protected override void OnAppSettingsChanged()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.AppSettings = AppSettings;
			}
		}

		protected override void OnCaseSettingsChanged()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.CaseSettings = CaseSettings;
			}
		}

		protected override void OnLocalSettingsChanged()
		{
			foreach (CVCaseTree ctrlCaseTree in m_treeControls)
			{
				ctrlCaseTree.LocalSettings = LocalSettings;
			}
		}

		protected override UltraToolbarsManager GetToolbarsManager()
		{
			return m_ctrlToolbarManager;
		}

		
		/// <summary>
		/// Copies this view's services into one tree, docks it to fill its panel, hooks its system
		/// and command events to this view and then runs the tree's own Initialize. PaneName
		/// becomes this control's Name plus the tree's L1Type, e.g.
		/// "CVMediaBarDesktop.Presentation" for the media tree as designed. Each call adds another
		/// OCCommandEvent handler, so a second call for the same tree would deliver its commands
		/// twice. Any exception is reported through EF_INITIALIZE_TREE_EX and returns false.
		/// </summary>
		private bool Initialize(CVCaseTree caseTree)
		{
			bool bRet = true;

			try
			{
				caseTree.MediaBarDesktop = this;
				caseTree.MediaBar = MediaBar;
				caseTree.MediaTypes = MediaTypes;
				caseTree.SourceTypes = SourceTypes;
				caseTree.AppClipboard = AppClipboard;
				caseTree.AppSettings = AppSettings;
				caseTree.LocalSettings = LocalSettings;
				caseTree.AppViewId = AppViewId;
				caseTree.PaneName = Name + "." + caseTree.L1Type.ToString();
				caseTree.RegisterSettings = RegisterSettings;
				// The tree starts without a record; SetCxCaseRecord assigns one later.
				caseTree.CxCaseRecord = null;
				caseTree.UseCaseRecord = true;
				caseTree.Dock = DockStyle.Fill;

				//system events
				SysEventTrigger.Attach(caseTree.SysEventTrigger);

				//command events
				caseTree.OCCommandEvent += new OCCommandHandler(this.OnOCCommand);

				//now initialize the tree
				bRet = caseTree.Initialize();
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "Initialize", m_errFormatter.Message(EF_INITIALIZE_TREE_EX), eX);
				bRet = false;
			}

			return bRet;
		}

		/// <summary>
		/// Returns null whenever no case record is set, even if a tree is visible, and that
		/// disables every command but Collapse. When both trees are visible, as in design mode, the
		/// notebook tree wins.
		/// </summary>
		private CVCaseTree GetActiveTree()
		{
			CVCaseTree caseTree = null;

			if (m_cxCaseRecord != null)
			{
				if (m_treeNotebooks != null && m_treeNotebooks.Visible) 
				{
					caseTree = m_treeNotebooks;
				}
				else if (m_treeMedia != null && m_treeMedia.Visible) 
				{
					caseTree = m_treeMedia;
				}
			}

			return caseTree;
		}

		/// <summary>
		/// Any exception is swallowed and yields null, the same result as having no active tree or
		/// no tree control.
		/// </summary>
		private COCCaseTreeNode GetSelection()
		{
			CVCaseTree caseTree = null;
			COCCaseTreeNode treeNode = null;

			try
			{
				caseTree = GetActiveTree();

				if (caseTree != null && caseTree.TreeCtrl != null) 
				{
					treeNode = caseTree.TreeCtrl.GetSelection();
				}

			}
			catch 
			{
			}

			return treeNode;
		}

		/// <summary>
		/// Works like GetSelection but returns the multi-selection; bSortByPosition is passed
		/// straight to the tree control.
		/// </summary>
		private COCCaseTreeNodes GetSelections(bool bSortByPosition)
		{
			CVCaseTree caseTree = null;
			COCCaseTreeNodes treeNodes = null;

			try
			{
				caseTree = GetActiveTree();

				if (caseTree != null && caseTree.TreeCtrl != null) 
				{
					treeNodes = caseTree.TreeCtrl.GetSelections(bSortByPosition);
				}
			}
			catch 
			{
			}

			return treeNodes;
		}

		/// <summary>
		/// The trees' records change only when the new record is a different reference, but the
		/// visibility and refresh steps run on every call. A media record goes to the media tree
		/// and clears the notebook tree. A notebook record goes to the notebook tree and leaves the
		/// media tree's record in place. A record of any other data type is dropped, and both trees
		/// are cleared.
		/// </summary>
		private void SetCxCaseRecord(CCxCaseRecord cxCaseRecord)
		{
			try
			{
				try
				{
					if (!object.ReferenceEquals(cxCaseRecord, m_cxCaseRecord))
					{
						if ((m_cxCaseRecord = cxCaseRecord) != null)
						{
							if (m_cxCaseRecord.GetDataType() == EOCDataTypes.Media)
							{
								m_treeMedia.CxCaseRecord = m_cxCaseRecord;
								m_treeNotebooks.CxCaseRecord = null;
							}
							else if (m_cxCaseRecord.GetDataType() == EOCDataTypes.Notebook)
							{
								m_treeNotebooks.CxCaseRecord = m_cxCaseRecord;
							}
							else
							{
								m_cxCaseRecord = null;
								m_treeMedia.CxCaseRecord = null;
								m_treeNotebooks.CxCaseRecord = null;
							}
						}
						else
						{
							m_treeMedia.CxCaseRecord = null;
							m_treeNotebooks.CxCaseRecord = null;
						}
					}

					// Visibility follows the notebook tree's record. For example, setting a
					// notebook record shows the notebook tree; setting a media record next clears
					// it and shows the media tree. Design mode shows both.
					if (DesignMode)
					{
						m_treeMedia.Visible = true;
						m_treeNotebooks.Visible = true;
					}
					else if (m_treeNotebooks.CxCaseRecord != null) 
					{
						m_treeNotebooks.Visible = true;
						m_treeMedia.Visible = false;
					}
					else
					{
						m_treeMedia.Visible = true;
						m_treeNotebooks.Visible = false;
					}

				}
				catch (Exception eX)
				{
					// The message names a notebook by its name and anything else by its barcode,
					// or "null" when no record was given.
					if (cxCaseRecord != null && cxCaseRecord.GetDataType() == EOCDataTypes.Notebook)
					{
						m_sysEventTrigger.FireError(this, "SetCxCaseRecord", m_errFormatter.Message(EF_SET_CX_CASE_RECORD_EX, cxCaseRecord.GetName()), eX);
					}
					else
					{
						m_sysEventTrigger.FireError(this, "SetCxCaseRecord", m_errFormatter.Message(EF_SET_CX_CASE_RECORD_EX, (cxCaseRecord != null ? cxCaseRecord.GetBarcode() : "null")), eX);
					}
				}
			}
			finally
			{
				// Runs even when the assignment throws, so the toolbar states and status text
				// match whatever state the trees were left in.
				SetCommandsEnabled();
				SetStatusBarText();
			}
		}

		/// <summary>
		/// Shows the duration of the current case record, formatted by COCHelper.SecondsToString. A
		/// null record, a data type other than media or notebook, or a duration of zero or less
		/// clears the text. Failures are reported, not thrown.
		/// </summary>
		private void SetStatusBarText()
		{
			double dDuration = 0;

			try
			{
				if (CxCaseRecord != null)
				{
					if (CxCaseRecord.GetDataType() == EOCDataTypes.Media)
					{
						dDuration = CxCaseRecord.GetDuration();
					}
					else if (CxCaseRecord.GetDataType() == EOCDataTypes.Notebook) 
					{
						// The cast is needed to call the notebook record's own GetDuration
						// overload.
						dDuration = ((CCxNotebookRecord)CxCaseRecord).GetDuration(false);
					}
				}

				if (dDuration > 0) 
				{
					m_ctrlStatusBar.Text = "Duration: " + COCHelper.SecondsToString(dDuration, 0);
				}
				else
				{
					m_ctrlStatusBar.Text = "";

				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetStatusBarText", m_errFormatter.Message(EF_SET_STATUS_BAR_TEXT_EX), e);
			}
		}

		private void OnStatusBarMouseHover(object sender, System.EventArgs e)
		{
			ShowToolTip();
		}

		/// <summary>
		/// Removes the tooltip from the status bar; the next hover reattaches it with fresh text.
		/// </summary>
		private void OnStatusBarMouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				m_ctrlToolTip.SetUltraToolTip(this.m_ctrlStatusBar, null);
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Asks the active tree for formatted tooltip text. With no active tree or empty text the
		/// tooltip is removed rather than shown blank, and exceptions are swallowed.
		/// </summary>
		private void ShowToolTip()
		{
			CVCaseTree caseTree = null;
			string s = "";

			try
			{
				if ((caseTree = GetActiveTree()) != null) 
				{
					s = caseTree.GetToolTipText();
				}

				if (s.Length > 0)
				{
					// Toss in a tooltip
					m_toolTipInfo.ToolTipTextFormatted = s;
					m_ctrlToolTip.SetUltraToolTip(this.m_ctrlStatusBar, m_toolTipInfo);
					m_ctrlToolTip.ShowToolTip(m_ctrlStatusBar);
				}
				else 
				{
					m_toolTipInfo.ToolTipTextFormatted = "";
					m_ctrlToolTip.SetUltraToolTip(this.m_ctrlStatusBar, null);
				}
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Searches the enum's members in turn and compares names exactly and case-sensitively; a
		/// key that matches none, such as "Spacer", yields Invalid.
		/// </summary>
		private EMediaBarDesktopCommands GetCommand(string strKey)
		{
			Array eCommands = null;

			try
			{
				eCommands = Enum.GetValues(typeof(EMediaBarDesktopCommands));

				foreach (EMediaBarDesktopCommands eCommand in eCommands)
				{
					if (eCommand.ToString() == strKey) 
					{
						return eCommand;
					}
				}

			}
			catch 
			{
			}

			return EMediaBarDesktopCommands.Invalid;
		}

		/// <summary>
		/// Collapse is the only command enabled with no active tree; every other command is enabled
		/// exactly when GetActiveTree returns a tree, since no switch case changes the result.
		/// </summary>
		private bool GetCommandEnabled(EMediaBarDesktopCommands eCommand)
		{
			//close button always enabled
			if (eCommand == EMediaBarDesktopCommands.Collapse)
			{
				return true;
			}

			//everything else requires a view
			if (GetActiveTree() == null)
			{
				return false;
			}

			//and any other checks
			switch (eCommand)
			{
				case EMediaBarDesktopCommands.Print:
					break;

				case EMediaBarDesktopCommands.Export:
					break;

				case EMediaBarDesktopCommands.Collapse:
					break;

				case EMediaBarDesktopCommands.SetPreferences:
					break;

				default:
					break;
			}

			return true;
		}

		/// <summary>
		/// Sets each tool's shared Enabled property, so every instance of the tool follows it,
		/// including the one on MainToolbar; tools whose key maps to no command are left untouched.
		/// </summary>
		private void SetCommandsEnabled()
		{
			if (m_ctrlToolbarManager == null || m_ctrlToolbarManager.Tools == null)
			{
				return;
			}

			try
			{
				EMediaBarDesktopCommands eCommand;

				foreach (ToolBase tool in m_ctrlToolbarManager.Tools)
				{
					if ((eCommand = GetCommand(tool.Key)) != EMediaBarDesktopCommands.Invalid)
					{
						tool.SharedProps.Enabled = GetCommandEnabled(eCommand);
					}
				}
			}
			catch 
			{
			}
		}
		
		//ocxview events
		private void OnUltraToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			EMediaBarDesktopCommands eCommand = EMediaBarDesktopCommands.Invalid;

			// Clicks are dropped while the base's m_bIgnoreTBEvents is set; otherwise the tool key
			// is mapped to a command.
			if (!m_bIgnoreTBEvents)
			{
				if ((eCommand = GetCommand(e.Tool.Key)) != EMediaBarDesktopCommands.Invalid)
				{
					OnCommand(eCommand);
				}
			}

		}

		/// <summary>
		/// Dispatches one command; any exception escaping a handler is reported with the command
		/// value in the message.
		/// </summary>
		private void OnCommand(EMediaBarDesktopCommands eCommand)
		{
			try
			{
				switch (eCommand)
				{
					case EMediaBarDesktopCommands.Print:
						OnCmdPrint();
						break;

					case EMediaBarDesktopCommands.Export:
						OnCmdExport();
						break;

					case EMediaBarDesktopCommands.Collapse:
						OnCmdCollapse();
						break;

					case EMediaBarDesktopCommands.SetPreferences:
						OnCmdSetPreferences();
						break;

					default:
						break;
				}
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "OnCommand", m_errFormatter.Message(EF_ON_COMMAND_EX, eCommand), eX);
			}

		}

		/// <summary>
		/// Print, Export and SetPreferences go to the visible tree's OnMediaBarCommand and do
		/// nothing when no tree is active.
		/// </summary>
		private void OnCmdPrint()
		{
			CVCaseTree caseTree = null;

			try
			{
				if((caseTree = GetActiveTree()) != null) 
				{
					caseTree.OnMediaBarCommand(CVMediaBar.EMediaBarTreeCommands.Print);
				}
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "OnCmdPrint", m_errFormatter.Message(EF_ON_CMD_PRINT_EX), eX);
			}
		}

		private void OnCmdExport()
		{
			CVCaseTree caseTree = null;

			try
			{
				if((caseTree = GetActiveTree()) != null) 
				{
					caseTree.OnMediaBarCommand(CVMediaBar.EMediaBarTreeCommands.Export);
				}
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "OnCmdExport", m_errFormatter.Message(EF_ON_CMD_EXPORT_EX), eX);
			}
		}

		/// <summary>
		/// The owning media bar handles Collapse rather than a tree, so it works even with no case
		/// record.
		/// </summary>
		private void OnCmdCollapse()
		{
			try
			{
				if (m_mediaBar != null)
				{
					m_mediaBar.OnDesktopCollapse();
				}
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "OnCmdCollapse", m_errFormatter.Message(EF_ON_CMD_COLLAPSE_EX), eX);
			}
		}

		private void OnCmdSetPreferences()
		{
			CVCaseTree caseTree = null;

			try
			{
				if ((caseTree = GetActiveTree()) != null) 
				{
					caseTree.OnMediaBarCommand(CVMediaBar.EMediaBarTreeCommands.SetPreferences);
				}
			}
			catch (Exception eX)
			{
				m_sysEventTrigger.FireError(this, "OnCmdSetPreferences", m_errFormatter.Message(EF_ON_CMD_SET_PREFERENCES_EX), eX);
			}
		}

		// Variables
		public CVMediaBar MediaBar
		{
			get
			{
				return m_mediaBar;
			}

			// Must be assigned before Initialize, which reads the shared services from it.
			set
			{
				m_mediaBar = value;
			}
		}

		/// <summary>
		/// Setting goes through SetCxCaseRecord, so it also switches the visible tree and refreshes
		/// the toolbar and status bar. Getting returns the stored record, which is null after a
		/// record of an unsupported data type.
		/// </summary>
		public CCxCaseRecord CxCaseRecord
		{
			get
			{
				return m_cxCaseRecord;
			}

			set
			{
				SetCxCaseRecord(value);
			}
		}

	}
}
