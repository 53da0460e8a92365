/*
 * Wraps an ActiveX video player in a Windows Forms viewer control that has a locked top toolbar
 * and a placeholder picture for missing files. A file is loaded through Play(filename, start,
 * stop, run), which checks the path, loads the file into the player, caches the start, stop and
 * bound positions, applies the cue range, and then either plays or cues to the start. The later
 * transport calls (Pause, Resume, Step, Cue and the commands) only act once the player reports a
 * loaded clip. Player events for state, position, mouse, errors and diagnostics are forwarded
 * through the inherited event trigger. Each state or position event re-runs SetTBToolStates, which
 * enables buttons by comparing the playhead with either the clip range or the whole movie,
 * depending on LockRange.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using RENLAREL.OblaRo.Shared;

namespace RENLAREL.OblaRo.OCX
{
    /// <summary>
    /// Video player control which uses an external ActiveX
    /// COM object for playback.
    /// </summary>
    public class COcxVideo : COcxViewer
    {
        /// <summary>
        /// Owns the toolbar manager and the image list created in InitializeComponent; Dispose
        /// releases it, and GetComponentContainer hands it to the base class.
        /// </summary>
        private System.ComponentModel.IContainer   components;
        /// <summary>
        /// Fills the area below the toolbar and holds both the video player and the missing-file
        /// picture in the same space, so which one the user sees depends only on z-order, which
        /// SetFileMissingVisible sets.
        /// </summary>
        private System.Windows.Forms.Panel          m_ctrlFiller;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaLeft;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaRight;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaTop;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockAreaBottom;
        /// <summary>
        /// Handed to the base class through GetTBManager; its ToolClick event is routed to
        /// OnTBToolClick, and the base class looks tools up by command through it.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ctrlUltraToolbarManager;
        /// <summary>
        /// All playback goes through this player; most methods return early when it is null or when
        /// IsLoaded reports zero.
        /// </summary>
        private AxTordaLin.AxFenbeRix             m_ctrlFenbeRix;
        /// <summary>
        /// Backing field for LockRange; when true, cue limits and button enabling use the cached
        /// clip start and stop, otherwise they use the movie's minimum and maximum positions.
        /// </summary>
        private bool                    m_bLockRange;
        private System.Windows.Forms.ImageList      m_ctrlImages;
        /// <summary>
        /// Hidden at start; shown only when Play is given a path that does not exist, and sized
        /// over the player by RecalcLayout.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraPictureBox m_ctrlFileMissing;

        // movie boundry; game over if we overlap beginning or ending of movie
        private double FENBERIX_POSITION_ALLOWANCE = 0.03333;            // 1/30th sec


        /// <summary>
        /// Seconds moved by the PlayFwd and PlayBack commands as a relative cue; PlayBack negates
        /// it, so with 10 and the playhead at 42 a rewind requests a relative cue of -10.
        /// </summary>
        private double  m_dCueStep = 10;            // # of seconds for fwd, rev

        #region ControlCode

        /// <summary>
        /// Constructor.
        /// </summary>
        public COcxVideo()
        {
            // Set before the trigger is named so that events raised by this control carry the same
            // description.
            m_strDescription = "OcxVideo Control";
            m_sysEventTrigger.Name = m_strDescription;
            
            // This call is required by the Win Form Designer.
            InitializeComponent();
            // Runs after InitializeComponent, so the toolbar manager and the tools it created are
            // already in place.
            InitializeUltraToolbar();       // set up the toolbar
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose; on the finalizer path
            // they are left alone.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class is disposed on both paths.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar MainToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool SendToLive = new Infragistics.Win.UltraWinToolbars.ButtonTool("SendToLive");
            Infragistics.Win.UltraWinToolbars.LabelTool Spacer = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool SaveClip = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveClip");
            Infragistics.Win.UltraWinToolbars.ButtonTool UpdateClip = new Infragistics.Win.UltraWinToolbars.ButtonTool("UpdateClip");
            Infragistics.Win.UltraWinToolbars.LabelTool Spacer3 = new Infragistics.Win.UltraWinToolbars.LabelTool("Fixed Spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayStart = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayStart");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayBack = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayBack");
            Infragistics.Win.UltraWinToolbars.StateButtonTool Play = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Play", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool Pause = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pause", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayFwd = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayFwd");
            Infragistics.Win.UltraWinToolbars.ButtonTool PlayEnd = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayEnd");
            Infragistics.Win.UltraWinToolbars.LabelTool Spacer2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.StateButtonTool ultraToolbarsManager1_StateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Play", "");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool ultraToolbarsManager1_StateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pause", "");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayFwd");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayEnd");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayStart");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PlayBack");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool ultraToolbarsManager1_LabelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("Spacer");
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SendToLive");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveClip");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ultraToolbarsManager1_ButtonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UpdateClip");
            Infragistics.Win.Appearance ultraToolbarsManager1_Toolbars_Appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.LabelTool ultraToolbarsManager1_LabelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Fixed Spacer");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENLAREL.OblaRo.OCX.COcxVideo));
            this.m_ctrlUltraToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlDockAreaLeft = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaRight = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaTop = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlDockAreaBottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.m_ctrlFiller = new System.Windows.Forms.Panel();
            this.m_ctrlFileMissing = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.m_ctrlFenbeRix = new AxTordaLin.AxFenbeRix();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlUltraToolbarManager)).BeginInit();
            this.m_ctrlFiller.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlFenbeRix)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ctrlUltraToolbarManager
            // 
            this.m_ctrlUltraToolbarManager.DesignerFlags = 1;
            this.m_ctrlUltraToolbarManager.DockWithinContainer = this;
            this.m_ctrlUltraToolbarManager.ImageListSmall = this.m_ctrlImages;
            this.m_ctrlUltraToolbarManager.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlUltraToolbarManager.LockToolbars = true;
            this.m_ctrlUltraToolbarManager.MdiMergeable = false;
            this.m_ctrlUltraToolbarManager.ShowFullMenusDelay = 500;
            this.m_ctrlUltraToolbarManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            MainToolbar.DockedColumn = 0;
            MainToolbar.DockedRow = 0;
            MainToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            MainToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            MainToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            MainToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
            MainToolbar.ShowInToolbarList = false;
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(Spacer.InstanceProps)).Width = 25;
            Play.InstanceProps.IsFirstInGroup = true;
            PlayFwd.InstanceProps.IsFirstInGroup = true;
            MainToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            SendToLive,
            Spacer,
            SaveClip,
            UpdateClip,
            Spacer3,
            PlayStart,
            PlayBack,
            Play,
            Pause,
            PlayFwd,
            PlayEnd,
            Spacer2});
            MainToolbar.Text = "MainToolbar";
            this.m_ctrlUltraToolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            MainToolbar});
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.m_ctrlUltraToolbarManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager1_Toolbars_Appearance1.Image = 4;
            ultraToolbarsManager1_StateButtonTool1.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance1;
            ultraToolbarsManager1_StateButtonTool1.SharedPropsInternal.Caption = "Play";
            ultraToolbarsManager1_Toolbars_Appearance4.Image = 3;
            ultraToolbarsManager1_StateButtonTool2.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance4;
            ultraToolbarsManager1_StateButtonTool2.SharedPropsInternal.Caption = "Pause";
            ultraToolbarsManager1_Toolbars_Appearance2.Image = 1;
            ultraToolbarsManager1_ButtonTool1.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance2;
            ultraToolbarsManager1_ButtonTool1.SharedPropsInternal.Caption = "Forward 10 sec";
            ultraToolbarsManager1_Toolbars_Appearance3.Image = 2;
            ultraToolbarsManager1_ButtonTool2.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance3;
            ultraToolbarsManager1_ButtonTool2.SharedPropsInternal.Caption = "Go To End";
            ultraToolbarsManager1_Toolbars_Appearance5.Image = 0;
            ultraToolbarsManager1_ButtonTool3.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance5;
            ultraToolbarsManager1_ButtonTool3.SharedPropsInternal.Caption = "Go To Start";
            ultraToolbarsManager1_Toolbars_Appearance6.Image = 5;
            ultraToolbarsManager1_ButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance6;
            ultraToolbarsManager1_ButtonTool4.SharedPropsInternal.Caption = "Rewind 10 sec";
            ultraToolbarsManager1_LabelTool1.SharedPropsInternal.Spring = true;
            ultraToolbarsManager1_Toolbars_Appearance7.Image = 8;
            ultraToolbarsManager1_ButtonTool5.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance7;
            ultraToolbarsManager1_ButtonTool5.SharedPropsInternal.Caption = "Send To Live";
            ultraToolbarsManager1_Toolbars_Appearance8.Image = 6;
            ultraToolbarsManager1_ButtonTool6.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance8;
            ultraToolbarsManager1_ButtonTool6.SharedPropsInternal.Caption = "Save Clip";
            ultraToolbarsManager1_Toolbars_Appearance9.Image = 7;
            ultraToolbarsManager1_ButtonTool7.SharedPropsInternal.AppearancesSmall.Appearance = ultraToolbarsManager1_Toolbars_Appearance9;
            ultraToolbarsManager1_ButtonTool7.SharedPropsInternal.Caption = "Update Clip";
            this.m_ctrlUltraToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraToolbarsManager1_StateButtonTool1,
            ultraToolbarsManager1_StateButtonTool2,
            ultraToolbarsManager1_ButtonTool1,
            ultraToolbarsManager1_ButtonTool2,
            ultraToolbarsManager1_ButtonTool3,
            ultraToolbarsManager1_ButtonTool4,
            ultraToolbarsManager1_LabelTool1,
            ultraToolbarsManager1_ButtonTool5,
            ultraToolbarsManager1_ButtonTool6,
            ultraToolbarsManager1_ButtonTool7,
            ultraToolbarsManager1_LabelTool2});
            this.m_ctrlUltraToolbarManager.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.OnTBBeforeToolbarListDropdown);
            this.m_ctrlUltraToolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnTBToolClick);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "video_first.png");
            this.m_ctrlImages.Images.SetKeyName(1, "video_forward.png");
            this.m_ctrlImages.Images.SetKeyName(2, "video_last.png");
            this.m_ctrlImages.Images.SetKeyName(3, "video_pause.png");
            this.m_ctrlImages.Images.SetKeyName(4, "video_play.png");
            this.m_ctrlImages.Images.SetKeyName(5, "video_rewind.png");
            this.m_ctrlImages.Images.SetKeyName(6, "video_save_clip.png");
            this.m_ctrlImages.Images.SetKeyName(7, "video_update_clip.png");
            this.m_ctrlImages.Images.SetKeyName(8, "send_to_live.png");
            // 
            // m_ctrlDockAreaLeft
            // 
            this.m_ctrlDockAreaLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.m_ctrlDockAreaLeft.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaLeft.Location = new System.Drawing.Point(0, 28);
            this.m_ctrlDockAreaLeft.Name = "m_ctrlDockAreaLeft";
            this.m_ctrlDockAreaLeft.Size = new System.Drawing.Size(0, 153);
            this.m_ctrlDockAreaLeft.ToolbarsManager = this.m_ctrlUltraToolbarManager;
            // 
            // m_ctrlDockAreaRight
            // 
            this.m_ctrlDockAreaRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.m_ctrlDockAreaRight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaRight.Location = new System.Drawing.Point(227, 28);
            this.m_ctrlDockAreaRight.Name = "m_ctrlDockAreaRight";
            this.m_ctrlDockAreaRight.Size = new System.Drawing.Size(0, 153);
            this.m_ctrlDockAreaRight.ToolbarsManager = this.m_ctrlUltraToolbarManager;
            // 
            // m_ctrlDockAreaTop
            // 
            this.m_ctrlDockAreaTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.m_ctrlDockAreaTop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaTop.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlDockAreaTop.Name = "m_ctrlDockAreaTop";
            this.m_ctrlDockAreaTop.Size = new System.Drawing.Size(227, 28);
            this.m_ctrlDockAreaTop.ToolbarsManager = this.m_ctrlUltraToolbarManager;
            // 
            // m_ctrlDockAreaBottom
            // 
            this.m_ctrlDockAreaBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.m_ctrlDockAreaBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.m_ctrlDockAreaBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.m_ctrlDockAreaBottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ctrlDockAreaBottom.Location = new System.Drawing.Point(0, 181);
            this.m_ctrlDockAreaBottom.Name = "m_ctrlDockAreaBottom";
            this.m_ctrlDockAreaBottom.Size = new System.Drawing.Size(227, 0);
            this.m_ctrlDockAreaBottom.ToolbarsManager = this.m_ctrlUltraToolbarManager;
            // 
            // m_ctrlFiller
            // 
            this.m_ctrlFiller.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_ctrlFiller.Controls.Add(this.m_ctrlFileMissing);
            this.m_ctrlFiller.Controls.Add(this.m_ctrlFenbeRix);
            this.m_ctrlFiller.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_ctrlFiller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlFiller.Location = new System.Drawing.Point(0, 28);
            this.m_ctrlFiller.Name = "m_ctrlFiller";
            this.m_ctrlFiller.Size = new System.Drawing.Size(227, 153);
            this.m_ctrlFiller.TabIndex = 0;
            // 
            // m_ctrlFileMissing
            // 
            this.m_ctrlFileMissing.BackColor = System.Drawing.Color.Black;
            this.m_ctrlFileMissing.BorderShadowColor = System.Drawing.Color.Empty;
            this.m_ctrlFileMissing.Image = ((object)(resources.GetObject("m_ctrlFileMissing.Image")));
            this.m_ctrlFileMissing.Location = new System.Drawing.Point(71, 99);
            this.m_ctrlFileMissing.Name = "m_ctrlFileMissing";
            this.m_ctrlFileMissing.Size = new System.Drawing.Size(73, 51);
            this.m_ctrlFileMissing.TabIndex = 1;
            this.m_ctrlFileMissing.Visible = false;
            // 
            // m_ctrlFenbeRix
            // 
            this.m_ctrlFenbeRix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlFenbeRix.Enabled = true;
            this.m_ctrlFenbeRix.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlFenbeRix.Name = "m_ctrlFenbeRix";
            this.m_ctrlFenbeRix.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_ctrlFenbeRix.OcxState")));
            this.m_ctrlFenbeRix.Size = new System.Drawing.Size(227, 153);
            this.m_ctrlFenbeRix.TabIndex = 0;
            this.m_ctrlFenbeRix.StateChange += new AxTordaLin._DFenbeRixEvents_StateChangeEventHandler(this.OnAxStateChange);
            this.m_ctrlFenbeRix.MouseDblClick += new AxTordaLin._DFenbeRixEvents_MouseDblClickEventHandler(this.OnAxMouseDblClick);
            this.m_ctrlFenbeRix.PositionChange += new AxTordaLin._DFenbeRixEvents_PositionChangeEventHandler(this.OnAxPositionChange);
            this.m_ctrlFenbeRix.VelneTecError += new AxTordaLin._DFenbeRixEvents_VelneTecErrorEventHandler(this.OnAxError);
            this.m_ctrlFenbeRix.VelneTecDiagnostic += new AxTordaLin._DFenbeRixEvents_VelneTecDiagnosticEventHandler(this.OnAxDiagnostic);
            this.m_ctrlFenbeRix.MouseDownEvent += new AxTordaLin._DFenbeRixEvents_MouseDownEventHandler(this.OnAxMouseDown);
            this.m_ctrlFenbeRix.MouseMoveEvent += new AxTordaLin._DFenbeRixEvents_MouseMoveEventHandler(this.OnAxMouseMove);
            this.m_ctrlFenbeRix.MouseUpEvent += new AxTordaLin._DFenbeRixEvents_MouseUpEventHandler(this.OnAxMouseUp);
            // 
            // COcxVideo
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.m_ctrlFiller);
            this.Controls.Add(this.m_ctrlDockAreaLeft);
            this.Controls.Add(this.m_ctrlDockAreaRight);
            this.Controls.Add(this.m_ctrlDockAreaBottom);
            this.Controls.Add(this.m_ctrlDockAreaTop);
            this.Name = "COcxVideo";
            this.OwnerBackColor = System.Drawing.Color.Black;
            this.Size = new System.Drawing.Size(227, 181);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlUltraToolbarManager)).EndInit();
            this.m_ctrlFiller.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlFenbeRix)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion // ControlCode

        #region ViewerMethods
        // -------------------------------------------------------
        // region:  OcxViewer supported methods
        // -------------------------------------------------------
        public override bool AxInitialize()
        {
            if (m_ctrlFenbeRix != null)
            {
                // The player's return code from Initialize is kept in m_sAxError, but readiness is
                // decided separately by IsReady, where any nonzero value counts as ready.
                m_sAxError = m_ctrlFenbeRix.Initialize();
                m_bInitialized = (m_ctrlFenbeRix.IsReady() != 0);
            }
            else
            {
                // With no player, -1 is recorded as the error and the control stays uninitialized,
                // so Play and Unload will not touch the player.
                m_sAxError = -1;
                m_bInitialized = false;
            }

            // Only a successful start raises Unloaded, which tells listeners the control is ready
            // but holds no clip.
            if (m_bInitialized)
            {
                // Raise the initialize event
                FireStateChange(EOcxViewerStates.Unloaded);
            }

            // Callers use this flag; m_sAxError keeps the player's own code for inspection.
            return m_bInitialized;
        }

        public override void Activate()
        {               // called by toolbar when this control has toolbar focus
            // Refreshes enabled and checked states when the toolbar is shared among viewers and
            // this one takes focus.
            SetTBToolStates();
        }

        // -------------------------------------------------
        //      CanView()
        // Returns: true if the control can play this file type
        // Params:
        //      [I] strFilename: full path to file for the control to view/play
        // -------------------------------------------------
        public override bool CanView(string strFilename)
        {
            // GetExtension returns the extension with its leading dot, or an empty string when
            // there is none; for example "intro.MP4" gives ".MP4", which CheckExtension turns into
            // "mp4" and accepts.
            string strExtension = System.IO.Path.GetExtension(strFilename);
            return CheckExtension(strExtension);
        }

        // -------------------------------------------------
        //      CheckExtension()
        // Filter extensions we play (both audio and video)
        // Returns: true if extension is supported
        // Params:
        //      [I] strExtension: any lead-in .
        // -------------------------------------------------
        public static bool CheckExtension(string strExtension)
        {
            // A file with no extension is never viewable.
            if (string.IsNullOrEmpty(strExtension))
                return false;

            // The entries are lowercase and have no dot; audio-only types sit alongside video, so
            // the same control also plays audio files.
            string[] validExtensions = { 
                                            "avi",
                                            "mpg", "mpeg", 
                                            "wmv", "mp3", "wma", "wav",
                                            "m2t", "m2ts", "mts", 
                                            "m2v", "mp2", "mp2v", 
                                            "ts", "vob", "mp4", 
                                            "m4v", "m4a", "mov", 
                                            "mp4v", "aac", 
                                        };

            // Accepts the extension with or without its dot, so ".wav" and "wav" give the same
            // answer.
            if (strExtension.StartsWith("."))
                strExtension = strExtension.Remove(0, 1);

            // Lowercasing makes the match case-insensitive against the lowercase list; the
            // comparison itself is an exact string match.
            return validExtensions.Contains(strExtension.ToLower());
        }

        /// <summary>
        /// Retrieve the duration of the given file
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public double GetDuration(string strFilename)
        {
            // -1 is the sentinel returned when there is no player or when the player call throws;
            // exceptions are swallowed here and never reach the caller.
            double d = -1d;

            try
            {
                if (m_ctrlFenbeRix != null)
                {
                    // Asks the player about any file by name; no clip has to be loaded, and the
                    // current clip is not changed.
                    d = m_ctrlFenbeRix.GetDuration(strFilename);
                }
            }
            catch
            {
            }
            return d;
        }


        //-------------------------------------------------
        //      Stop()
        // Stop playback - stops the player (no movie displayed)
        // Returns: true/false
        //-------------------------------------------------
        public override bool Stop()
        {
            try
            {
                // Stop is sent even when no clip is loaded; the later position refresh does
                // nothing unless a clip is still loaded and ready.
                if (m_ctrlFenbeRix != null)
                {
                    m_ctrlFenbeRix.Stop();
                }

                GetPosition();          // refresh position stuff

                return true;
            }
            catch
            {
                // Any exception from the player is reported only as false.
                return false;
            }
        }

        //-------------------------------------------------
        //      Pause()
        // method to pause the currently loaded movie
        // Returns: true/false
        //-------------------------------------------------
        public override bool Pause()
        {
            bool bRetVal = false;
            int iRetVal = 0;

            try
            {
                // Without a loaded clip there is nothing to pause, so false is returned and no
                // player call is made.
                if (m_ctrlFenbeRix == null || m_ctrlFenbeRix.IsLoaded() == 0)
                {
                    return false;
                }

                iRetVal = m_ctrlFenbeRix.Pause();

                // The player returns 0 for success; every transport method here turns that into
                // true.
                bRetVal = (iRetVal == 0);

                GetPosition();      // refresh position stuff

                return bRetVal;
            }
            catch
            {
                return false;
            }
        }

        //-------------------------------------------------
        //      Play()
        // method to either resume playing or default to
        // start playback; uses loaded start/stop
        // Returns: true/false
        //-------------------------------------------------
        public override bool Play(double dStart, double dStop)
        {
            bool bRetVal = false;

            // Plays the clip that is already loaded; both a player and a successful AxInitialize
            // are required.
            if (m_ctrlFenbeRix == null || !m_bInitialized)
            {
                return false;
            }

            try
            {
                // The range is changed only when both values are zero or more; for example Play(5,
                // 20) sets the range to 5–20 and then plays, while Play(-1, 20) plays with the
                // existing range.
                if (dStart >= 0 && dStop >= 0)
                {
                    m_ctrlFenbeRix.StartPosition = dStart;
                    m_ctrlFenbeRix.StopPosition = dStop;
                    // The cached values are read back from the player rather than copied from the
                    // arguments, so they hold whatever the player actually accepted.
                    m_dOcxStart = m_ctrlFenbeRix.StartPosition;
                    m_dOcxStop = m_ctrlFenbeRix.StopPosition;
                    // Has to follow the caching, because with LockRange on it pushes m_dOcxStart
                    // and m_dOcxStop to the player as the cue limits.
                    SetCueRange();              // update the agent cueing range
                }

                // Plays even when the range was left unchanged.
                int iRetVal = m_ctrlFenbeRix.Play();
                bRetVal = (iRetVal == 0);

                GetPosition();      // refresh position stuff

                return bRetVal;
            }
            catch
            {
                return false;
            }
        }

        //-------------------------------------------------
        //      Play()
        // method to load a movie - plays if bRun is true, otherwise
        // cues to start and leaves it paused
        // Returns: true/false
        // Params:
        //      [I] strFilename - file to load
        //      [I] dStart - start position in secs; < 0 means start of movie
        //      [I] dStop - stop position in secs; < 0 means end of movie
        //      [I] bRun - if true play the movie after loading; default is to load/Cue start
        //-------------------------------------------------
        public override bool Play(string strFilename, double dStart, double dStop, bool bRun = true)
        {
            // validate
            if (strFilename == null || strFilename.Length == 0)
            {
                // An empty or null name means "clear the viewer": the clip is unloaded, the
                // toolbar is disabled, and true is returned because nothing failed.
                Unload();           // remove displayed clip
                SetTBToolStates();  // update state and disable
                return true;
            }
            // Unload runs before the placeholder is shown because Unload itself hides the
            // placeholder when the player is initialized; the reverse order would leave the
            // picture hidden.
            if (!System.IO.File.Exists(strFilename))
            {
                Unload();           // remove displayed clip
                SetTBToolStates();  // update state and disable
                SetFileMissingVisible(true);    // display the image to show file is missing
                return true;
            }
            // Runs before the initialization check, so an existing file always hides the
            // placeholder even when the load cannot proceed.
            SetFileMissingVisible(false);       // no placeholder image
            // An existing file still cannot be loaded without a ready player.
            if (m_ctrlFenbeRix == null || !m_bInitialized)
            {
                return false;
            }

            // The legacy-player choice is read from the application settings before every load and
            // passed as 1 or 0.
            m_ctrlFenbeRix.UseLegacyPlayer = (sbyte)(m_appSettings.UseLegacyPlayer ? 1 : 0);
            // A negative start or stop stands for the start or end of the movie, as the method
            // header describes; 0 from the player means the load succeeded.
            m_sAxError = m_ctrlFenbeRix.Load(strFilename, dStart, dStop, 0);
            if (m_sAxError == 0)
            {
                bool bRetVal = false;

                // Load successful - collect data
                m_strFilename = m_ctrlFenbeRix.Filename;
                // Caches the loaded clip's state; duration and maximum position both come from
                // GetMaxTime, so they are equal right after a load.
                m_dOcxPosition = m_ctrlFenbeRix.GetPosition();
                m_dOcxStart = m_ctrlFenbeRix.StartPosition;
                m_dOcxStop = m_ctrlFenbeRix.StopPosition;
                m_dOcxDuration = m_ctrlFenbeRix.GetMaxTime();
                m_dOcxMaxPosition = m_ctrlFenbeRix.GetMaxTime();
                m_dOcxMinPosition = m_ctrlFenbeRix.GetMinTime();
                // Applied before Loaded is raised, so listeners reacting to the event already see
                // the final cue limits.
                SetCueRange();
                // Raise the loaded event
                FireStateChange(EOcxViewerStates.Loaded);

                // Play or not
                if (bRun)
                {
                    // Play 
                    bRetVal = (m_ctrlFenbeRix.Play() == 0);
                }
                else
                {
                    // Cue to Start
                    bRetVal = Cue(EOcxViewerCuePositions.Start);
                }

                // The result reports the play or cue step; the load itself has already succeeded
                // by this point.
                return bRetVal;
            }
            // Error occurred
            SetTBToolStates();
            // A failed load leaves the player's error code in m_sAxError and refreshes the toolbar
            // so it reflects the unloaded state.
            return false;
        }

        //-------------------------------------------------
        //      Step()
        // method to play the currently loaded movie
        // Returns: true/false
        // Params:
        //      [I] dStart - start position in secs; < 0 means start of movie
        //      [I] dStop - stop position in secs; < 0 means end of movie
        //-------------------------------------------------
        public override bool Step(double dStart, double dStop)
        {
            // Plays the loaded clip from dStart to dStop through the player's Step call; negative
            // values follow the meanings given in the header.
            bool bRetVal = false;
            int iRetVal = 0;

            try
            {
                // Requires a loaded clip, as Pause and Resume do.
                if (m_ctrlFenbeRix == null || m_ctrlFenbeRix.IsLoaded() == 0)
                {
                    return false;
                }

                // Play
                iRetVal = m_ctrlFenbeRix.Step(dStart, dStop);

                // The position is refreshed after the step whether or not it succeeded.
                bRetVal = (iRetVal == 0);

                GetPosition();      // refresh position stuff

                return bRetVal;
            }
            catch
            {
                return false;
            }
        }

        //-------------------------------------------------
        //      Step()
        // method to play the currently loaded movie
        // Returns: true/false
        // Params:
        //      [I] dTime: time to end playback in secs
        // -------------------------------------------------
        public override bool Step(double dTime)
        {
            // Only forward steps are allowed; a negative time raises an error event and returns
            // false without calling the player.
            if (dTime < 0)
            {
                string strMsg = string.Format("Stepping in reverse is not supported: time = {0}", dTime);
                m_sysEventTrigger.FireError(this, "Step", strMsg);
                return false;
            }

            // -1 as the start means the start of the movie, so Step(12.5) becomes Step(-1, 12.5)
            // and plays up to 12.5 seconds.
            return Step(-1, dTime);
        }

        //-------------------------------------------------
        //      Resume()
        // method to resume playback on paused movie;
        // assumes we've loaded movie and paused
        // Returns: true/false
        //-------------------------------------------------
        public override bool Resume()
        {
            // Unlike the other transport methods, Resume does not refresh the position afterwards;
            // that is left to the player's own events.
            bool bRetVal = false;
            int iRetVal = 0;

            try
            {
                if (m_ctrlFenbeRix == null || m_ctrlFenbeRix.IsLoaded() == 0)
                {
                    return false;
                }

                // Resume
                iRetVal = m_ctrlFenbeRix.Resume();
                bRetVal = (iRetVal == 0);

                return bRetVal;
            }
            catch
            {
                // Only the Resume call can throw, and it does so before bRetVal is assigned, so
                // this path returns false.
                return bRetVal;
            }
        }

        //-------------------------------------------------
        //      Cue()
        // Move the playhead to the given position - no playback
        // Returns: true/false
        // Params:
        //      eMode: one of the cuing modes
        //      dPosition: target position (used in absolute/relative cue mode only);
        //              in seconds
        //      bResume: if true and state is play, resume playback after cue
        //-------------------------------------------------
        public override bool Cue(EOcxViewerCuePositions eMode, double dPosition, bool bResume)
        {
            bool bRetVal = false;
            // The flag is passed to the player as an sbyte, 1 for true and 0 for false.
            sbyte sResume = System.Convert.ToSByte(bResume);

            // Cueing needs a loaded clip; otherwise the player is not called and the position is
            // not refreshed.
            if (m_ctrlFenbeRix == null || m_ctrlFenbeRix.IsLoaded() == 0)
            {
                return false;
            }

            // Each viewer cue mode maps to a player mode code; only Absolute and Relative pass
            // dPosition, while Start, Stop, First and Last pass 0. A mode not listed leaves the
            // result false.
            switch (eMode)
            {
                case EOcxViewerCuePositions.Absolute:
                    bRetVal = (m_ctrlFenbeRix.Cue(4, dPosition, sResume) == 0);
                    break;          // Absolute position mode
                case EOcxViewerCuePositions.Start:
                    bRetVal = (m_ctrlFenbeRix.Cue(2, 0, sResume) == 0);
                    break;          // Movie start mode
                case EOcxViewerCuePositions.Stop:
                    bRetVal = (m_ctrlFenbeRix.Cue(3, 0, sResume) == 0);
                    break;          // Movie Stop mode;
                case EOcxViewerCuePositions.First:
                    bRetVal = (m_ctrlFenbeRix.Cue(0, 0, sResume) == 0);
                    break;          // Movie range start
                case EOcxViewerCuePositions.Last:
                    bRetVal = (m_ctrlFenbeRix.Cue(1, 0, sResume) == 0);
                    break;          // Movie range stop
                case EOcxViewerCuePositions.Relative:
                    // A negative dPosition moves the playhead backward; PlayBack relies on this
                    // with -m_dCueStep.
                    bRetVal = (m_ctrlFenbeRix.Cue(5, dPosition, sResume) == 0);
                    break;          // Relative position mode
            }
            // Refreshes the position even when the cue failed, so listeners still see where the
            // playhead is.
            GetPosition();      // refresh position stuff

            return bRetVal;
        }

        //-------------------------------------------------
        //      ProcessRequest()
        //virtual method to allow subclasses to customize
        //the playback of the viewer; if subclass implements
        //it, set the return to true;
        //Params:
        //      [I]: COcxViewerReqArgs - described action and args for it
        //Returns: true/false - true=the viewer handled the action
        //-------------------------------------------------
        public override bool ProcessRequest(COcxViewerReqArgs viewerArgs)
        {
            // Returns false only when the player is not initialized; otherwise it returns true for
            // every action, including those it ignores and those whose calls fail.
            if (!m_bInitialized)
                return false;

            switch (viewerArgs.Action)
            {

                case EOcxViewerActions.Pause:
                    Pause();
                    break;

                case EOcxViewerActions.Resume:
                    Resume();
                    break;

                case EOcxViewerActions.Play:
                    // Uses the request's range; a negative start or stop leaves the loaded range
                    // as it is, as in Play(start, stop).
                    Play(viewerArgs.Start, viewerArgs.Stop);
                    break;

                case EOcxViewerActions.Stop:
                    Stop();
                    break;

                // Any other action is reported as handled even though nothing is done.
                default:    // we don't care about other action types
                    break;
            }

            return true;
        }

        //-------------------------------------------------
        //      ProcessCommand()
        // Basic playback command handler
        // Params:
        //      [I] eCommand: the command to execute
        // Returns: True/false
        //-------------------------------------------------
        public override bool ProcessCommand(EOcxViewerCommands eCommand)
        {
            bool bRetVal = false;

            // Without a loaded clip, every command is passed to the base class, including Play and
            // Pause.
            if (!IsAxLoaded())
            {
                return base.ProcessCommand(eCommand);
            }

            switch (eCommand)
            {
                case EOcxViewerCommands.Play:
                    // Play and Pause go straight to the player, skipping the range and
                    // initialization handling in Play(start, stop).
                    bRetVal = m_ctrlFenbeRix.Play() == 0;
                    break;
                case EOcxViewerCommands.Pause:
                    bRetVal = m_ctrlFenbeRix.Pause() == 0;
                    break;
                case EOcxViewerCommands.PlayStart:
                    bRetVal = Cue(EOcxViewerCuePositions.Start);
                    break;

                case EOcxViewerCommands.PlayEnd:
                    bRetVal = Cue(EOcxViewerCuePositions.Stop);
                    break;

                case EOcxViewerCommands.PlayBack:
                    // Rewinds and fast-forwards by the CueStep value as relative cues, so changing
                    // CueStep changes how far these buttons move.
                    bRetVal = Cue(EOcxViewerCuePositions.Relative, -m_dCueStep);
                    break;

                case EOcxViewerCommands.PlayFwd:
                    bRetVal = Cue(EOcxViewerCuePositions.Relative, m_dCueStep);
                    break;

                case EOcxViewerCommands.SaveClip:
                    // Clip commands only raise an action for the host to handle; the player is not
                    // called.
                    bRetVal = SaveClip();
                    break;

                case EOcxViewerCommands.UpdateClip:
                    bRetVal = UpdateClip();
                    break;

                default:
                    // Commands this class does not handle, such as SendToLive, go to the base
                    // class.
                    bRetVal = base.ProcessCommand(eCommand);
                    break;
            }

            // Runs after every command handled here.
            GetPosition();      // refresh position stuff

            return bRetVal;
        }

        //-------------------------------------------------
        //      Unload()
        // Unload the currently loaded movie
        //-------------------------------------------------
        public override void Unload()
        {
            // The player is touched only when initialized; the file name is cleared in every case.
            if (m_ctrlFenbeRix != null && m_bInitialized)
            {
                m_ctrlFenbeRix.Stop();
                m_ctrlFenbeRix.Unload();

                SetFileMissingVisible(false);
                // Positions go back to the -1 sentinel and duration to 0; SetTBToolStates compares
                // the playhead against these values.
                m_dOcxPosition = -1;
                m_dOcxStart = -1;
                m_dOcxStop = -1;
                m_dOcxDuration = 0;
                m_dOcxMinPosition = -1;
                m_dOcxMaxPosition = -1;

                // Listeners are told the clip is gone only when the player actually unloaded one.
                FireStateChange(EOcxViewerStates.Unloaded);
            }

            m_strFilename = "";
        }

        //-------------------------------------------------
        //      OnParentMoved()
        // Virtual method to get control to refresh any
        // internal positioning/scaling
        //-------------------------------------------------
        public override void OnParentMoved()
        {
            if (m_ctrlFenbeRix != null && m_bInitialized)
            {
                // Lets the player re-sync its display after the host window moves, which docking
                // alone does not report.
                m_ctrlFenbeRix.UpdateScreenPosition();
            }
        }

        protected override void OnLoad(EventArgs e) 
        {
            base.OnLoad(e);
            // Sizes the placeholder over the player once the control is loaded.
            RecalcLayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the placeholder matched to the player on every resize.
            RecalcLayout();
        }

        protected override Infragistics.Win.UltraWinToolbars.UltraToolbarsManager GetTBManager()
        {
            // Lets the base class find tools by command.
            return m_ctrlUltraToolbarManager;
        }

        protected override System.ComponentModel.IContainer GetComponentContainer()
        {
            // Lets the base class add its own components to this container.
            return components;
        }

        // ------------------------------------------------
        // SetTBToolStates
        // Set the TB tool states for enabled and checked
        // -------------------------------------------------
        protected override void SetTBToolStates()
        {
            // Works out which toolbar buttons are enabled or checked from three inputs: whether a
            // clip is loaded, where the playhead is against the range bounds, and whether the host
            // allows the clip actions.
            bool            bEnabled = true;
            double          dCurrentPosition = 0;
            bool            bJumpToEnd = false;
            bool            bJumpToStart = false;

            if (m_ctrlUltraToolbarManager == null)
            {
                return;
            }

            // When the toolbar is hidden nothing is updated, so the buttons keep their last
            // states.
            if (!m_bShowToolbar)
            {
                return;
            }

            // The buttons stay visible but are disabled when the toolbar is switched off or no
            // clip is loaded.
            if (!m_bEnableToolbar || !IsAxLoaded())
            {
                bEnabled = false;
            }

            // check for playhead change
            if (IsAxLoaded() && (dCurrentPosition = m_ctrlFenbeRix.GetPosition()) != m_dOcxPosition)
            {
                // Raises a position event only when the playhead differs from the cached position.
                FirePositionChange(dCurrentPosition);
            }

            // check for bounds on the player
            if (LockRange)
            {
                // allow for a little error on margins
                if ((dCurrentPosition - FENBERIX_POSITION_ALLOWANCE) <= m_dOcxStart)
                    bJumpToStart = true;
                // For example, with a stop of 60 and the playhead at 59.98, 59.98 + 0.03333 =
                // 60.013 is at least 60, so Play, PlayFwd and PlayEnd are disabled; a start of 10
                // and a playhead of 10.02 likewise disable PlayBack and PlayStart.
                if ((dCurrentPosition + FENBERIX_POSITION_ALLOWANCE) >= m_dOcxStop)
                    bJumpToEnd = true;
            }
            else
            {
                // allow for a little error on margins
                if ((dCurrentPosition - FENBERIX_POSITION_ALLOWANCE) <= m_dOcxMinPosition)
                    bJumpToStart = true;
                // With the range unlocked, the movie's own minimum and maximum positions bound the
                // buttons instead of the clip.
                if ((dCurrentPosition + FENBERIX_POSITION_ALLOWANCE) >= m_dOcxMaxPosition)
                    bJumpToEnd = true;
            }
 
            // The flag stays off while tool states are changed here and is turned back on at the
            // end of the method; a new early return placed between the two would leave tool clicks
            // switched off.
            m_bProcessToolClicks = false;   // disable first

            // Play is disabled at the end of the range; Pause follows only the overall enabled
            // state.
            SetTBToolEnabled(EOcxViewerCommands.Play, bEnabled && !bJumpToEnd);
            SetTBToolEnabled(EOcxViewerCommands.Pause, bEnabled);
            // Move playhead tool buttons
            SetTBToolEnabled(EOcxViewerCommands.PlayBack, bEnabled && !bJumpToStart);
            SetTBToolEnabled(EOcxViewerCommands.PlayFwd, bEnabled && !bJumpToEnd);
            SetTBToolEnabled(EOcxViewerCommands.PlayEnd, bEnabled && !bJumpToEnd);
            SetTBToolEnabled(EOcxViewerCommands.PlayStart, bEnabled && !bJumpToStart);

            // set the tool selection state
            if (bEnabled)
            {
                // Play is shown checked when the player reports state 2 and Pause when it reports
                // state 3; any other state leaves both unchecked.
                SetTBToolChecked(EOcxViewerCommands.Play, (m_ctrlFenbeRix.GetState() == 2));
                SetTBToolChecked(EOcxViewerCommands.Pause, (m_ctrlFenbeRix.GetState() == 3));
            } 
            else
            {
                SetTBToolChecked(EOcxViewerCommands.Play, false);
                SetTBToolChecked(EOcxViewerCommands.Pause, false);
            }

            // if they want the clipping tools visible, configure those
            if (FireQueryActionAvailable(EOcxViewerActions.SaveClip))
            {
                // Whether the clip tools are shown at all, and then whether each is enabled, is
                // decided by the host through query events; while the toolbar is disabled they
                // stay disabled whatever the host answers.
                SetTBToolVisible(EOcxViewerCommands.SaveClip, true);
                SetTBToolVisible(EOcxViewerCommands.UpdateClip, true);

                if (bEnabled)
                {
                    SetTBToolEnabled(EOcxViewerCommands.SaveClip, FireQueryActionEnabled(EOcxViewerActions.SaveClip));
                    SetTBToolEnabled(EOcxViewerCommands.UpdateClip, FireQueryActionEnabled(EOcxViewerActions.UpdateClip));
                }
                else
                {
                    SetTBToolEnabled(EOcxViewerCommands.SaveClip, false);
                    SetTBToolEnabled(EOcxViewerCommands.UpdateClip, false);
                }
            }
            else
            {
                // When the host does not offer saving clips, both clip tools are hidden.
                SetTBToolVisible(EOcxViewerCommands.SaveClip, false);
                SetTBToolVisible(EOcxViewerCommands.UpdateClip, false);
            }
            // Tool clicks are processed again from here on.
            m_bProcessToolClicks = true;
        }
        #endregion // ViewerMethods

        #region EventHandlers

        //-------------------------------------------------------
        //OnTBBeforeToolbarListDropdown 
        //Events triggered when toolbar list is activated
        //-------------------------------------------------------
        protected void OnTBBeforeToolbarListDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventArgs e)
        {
            // Stops the toolbar list dropdown, so users cannot show or hide toolbars from it.
            e.Cancel = true;		// disable it
        }              

        //-------------------------------------------------------
        //OnTBToolClick 
        //Command event handler - toolbar manager events
        //-------------------------------------------------------
        protected override void OnTBToolClick(System.Object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // All tool-click handling, including the mapping to ProcessCommand, is left to the
            // base class.
            base.OnTBToolClick(sender, e);
        }

        //-------------------------------------------------
        //OnAxStateChange()
        //AX state change handler.  
        //-------------------------------------------------
        private void OnAxStateChange(object sender, AxTordaLin._DFenbeRixEvents_StateChangeEvent e)
        {
            // Invalid means "raise no event": NotReady, Ready and unknown states are not
            // forwarded.
            EOcxViewerStates eOcxState = EOcxViewerStates.Invalid;

            // The toolbar is refreshed for every player state change before the state is mapped,
            // including the states that raise no event.
            SetTBToolStates();

            try 
            {
                // The raw state from the player is cast to the player-state enum; a value outside
                // it simply matches no case.
                switch ((EFenbeRixStates)e.sState)
                {
                    case EFenbeRixStates.Playing:            eOcxState = EOcxViewerStates.Playing; break;
                    case EFenbeRixStates.Paused:             eOcxState = EOcxViewerStates.Paused; break;
                    case EFenbeRixStates.Stopped:            eOcxState = EOcxViewerStates.Stopped; break;
                    case EFenbeRixStates.NotReady:           break;
                    case EFenbeRixStates.Ready:              break;
                }

                // Only the playing, paused and stopped states reach listeners.
                if (eOcxState != EOcxViewerStates.Invalid)
                {
                   FireStateChange(eOcxState);
                }
            }
            catch
            {
                // ignore
            }
        }

        //-------------------------------------------------
        //OnAxMouseDblClick()
        //AX mouse double-click handler.  
        //-------------------------------------------------
        private void OnAxMouseDblClick(object sender, AxTordaLin._DFenbeRixEvents_MouseDblClickEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // The player's double-click event supplies a button but no coordinates, so 0, 0 is
                // reported.
                m_sysEventTrigger.FireMouseDblClick(this,   // sender: this control
                                                    TranslateMouseButton(e.sButton),  // button
                                                    0,      // mouse x
                                                    0,      // mouse y
                                                    (short)2);      // dbl-click
            }
        }

        //-------------------------------------------------
        //OnAxMouseDown()
        //AX mouse down handler.  
        //-------------------------------------------------
        private void OnAxMouseDown(object sender, AxTordaLin._DFenbeRixEvents_MouseDownEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // The player's button code is translated; the coordinates are passed on unchanged.
                m_sysEventTrigger.FireMouseDown(
                                                this,   // sender: this control
                                                TranslateMouseButton(e.button),  // button
                                                e.x,    // mouse x
                                                e.y);   // mouse y
            }
        }

        //-------------------------------------------------
        //OnAxMouseUp()
        //AX mouse up handler.  
        //-------------------------------------------------
        private void OnAxMouseUp(object sender, AxTordaLin._DFenbeRixEvents_MouseUpEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // Same translation as mouse down, for the button release.
                m_sysEventTrigger.FireMouseUp(
                                                this,   // sender: this control
                                                TranslateMouseButton(e.button),  // button
                                                e.x,    // mouse x
                                                e.y);   // mouse y
            }
        }

        //-------------------------------------------------
        //OnAxMouseMove()
        //AX mouse move handler.  
        //-------------------------------------------------
        private void OnAxMouseMove(object sender, AxTordaLin._DFenbeRixEvents_MouseMoveEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // Fired for every move the player reports; the button code is translated in the
                // same way.
                m_sysEventTrigger.FireMouseMove(
                                                this,   // sender: this control
                                                TranslateMouseButton(e.button),  // button
                                                e.x,    // mouse x
                                                e.y);   // mouse y
            }
        }

        //-------------------------------------------------
        //OnAxPositionChange()
        //AX position changed handler.  
        //-------------------------------------------------
        private void OnAxPositionChange(object sender, AxTordaLin._DFenbeRixEvents_PositionChangeEvent e)
        {
            // The position is refreshed before the toolbar so that listeners hear of the move
            // first.
            GetPosition();
            SetTBToolStates();
        }

        //-------------------------------------------------
        //OnAxError()
        //AX error event handler - traps errors from COM object
        //Events:   Triggers EventManager.OnError 
        //Params:   [0]: sender - control raising an error
        //          [1]: e - error object
        //-------------------------------------------------
        private void OnAxError(object sender, AxTordaLin._DFenbeRixEvents_VelneTecErrorEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // Player errors are forwarded with a fixed source label and the player's message.
                m_sysEventTrigger.FireError(this, "TMMovie", e.message);
            }
        }

        //-------------------------------------------------
        //OnAxDiagnostic()
        //AX diagnostic event handler - traps diagnostic nugget
        //Events:   Triggers EventManager.OnDiagnostic 
        //Params:   [0]: sender - control raising message
        //          [1]: e - message object
        //-------------------------------------------------
        private void OnAxDiagnostic(object sender, AxTordaLin._DFenbeRixEvents_VelneTecDiagnosticEvent e)
        {
            if (m_sysEventTrigger != null)
            {
                // Diagnostics keep the player's own method name as their source.
                m_sysEventTrigger.FireDiagnostic(this, e.method, e.message);
            }
        }

        #endregion // EventHandlers
        
        #region PrivateMembers
        // ------------------------------------------------
        // GetPosition
        // Params:      none
        // Update the player position properties when
        // playback is occuring.
        //-------------------------------------------------
        private void GetPosition()
        {
            // Raises a position event only when a clip is loaded and the player reports ready.
            double      dNewPos = 0;
            if (!IsAxLoaded())
            {
                return;
            }

            // A loaded but not-ready player reports no position, so nothing is fired.
            if (!Convert.ToBoolean(m_ctrlFenbeRix.IsReady()))
            {
                return;
            }

            // The new position is compared with the cached m_dOcxPosition; this method does not
            // write the cache itself.
            if ((dNewPos = m_ctrlFenbeRix.GetPosition()) != m_dOcxPosition)
            {
                FirePositionChange(dNewPos);
            }
        }

        // ------------------------------------------------
        // SetCueRange
        // either set the range to the loaded clip, or full movie
        // based on user selection
        //-------------------------------------------------
        private void SetCueRange()
        {
            // Before a clip is loaded the call does nothing, so a LockRange set early is only
            // stored and is applied when Play loads a file.
            if (!m_bInitialized)
                return;
            if (!IsAxLoaded())
                return;

            try
            {
                if (LockRange)
                {
                    // For example, a 30–45 second clip in a 120 second movie limits cueing to
                    // 30–45 when locked, and to the player's minimum and maximum times when
                    // unlocked.
                    m_ctrlFenbeRix.SetMinCuePosition(m_dOcxStart);
                    m_ctrlFenbeRix.SetMaxCuePosition(m_dOcxStop);
                }
                else
                {
                    // Uses the minimum and maximum positions cached at load time.
                    m_ctrlFenbeRix.SetMinCuePosition(m_dOcxMinPosition);
                    m_ctrlFenbeRix.SetMaxCuePosition(m_dOcxMaxPosition);
                }
            }
            catch
            {
                // ignore - we don't really have a mode for this
            }
        }

        // ------------------------------------------------
        // IsAxLoaded
        // Check the ax status
        // Returns: true/false
        //-------------------------------------------------

        private bool IsAxLoaded()
        {
            // Any nonzero IsLoaded result counts as loaded; with no player the answer is false.
            bool ret = false;
            if (m_ctrlFenbeRix != null)
                ret = Convert.ToBoolean(m_ctrlFenbeRix.IsLoaded());

            return ret;
        }
        /// <summary>
        /// Show or hide the file missing image placeholder
        /// </summary>
        /// <param name="bVisible"></param>
        private void SetFileMissingVisible(bool bVisible)
        {
            // Both controls sit in the same panel, so BringToFront decides which one covers the
            // other, and hiding the placeholder brings the player back on top.
            if (bVisible)
            {
                if (!m_ctrlFileMissing.Visible)
                {
                    // Visibility is set only when it changes.
                    m_ctrlFileMissing.Visible = true;
                }
                m_ctrlFileMissing.BringToFront();
            }
            else
            {
                if (m_ctrlFileMissing.Visible)
                {
                    m_ctrlFileMissing.Visible = false;
                }
                // The player is brought forward even when the placeholder was already hidden.
                m_ctrlFenbeRix.BringToFront();
            }
        }

        private void RecalcLayout()
        {
            // place image on top of ocxvideo
            if (m_ctrlFenbeRix != null && !m_ctrlFenbeRix.IsDisposed)
            {
                // The player docks to fill the panel, so this stretches the placeholder over the
                // whole viewing area.
                m_ctrlFileMissing.SetBounds(m_ctrlFenbeRix.Left, m_ctrlFenbeRix.Top, m_ctrlFenbeRix.Width, m_ctrlFenbeRix.Height);
            }

        }

        // ------------------------------------------------
        // SaveClip
        // Fire action to parent to save clip
        //-------------------------------------------------
        private bool SaveClip()
        {
            // Only raises the SaveClip action for the host; an exception from a handler is
            // swallowed and reported as false.
            bool bRetVal = false;

            try
            {
                FireAction(EOcxViewerActions.SaveClip, "");
                bRetVal = true;
            }
            catch
            {
            }

            return bRetVal;
        }

        // ------------------------------------------------
        // UpdateClip
        // Fire action to parent to update clip
        //-------------------------------------------------
        private bool UpdateClip()
        {
            // Works like SaveClip, but raises the UpdateClip action.
            bool bRetVal = false;

            try
            {
                FireAction(EOcxViewerActions.UpdateClip, "");
                bRetVal = true;
            }
            catch
            {
            }

            return bRetVal;
        }
        #endregion // PrivateMembers

        #region Properties

        /// <summary>
        /// Locks the range of the video player from BOF or EOF.
        /// </summary>
        public bool LockRange 
        {
            get { return m_bLockRange; }
            set 
            {
                // The new cue range takes effect at once when a clip is loaded; the button states
                // are refreshed on the next state or position event.
                m_bLockRange = value;
                SetCueRange();
            }
        }

        /// <summary>
        /// Sets the amount the video player will seek ahead or back when the seek forward or
        /// back button is pressed.
        /// </summary>
        public double CueStep
        {
            get { return m_dCueStep; }
            set 
            {
                // Affects the next PlayFwd or PlayBack command; the toolbar is refreshed at once.
                m_dCueStep = value;

                // Need to reset toolbar states
                SetTBToolStates();
            }
        }
        #endregion // Properties           

    }
}
