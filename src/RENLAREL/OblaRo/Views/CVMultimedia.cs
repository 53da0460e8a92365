/*
 * Shows one case record at a time (a document, page, treatment, audio-visual segment, clip,
 * presentation scene or scene link) in an embedded multimedia viewer, with a status bar and an
 * audio-visual clip editor underneath. The host calls Open or Activate with a COCObject.
 * SetRecords turns that object into the L1/L2/L3, scene, link and previous/next fields, and View
 * then picks a file and either displays it or plays it. When the pane is hidden, loading is put
 * off through m_bReload until OnPaneVisibleChanged. The viewer reports user actions back through
 * OnOcxViewerEvent, which answers enable queries and turns saves and updates into Add, Update and
 * Activate commands sent to the host. Initialize wires the viewer's events and calls AxInitialize,
 * so it must run before the viewer is used; Terminate writes the settings back.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.OCX;
using RENLAREL.Win32;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// Every public entry point that changes the selection passes through SetRecords, so that the
	/// m_cx* fields always describe a single consistent selection.
	/// </summary>
	public class CVMultimedia : COCBaseView
	{
   /// <summary>
   /// Keys of the three status bar panels. InitializeComponent assigns them, and
   /// OnStatusButtonClick, SetStatusText and EnableNavigatorButtons look the panels up by these
   /// keys.
   /// </summary>
   private const string STATUS_BAR_KEY_STATUS   = "Status";
   private const string STATUS_BAR_KEY_PREVIOUS = "Previous";
   private const string STATUS_BAR_KEY_NEXT     = "Next";

   /// <summary>
   /// Read in Initialize and written in Terminate, under the pane's own settings group.
   /// </summary>
   private const string SETTING_KEY_USE_STYLE_COLORS = "UseStyleColors";

   /// <summary>
   /// Message identifiers passed to m_errFormatter.Message when AddClip or UpdateClip catches an
   /// exception.
   /// </summary>
   private const int EF_ADD_CLIP_EX    = 8;
   private const int EF_UPDATE_CLIP_EX = 9;

   #region Private Enums
   /// <summary>
   /// GetCommand maps a string to one of these members by its exact name. Invalid is the value for
   /// "no command" and is never dispatched.
   /// </summary>
   private enum EMediaViewerCommands
   {
      Invalid = 0,
      LockNone = 1,
      LockStandard = 2,
      LockWide = 3,
      OblaRoLive = 4,
      AddToLiveNotebook = 5,
      AddToActivePresentation = 6
   }
   #endregion

   private System.ComponentModel.IContainer components;
   private Infragistics.Win.UltraWinStatusBar.UltraStatusBar m_ctrlStatusBar;
   private System.Windows.Forms.ImageList m_ctrlImages;
   /// <summary>
   /// Embedded viewer. Almost every method checks it for null and IsDisposed before calling it,
   /// because the pane can outlive its child controls.
   /// </summary>
   private COCMultimediaCtrl m_ctrlViewer;

   /// <summary>
   /// Initialize gives this object to the viewer. Screen-mode changes are written here and then
   /// announced to the viewer through OnAfterSetViewerSettings.
   /// </summary>
   private COcxViewerSettings m_ocxViewerSettings  = new COcxViewerSettings();

   /// <summary>
   /// Set by SetRecords for composite media types. View then passes 0 instead of 1 as the second
   /// argument to the viewer's View call.
   /// </summary>
   private bool               m_bCompositeMedia    = false;
   /// <summary>
   /// Marks that the selection or the treatment changed while the pane was hidden.
   /// OnPaneVisibleChanged and Rotate consume it by calling View and then clearing it.
   /// </summary>
   private bool               m_bReload            = false;
   /// <summary>
   /// When true, OnAppStyleLibraryChanged copies the application's style colours onto the viewer.
   /// </summary>
   private bool               m_bUseStyleColors    = true;
   private COCClipEditorCtrl  m_ctrlClipEditor;

   /// <summary>
   /// Current selection, from root (L1) down to L3. For presentations and links these fields hold
   /// the resolved source record, not the scene itself.
   /// </summary>
   private CCxL1Record        m_cxL1Record         = null;
   private CCxL2Record        m_cxL2Record         = null;
   private CCxL3Record        m_cxL3Record         = null;
   /// <summary>
   /// m_cxScene is the presentation scene being shown, or the scene that owns m_cxLink. Unload does
   /// not clear either of them; OnDeleted and OnDatabaseChanged do.
   /// </summary>
   private CCxL2Record        m_cxScene            = null;
   private CCxL4Record        m_cxLink             = null;
   /// <summary>
   /// Neighbours used by the Previous/Next buttons and the arrow keys. SetRecords replaces them
   /// only when the selection changes, and GetCxNext can fill m_cxNext later.
   /// </summary>
   private CCxCaseRecord      m_cxNext             = null;
   private CCxCaseRecord      m_cxPrevious         = null;

      /// <summary>
      /// Joins the child controls' event triggers to the view's own trigger, so that their events
      /// flow through m_sysEventTrigger.
      /// </summary>
      public CVMultimedia()
		{
         InitializeComponent();

         m_sysEventTrigger.Attach( m_ctrlViewer.SysEventTrigger );
         m_sysEventTrigger.Attach( m_ctrlClipEditor.SysEventTrigger );
		}
       /// <summary>
       /// Opening and activating are the same operation for this pane.
       /// </summary>
       public override bool Open(COCObject O, EOCAppViews eAppView, int iChildViewId)
       {
           return Activate(O, eAppView, iChildViewId);
       }
       /// <summary>
       /// Returns true whenever the selection is unchanged or the pane is hidden. It returns View's
       /// result only when the selection changed to a non-empty record while the pane is visible. A
       /// change to an empty selection clears the viewer.
       /// </summary>
       public override bool Activate(COCObject O, EOCAppViews eAppView, int iChildViewId)
       {
           if (SetRecords(O))
           {
               if (m_cxL1Record == null)
               {
                   Unload();
               }
               else
               {
                   if (PaneVisible == true)
                   {
                       return View();
                   }
                   else
                   {
                       m_bReload = true;
                   }
               }
           }
           return true;
       }
       /// <summary>
       /// Performs a rotation by sending the viewer the same key pair a user would press. It
       /// returns false when the object has no media record, cannot be rotated, or the reload
       /// beforehand fails.
       /// </summary>
       public bool Rotate(COCObject O, bool bCounterClockwise)
       {
           CCxCaseRecord     cxCase = null;
           Keys              keyIncr = Keys.None;
           Keys              keyDecr = Keys.None;

           if ((cxCase = (CCxCaseRecord)O.GetMediaRecord()) == null)
              return false;

           // You can only rotate an image...
           if (CanRotate(cxCase) == false)
              return false;

           // SetRecords is evaluated first, so the fields are updated even when only the pending
           // m_bReload flag triggers the reload.
           if (SetRecords(O) || m_bReload)
           {
                if (m_cxL1Record == null)
                    return false;

                if (View() == false)
                    return false;

                // The deferred reload has now been done here, so showing the pane later will not
                // load the record a second time.
                m_bReload = false;
           }

           // GetKeys fills in the increment and decrement keys bound to the chosen rotate command,
           // and both are forwarded to the viewer.
           if (bCounterClockwise)
              COcxViewer.GetKeys(EOcxViewerCommands.RotateCCW, ref keyIncr, ref keyDecr);
           else
              COcxViewer.GetKeys(EOcxViewerCommands.RotateCW, ref keyIncr, ref keyDecr);

           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
              m_ctrlViewer.OnKeyDown(keyIncr, keyDecr);

           return true;
       }
       /// <summary>
       /// Lets the viewer take note of its state before the preferences dialog changes anything.
       /// </summary>
       public override void OnBeforeSetPreferences()
       {
           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
               m_ctrlViewer.OnBeforeSetPreferences();
       }
       /// <summary>
       /// The current record is redrawn only if the change was accepted, the pane is visible and a
       /// record is loaded.
       /// </summary>
       public override void OnAfterSetPreferences(bool bCancelled)
       {
           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
               m_ctrlViewer.OnAfterSetPreferences(bCancelled);

           if (PaneVisible == true && m_cxL1Record != null && bCancelled == false)
              View();
       }
       /// <summary>
       /// The result starts as the base class result. When a viewer exists, the result of
       /// AxInitialize replaces it. Each call adds another subscription of both viewer handlers.
       /// </summary>
       public override bool Initialize(COCXmlSettings xmlSettings)
       {
           bool     bStatus = false;

           if (base.Initialize(xmlSettings) == true)
           {
              // The settings are read only when the pane's group exists; otherwise the defaults
              // set in the field initialisers stay in force.
              if (xmlSettings.SetGroup(m_strPaneName) == true)
              {
                 m_ocxViewerSettings.Initialize(xmlSettings);

                 m_bUseStyleColors = xmlSettings.ReadBool(SETTING_KEY_USE_STYLE_COLORS, m_bUseStyleColors);
              }

              bStatus = true;
           }

           if (m_ctrlViewer != null)
           {
              m_ctrlViewer.SysEventTrigger.MouseDblClickEvent += new MouseEventHandler(this.OnMouseDblClick);
              m_ctrlViewer.OcxViewerEvent += new OcxViewerEventHandler(OnOcxViewerEvent);
              m_ctrlViewer.OcxViewerSettings = m_ocxViewerSettings;

              bStatus = m_ctrlViewer.AxInitialize();
           }

           return bStatus;
       }

       /// <summary>
       /// Settings are written under the pane's group before the viewer and the base class shut
       /// down.
       /// </summary>
       public override void Terminate(COCXmlSettings xmlSettings)
       {
           xmlSettings.SetGroup(m_strPaneName);
           m_ocxViewerSettings.Terminate(xmlSettings);
           xmlSettings.Write(SETTING_KEY_USE_STYLE_COLORS, m_bUseStyleColors);

           if (m_ctrlViewer != null)
              m_ctrlViewer.AxTerminate();

           base.Terminate(xmlSettings);
       }

       /// <summary>
       /// Unlike most methods, this one does not check the viewer for null.
       /// </summary>
       public override void OnAppStyleLibraryChanged(Color backColor, Color foreColor)
       {
           if (m_bUseStyleColors == true)
           {
              m_ctrlViewer.BackColor = backColor;
              m_ctrlViewer.ForeColor = foreColor;
           }
       }

       /// <summary>
       /// Rebuilds the status panel text from the current selection.
       /// </summary>
       public override void RefreshText()
       {
           SetStatusText();
       }

       /// <summary>
       /// Only the deepest loaded record among L3, L2 and L1 is checked for validity, because the
       /// else-if chain stops at the first non-null one. A deleted scene is dropped by itself, but
       /// a deleted link drops both the link and its scene.
       /// </summary>
       public override void OnDeleted(COCObjects parentObjects)
       {
           bool    bUnload = false;

           if (m_cxL3Record != null)
           {
              if (m_caseDatabase.IsValidRecord(m_cxL3Record) == false)
                 bUnload = true;
           }
           else if (m_cxL2Record != null)
           {
              if (m_caseDatabase.IsValidRecord(m_cxL2Record) == false)
                 bUnload = true;
           }
           else if (m_cxL1Record != null && m_caseDatabase.IsValidRecord(m_cxL1Record) == false)
           {
              bUnload = true;
           }

           if (m_cxScene != null)
           {
              if (m_caseDatabase.IsValidRecord(m_cxScene) == false)
                 m_cxScene = null;
           }

           if (m_cxLink != null)
           {
              if (m_caseDatabase.IsValidRecord(m_cxLink) == false)
              {
                 m_cxScene = null;
                 m_cxLink = null;
              }
           }

           // Unload clears only the L1 to L3 records and the neighbours, which is why the scene
           // and the link are handled separately above.
           if (bUnload == true)
              Unload();
           else
              SetStatusText();
       }

       public override void OnReordered(COCObject ocObject)
       {
           SetStatusText();
       }

       public override void OnAdded(COCObject parentObject, COCObjects childObjects)
       {
           SetStatusText();
       }

       /// <summary>
       /// The first block handles the current link and the second handles the current treatment.
       /// Both blocks run, so SetStatusText can be called twice for one update.
       /// </summary>
       public override void OnUpdated(COCObject updatedObject)
       {
           string   strFileSpec = "";
           COCObject  ocObject = null;
           bool     bChange = false;

           // Matches by reference, so only the exact record object held by this view counts.
           if (m_cxLink != null && object.ReferenceEquals(m_cxLink, updatedObject.GetMediaRecord()))
           {
              if (m_cxLink.GetSource() != null)
              {
                 strFileSpec = m_caseDatabase.GetFileSpec(m_cxLink.GetSource());
                 // Compared case-insensitively. A link whose source now points at a different file
                 // from the one loaded needs a full reload.
                 if (string.Compare(strFileSpec, m_ctrlViewer.Filename, true) != 0)
                    bChange = true;
              }
              else if (m_cxL1Record != null)
              {
                 bChange = true;
              }

              if (bChange == true)
              {
                 ocObject = new COCObject(m_cxLink);
                 // SetRecords reads ParentObject.MediaType whenever an L4 record is present, so
                 // the parent must be set before calling Activate.
                 ocObject.ParentObject = new COCObject(m_cxScene);

                 Activate(ocObject, EOCAppViews.MediaViewer, -1);
              }
              else
              {
                 SetStatusText();
              }
           }

           if (m_cxL3Record != null && object.ReferenceEquals(m_cxL3Record, updatedObject.GetMediaRecord()))
           {
              // A treatment is reloaded only when the update asks for it through the Reload flag.
              // When the pane is hidden, the reload is deferred like a selection change.
              if (m_cxL3Record.MediaType == EOCMediaTypes.Treatment && updatedObject.Reload == true)
              {
                 if (PaneVisible == true)
                    View();
                 else
                    m_bReload = true;
              }
              else
              {
                 SetStatusText();
              }
           }
           else
           {
              SetStatusText();
           }
       }

       /// <summary>
       /// Right and Left arrows always count as handled and move to the next or previous record,
       /// beeping when there is none. Other keys go to the viewer. Nothing is handled while the
       /// pane is hidden.
       /// </summary>
       public override bool OnKeyDown(System.Windows.Forms.Keys eKey, System.Windows.Forms.Keys eModifiers)
       {
           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false && PaneVisible == true)
           {
              if (eKey == Keys.Right)
              {
                 Navigate(true, false);
                 return true;
              }
              else if (eKey == Keys.Left)
              {
                 Navigate(false, false);
                 return true;
              }
              else
              {
                 return m_ctrlViewer.OnKeyDown(eKey, eModifiers);
              }
           }

           return false;
       }
       /// <summary>
       /// Returns true for the three mapped accelerators even when the command is currently
       /// disabled, so the key is consumed either way. Every other accelerator returns false from
       /// the default case.
       /// </summary>
       public override bool OnPressAccelerator(EOCAccelerators eAccelerator)
       {
           EMediaViewerCommands eCommand = EMediaViewerCommands.Invalid;

           switch (eAccelerator)
           {
           case EOCAccelerators.SendToLive:
              eCommand = EMediaViewerCommands.OblaRoLive;
              break;

           case EOCAccelerators.AddToLiveNotebook:
              eCommand = EMediaViewerCommands.AddToLiveNotebook;
              break;

           case EOCAccelerators.AddToActivePresentation:
              eCommand = EMediaViewerCommands.AddToActivePresentation;
              break;

           default:
              return false;
           }

           if (eCommand != EMediaViewerCommands.Invalid)
           {
              if (GetCommandEnabled(eCommand) == true)
                 OnCommand(eCommand);
           }

           return (eCommand == EMediaViewerCommands.Invalid ? false : true);
       }
       /// <summary>
       /// Reads the Actions parameter as a bit set of cleanup actions. A value of 0 or less only
       /// produces a warning. Each page is scrubbed by activating it in this view, so the selection
       /// moves through the pages. Returns true once the loop completes, even if individual pages
       /// fail, and false when any exception occurs.
       /// </summary>
       public bool ExecuteScrubber(COCCommandArgs Args)
       {
           COCCommandParameter  ocParameter;
           long                 lActions = 0;
           CCxL1Record cxL1Record = null;
           bool                 bStatus = false;

           try
           {
              if (Args != null && Args.Objects != null && Args.Objects.Count > 0)
              {
                 // A missing Actions parameter leaves lActions at 0, which leads to the warning
                 // branch.
                 if ((ocParameter = Args.GetParameter(EOCCommandParameters.Actions)) != null)
                    lActions = ocParameter.AsLong();

                 if (lActions > 0)
                 {
                    foreach (COCObject O in Args.Objects)
                    {
                        if (O.GetMediaRecord() != null)
                        {
                            if (O.GetMediaRecord().GetMediaType() == EOCMediaTypes.Document)
                            {
                                cxL1Record = (CCxL1Record)O.GetMediaRecord();
                                // Pages are loaded on demand. Fill is called only when no children
                                // have been loaded yet.
                                if (cxL1Record.CxL2Records.Count == 0)
                                    cxL1Record.Fill();

                                // The scrubber setting decides whether only the first page or
                                // every page of the document is cleaned.
                                if (m_appSettings.ScrubberSettings.FirstPageOnly == true)
                                {
                                    if (cxL1Record.CxL2Records.Count > 0)
                                        Scrub(cxL1Record.CxL2Records[0], lActions);
                                }
                                else
                                {
                                    foreach (CCxL2Record cxL2Record in cxL1Record.CxL2Records)
                                    {
                                        Scrub(cxL2Record, lActions);
                                    }
                                }

                                // So we will reload when user clicks on the viewer tab...
                                O.State = EOCObjectStates.Processed;
                            }
                            else if (O.GetMediaRecord().GetMediaType() == EOCMediaTypes.Page)
                            {
                                // Unlike documents, a single page is marked Processed only when
                                // its scrub succeeded.
                                if (Scrub((CCxL2Record)O.GetMediaRecord(), lActions) == true)
                                {
                                    // So we will reload when user clicks on the viewer tab...
                                    O.State = EOCObjectStates.Processed;
                                 }
                            }
                        }
                    }
                    bStatus = true;
                 }
                 else
                 {
                    Warn("No actions defined for document cleanup");
                 }
              }
           }
           catch { }

           return bStatus;
       }
       /// <summary>
       /// Designer layout. The clip editor is docked to the bottom and the status bar sits at the
       /// bottom of the pane, but the viewer is not docked; RecalcLayout places it. The panels are
       /// added in the order Previous, Next, Status, and the Status panel springs to fill the
       /// remaining width.
       /// </summary>
       protected override void InitializeComponent()
       {
           this.components = new System.ComponentModel.Container();
           Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
           Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
           Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
           Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
           Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
           Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
           Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVMultimedia));
           COcxViewerSettings cOcxViewerSettings1 = new COcxViewerSettings();
           this.m_ctrlStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
           this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
           this.m_ctrlViewer = new RENLAREL.OblaRo.Controls.COCMultimediaCtrl();
           this.m_ctrlClipEditor = new RENLAREL.OblaRo.Controls.COCClipEditorCtrl();
           ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).BeginInit();
           this.SuspendLayout();
           // 
           // m_ctrlStatusBar
           // 
           appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
           appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
           appearance7.TextHAlignAsString = "Center";
           this.m_ctrlStatusBar.Appearance = appearance7;
           this.m_ctrlStatusBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
           this.m_ctrlStatusBar.ImageList = this.m_ctrlImages;
           this.m_ctrlStatusBar.Location = new System.Drawing.Point(0, 228);
           this.m_ctrlStatusBar.Name = "m_ctrlStatusBar";
           appearance70.Image = "Page-Left.png";
           appearance70.ImageHAlign = Infragistics.Win.HAlign.Center;
           ultraStatusPanel1.Appearance = appearance70;
           ultraStatusPanel1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
           ultraStatusPanel1.Key = RENLAREL.OblaRo.Views.CVMultimedia.STATUS_BAR_KEY_PREVIOUS;
           ultraStatusPanel1.MinWidth = 16;
           ultraStatusPanel1.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Button;
           ultraStatusPanel1.Width = 26;
           appearance71.Image = "Page-Right.png";
           appearance71.ImageHAlign = Infragistics.Win.HAlign.Center;
           ultraStatusPanel2.Appearance = appearance71;
           ultraStatusPanel2.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
           ultraStatusPanel2.Key = RENLAREL.OblaRo.Views.CVMultimedia.STATUS_BAR_KEY_NEXT;
           ultraStatusPanel2.MinWidth = 16;
           ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Button;
           ultraStatusPanel2.Width = 26;
           appearance73.ForeColor = System.Drawing.Color.Silver;
           ultraStatusPanel3.Appearance = appearance73;
           ultraStatusPanel3.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
           ultraStatusPanel3.Key = RENLAREL.OblaRo.Views.CVMultimedia.STATUS_BAR_KEY_STATUS;
           ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
           this.m_ctrlStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
           this.m_ctrlStatusBar.Size = new System.Drawing.Size(321, 23);
           this.m_ctrlStatusBar.TabIndex = 2;
           this.m_ctrlStatusBar.UseAppStyling = false;
           this.m_ctrlStatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
           this.m_ctrlStatusBar.WrapText = false;
           this.m_ctrlStatusBar.ButtonClick += new Infragistics.Win.UltraWinStatusBar.PanelEventHandler(this.OnStatusButtonClick);
           // 
           // m_ctrlImages
           // 
           this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
           this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
           this.m_ctrlImages.Images.SetKeyName(0, "Page-Right.png");
           this.m_ctrlImages.Images.SetKeyName(1, "Page-Left.png");
           // 
           // m_ctrlViewer
           // 
           this.m_ctrlViewer.AppSettings = null;
           this.m_ctrlViewer.AppViewId = 0;
           this.m_ctrlViewer.BackColor = System.Drawing.SystemColors.Control;
           this.m_ctrlViewer.ChildViewId = -1;
           this.m_ctrlViewer.EnableToolbar = true;
           this.m_ctrlViewer.Location = new System.Drawing.Point(21, 14);
           this.m_ctrlViewer.LockRange = true;
           this.m_ctrlViewer.Name = "m_ctrlViewer";
           cOcxViewerSettings1.CroppedZoom = false;
           cOcxViewerSettings1.ScreenMode = RENLAREL.OblaRo.OCX.EOcxViewerScreenModes.None;
           cOcxViewerSettings1.StandardScreenRatio = 1.3333333333333333D;
           cOcxViewerSettings1.WideScreenRatio = 1.7777777777777777D;
           this.m_ctrlViewer.OcxViewerSettings = cOcxViewerSettings1;
           this.m_ctrlViewer.PlayOnLoad = false;
           this.m_ctrlViewer.ShowToolbar = true;
           this.m_ctrlViewer.Size = new System.Drawing.Size(253, 100);
           this.m_ctrlViewer.TabIndex = 8;
           this.m_ctrlViewer.TreatmentSourceFile = "";
           // 
           // m_ctrlClipEditor
           // 
           this.m_ctrlClipEditor.AppSettings = null;
           this.m_ctrlClipEditor.AppViewId = 0;
           this.m_ctrlClipEditor.BackColor = System.Drawing.SystemColors.Control;
           this.m_ctrlClipEditor.ChildViewId = -1;
           this.m_ctrlClipEditor.CurrentPosition = -1;
           this.m_ctrlClipEditor.Dock = System.Windows.Forms.DockStyle.Bottom;
           this.m_ctrlClipEditor.FileSpec = "";
           this.m_ctrlClipEditor.Location = new System.Drawing.Point(0, 158);
           this.m_ctrlClipEditor.Name = "m_ctrlClipEditor";
           this.m_ctrlClipEditor.Size = new System.Drawing.Size(321, 70);
           this.m_ctrlClipEditor.TabIndex = 9;
           this.m_ctrlClipEditor.OCWaveformCtrlEvent += new RENLAREL.OblaRo.Controls.OCWaveformCtrlHandler(this.OnWaveformCtrlEvent);
           // 
           // CVMultimedia
           // 
           this.Controls.Add(this.m_ctrlViewer);
           this.Controls.Add(this.m_ctrlClipEditor);
           this.Controls.Add(this.m_ctrlStatusBar);
           this.Name = "CVMultimedia";
           this.Size = new System.Drawing.Size(321, 251);
           ((System.ComponentModel.ISupportInitialize)(this.m_ctrlStatusBar)).EndInit();
           this.ResumeLayout(false);

       }
       /// <summary>
       /// Passes the new application settings on to the viewer.
       /// </summary>
       protected override void OnAppSettingsChanged()
       {
           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
              m_ctrlViewer.AppSettings = this.AppSettings;
       }
       /// <summary>
       /// The viewer fills the width and gets whatever height remains above the status bar and the
       /// clip editor, when the editor is visible. Example: a pane 251 high with a 23-high status
       /// bar and a 70-high visible editor gives the viewer 251 - 93 = 158.
       /// </summary>
       protected override void RecalcLayout()
       {
           if (m_ctrlViewer == null)
              return;
           if (m_ctrlViewer.IsDisposed == true)
              return;

           if (m_ctrlStatusBar != null && m_ctrlStatusBar.IsDisposed == false)
           {
              // If there's a clip editor underneath...
              if (m_ctrlClipEditor != null && m_ctrlClipEditor.IsDisposed == false && m_ctrlClipEditor.Visible == true)
              {
                 m_ctrlViewer.SetBounds(0, 0, Width, Height - (m_ctrlStatusBar.Height + m_ctrlClipEditor.Height), BoundsSpecified.All);
              }
              else
              {
                 m_ctrlViewer.SetBounds(0, 0, Width, Height - m_ctrlStatusBar.Height, BoundsSpecified.All);
              }
           }
           else
           {
              // Otherwise use all of it...
              m_ctrlViewer.SetBounds(0, 0, Width, Height);
           }
       }
       /// <summary>
       /// Scene and link are cleared here because Unload leaves them in place, and records from the
       /// old database must not survive.
       /// </summary>
       protected override void OnDatabaseChanged()
       {
           m_cxScene    = null;
           m_cxLink     = null;

           Unload();
       }
       /// <summary>
       /// When the pane becomes visible, it either performs the deferred load or just refreshes the
       /// text and shows the scrubber toolbar. When it is hidden, playback stops and the scrubber
       /// toolbar is hidden. m_bReload is cleared even if View fails.
       /// </summary>
       protected override void OnPaneVisibleChanged()
       {
           if (PaneVisible == true)
           {
              if (m_bReload == true)
              {
                 View();
                 m_bReload = false;
              }
              else
              {
                 SetStatusText();
                 m_ctrlViewer.ProcessRequest(new COcxViewerReqArgs(EOcxViewerActions.ShowToolbarScrubber));
              }
           }
           else if (m_ctrlViewer != null)
           {
              m_ctrlViewer.Stop();
              m_ctrlViewer.ProcessRequest(new COcxViewerReqArgs(EOcxViewerActions.HideToolbarScrubber));
           }
       }
       /// <summary>
       /// After default processing, message 33 makes the parent take the selection.
       /// OnOcxViewerEvent posts this same value to this handle when the mouse moves over the
       /// viewer.
       /// </summary>
       protected override void DefWndProc(ref Message m)
       {
           base.DefWndProc (ref m);
           if (m.Msg == 33)
               this.Parent.Select();
       }
       /// <summary>
       /// Adds this view's two message texts after the base class has filled its own, and skips
       /// this when no formatter or string list exists.
       /// </summary>
       protected override void FillFormatter()
       {
           base.FillFormatter();
           if (m_errFormatter == null)
               return;
           if (m_errFormatter.FormatStrings == null)
               return;

           m_errFormatter.FormatStrings.Add("Exception while attempting to add a clip to the database.");
           m_errFormatter.FormatStrings.Add("Exception while attempting to update a clip in the database: barcode = %1");
       }
       /// <summary>
       /// The send and add commands need some active record. The screen-lock commands need only a
       /// live viewer. Any other command is disabled.
       /// </summary>
       private bool GetCommandEnabled(EMediaViewerCommands eCommand)
       {
           switch (eCommand)
           {
           case EMediaViewerCommands.OblaRoLive:
           case EMediaViewerCommands.AddToLiveNotebook:
           case EMediaViewerCommands.AddToActivePresentation:
              if (GetActiveRecord() == null)
                 return false;
              else
                 return true;

           case EMediaViewerCommands.LockNone:
           case EMediaViewerCommands.LockStandard:
           case EMediaViewerCommands.LockWide:
              return (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false);

           default:
              return false;
           }
       }
       /// <summary>
       /// Only the send-to-live command has a shortcut key; all others get Shortcut.None.
       /// </summary>
       private System.Windows.Forms.Shortcut GetUltraShortcut(EMediaViewerCommands eCommand)
       {
           switch (eCommand)
           {
           case EMediaViewerCommands.OblaRoLive:
              return System.Windows.Forms.Shortcut.F5;

           default:
              return System.Windows.Forms.Shortcut.None;
           }
       }
       /// <summary>
       /// Looks for a member whose ToString name matches the key exactly, case included. Example:
       /// "LockWide" gives LockWide, while "lockwide" or an unknown key gives Invalid.
       /// </summary>
       private EMediaViewerCommands GetCommand(string strKey)
       {
           Array                values;
           EMediaViewerCommands         eCommand;

           try
           {
              values = Enum.GetValues(typeof(EMediaViewerCommands));
              foreach (EMediaViewerCommands value in values)
              {
                 if (value.ToString() == strKey)
                 {
                    eCommand = value;
                    return eCommand;
                 }
              }
           }
           catch { }

           return EMediaViewerCommands.Invalid;
       }

       /// <summary>
       /// When a link is current, the scene that owns it is sent instead of the link. If that scene
       /// is null, nothing is sent. The Activate parameter is set to true on the Open command.
       /// </summary>
       private void OnCmdOblaRoLive()
       {
           COCCommandParameters     ocParameters = null;
           CCxCaseRecord      cxRecord = null;

           if (m_cxLink != null)
              cxRecord = m_cxScene;
           else
              cxRecord = GetActiveRecord();

           if (cxRecord != null)
           {
              ocParameters = new COCCommandParameters();
              ocParameters.Add(EOCCommandParameters.Activate, true);

              FireCommand(EOCCommands.Open, new COCObject(cxRecord), ocParameters);
           }
       }
       /// <summary>
       /// Uses the same choice of record as OnCmdOblaRoLive: the owning scene for a link, otherwise
       /// the active record.
       /// </summary>
       private void OnCmdAddToLiveNotebook()
       {
           CCxCaseRecord        cxRecord = null;

           if (m_cxLink != null)
              cxRecord = m_cxScene;
           else
              cxRecord = GetActiveRecord();

           if (cxRecord != null)
           {
              FireCommand(EOCCommands.AddToLiveNotebook, new COCObject(cxRecord));
           }
       }
       /// <summary>
       /// Uses the same choice of record as the other send commands and does nothing when none is
       /// found.
       /// </summary>
       private void OnCmdAddToActivePresentation()
       {
           CCxCaseRecord        cxRecord = null;

           if (m_cxLink != null)
              cxRecord = m_cxScene;
           else
              cxRecord = GetActiveRecord();

           if (cxRecord != null)
           {
              FireCommand(EOCCommands.AddToActivePresentation, new COCObject(cxRecord));
           }
       }
       /// <summary>
       /// Stores the mode in the settings object the viewer was given, then tells the viewer to
       /// re-read its settings.
       /// </summary>
       private void OnCmdScreenLockMode(EOcxViewerScreenModes eMode)
       {
           m_ocxViewerSettings.ScreenMode = eMode;
           if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
           {
              m_ctrlViewer.OnAfterSetViewerSettings(false);
           }
       }
       /// <summary>
       /// Precedence goes from the most specific record to the root: link, scene, L3, L2, and L1
       /// last, which may itself be null.
       /// </summary>
       private CCxCaseRecord GetActiveRecord()
       {
           if (m_cxLink != null)
              return m_cxLink;
           else if (m_cxScene != null)
              return m_cxScene;
           else if (m_cxL3Record != null)
              return m_cxL3Record;
           else if (m_cxL2Record != null)
              return m_cxL2Record;
           else
              return m_cxL1Record;
       }
       /// <summary>
       /// Any exception from a command is reported as a diagnostic and is not rethrown to the
       /// caller.
       /// </summary>
       private void OnCommand(EMediaViewerCommands eCommand)
       {
           try
           {
              switch (eCommand)
              {
              case EMediaViewerCommands.OblaRoLive:
                 OnCmdOblaRoLive();
                 break;

              case EMediaViewerCommands.AddToLiveNotebook:
                 OnCmdAddToLiveNotebook();
                 break;

              case EMediaViewerCommands.AddToActivePresentation:
                 OnCmdAddToActivePresentation();
                 break;

              case EMediaViewerCommands.LockNone:
                 OnCmdScreenLockMode(EOcxViewerScreenModes.None);
                 break;

              case EMediaViewerCommands.LockStandard:
                 OnCmdScreenLockMode(EOcxViewerScreenModes.Standard);
                 break;

              case EMediaViewerCommands.LockWide:
                 OnCmdScreenLockMode(EOcxViewerScreenModes.Wide);
                 break;
              }
           }
           catch (Exception E)
           {
              m_sysEventTrigger.FireDiagnostic(this, "OnCommand", "Ex: " + E.ToString());
           }
       }
       /// <summary>
       /// Falls back to None when the settings object is missing.
       /// </summary>
       private EOcxViewerScreenModes GetScreenMode()
       {
           if (m_ocxViewerSettings != null)
              return m_ocxViewerSettings.ScreenMode;
           else
              return EOcxViewerScreenModes.None;
       }
       /// <summary>
       /// Same effect as OnCmdScreenLockMode, but guarded by a null check on the settings object.
       /// </summary>
       private void SetScreenMode(EOcxViewerScreenModes eMode)
       {
           if (m_ocxViewerSettings != null)
           {
              m_ocxViewerSettings.ScreenMode = eMode;
              if (m_ctrlViewer != null)
              {
                 m_ctrlViewer.OnAfterSetViewerSettings(false);
              }
           }
       }
       /// <summary>
       /// Only Page records are scrubbed. The page is loaded through Activate first, which also
       /// returns true when the pane is hidden and nothing was loaded, and then the viewer scrubs
       /// whatever it holds. Exceptions give false.
       /// </summary>
       private bool Scrub(CCxL2Record cxPage, long lActions)
       {
           bool       bStatus = false;

           try
           {
              if (lActions > 0 && cxPage != null)
              {
                 if (cxPage.MediaType == EOCMediaTypes.Page)
                 {
                    if (Activate(new COCObject(cxPage), EOCAppViews.MediaViewer, -1))
                    {
                       bStatus = m_ctrlViewer.Scrub(lActions);
                    }
                 }                 
              }
           }
           catch {}

           return bStatus;
       }
       /// <summary>
       /// Status bar buttons navigate silently, so a click with no neighbour does not beep.
       /// </summary>
       private void OnStatusButtonClick(object sender, Infragistics.Win.UltraWinStatusBar.PanelEventArgs e)
       {
           if (e.Panel.Key == STATUS_BAR_KEY_NEXT)
           {
              Navigate(true, true);
           }
           else if (e.Panel.Key == STATUS_BAR_KEY_PREVIOUS)
           {
              Navigate(false, true);
           }
       }
       /// <summary>
       /// Computed lazily, only when a whole Document or AudioVisual record is shown with no L2
       /// selected: the next record is then the second child, since the first is the one on screen.
       /// The result stays cached until SetRecords or Unload replaces it. An exception resets it to
       /// null.
       /// </summary>
       private CCxCaseRecord GetCxNext()
       {
           try
           {
              if (m_cxNext == null && m_cxL1Record != null && m_cxL2Record == null)
              {
                 if (m_cxL1Record.MediaType == EOCMediaTypes.Document || m_cxL1Record.MediaType == EOCMediaTypes.AudioVisual)
                 {
                    if (m_cxL1Record.CxL2Records.Count == 0)
                        m_cxL1Record.Fill();

                    if (m_cxL1Record.CxL2Records.Count > 1)
                        m_cxNext = m_cxL1Record.CxL2Records[1];
                 }
              }
           }
           catch
           {
              m_cxNext = null;
           }

           return m_cxNext;
       }
       /// <summary>
       /// No lazy computation here. A whole document being shown is taken to be its first child,
       /// which has no predecessor.
       /// </summary>
       private CCxCaseRecord GetCxPrevious()
       {
           return m_cxPrevious;
       }
       /// <summary>
       /// Next is enabled when a neighbour is cached, or when a whole Document or AudioVisual
       /// record has more than one child, in which case GetCxNext would find one. ChildCount is
       /// used so the children do not have to be loaded just to set the button state.
       /// </summary>
       private void EnableNavigatorButtons()
       {
           bool   bEnable = false;

           try
           {
              if (m_ctrlStatusBar != null && m_ctrlStatusBar.IsDisposed == false)
              {
                 if (m_cxNext != null)
                 {
                    bEnable = true;
                 }
                 else if (m_cxL1Record != null && m_cxL2Record == null)
                 {
                    if (m_cxL1Record.MediaType == EOCMediaTypes.Document || m_cxL1Record.MediaType == EOCMediaTypes.AudioVisual)
                       bEnable = (m_cxL1Record.ChildCount > 1 ? true : false);
                 }

                 m_ctrlStatusBar.Panels[STATUS_BAR_KEY_PREVIOUS].Enabled = (m_cxPrevious == null ? false : true);
                 m_ctrlStatusBar.Panels[STATUS_BAR_KEY_NEXT].Enabled = bEnable;
              }
           }
           catch { }
       }
       /// <summary>
       /// Asks the host asynchronously to activate the neighbour and select it (SetCurSel). Without
       /// a neighbour it beeps, unless bSilent is set.
       /// </summary>
       private void Navigate(bool bNext, bool bSilent)
       {
           COCCommandParameters     ocParameters = null;
           CCxCaseRecord      cxRecord = null;

           if (bNext == true)
              cxRecord = GetCxNext();
           else
              cxRecord = GetCxPrevious();

           if (cxRecord != null)
           {
              ocParameters = new COCCommandParameters();
              ocParameters.Add(EOCCommandParameters.SetCurSel, true);

              FireAsyncCommand(EOCCommands.Activate, new COCObject(cxRecord), ocParameters);
           }
           else if (bSilent == false)
           {
              User.MessageBeep(0);
           }
       }
       /// <summary>
       /// The editor is shown only for a plain AudioVisual record, never for a presentation scene.
       /// The layout is recalculated only when the visibility actually changes.
       /// </summary>
       private void SetClipEditorVisible()
       {
           bool   bVisible = false;

           try
           {
              // If it's an audio/visual clip we can edit...
              if (m_cxScene == null && m_cxL1Record != null && m_cxL1Record.MediaType == EOCMediaTypes.AudioVisual)
                 bVisible = true;

              if (m_ctrlClipEditor != null && m_ctrlClipEditor.Visible != bVisible)
              {
                 m_ctrlClipEditor.Visible = bVisible;
                 RecalcLayout();
              }
           }
           catch { }
       }
       /// <summary>
       /// Uses the selected segment, or else the first segment after loading children on demand. A
       /// segment whose file is missing is dropped. With a file, the editor's source range is the
       /// whole segment, its clip extents come from the current clip or else the whole segment, and
       /// its cursor follows the viewer's position. Otherwise the editor is unloaded.
       /// </summary>
       private void LoadClipEditor()
       {
           string              strFileSpec = "";
           CCxL2Record   cxL2Record = null;

           try
           {
              if (m_cxScene == null && m_cxL1Record != null && m_cxL1Record.MediaType == EOCMediaTypes.AudioVisual)
              {
                 if ((cxL2Record = m_cxL2Record) == null)
                 {
                     if (m_cxL1Record.CxL2Records == null || m_cxL1Record.CxL2Records.Count == 0)
                        m_cxL1Record.Fill();

                     if (m_cxL1Record.CxL2Records != null && m_cxL1Record.CxL2Records.Count > 0)
                        cxL2Record = m_cxL1Record.CxL2Records[0];
                 }
                 if (cxL2Record != null)
                 {
                    strFileSpec = cxL2Record.GetFileSpec();
                    // An empty file spec passes this check, but the Length test below still sends
                    // it to the Unload branch.
                    if (strFileSpec.Length > 0 && File.Exists(strFileSpec) == false)
                    {
                       cxL2Record = null;
                       strFileSpec = "";
                    }
                 }
              }

              if (strFileSpec.Length > 0 && cxL2Record != null)
              {
                 if (m_ctrlClipEditor.SetFileSpec(strFileSpec) == true)
                 {
                    m_ctrlClipEditor.SetSourceRange(cxL2Record.Start, cxL2Record.Stop);

                    // Set the bounds of the clip...
                    if (m_cxL3Record != null)
                       m_ctrlClipEditor.SetClipExtents(m_cxL3Record.StartTime, m_cxL3Record.StopTime);
                    else
                       m_ctrlClipEditor.SetClipExtents(cxL2Record.Start, cxL2Record.Stop);

                    // And the current position
                    m_ctrlClipEditor.CurrentPosition = m_ctrlViewer.OcxPosition;
                 }
              }
              else
              {
                 m_ctrlClipEditor.Unload();
              }
           }
           catch { }
       }
       /// <summary>
       /// The first failing condition decides the warning. The query path passes false, so it never
       /// shows a dialog; the save action passes true.
       /// </summary>
       private bool CheckSaveClipEnabled(bool bWarnUser)
       {
           string   strWarning = "";

           if (m_cxL1Record == null || m_cxL2Record == null)
              strWarning = "Unable to locate the audio-visual segment for the new clip.";
           else if (m_cxL1Record.MediaType != EOCMediaTypes.AudioVisual)
              strWarning = "Only audio-visual clips can be created here.";
           else if (m_cxScene != null)
              strWarning = "Unable to add presentation scenes from this view.";

           if (strWarning.Length > 0)
           {
              if (bWarnUser == true)
                 MessageBox.Show(strWarning, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
           }

           return (strWarning.Length == 0);
       }
       /// <summary>
       /// Same pattern as CheckSaveClipEnabled, but it also requires an L3 clip record to be
       /// selected.
       /// </summary>
       private bool CheckUpdateClipEnabled(bool bWarnUser)
       {
           string   strWarning = "";

           if (m_cxL1Record == null || m_cxL2Record == null || m_cxL3Record == null)
              strWarning = "Unable to locate the clip record to be updated.";
           else if (m_cxL1Record.MediaType != EOCMediaTypes.AudioVisual)
              strWarning = "Only audio-visual clips can be updated here.";
           else if (m_cxScene != null)
              strWarning = "Video editor view should be used to tune presentation clips";

           if (strWarning.Length > 0)
           {
              if (bWarnUser == true)
                 MessageBox.Show(strWarning, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
           }

           return (strWarning.Length == 0);
       }
       /// <summary>
       /// Describes the new clip as an XML designation holding the times, with NoScene set,
       /// attached as a source object under the segment, and fires Add. A clip record is returned
       /// only if the source object carries a Clip record after the command. On an exception, an
       /// error is fired and null is returned. ocParameters stays null when bActivate is false.
       /// </summary>
       private CCxL3Record AddClip(CCxL2Record cxL2Record, double dStartTime, double dStopTime, bool bActivate)
       {
           CCxL3Record        cxL3Record = null;
           COCXmlDesignation xmlDesignation = null;
           COCObject          ocClip = null;
           COCObject          ocSource = null;
           COCCommandParameters ocParameters = null;

           try
           {
              xmlDesignation = new COCXmlDesignation();
              m_sysEventTrigger.Attach(xmlDesignation.SysEventTrigger);
              xmlDesignation.StartTime   = dStartTime;
              xmlDesignation.StopTime    = dStopTime;
              xmlDesignation.StartTuned  = false;
              xmlDesignation.StopTuned   = false;
              xmlDesignation.HasText     = false;
              xmlDesignation.ScrollText  = false;
              xmlDesignation.NoScene     = true;

              ocClip = new COCObject(cxL2Record);
              ocSource = new COCObject();
              ocSource.XmlDesignation = xmlDesignation;
              ocClip.SourceObjects.Add(ocSource);

              if (bActivate == true)
              {
                 ocParameters = new COCCommandParameters();
                 ocParameters.Add(new COCCommandParameter(EOCCommandParameters.Activate, true));
              }

              FireCommand(EOCCommands.Add, ocClip, ocParameters);

              // The source object's media record is read only after FireCommand has returned.
              if (ocSource.GetMediaRecord() != null && ocSource.MediaType == EOCMediaTypes.Clip)
                 cxL3Record = (CCxL3Record)ocSource.GetMediaRecord();
           }
           catch (Exception E)
           {
              m_sysEventTrigger.FireError(this, "AddClip", m_errFormatter.Message(EF_ADD_CLIP_EX), E);
           }

           return cxL3Record;
       }
       /// <summary>
       /// The new times are written into the record itself before Update is fired. If the command
       /// fails, the in-memory record still keeps the new times.
       /// </summary>
       private bool UpdateClip(CCxL3Record cxClip, double dStartTime, double dStopTime)
       {
           bool          bStatus = false;
           COCObject     ocObject = null;

           try
           {
              cxClip.StartTime = dStartTime;
              cxClip.StopTime = dStopTime;

              ocObject = new COCObject(cxClip);

              bStatus = FireCommand(EOCCommands.Update, ocObject);
           }
           catch (Exception E)
           {
              // The barcode is passed as the message argument, or the text "null" when there is no
              // clip.
              m_sysEventTrigger.FireError(this, "UpdateClip", m_errFormatter.Message(EF_UPDATE_CLIP_EX, cxClip != null ? cxClip.GetBarcode() : "null"), E);
           }

           return bStatus;
       }
       /// <summary>
       /// The text is empty when no L1 record is loaded. The if/else chain after the link line
       /// always assigns a value, so the panel shows the scene text when a scene is set, and
       /// otherwise the barcode of the deepest of L3, L2 and L1.
       /// </summary>
       private void SetStatusText()
       {
           string     strText = "";

           try
           {
              if (m_ctrlStatusBar != null && m_ctrlStatusBar.IsDisposed == false)
              {
                 if (m_cxL1Record != null)
                 {
                    if (m_cxLink != null)
                        strText = m_cxLink.GetText();

                    if (m_cxScene != null)
                        strText = m_cxScene.GetText();
                    else if (m_cxL3Record != null)
                    {
                        if (m_cxL3Record.MediaType == EOCMediaTypes.Clip && m_cxL3Record.NoScene)
                            strText = m_cxL3Record.GetText(EOCTextModes.Barcode);
                        else
                            strText = m_cxL3Record.GetText(EOCTextModes.Barcode);
                    }
                    else if (m_cxL2Record != null)
                        strText = m_cxL2Record.GetText(EOCTextModes.Barcode);
                    else
                        strText = m_cxL1Record.GetText(EOCTextModes.Barcode);

                 }

                 m_ctrlStatusBar.Panels[STATUS_BAR_KEY_STATUS].Text = strText;
              }
           }
           catch { }
       }
       /// <summary>
       /// Clears the viewer, the L1 to L3 records and the neighbours, then refreshes the text, the
       /// buttons and the clip editor. It returns false only if an exception occurs.
       /// </summary>
       private bool Unload()
       {
           bool       bStatus = false;

           try
           {
              if (m_ctrlViewer != null && m_ctrlViewer.IsDisposed == false)
              {
                 m_ctrlViewer.Unload();
              }

              m_cxL1Record = null;
              m_cxL2Record = null;
              m_cxL3Record = null;

              m_cxNext     = null;
              m_cxPrevious = null;

              SetStatusText();
              EnableNavigatorButtons();
              SetClipEditorVisible();

              bStatus = true;
           }
           catch { }

           return bStatus;
       }
       /// <summary>
       /// Resolves the object into local variables, then copies each one into its field only when
       /// it differs by reference. Neighbours, navigator buttons and clip-editor visibility are
       /// refreshed only on a change, and the return value says whether anything changed. There are
       /// three cases: a link (L4), a presentation, and a plain record hierarchy.
       /// </summary>
       private bool SetRecords(COCObject O)
       {
           CCxL1Record  cxL1Record = (CCxL1Record)O.IL1Record;
           CCxL2Record  cxL2Record = (CCxL2Record)O.IL2Record;
           CCxL3Record  cxL3Record = (CCxL3Record)O.IL3Record;
           CCxL4Record  cxL4Record = (CCxL4Record)O.IL4Record;

           CCxL2Record  cxScene = null;
           CCxL4Record  cxLink = null;
           CCxCaseRecord cxNext = null;
           CCxCaseRecord cxPrevious = null;

           bool       bChange = false;
           int        iIndex = 0;

           // A link shows its source. An L3 source brings in its parent L2 and L1, and an L2
           // source brings in its L1. A source with no parent, or at any other level, clears
           // everything, including the link and the scene.
           if (cxL4Record != null)
           {
              cxLink = cxL4Record;
              // Requires O.ParentObject to be set whenever the object carries an L4 record.
              if (O.ParentObject.MediaType == EOCMediaTypes.Scene)
                 cxScene = (CCxL2Record)O.ParentObject.GetMediaRecord();

              if (cxL4Record.GetSource() != null)
              {
                 if (cxLink.GetSource().GetMediaLevel() == EOCMediaLevels.L3)
                 {
                    cxL3Record = (CCxL3Record)cxLink.GetSource();
                    cxL2Record = cxL3Record.CxL2;
                    if (cxL2Record != null)
                    {
                       cxL1Record = cxL2Record.CxL1;
                    }
                    else
                    {
                       cxL1Record = null;
                       cxL2Record = null;
                       cxL3Record = null;
                       cxL4Record = null;
                       cxScene = null;
                       cxLink = null;
                    }
                 }
                 else if (cxLink.Source.GetMediaLevel() == EOCMediaLevels.L2)
                 {
                    cxL3Record = null;
                    cxL2Record = (CCxL2Record)cxLink.GetSource();
                    cxL1Record = cxL2Record.CxL1;

                    if (cxL1Record == null)
                    {
                       cxL2Record = null;
                       cxScene = null;
                       cxLink = null;
                    }
                 }
                 else
                 {
                    cxL1Record = null;
                    cxL2Record = null;
                    cxL3Record = null;
                    cxScene = null;
                    cxLink = null;
                 }
              }
              else
              {
                 cxL1Record = null;
                 cxL2Record = null;
                 cxL3Record = null;
              }

              if (cxLink != null)
              {
                  // Neighbours are the link's siblings under its L3. Example: with the siblings
                  // [a, b, c] and the link b, previous is a and next is c.
                  iIndex = cxLink.CxL3.GetCxChildren().IndexOf(cxLink);
                  if (iIndex > 0)
                      cxPrevious = cxLink.CxL3.GetCxChildren()[iIndex - 1];

                  if ((iIndex + 1) < (cxLink.CxL3.GetCxChildren().Count))
                      cxNext = cxLink.CxL3.GetCxChildren()[iIndex + 1];
              }
           }
           else if (cxL1Record != null && cxL1Record.MediaType == EOCMediaTypes.Presentation)
           {
              // With no scene chosen, the presentation opens at its first scene, loading the
              // children first if needed.
              if (cxL2Record == null)
              {
                 if (cxL1Record.CxL2Records.Count == 0)
                    cxL1Record.Fill();

                 if (cxL1Record.CxL2Records.Count > 0)
                    cxL2Record = cxL1Record.CxL2Records[0];
              }

              // The scene is then resolved to its source, just as a link is above. A scene without
              // a source clears L1 and L2.
              if (cxL2Record != null && cxL2Record.GetSource() != null)
              {
                 cxScene = cxL2Record;

                 if (cxL2Record.GetSource().GetMediaLevel() == EOCMediaLevels.L3)
                 {
                    cxL3Record = (CCxL3Record)cxL2Record.GetSource();
                    cxL2Record = cxL3Record.CxL2;
                    if (cxL2Record != null)
                    {
                       cxL1Record = cxL2Record.CxL1;
                    }
                    else
                    {
                       cxL1Record = null;
                       cxL2Record = null;
                       cxL3Record = null;
                       cxScene = null;
                    }
                 }
                 else if (cxL2Record.GetSource().GetMediaLevel() == EOCMediaLevels.L2)
                 {
                    cxL3Record = null;
                    cxL2Record = (CCxL2Record)cxL2Record.GetSource();
                    cxL1Record = cxL2Record.CxL1;
                    if (cxL1Record == null)
                    {
                       cxL2Record = null;
                       cxScene = null;
                    }
                 }
                 else
                 {
                    cxL1Record = null;
                    cxL2Record = null;
                    cxL3Record = null;
                    cxScene = null;
                 }

                 if (cxScene != null)
                 {
                     // Neighbours are the scenes of the presentation that owns the scene.
                     iIndex = cxScene.CxL1.CxL2Records.IndexOf(cxScene);
                     if (iIndex > 0)
                         cxPrevious = cxScene.CxL1.CxL2Records[iIndex - 1];
                     if ((iIndex + 1) < (cxScene.CxL1.CxL2Records.Count))
                         cxNext = cxScene.CxL1.CxL2Records[iIndex + 1];
                 }
              }
              else
              {
                 cxL1Record = null;
                 cxL2Record = null;
              }
           }
           else if (cxL1Record != null)
           {
              if (cxL2Record != null && cxL3Record != null)
              {
                 // A clip inside a segment steps only through the segment's unbounded clips. Any
                 // other L3 steps through all of its parent's L3 records.
                 if (cxL2Record.MediaType == EOCMediaTypes.Segment && cxL3Record.MediaType == EOCMediaTypes.Clip)
                 {
                    CCxCaseRecords      aDocuments = new CCxCaseRecords();

                    foreach (CCxL3Record cxDocument in cxL2Record.CxL3Records)
                    {
                       if (cxDocument.IsUnboundedClip == true)
                       {
                          aDocuments.AddList(cxDocument);
                       }
                    }
                    if (aDocuments.Count > 0)
                    {
                       iIndex = aDocuments.IndexOf(cxL3Record);
                       if (iIndex > 0)
                           cxPrevious = aDocuments[iIndex - 1];
                       if ((iIndex + 1) < (aDocuments.Count))
                           cxNext = aDocuments[iIndex + 1];

                       // The temporary list is used only to find neighbours.
                       aDocuments.Clear();
                    }
                 }
                 else
                 {
                     iIndex = cxL2Record.CxL3Records.IndexOf(cxL3Record);
                     if (iIndex > 0)
                         cxPrevious = cxL2Record.CxL3Records[iIndex - 1];
                     if ((iIndex + 1) < (cxL2Record.CxL3Records.Count))
                         cxNext = cxL2Record.CxL3Records[iIndex + 1];
                 }
              }
              else if (cxL2Record != null)
              {
                  // An L2 selection steps through its L1's children. An L1 selection gets no
                  // neighbours here; GetCxNext finds them later.
                  iIndex = cxL1Record.CxL2Records.IndexOf(cxL2Record);
                  if (iIndex > 0)
                      cxPrevious = cxL1Record.CxL2Records[iIndex - 1];
                  if ((iIndex + 1) < (cxL1Record.CxL2Records.Count))
                      cxNext = cxL1Record.CxL2Records[iIndex + 1];
              }
           }

           // Handle composite media types
           if (cxL1Record != null && COCMediaTypes.IsCompositeMedia(cxL1Record.MediaType) == true)
           {
              m_bCompositeMedia = true;
              if (cxL2Record == null)
              {
                 if (cxL1Record.CxL2Records.Count == 0)
                    cxL1Record.Fill();

                 if (cxL1Record.CxL2Records.Count > 0)
                    cxL2Record = cxL1Record.CxL2Records[0];
                    if (cxL1Record.CxL2Records.Count > 1)
                        cxNext = cxL1Record.CxL2Records[1];
              }
           }
           else
           {
              m_bCompositeMedia = false;
           }

           // Reference comparison: a different object for the same record still counts as a change
           // and triggers a reload.
           if (!object.ReferenceEquals(cxL1Record, m_cxL1Record))
           {
              m_cxL1Record = cxL1Record;
              bChange = true;
           }
           if (!object.ReferenceEquals(cxL2Record, m_cxL2Record))
           {
              m_cxL2Record = cxL2Record;
              bChange = true;
           }
           if (!object.ReferenceEquals(cxL3Record, m_cxL3Record))
           {
              m_cxL3Record = cxL3Record;
              bChange = true;
           }
           if (!object.ReferenceEquals(cxScene, m_cxScene))
           {
              m_cxScene = cxScene;
              bChange = true;
           }
           if (!object.ReferenceEquals(cxLink, m_cxLink))
           {
              m_cxLink = cxLink;
              bChange = true;
           }

           // Update...
           if (bChange == true)
           {
              // Neighbours are replaced only on a change. Re-activating the same selection keeps
              // any next record that GetCxNext found lazily.
              m_cxNext = cxNext;
              m_cxPrevious = cxPrevious;

              EnableNavigatorButtons();
              SetClipEditorVisible();
           }

           return bChange;
       }
       /// <summary>
       /// Chooses the file and viewing type, waits briefly for the file to appear, then shows
       /// images and pages with View or plays media with Play. An empty file spec, or a deposition
       /// without a clip, ends in Unload, which returns true. A missing image file or treatment
       /// source shows an error and returns false.
       /// </summary>
       private bool View()
       {
           string     strFileSpec = "";
           string     strTreatmentSource = "";
           double     dViewerMarkIn = 0;
           double     dViewerMarkOut = 0;
           EOCMediaTypes     eViewMediaType = 0;
           string     strMessage = "";
           bool       bStatus = false;
           bool       bIsUnsynchedDesignation = false;

           if (m_cxL1Record == null)
              return false;

           if (m_caseDatabase == null)
              return false;

           if (m_ctrlViewer == null)
              return false;

           if (m_cxL3Record != null)
           {
              // Clips and designations play their parent segment's file, limited by the clip's
              // limit record when it has one.
              if (m_cxL3Record.MediaType == EOCMediaTypes.Clip || m_cxL3Record.MediaType == EOCMediaTypes.Designation)
              {
                 eViewMediaType = EOCMediaTypes.Segment;
                 strFileSpec = m_caseDatabase.GetFileSpec(m_cxL3Record.CxL2);

                 if (m_cxL3Record.GetCxLimit() != null)
                 {
                    dViewerMarkIn = m_cxL3Record.GetCxLimit().Start;
                    dViewerMarkOut = m_cxL3Record.GetCxLimit().Stop;
                 }

                 // Unsynched designations do not have a media...
                 bIsUnsynchedDesignation = m_cxL3Record.GetIsUnsynchedDesignation();
              }
              else
              {
                 // Other L3 records, such as treatments, display their own file, with the parent
                 // page's file given to the viewer as the treatment source.
                 eViewMediaType = m_cxL3Record.MediaType;
                 strFileSpec = m_caseDatabase.GetFileSpec(m_cxL3Record);
                 strTreatmentSource = m_caseDatabase.GetFileSpec(m_cxL3Record.CxL2);
              }
           }
           else if (m_cxL2Record != null)
           {
              eViewMediaType = m_cxL2Record.MediaType;;
              strFileSpec = m_caseDatabase.GetFileSpec(m_cxL2Record);

              if (m_cxL2Record.MediaType == EOCMediaTypes.Segment)
              {
                 if (m_cxL2Record.GetCxLimit() != null)
                 {
                    dViewerMarkIn = m_cxL2Record.GetCxLimit().Start;
                    dViewerMarkOut = m_cxL2Record.GetCxLimit().Stop;
                 }
              }
              else if (m_cxL2Record.MediaType == EOCMediaTypes.Scene)
              {
                 // A scene is viewed as the type of its source rather than as a scene.
                 eViewMediaType = m_cxL2Record.SourceType;
              }
           }
           else
           {
              eViewMediaType = m_cxL1Record.MediaType;
              strFileSpec = m_caseDatabase.GetFileSpec(m_cxL1Record);
           }

           if (strFileSpec == null || strFileSpec.Length == 0)
           {
              return Unload();
           }
           else
           {
              SetStatusText();

              // A deposition is played only through a clip or designation, never as a whole.
              if (m_cxL1Record.MediaType == EOCMediaTypes.Deposition && m_cxL3Record == null)
              {
                 return Unload();
              }
           }

           // The server may take a second or two to create the document...
           for (int i = 0; i < 4; i++)
           {
              if (File.Exists(strFileSpec) == true)
                 break;

              Thread.Sleep(500);
           }

           if (File.Exists(strFileSpec) == false)
           {
              // A missing segment file does not stop the load. Only the toolbar is disabled, so
              // unsynched designations can still be shown.
              if (eViewMediaType == EOCMediaTypes.Segment)
              {
                 m_ctrlViewer.EnableToolbar = false;
              }
              else
              {
                 m_ctrlViewer.Unload();

                 strMessage = string.Format("Unable to locate {0} to load the viewer", strFileSpec);
                 MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                 return false;
              }
           }
           else
           {
              m_ctrlViewer.EnableToolbar = true;
           }

           if (strTreatmentSource.Length > 0 && File.Exists(strTreatmentSource) == false)
           {
              m_ctrlViewer.Unload();

              strMessage = string.Format("Unable to locate {0} to load the treatment's source file", strTreatmentSource);
              MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              return false;
           }

           switch (eViewMediaType)
           {
           case EOCMediaTypes.Page:
           case EOCMediaTypes.Treatment:
           case EOCMediaTypes.Document:
              m_ctrlViewer.TreatmentSourceFile = strTreatmentSource;
              // The second argument is 1 for single media and 0 for composite media.
              if (m_ctrlViewer.View(strFileSpec, !m_bCompositeMedia ? 1 : 0))
              {
                 m_ctrlViewer.ProcessRequest(new COcxViewerReqArgs(EOcxViewerActions.ShowToolbarScrubber));
                 bStatus = true;
              }
              else
              {
                 bStatus = false;
              }
              // Still images never use the clip editor.
              m_ctrlClipEditor.Unload();
              break;

           case EOCMediaTypes.Segment:
           case EOCMediaTypes.AudioVisual:
           case EOCMediaTypes.Deposition:
              // An unsynched designation has no media, so it counts as shown without playing
              // anything.
              if (bIsUnsynchedDesignation == true)
              {
                 bStatus = true;
                 m_ctrlClipEditor.Unload();
              }
              else
              {
                 if (m_ctrlViewer.Play(strFileSpec, dViewerMarkIn, dViewerMarkOut))
                 {
                    bStatus = true;
                 }
                 else
                 {
                    bStatus = false;
                 }
                 // The clip editor is reloaded after every play attempt, whether or not playback
                 // started.
                 LoadClipEditor();
              }
              break;

           default:
              bStatus = false;
              break;
           }

           return bStatus;
       }
       /// <summary>
       /// Viewer actions are routed to handlers. Enable queries set Args.QueryResult. The
       /// availability query makes SaveClip and UpdateClip available only while the clip editor is
       /// visible. Actions and events not listed here leave Args unchanged.
       /// </summary>
       private void OnOcxViewerEvent(object O, COcxViewerEventArgs Args)
       {
           switch (Args.Event)
           {
           case EOcxViewerEvents.Action:
              switch (Args.Action)
              {
              case EOcxViewerActions.SaveTreatment:
                 OnOcxSaveTreatment(Args);
                 break;

              case EOcxViewerActions.UpdateTreatment:
                 OnOcxUpdateTreatment(Args);
                 break;

              case EOcxViewerActions.SaveClip:
                 OnOcxSaveClip(Args);
                 break;

              case EOcxViewerActions.UpdateClip:
                 OnOcxUpdateClip(Args);
                 break;

              case EOcxViewerActions.RotateImage:
              case EOcxViewerActions.ScrubImage:
                 OnOcxModifiedImage(Args);
                 break;

              case EOcxViewerActions.NavPageFirst:
              case EOcxViewerActions.NavPageLast:
              case EOcxViewerActions.NavPageNext:
              case EOcxViewerActions.NavPagePrevious:
              case EOcxViewerActions.NavPageGoTo:
                 OnOcxNavigate(Args);
                 break;
              }
              break;

           case EOcxViewerEvents.QueryActionEnabled:
              switch (Args.Action)
              {
              case EOcxViewerActions.SaveTreatment:
                 OnOcxQuerySaveTreatmentEnabled(Args);
                 break;

              case EOcxViewerActions.UpdateTreatment:
                 OnOcxQueryUpdateTreatmentEnabled(Args);
                 break;

              case EOcxViewerActions.RotateImage:
                 OnOcxQueryRotateImage(Args);
                 break;

              case EOcxViewerActions.SaveClip:
                 Args.QueryResult = CheckSaveClipEnabled(false);
                 break;

              case EOcxViewerActions.UpdateClip:
                 Args.QueryResult = CheckUpdateClipEnabled(false);
                 break;
              }
              break;

           case EOcxViewerEvents.QueryActionAvailable:
              switch (Args.Action)
              {
              case EOcxViewerActions.SaveClip:
              case EOcxViewerActions.UpdateClip:
                 if (m_ctrlClipEditor != null && m_ctrlClipEditor.Visible == true)
                    Args.QueryResult = true;
                 else
                    Args.QueryResult = false;
                 break;
              }
              break;

           case EOcxViewerEvents.ControlMouseMove:
              // Posted rather than sent, so DefWndProc handles it after the current mouse event.
              User.PostMessage(Handle, 33, 0, 0);
              break;

           case EOcxViewerEvents.SendToLive:
              if (GetCommandEnabled(EMediaViewerCommands.OblaRoLive) == true)
              {
                 OnCmdOblaRoLive();
              }
              break;

           case EOcxViewerEvents.ModifiedOcxSettings:
              if (m_ctrlViewer != null)
                 m_ctrlViewer.OnAfterSetViewerSettings(false);
              break;

           // Keeps the clip editor's cursor in step with playback, but only while the editor is
           // visible.
           case EOcxViewerEvents.PositionChange:
              if (m_ctrlClipEditor.Visible == true)
              {
                 m_ctrlClipEditor.CurrentPosition = m_ctrlViewer.OcxPosition;
              }
              break;

           case EOcxViewerEvents.EventClick:
              break;

           case EOcxViewerEvents.OnError:
              break;

           default:
              break;
           }
       }
       /// <summary>
       /// Dragging the current-position marker cues the viewer, both when the drag starts and when
       /// it ends. Start and stop marker drags are ignored here. Any exception is shown in a
       /// message box.
       /// </summary>
       private void OnWaveformCtrlEvent(object sender, COCWaveformCtrlArgs e)
       {
           try
           {
              switch (e.Event)
              {
              case EOCWaveformEvents.EndMarkerDrag:
                 switch (e.Marker)
                 {
                  // Scene Marker: Seek
                 case EOCWaveformMarkers.CurrentPosition:
                    m_ctrlViewer.Cue(e.Position);
                    break;

                 case EOCWaveformMarkers.StartPosition:
                    // Do nothing -- We assume double-click is always associated with mouse-up
                    break;

                 case EOCWaveformMarkers.StopPosition:
                    // Do nothing -- We assume double-click is always associated with mouse-up
                    break;
                 }
                 break;

              case EOCWaveformEvents.BeginMarkerDrag:
                 switch (e.Marker)
                 {
                  // Scene Marker: Seek
                 case EOCWaveformMarkers.CurrentPosition:
                    m_ctrlViewer.Cue(e.Position);
                    break;

                 case EOCWaveformMarkers.StartPosition:
                    // Do nothing -- we are using left-click instead of double-click to avoid the
                    // video going into fast forward mode, as it does when it's playing and a double-click is received for a
                    // scene marker.
                    break;

                 case EOCWaveformMarkers.StopPosition:
                    // Do nothing -- Click is always pared with up...
                    break;
                 }
                 break;
              }
           }
           catch (Exception E)
           {
              MessageBox.Show(E.ToString());
           }
       }
       /// <summary>
       /// For AudioVisual and Deposition records, a double-click pauses playback if it is running
       /// and resumes it from the Loaded, Stopped or Paused state. All other media and states are
       /// ignored.
       /// </summary>
       private void OnMouseDblClick(object sender, System.Windows.Forms.MouseEventArgs e)
       {
           if (m_cxL1Record == null)
              return;
           if (m_ctrlViewer == null)
              return;
           if (m_ctrlViewer.IsDisposed == true)
              return;

           switch (m_cxL1Record.MediaType)
           {
           case EOCMediaTypes.AudioVisual:
           case EOCMediaTypes.Deposition:
              switch (m_ctrlViewer.OcxState)
              {
              case EOcxViewerStates.Playing:
                 m_ctrlViewer.Pause();
                 break;

              case EOcxViewerStates.Loaded:
              case EOcxViewerStates.Stopped:
              case EOcxViewerStates.Paused:
                 m_ctrlViewer.Resume();
                 break;
              }
              break;
           }
       }
       /// <summary>
       /// Attaches the treatment image written by the viewer to the current page, or to the first
       /// page after Fill succeeds, and fires Add with Activate set. It then deletes the written
       /// file, ignoring any failure to delete it.
       /// </summary>
       private void OnOcxSaveTreatment(COcxViewerEventArgs Args)
       {
           string[]     aSourceFiles = new string[1];
           COCSourceFolder ocFolder = null;
           COCObject     ocObject = null;
           COCCommandParameters ocParameters = null;

           if (m_cxL1Record == null)
              return;

           // Fill is called before the children are read, and its result must be true for the
           // first page to be used.
           if (m_cxL2Record == null && m_cxL1Record.Fill() && m_cxL1Record.CxL2Records != null && m_cxL1Record.CxL2Records.Count > 0)
              m_cxL2Record = m_cxL1Record.CxL2Records[0];

           if (m_cxL2Record == null)
              return;

           aSourceFiles[0] = Args.Filename;
           ocFolder = new COCSourceFolder(aSourceFiles);

           ocObject = new COCObject();
           ocObject.SourceFolder = ocFolder;
           ocObject.IL1Record = m_cxL1Record;
           ocObject.IL2Record = m_cxL2Record;

           ocParameters = new COCCommandParameters();
           ocParameters.Add(EOCCommandParameters.Activate, true);

           FireCommand(EOCCommands.Add, ocObject, ocParameters);

           // The server copied the file...delete the source file
           try
           {
              File.Delete(Args.Filename);
           }
           catch { }
       }
       /// <summary>
       /// Fires Update carrying the full L1/L2/L3 chain. Nothing happens unless all three records
       /// are loaded.
       /// </summary>
       private void OnOcxUpdateTreatment(COcxViewerEventArgs Args)
       {
           COCObject     ocObject = null;

           if (m_cxL1Record == null || m_cxL2Record == null || m_cxL3Record == null)
              return;

           ocObject = new COCObject();
           ocObject.IL1Record = m_cxL1Record;
           ocObject.IL2Record = m_cxL2Record;
           ocObject.IL3Record = m_cxL3Record;

           FireCommand(EOCCommands.Update, ocObject);
       }
       /// <summary>
       /// After a rotate or scrub, fires Update for the page so the change is saved. Pages only;
       /// the first page is chosen when the whole document is shown.
       /// </summary>
       private void OnOcxModifiedImage(COcxViewerEventArgs Args)
       {
           if (m_cxL1Record != null && m_cxL2Record == null && m_cxL1Record.Fill() && m_cxL1Record.CxL2Records != null && m_cxL1Record.CxL2Records.Count > 0)
              m_cxL2Record = m_cxL1Record.CxL2Records[0];

           if (m_cxL2Record != null && m_cxL2Record.MediaType == EOCMediaTypes.Page)
              FireCommand(EOCCommands.Update, new COCObject(m_cxL2Record));
       }
       /// <summary>
       /// Refuses the update without the full record chain. When callouts exist and the screen mode
       /// is None, it asks the user, and "No" refuses.
       /// </summary>
       private void OnOcxQueryUpdateTreatmentEnabled(COcxViewerEventArgs Args)
       {
           if (m_cxL1Record == null || m_cxL2Record == null || m_cxL3Record == null)
           {
              MessageBox.Show("Unable to locate the treatment record to perform the update.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              Args.QueryResult = false;
           }
           else if (Args.CalloutCount > 0 && GetScreenMode() == EOcxViewerScreenModes.None && MessageBox.Show("When you create callouts you should be using a fixed screen ratio.\n\nDo you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
           {
              Args.QueryResult = false;
           }
           else
           {
              Args.QueryResult = true;
           }
       }
       /// <summary>
       /// Requires a Page record, using the first page when the whole document is shown. Callouts
       /// in free screen mode prompt the user for confirmation.
       /// </summary>
       private void OnOcxQuerySaveTreatmentEnabled(COcxViewerEventArgs Args)
       {
           if (m_cxL1Record != null && m_cxL2Record == null && m_cxL1Record.Fill() && m_cxL1Record.CxL2Records != null && m_cxL1Record.CxL2Records.Count > 0)
              m_cxL2Record = m_cxL1Record.CxL2Records[0];

           if (m_cxL2Record == null || m_cxL2Record.MediaType != EOCMediaTypes.Page)
           {
              MessageBox.Show("Unable to locate the page record this treatment belongs to.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              Args.QueryResult = false;
           }
           else if (Args.CalloutCount > 0 && m_ocxViewerSettings.ScreenMode == EOcxViewerScreenModes.None && MessageBox.Show("When the treatment includes callouts you should use a fixed screen layout.\n\nDo you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
           {
              Args.QueryResult = false;
           }
           else
           {
              Args.QueryResult = true;
           }
       }
       /// <summary>
       /// The start must lie within the segment, and the stop must be after the start and no later
       /// than the segment's end. Example: for a segment from 10 to 70, start 20 and stop 20 is
       /// rejected, while start 20 and stop 70 is accepted.
       /// </summary>
       private void OnOcxSaveClip(COcxViewerEventArgs Args)
       {
           if (CheckSaveClipEnabled(true) == false)
              return;

           if (m_cxL1Record == null)
              return;
           if (m_cxL2Record == null)
              return;
           if (m_cxL1Record.MediaType != EOCMediaTypes.AudioVisual)
           {
              return;
           }
           if (m_ctrlClipEditor.StartPosition < m_cxL2Record.Start || m_ctrlClipEditor.StartPosition > m_cxL2Record.Stop)
           {
              Warn("Unable to add the clip. The start time is not within the valid range");
              return;
           }
           if (m_ctrlClipEditor.StopPosition <= m_ctrlClipEditor.StartPosition || m_ctrlClipEditor.StopPosition > m_cxL2Record.Stop)
           {
              Warn("Unable to add the clip. The stop time is not within the valid range");
              return;
           }

           AddClip(m_cxL2Record, m_ctrlClipEditor.StartPosition, m_ctrlClipEditor.StopPosition, true);
       }
       /// <summary>
       /// Applies the same range rules as saving, and additionally requires the selected L3 to be a
       /// Clip before the times are written.
       /// </summary>
       private void OnOcxUpdateClip(COcxViewerEventArgs Args)
       {
           if (CheckUpdateClipEnabled(true) == false)
              return;

           if (m_cxL1Record == null)
              return;

           if (m_cxL2Record == null)
              return;

           if (m_cxL3Record == null)
              return;

           if (m_cxL1Record.MediaType != EOCMediaTypes.AudioVisual)
              return;

           if (m_cxL3Record.MediaType != EOCMediaTypes.Clip)
              return;

           if (m_ctrlClipEditor.StartPosition < m_cxL2Record.Start || m_ctrlClipEditor.StartPosition > m_cxL2Record.Stop)
           {
              Warn("Unable to add the clip. The start time is not within the valid range");
              return;
           }
           if (m_ctrlClipEditor.StopPosition <= m_ctrlClipEditor.StartPosition || m_ctrlClipEditor.StopPosition > m_cxL2Record.Stop)
           {
              Warn("Unable to add the clip. The stop time is not within the valid range");
              return;
           }

           UpdateClip(m_cxL3Record, m_ctrlClipEditor.StartPosition, m_ctrlClipEditor.StopPosition);
       }
       /// <summary>
       /// Rotating under a treatment asks for confirmation only. Otherwise a page must be found,
       /// and a page that already has treatments asks before rotating.
       /// </summary>
       private void OnOcxQueryRotateImage(COcxViewerEventArgs Args)
       {
           if (m_cxL3Record != null && m_cxL3Record.MediaType == EOCMediaTypes.Treatment)
           {
              if (MessageBox.Show("Rotating only effects the underlying page. You must also update this treatment.\n\nDo you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                 Args.QueryResult = false;
              else
                 Args.QueryResult = true;
           }
           else
           {
              if (m_cxL1Record != null && m_cxL2Record == null && m_cxL1Record.Fill() && m_cxL1Record.CxL2Records != null && m_cxL1Record.CxL2Records.Count > 0)
                 m_cxL2Record = m_cxL1Record.CxL2Records[0];

              if (m_cxL2Record == null || m_cxL2Record.MediaType != EOCMediaTypes.Page)
              {
                 MessageBox.Show("Unable to find the page record to perform the rotation.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                 Args.QueryResult = false;
              }
              else if (m_cxL2Record.ChildCount > 0 && MessageBox.Show("This page has already been treated.\n\nDo you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
              {
                 Args.QueryResult = false;
              }
              else
              {
                 Args.QueryResult = true;
              }
           }
       }
       /// <summary>
       /// Handles page navigation only while a whole Document is browsed, with no clip, scene or
       /// link. GoTo is 1-based: GoTo 3 selects index 2, and values out of range do nothing. Next
       /// with no page selected goes to the second page. The chosen page is activated
       /// synchronously.
       /// </summary>
       private void OnOcxNavigate(COcxViewerEventArgs Args)
       {
           COCObject     ocObject = null;
           CCxL2Record  cxRecord = null;
           int        iIndex = 0;

           if (m_cxL1Record != null && m_cxL1Record.MediaType == EOCMediaTypes.Document && m_cxL3Record == null && m_cxScene == null && m_cxLink == null)
           {
              if (m_cxL1Record.CxL2Records.Count == 0)
                 m_cxL1Record.Fill();

              if (m_cxL1Record.CxL2Records.Count == 0)
                 return;

              switch (Args.Action)
              {
              case EOcxViewerActions.NavPageFirst:
                 cxRecord = m_cxL1Record.CxL2Records[0];
                 break;

              case EOcxViewerActions.NavPageLast:
                 cxRecord = m_cxL1Record.CxL2Records[m_cxL1Record.CxL2Records.Count - 1];
                 break;

              case EOcxViewerActions.NavPageNext:
                 if (m_cxL2Record != null)
                 {
                    iIndex = m_cxL1Record.CxL2Records.IndexOf(m_cxL2Record);
                    if (iIndex < m_cxL1Record.CxL2Records.Count - 1)
                       cxRecord = m_cxL1Record.CxL2Records[iIndex + 1];
                 }
                 else if (m_cxL1Record.CxL2Records.Count > 1)
                 {
                    cxRecord = m_cxL1Record.CxL2Records[1];
                 }
                 break;

              case EOcxViewerActions.NavPagePrevious:
                 if (m_cxL2Record != null)
                 {
                    iIndex = m_cxL1Record.CxL2Records.IndexOf(m_cxL2Record);
                    if (iIndex > 0)
                       cxRecord = m_cxL1Record.CxL2Records[iIndex - 1];
                 }
                 break;

              case EOcxViewerActions.NavPageGoTo:
                 iIndex = Args.GoTo - 1;
                 if (iIndex >= 0 && iIndex < m_cxL1Record.CxL2Records.Count)
                    cxRecord = m_cxL1Record.CxL2Records[iIndex];
                 break;
              }

              if (cxRecord != null)
              {
                 ocObject = new COCObject(cxRecord);
                 FireCommand(EOCCommands.Activate, ocObject);
              }
           }
       }

       /// <summary>
       /// Returns an empty string when no viewer exists.
       /// </summary>
       public string Filename
       {
           get
           {
              if (m_ctrlViewer == null)
                  return "";
              return m_ctrlViewer.Filename;
           }
       }

       /// <summary>
       /// Returns an empty string when no viewer exists; otherwise the viewer's Path.
       /// </summary>
       public string Path
       {
           get
           {
              if (m_ctrlViewer == null)
                  return "";
              return m_ctrlViewer.Path;
           }
       }
	}
}
