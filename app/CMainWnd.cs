/*
 * The program's main window: the host of the case views. It creates one view for each pane that
 * EOCAppViews names and the parts hold (file explorer, media viewer, media bar, video editor and
 * notebooks 1 and 2), with the picture box beside the viewer, hands them the shared objects, calls
 * Initialize and Terminate with the settings and lays them out: the media bar on the left, the
 * other panes in tabs on the right and the errors list under them. It answers the commands the
 * views fire, at once through OCCommandEvent or posted through the message filter, with the case
 * database and the dialogs of the parts, and then tells every view what changed. Its own menu
 * creates, opens and closes cases, exports the case's exhibit list and checks for updates; F2
 * opens the case preferences, other accelerators go to the views. Errors and harmless mistakes
 * are listed in the errors pane, not thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.OCX;
using RENLAREL.OblaRo.Reports;
using RENLAREL.OblaRo.Views;

namespace RENLAREL.OblaRo
{
    /// <summary>The program's main window: hosts the case views and its own case menu.</summary>
    public class CMainWnd : Form
    {
        /// <summary>
        /// Application-wide settings from the caller. The constructor registers this form in them
        /// as AppMainForm, OnHandleCreated stores the window handle, and OnFormClosed clears both
        /// again.
        /// </summary>
        private COCAppSettings		m_appSettings = null;
        /// <summary>
        /// The store that every view's Initialize reads and Terminate writes, as do the register
        /// settings and the updates manager. This window only loads it and writes into it; it never
        /// saves it.
        /// </summary>
        private COCXmlSettings		m_xmlSettings = null;
        /// <summary>
        /// The folder of the current or last opened case, or the command-line folder until OnLoad
        /// opens it; an empty string means none. The New Case dialog and the Open Case browser
        /// start from it, and CloseCase leaves it as it is.
        /// </summary>
        private string				m_strCaseFolder = "";

        // Shared objects handed to every view
        private COCCaseDatabase		m_caseDatabase = new COCCaseDatabase();
        /// <summary>
        /// The media and source type tables are handed both to the database and to every view, so
        /// all of them work from the same instances.
        /// </summary>
        private COCMediaTypes		m_mediaTypes = new COCMediaTypes();
        private COCSourceTypes		m_sourceTypes = new COCSourceTypes();
        private COCRegisterSettings	m_registerSettings = new COCRegisterSettings();
        /// <summary>
        /// The in-window clipboard. The Copy command refills it, and CloseCase empties it so that
        /// no copied object outlives its case.
        /// </summary>
        private COCObjects			m_appClipboard = new COCObjects();
        /// <summary>
        /// The central error relay. The database, every view, the printer and report forms and the
        /// splitter are attached to it, so their errors end up in OnSysError.
        /// </summary>
        private COCSysEventTrigger	m_sysEventTrigger = new COCSysEventTrigger();
        private COCUpdatesManager	m_updatesManager = new COCUpdatesManager();
        /// <summary>
        /// Both filters are added to the application at the end of the constructor and removed
        /// first thing in OnFormClosed.
        /// </summary>
        private COCMessageFilter	m_messageFilter = new COCMessageFilter();
        private COCKeyboardHook		m_keyboardHook = new COCKeyboardHook();
        /// <summary>
        /// Created in the constructor rather than here, because it must be added to Controls before
        /// AxInitialize is called on it.
        /// </summary>
        private COcxVideo			m_ocxVideo = null;

        // Views
        private CVFileExplorer		m_viewFileExplorer = new CVFileExplorer();
        private CVMultimedia		m_viewMultimedia = new CVMultimedia();
        private CVMediaBar			m_viewMediaBar = new CVMediaBar();
        private CVVideoEditor		m_viewVideoEditor = new CVVideoEditor();
        private CVNotebookTree		m_viewNotebooks1 = new CVNotebookTree();
        private CVNotebookTree		m_viewNotebooks2 = new CVNotebookTree();
        /// <summary>
        /// Kept out of m_aViews, so it gets no Initialize, Terminate, database or broadcast
        /// notices; only the Activate command feeds it, through FileSpec.
        /// </summary>
        private CVPictureBox		m_viewPictureBox = new CVPictureBox();
        /// <summary>
        /// The six views built in InitializeViews. Every broadcast loop, GetView and GetActiveView
        /// walk this array, so it stays null until the constructor reaches InitializeViews.
        /// </summary>
        private COCBaseView[]		m_aViews = null;

        // Layout
        private MenuStrip			m_ctrlMenu = new MenuStrip();
        /// <summary>
        /// The media bar goes in Panel1 and the right-hand split in Panel2. OnLoad moves its
        /// splitter to 320, and SetMediaDesktopVisible moves it to a given width.
        /// </summary>
        private SplitContainer		m_ctrlSplitMain = new SplitContainer();
        /// <summary>
        /// Horizontal orientation stacks the tabs above the errors list; OnLoad gives the tabs
        /// three quarters of the height.
        /// </summary>
        private SplitContainer		m_ctrlSplitPanes = new SplitContainer();
        private TabControl			m_ctrlTabs = new TabControl();
        private COCSysMessageCtrl	m_ctrlErrors = new COCSysMessageCtrl();

        /// <summary>
        /// Passes a new COCXmlSettings that no caller holds a reference to, so whatever the views
        /// write to it in Terminate is not kept anywhere outside this window.
        /// </summary>
        public CMainWnd(COCAppSettings appSettings, string strCaseFolder)
            : this(appSettings, strCaseFolder, new COCXmlSettings())
        {
        }

        /// <summary>xmlSettings holds the views' settings; the caller saves it.</summary>
        public CMainWnd(COCAppSettings appSettings, string strCaseFolder, COCXmlSettings xmlSettings)
        {
            m_appSettings = appSettings;
            m_xmlSettings = xmlSettings;
            // A null folder becomes empty, so the Length checks in OnMenuNewCase and OnLoad never
            // see null.
            m_strCaseFolder = strCaseFolder != null ? strCaseFolder : "";

            Text = "OblaRo";
            Width = 1024;
            Height = 768;
            // Registered before any view exists, so views can reach the main form through the
            // settings as soon as they are initialized.
            m_appSettings.AppMainForm = this;

            m_sysEventTrigger.Name = "OblaRo";
            // Every error relayed by an attached trigger comes here and is listed in the errors
            // pane.
            m_sysEventTrigger.ErrorEvent += new OCSysErrorHandler(OnSysError);
            // Both are loaded before InitializeViews, because InitializeView hands
            // m_registerSettings to each view.
            m_registerSettings.Load(m_xmlSettings);
            m_updatesManager.Load(m_xmlSettings);

            // The case database, open for the life of the window, one case at a time
            m_caseDatabase.AppSettings = m_appSettings;
            // The database is fully set up before the views, since InitializeView reads
            // m_caseDatabase.CaseSettings. It gets the AppForm id, which no view uses.
            m_caseDatabase.AppFolder = m_appSettings.ApplicationFolder;
            m_caseDatabase.AppViewId = (int)EOCAppViews.AppForm;
            m_caseDatabase.MediaTypes = m_mediaTypes;
            m_caseDatabase.SourceTypes = m_sourceTypes;
            m_caseDatabase.RegisterSettings = m_registerSettings;
            // The database can fire commands of its own, and they are answered by the same
            // OnOCCommand as the views' commands.
            m_caseDatabase.OCCommandEvent += new OCCommandHandler(OnOCCommand);
            m_sysEventTrigger.Attach(m_caseDatabase.SysEventTrigger);

            // The video control gives the database the length of registered videos
            m_ocxVideo = new COcxVideo();
            // The control stays hidden; it is added to the form so it has a parent before
            // AxInitialize runs, and only then is it handed to the database.
            m_ocxVideo.Visible = false;
            Controls.Add(m_ocxVideo);
            m_ocxVideo.AxInitialize();
            m_caseDatabase.OcxVideo = m_ocxVideo;

            // The order matters: CreatePanes puts the views into their tab pages before
            // InitializeViews runs, so the OnTabChanged call there finds each view as its page's
            // first control.
            CreateMenu();
            CreatePanes();
            InitializeViews();

            // The filters are installed last, so no posted command or key reaches the handlers
            // before the views are built and initialized.
            m_messageFilter.OCWndMessageEvent += new COCMessageFilter.OCWndMessageHandler(OnWndMessage);
            m_keyboardHook.OCAccelerator += new COCKeyboardHook.OCAcceleratorHandler(OnAccelerator);
            m_keyboardHook.OCKeyDown += new COCKeyboardHook.OCKeyDownHandler(OnKeyDown);
            Application.AddMessageFilter(m_messageFilter);
            Application.AddMessageFilter(m_keyboardHook);
        }

        #region Layout

        /// <summary>
        /// Each item calls its handler through an anonymous delegate. Exit calls Close, which goes
        /// through OnFormClosing and can therefore be vetoed by a view that refuses to close the
        /// case.
        /// </summary>
        private void CreateMenu()
        {
            ToolStripMenuItem ctrlFile = new ToolStripMenuItem("&File");

            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("&New Case...", null, delegate { OnMenuNewCase(); }));
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("&Open Case...", null, delegate { OnMenuOpenCase(); }));
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("&Close Case", null, delegate { CloseCase(); }));
            ctrlFile.DropDownItems.Add(new ToolStripSeparator());
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("Export Exhi&bit List...", null, delegate { OnMenuExportExhibitList(); }));
            ctrlFile.DropDownItems.Add(new ToolStripSeparator());
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("Check for &Updates", null, delegate { OnMenuCheckForUpdates(); }));
            ctrlFile.DropDownItems.Add(new ToolStripSeparator());
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            m_ctrlMenu.Items.Add(ctrlFile);
            // Setting MainMenuStrip makes the form use this strip as its own main menu.
            MainMenuStrip = m_ctrlMenu;
        }

        private void CreatePanes()
        {
            m_ctrlErrors.Dock = DockStyle.Fill;
            m_ctrlErrors.Columns.Add(new COCSysMessageCtrlColumn("Time", 70));
            m_ctrlErrors.Columns.Add(new COCSysMessageCtrlColumn("Source", 200));
            m_ctrlErrors.Columns.Add(new COCSysMessageCtrlColumn("Error", 600));
            // Rebuild runs after all three columns are added; OnSysError later fills those columns
            // by index, 0 to 2.
            m_ctrlErrors.Rebuild();

            // The order of these calls is the order of the tabs. The first one added, Viewer, is
            // the tab selected when InitializeViews calls OnTabChanged.
            AddTab(m_viewMultimedia, "Viewer");
            AddTab(m_viewVideoEditor, "Video Editor");
            AddTab(m_viewPictureBox, "Picture");
            AddTab(m_viewFileExplorer, "File Explorer");
            AddTab(m_viewNotebooks1, "Notebooks 1");
            AddTab(m_viewNotebooks2, "Notebooks 2");
            m_ctrlTabs.Dock = DockStyle.Fill;
            // Switching tabs updates every tab view's PaneVisible through OnTabChanged.
            m_ctrlTabs.SelectedIndexChanged += new EventHandler(OnTabChanged);

            m_ctrlSplitPanes.Dock = DockStyle.Fill;
            m_ctrlSplitPanes.Orientation = Orientation.Horizontal;
            m_ctrlSplitPanes.Panel1.Controls.Add(m_ctrlTabs);
            m_ctrlSplitPanes.Panel2.Controls.Add(m_ctrlErrors);

            // The media bar sits outside the tabs, so OnTabChanged never touches it;
            // InitializeViews sets its PaneVisible to true once.
            m_viewMediaBar.Dock = DockStyle.Fill;
            m_ctrlSplitMain.Dock = DockStyle.Fill;
            m_ctrlSplitMain.Panel1.Controls.Add(m_viewMediaBar);
            m_ctrlSplitMain.Panel2.Controls.Add(m_ctrlSplitPanes);

            // The Fill split is added before the menu. Docking lays out the later-added menu first
            // along the top, and the split then fills the space left.
            Controls.Add(m_ctrlSplitMain);
            Controls.Add(m_ctrlMenu);
        }

        /// <summary>
        /// Each tab page holds exactly one control, the view itself. ShowTab relies on this through
        /// view.Parent, and OnTabChanged relies on it through Controls[0].
        /// </summary>
        private void AddTab(COCBaseView view, string strText)
        {
            TabPage tabPage = new TabPage(strText);

            view.Dock = DockStyle.Fill;
            tabPage.Controls.Add(view);
            m_ctrlTabs.TabPages.Add(tabPage);
        }

        /// <summary>
        /// Only views placed by AddTab have a TabPage parent. For the media bar, whose parent is a
        /// splitter panel, this does nothing.
        /// </summary>
        private void ShowTab(COCBaseView view)
        {
            if (view.Parent is TabPage)
                m_ctrlTabs.SelectedTab = (TabPage)view.Parent;
        }

        /// <summary>
        /// Exactly one tab view ends up with PaneVisible set to true. For example, selecting
        /// "Picture" turns m_viewPictureBox on and the five other tab views off.
        /// </summary>
        private void OnTabChanged(object sender, EventArgs e)
        {
            foreach (TabPage tabPage in m_ctrlTabs.TabPages)
                ((COCBaseView)tabPage.Controls[0]).PaneVisible = object.ReferenceEquals(tabPage, m_ctrlTabs.SelectedTab);
        }

        #endregion

        #region Views

        /// <summary>
        /// Builds m_aViews first, because InitializeView and the OnTabChanged call below need the
        /// views wired to the shared objects.
        /// </summary>
        private void InitializeViews()
        {
            m_aViews = new COCBaseView[] { m_viewFileExplorer, m_viewMultimedia, m_viewMediaBar, m_viewVideoEditor, m_viewNotebooks1, m_viewNotebooks2 };

            InitializeView(m_viewFileExplorer, EOCAppViews.FileExplorer);
            InitializeView(m_viewMultimedia, EOCAppViews.MediaViewer);
            InitializeView(m_viewMediaBar, EOCAppViews.MediaBar);
            InitializeView(m_viewVideoEditor, EOCAppViews.VideoEditor);
            InitializeView(m_viewNotebooks1, EOCAppViews.Notebooks1);
            InitializeView(m_viewNotebooks2, EOCAppViews.Notebooks2);
            // The picture box is given only a pane name: no AppViewId, settings or Initialize. It
            // is not in m_aViews either, so GetView never returns it.
            m_viewPictureBox.PaneName = "PictureBox";

            m_viewMediaBar.PaneVisible = true;
            // Called directly because SelectedIndexChanged does not fire for the initial
            // selection; this sets PaneVisible for the Viewer tab and clears it for the others.
            OnTabChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wires one view to the shared objects, with PaneName taken from the enum name
        /// (EOCAppViews.Notebooks1 gives "Notebooks1"). Database and LocalSettings are not set
        /// here; SetViewsDatabase sets them when a case opens. A failed Initialize is listed as an
        /// error, and the view stays in m_aViews and still gets broadcasts.
        /// </summary>
        private void InitializeView(COCBaseView view, EOCAppViews eAppView)
        {
            view.AppViewId = (int)eAppView;
            view.PaneName = eAppView.ToString();
            view.AppSettings = m_appSettings;
            view.CaseSettings = m_caseDatabase.CaseSettings;
            view.MediaTypes = m_mediaTypes;
            view.SourceTypes = m_sourceTypes;
            view.RegisterSettings = m_registerSettings;
            view.AppClipboard = m_appClipboard;
            // Attached before Initialize, so errors the view reports during its own initialization
            // already reach the errors pane.
            m_sysEventTrigger.Attach(view.SysEventTrigger);
            view.OCCommandEvent += new OCCommandHandler(OnOCCommand);

            if (!view.Initialize(m_xmlSettings))
                m_sysEventTrigger.FireError(this, "InitializeView", "Unable to initialize the " + eAppView.ToString() + " view");
        }

        /// <summary>The view with the given EOCAppViews id, or null.</summary>
        public COCBaseView GetView(EOCAppViews eAppView)
        {
            // A linear search over the six views that returns the first matching id. Ids such as
            // AppForm, or the picture box's, give null.
            foreach (COCBaseView view in m_aViews)
            {
                if (view.AppViewId == (int)eAppView)
                    return view;
            }
            return null;
        }

        /// <summary>The view holding the keyboard focus, or null.</summary>
        private COCBaseView GetActiveView()
        {
            // ContainsFocus is also true when a child control of the view has the focus. If
            // several views match, the first in array order wins.
            foreach (COCBaseView view in m_aViews)
            {
                if (view.ContainsFocus)
                    return view;
            }
            return null;
        }

        /// <summary>
        /// LocalSettings and Database are always set or cleared together, so a view never holds the
        /// database without its local settings.
        /// </summary>
        private void SetViewsDatabase(bool bOpen)
        {
            foreach (COCBaseView view in m_aViews)
            {
                view.LocalSettings = bOpen ? m_caseDatabase.LocalSettings : null;
                view.Database = bOpen ? m_caseDatabase : null;
            }
        }

        #endregion

        #region Case

        /// <summary>Creates the case in the folder and opens it in the views.</summary>
        public bool CreateCase(string strFolder, string strBriefName)
        {
            // Closing first keeps only one case open at a time. If a view vetoes the close,
            // nothing is created and the current case stays open.
            if (!CloseCase())
                return false;

            // Create receives the Windows user name. When it fails, false is returned without a
            // message here, and the window is left with no case.
            if (!m_caseDatabase.Create(strFolder, strBriefName, Environment.UserName))
                return false;

            return OnCaseOpened(strFolder);
        }

        /// <summary>Opens the case in the folder; a folder without a case is reported.</summary>
        public bool OpenCase(string strFolder)
        {
            // The close happens before the folder check, so an unknown folder still leaves the
            // window with no case open.
            if (!CloseCase())
                return false;

            if (strFolder == null || !m_caseDatabase.CaseExists(strFolder))
            {
                m_sysEventTrigger.FireError(this, "OpenCase", "No OblaRo case was found in the folder: " + strFolder);
                return false;
            }

            if (!m_caseDatabase.Open(strFolder, Environment.UserName))
                return false;

            return OnCaseOpened(strFolder);
        }

        private bool OnCaseOpened(string strFolder)
        {
            // The folder is remembered before the views are told, so later New and Open dialogs
            // start from this case.
            m_strCaseFolder = strFolder;
            m_appSettings.AddMRU(strFolder);
            Text = "OblaRo - " + m_caseDatabase.CaseName;

            // Views receive the database before the live-notebook notice, so they can read it
            // while handling that notice. The previous notebook is passed as null because the case
            // is freshly opened.
            SetViewsDatabase(true);
            foreach (COCBaseView view in m_aViews)
                view.OnLiveNotebookChanged(null, m_caseDatabase.CxLiveNotebook);

            return true;
        }

        /// <summary>Closes the open case; false when a view is not ready to let it go.</summary>
        public bool CloseCase()
        {
            // A null CxL1Records is this window's test for "no case open"; closing nothing
            // succeeds, so callers can go on.
            if (m_caseDatabase.CxL1Records == null)
                return true;

            // Any single view can veto the close. The loop stops at the first refusal, before
            // anything has changed.
            foreach (COCBaseView view in m_aViews)
            {
                if (!view.CanCloseDatabase())
                    return false;
            }

            // Views let go of the database before the clipboard is emptied and the database
            // closed, so no view holds a closed database.
            SetViewsDatabase(false);
            m_appClipboard.Clear();
            m_caseDatabase.Close();
            Text = "OblaRo";

            return true;
        }

        private void OnMenuNewCase()
        {
            // The dialog is disposed after use. CreateCase's result is not checked here; its
            // failures show up through the error relay.
            CFCreateCase cfCreateCase = new CFCreateCase();

            if (m_strCaseFolder.Length > 0)
                cfCreateCase.SetParentFolder(m_strCaseFolder);

            if (cfCreateCase.ShowDialog(this) == DialogResult.OK)
                CreateCase(cfCreateCase.GetCaseFolderSpec(), cfCreateCase.BriefName);

            cfCreateCase.Dispose();
        }

        private void OnMenuOpenCase()
        {
            // The browse dialog starts at the last case folder and writes the chosen folder back
            // through the ref argument.
            string strFolder = m_strCaseFolder;

            if (m_viewMediaBar.BrowseFolder(ref strFolder, "Select the case folder"))
                OpenCase(strFolder);
        }

        private void OnMenuCheckForUpdates()
        {
            // Builds one line per available update. For example, two updates give "Updates
            // available:" followed by two lines, each holding a description and a version.
            string strMessage = "No updates are available.";

            // The wait cursor covers only the check, and is set back before the message box is
            // shown.
            Cursor.Current = Cursors.WaitCursor;
            if (m_updatesManager.CheckForUpdates())
            {
                strMessage = "Updates available:";
                foreach (COCUpdate update in m_updatesManager.AvailableUpdates)
                    strMessage += "\n" + update.Description + " " + update.Version;
            }
            Cursor.Current = Cursors.Default;

            MessageBox.Show(this, strMessage, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Exports the exhibit list of the whole case, with the exporter's settings dialog.</summary>
        private void OnMenuExportExhibitList()
        {
            // With no case open, an error is listed instead of exporting.
            if (m_caseDatabase.CxL1Records == null)
                m_sysEventTrigger.FireError(this, "ExportExhibitList", "There is no open case to export");
            else
                m_caseDatabase.Export(EOCExportFormats.ExhibitList);
        }

        /// <summary>
        /// Lets the user edit the case's settings file with the preferences control. The database
        /// and the views are told before and after, with whether the user cancelled; the database
        /// then reloads the case settings the views read.
        /// </summary>
        private void OnSetCasePreferences()
        {
            // A new preferences control is created for each call and disposed in the finally
            // block.
            AxOC_PREFERLib.AxOCPrefer axPrefer = new AxOC_PREFERLib.AxOCPrefer();
            // Starts as cancelled, so the after-notice reports a cancel unless Execute returns
            // zero.
            bool bCancelled = true;

            m_caseDatabase.OnBeforeSetPreferences();
            foreach (COCBaseView view in m_aViews)
                view.OnBeforeSetPreferences();

            try
            {
                axPrefer.Filename = m_caseDatabase.CaseSettings.XmlFileSpec;
                axPrefer.CaseName = m_caseDatabase.CaseName;
                axPrefer.CaseFolder = m_caseDatabase.Folder;
                // A non-zero result from Execute counts as cancelled; only zero means the user
                // accepted the changes.
                bCancelled = (axPrefer.Execute() != 0);
            }
            finally
            {
                axPrefer.Dispose();
            }

            // The database hears each notice before the views, both before and after the edit.
            m_caseDatabase.OnAfterSetPreferences(bCancelled);
            foreach (COCBaseView view in m_aViews)
                view.OnAfterSetPreferences(bCancelled);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Answers a command fired by a view, a box it opened or the database, and tells the views
        /// what changed. Args.Successful reports the outcome to the sender.
        /// </summary>
        public void OnOCCommand(object O, COCCommandArgs Args)
        {
            // Collects what the database added, deleted and updated during this one command;
            // OnResults turns it into view notices.
            CGarteLixResults dbResults = new CGarteLixResults();
            // The first object, or null when there are none. Several commands use only this one.
            COCObject ocObject = (Args.Objects != null && Args.Objects.Count > 0) ? Args.Objects[0] : null;
            COCCommandParameter ocParameter = null;

            // Every command starts as failed. Commands that loop over objects report success if
            // any single object succeeded; for example, three deletes with one success give true.
            Args.Successful = false;

            try
            {
                switch (Args.Command)
                {
                    // Every view is told, including the view that started the drag.
                    case EOCCommands.StartDrag:
                        foreach (COCBaseView view in m_aViews)
                            view.OnStartDragRecords(ocObject);
                        Args.Successful = true;
                        break;

                    case EOCCommands.FinishDrag:
                        // A drop target fires this before it handles the drop, so the views let
                        // go of the drag only once the drop is done.
                        if (IsHandleCreated)
                            BeginInvoke(new MethodInvoker(OnFinishDrag));
                        else
                            OnFinishDrag();
                        Args.Successful = true;
                        break;

                    // Objects without a SourceFolder are skipped. Each registered folder is
                    // announced to all views, together with the sender's view id and child id.
                    case EOCCommands.RegisterFiles:
                        foreach (COCObject regObject in Args.Objects)
                        {
                            if (regObject.SourceFolder != null && m_caseDatabase.Register(regObject.SourceFolder, Args.Parameters))
                            {
                                foreach (COCBaseView view in m_aViews)
                                    view.OnRegistered(regObject.SourceFolder, (EOCAppViews)Args.AppViewId, Args.ChildViewId);
                                Args.Successful = true;
                            }
                        }
                        break;

                    // The Viewer tab is brought to the front before the viewer opens the object.
                    case EOCCommands.Open:
                        ShowTab(m_viewMultimedia);
                        Args.Successful = m_viewMultimedia.Open(ocObject, EOCAppViews.MediaViewer, -1);
                        break;

                    // The media bar is re-selected only when some other sender fired the command.
                    case EOCCommands.Activate:
                        if (!object.ReferenceEquals(O, m_viewMediaBar))
                            m_viewMediaBar.Select(ocObject, false, true);
                        // GDI+ under Mono takes the path as it is, without MONO_IOMAP
                        m_viewPictureBox.FileSpec = m_caseDatabase.GetFileSpec(ocObject).Replace('\\', Path.DirectorySeparatorChar);
                        // The video editor is activated too, but the command's success comes from
                        // the viewer alone.
                        m_viewVideoEditor.Activate(ocObject, EOCAppViews.VideoEditor, -1);
                        Args.Successful = m_viewMultimedia.Activate(ocObject, EOCAppViews.MediaViewer, -1);
                        break;

                    // OnResults runs once after the loop, so views get one set of notices covering
                    // all the objects. Update and Edit share this path below.
                    case EOCCommands.Add:
                        foreach (COCObject addObject in Args.Objects)
                        {
                            if (m_caseDatabase.Add(addObject, Args.Parameters, dbResults))
                                Args.Successful = true;
                        }
                        // Results are broadcast even when every Add failed; with no results,
                        // OnResults sends no notices.
                        OnResults(dbResults);
                        break;

                    case EOCCommands.Delete:
                        foreach (COCObject deleteObject in Args.Objects)
                        {
                            if (m_caseDatabase.Delete(deleteObject, Args.Parameters, dbResults))
                                Args.Successful = true;
                        }
                        OnResults(dbResults);
                        break;

                    case EOCCommands.Update:
                    case EOCCommands.Edit:
                        foreach (COCObject updateObject in Args.Objects)
                        {
                            if (m_caseDatabase.Update(updateObject, Args.Parameters, dbResults))
                                Args.Successful = true;
                        }
                        OnResults(dbResults);
                        break;

                    // Reorder and Move return no results object, so the views are told directly
                    // for each object that succeeded.
                    case EOCCommands.Reorder:
                        foreach (COCObject reorderObject in Args.Objects)
                        {
                            if (m_caseDatabase.Reorder(reorderObject))
                            {
                                foreach (COCBaseView view in m_aViews)
                                    view.OnReordered(reorderObject);
                                Args.Successful = true;
                            }
                        }
                        break;

                    case EOCCommands.Move:
                        foreach (COCObject moveObject in Args.Objects)
                        {
                            if (m_caseDatabase.Move(moveObject, Args.Parameters))
                            {
                                foreach (COCBaseView view in m_aViews)
                                    view.OnMoved(moveObject);
                                Args.Successful = true;
                            }
                        }
                        break;

                    case EOCCommands.Merge:
                        // Merge works on the first object only.
                        Args.Successful = m_caseDatabase.Merge(ocObject, dbResults);
                        OnResults(dbResults);
                        break;

                    // Copy replaces the clipboard rather than adding to it, and touches no
                    // database.
                    case EOCCommands.Copy:
                        m_appClipboard.Clear();
                        foreach (COCObject copyObject in Args.Objects)
                            m_appClipboard.Add(copyObject);
                        foreach (COCBaseView view in m_aViews)
                            view.OnClipboardUpdated();
                        Args.Successful = true;
                        break;

                    case EOCCommands.EditDesignations:
                        Args.Successful = m_caseDatabase.EditDesignations(Args.Objects, Args.Parameters, dbResults);
                        OnResults(dbResults);
                        // Views get both the general result notices and OnEdited, with the same
                        // objects and results.
                        foreach (COCBaseView view in m_aViews)
                            view.OnEdited(Args.Objects, dbResults);
                        break;

                    case EOCCommands.Print:
                        Args.Successful = OnCmdPrint(Args.Objects);
                        break;

                    case EOCCommands.Import:
                        Args.Successful = m_caseDatabase.Import(Args.Parameters, ocObject, dbResults);
                        OnResults(dbResults);
                        break;

                    case EOCCommands.Export:
                        // The outcome of the export is not broadcast to the views.
                        Args.Successful = m_caseDatabase.Export(Args.Parameters, Args.Objects);
                        break;

                    case EOCCommands.GenerateReport:
                        ocParameter = Args.GetParameter(EOCCommandParameters.ReportType);
                        // A missing ReportType parameter becomes Unknown, for which OnCmdReport
                        // returns false without showing anything.
                        Args.Successful = OnCmdReport(ocParameter != null ? (EOCReportTypes)ocParameter.AsInteger() : EOCReportTypes.Unknown, Args.Objects);
                        break;

                    case EOCCommands.RenumberBarcodes:
                        // The database fills dbResults.Updated directly, and the views are told
                        // only when renumbering succeeds.
                        if (m_caseDatabase.RenumberBarcodes(Args.Objects, dbResults.Updated))
                        {
                            OnResults(dbResults);
                            Args.Successful = true;
                        }
                        break;

                    case EOCCommands.SetLiveNotebook:
                        // A null first object gives a null notebook, which SetLiveNotebook
                        // rejects.
                        Args.Successful = SetLiveNotebook(ocObject != null ? (CCxNotebookRecord)ocObject.INotebook : null);
                        break;

                    case EOCCommands.AddToLiveNotebook:
                        if (m_caseDatabase.CxLiveNotebook == null)
                            m_sysEventTrigger.FireError(this, "AddToLiveNotebook", "There is no live notebook to add to");
                        else
                            Args.Successful = AddSources(new COCObject(m_caseDatabase.CxLiveNotebook), Args.Objects);
                        break;

                    case EOCCommands.AddToActivePresentation:
                        if (m_viewMediaBar.GetActivePresentation() == null)
                            m_sysEventTrigger.FireError(this, "AddToActivePresentation", "There is no active presentation to add to");
                        else
                            Args.Successful = AddSources(m_viewMediaBar.GetActivePresentation(), Args.Objects);
                        break;

                    case EOCCommands.Scrubber:
                        // Views are told the objects were updated whether or not the scrubber
                        // succeeded.
                        Args.Successful = m_viewMultimedia.ExecuteScrubber(Args);
                        foreach (COCBaseView view in m_aViews)
                            view.OnUpdated(Args.Objects);
                        break;

                    case EOCCommands.OptimizePageNow:
                        Args.Successful = OnCmdOptimizePages(Args.Objects, dbResults);
                        OnResults(dbResults);
                        break;

                    case EOCCommands.OpenFileExplorer:
                        Args.Successful = OnCmdOpenFileExplorer(Args);
                        break;

                    case EOCCommands.SetMediaDesktopVisible:
                        // Only a positive width moves the splitter. A zero, negative or missing
                        // width leaves the layout as it is and still reports success.
                        if ((ocParameter = Args.GetParameter(EOCCommandParameters.MediaDesktopWidth)) != null && ocParameter.AsInteger() > 0)
                            m_ctrlSplitMain.SplitterDistance = ocParameter.AsInteger();
                        Args.Successful = true;
                        break;

                    case EOCCommands.AddMediaBarItems:
                        // Records the sender already stored (split depo runs): new L1s for the bar
                        if (ocObject != null)
                        {
                            // The parent passed to the views carries only the media type of the
                            // first object. The SelectNewItems parameter is looked up by its
                            // string name.
                            COCObject parentObject = new COCObject();
                            parentObject.MediaType = ocObject.MediaType;
                            foreach (COCBaseView view in m_aViews)
                                view.OnAdded(parentObject, Args.Objects);
                            if ((ocParameter = Args.GetParameter("SelectNewItems")) != null && ocParameter.AsBoolean())
                                m_viewMediaBar.Select(ocObject, true, true);
                            Args.Successful = true;
                        }
                        break;

                }
            }
            catch (Exception e)
            {
                // Any exception in a command is listed with the command's name and reported as
                // failure. Commands without a case leave Successful false.
                m_sysEventTrigger.FireError(this, "OnOCCommand", "Exception while processing the command: " + Args.Command.ToString(), e);
                Args.Successful = false;
            }
        }

        /// <summary>Tells the views what the database added, deleted and updated.</summary>
        private void OnResults(CGarteLixResults dbResults)
        {
            // Notices go out in this order: deleted, then added, then updated. Deleted and updated
            // go once each, as lists, and only when they are non-empty; each added object is
            // announced on its own, with its SubObjects as the new children.
            if (dbResults.Deleted.Count > 0)
            {
                foreach (COCBaseView view in m_aViews)
                    view.OnDeleted(dbResults.Deleted);
            }

            foreach (COCObject addedObject in dbResults.Added)
            {
                foreach (COCBaseView view in m_aViews)
                    view.OnAdded(addedObject, addedObject.SubObjects);
            }

            if (dbResults.Updated.Count > 0)
            {
                foreach (COCBaseView view in m_aViews)
                    view.OnUpdated(dbResults.Updated);
            }
        }

        /// <summary>
        /// Every view completes both kinds of drag, the data drag and the register drag, whichever
        /// one was running.
        /// </summary>
        private void OnFinishDrag()
        {
            foreach (COCBaseView view in m_aViews)
            {
                view.OnCompleteDataDrag();
                view.OnCompleteRegisterDrag();
            }
        }

        /// <summary>Adds the source objects under the parent (a notebook or a presentation).</summary>
        private bool AddSources(COCObject parentObject, COCObjects sourceObjects)
        {
            // The sources are appended to the parent's SourceObjects list, and a single Add with
            // no parameters stores them; that list is changed in place on the object passed in.
            CGarteLixResults dbResults = new CGarteLixResults();
            bool bAdded = false;

            foreach (COCObject sourceObject in sourceObjects)
                parentObject.SourceObjects.Add(sourceObject);

            bAdded = m_caseDatabase.Add(parentObject, null, dbResults);
            OnResults(dbResults);

            return bAdded;
        }

        private bool SetLiveNotebook(CCxNotebookRecord cxLiveNotebook)
        {
            // The previous notebook is captured before the change, so the views receive both the
            // old and the new one.
            CCxNotebookRecord cxPrevNotebook = m_caseDatabase.CxLiveNotebook;

            // A null notebook, or a database that refuses it, returns false without telling the
            // views.
            if (cxLiveNotebook == null || !m_caseDatabase.SetCxLiveNotebook(cxLiveNotebook))
                return false;

            foreach (COCBaseView view in m_aViews)
                view.OnLiveNotebookChanged(cxPrevNotebook, cxLiveNotebook);

            return true;
        }

        private bool OnCmdPrint(COCObjects userSelections)
        {
            // The form's trigger is attached, so printer errors reach the errors pane. If
            // Initialize fails, no dialog is shown and false is returned. The form is disposed
            // either way.
            CFPrinter cfPrinter = new CFPrinter();
            bool bPrinted = false;

            cfPrinter.AppSettings = m_appSettings;
            cfPrinter.CaseDatabase = m_caseDatabase;
            cfPrinter.UserSelections = userSelections;
            m_sysEventTrigger.Attach(cfPrinter.SysEventTrigger);

            if (cfPrinter.Initialize())
                bPrinted = (cfPrinter.ShowDialog(this) == DialogResult.OK);

            cfPrinter.Dispose();
            return bPrinted;
        }

        private bool OnCmdReport(EOCReportTypes eReportType, COCObjects userSelections)
        {
            // Only the Transcript and PresentationRun types have forms. Any other type returns
            // false before a form is created, and each form's options come from the case's
            // LocalSettings.
            CFRGBase cfReport = null;
            bool bReported = false;

            if (eReportType == EOCReportTypes.Transcript)
            {
                CFRGTranscript cfTranscript = new CFRGTranscript();
                cfTranscript.Options = m_caseDatabase.LocalSettings.TranscriptReportSettings;
                cfReport = cfTranscript;
            }
            else if (eReportType == EOCReportTypes.PresentationRun)
            {
                CFRGPresentationRun cfPresentationRun = new CFRGPresentationRun();
                cfPresentationRun.Options = m_caseDatabase.LocalSettings.PresentationRunReportSettings;
                cfReport = cfPresentationRun;
            }
            else
            {
                return false;
            }

            cfReport.AppSettings = m_appSettings;
            cfReport.CaseDatabase = m_caseDatabase;
            cfReport.UserSelections = userSelections;
            m_sysEventTrigger.Attach(cfReport.SysEventTrigger);

            // The dialog is shown only when Prepare succeeds, and only OK counts as reported.
            if (cfReport.Prepare())
                bReported = (cfReport.ShowDialog(this) == DialogResult.OK);

            cfReport.Dispose();
            return bReported;
        }

        /// <summary>
        /// Optimize Page(s) Now: each PDF page selected, or each PDF page of a selected document, is
        /// rasterized by the splitter to the register settings' image format (the page's ForceColor
        /// or ForceBW flag choosing the colours), as registration does when it rasterizes. The image
        /// takes the page's place, the page's record (and its document's, where that names the page)
        /// is updated to it and the page PDF is removed.
        /// </summary>
        private bool OnCmdOptimizePages(COCObjects ocObjects, CGarteLixResults dbResults)
        {
            // The first loop gathers the pages: selected L2 records directly, and every page of a
            // selected document, loading its pages with Fill when none are loaded yet. Other
            // records are ignored.
            System.Collections.Generic.List<CCxL2Record> aPages = new System.Collections.Generic.List<CCxL2Record>();
            COCSourceSplitter splitter = null;
            string strPdf = "";
            string strPdfName = "";
            string strImage = "";
            string strTempFolder = "";
            bool bOptimized = false;

            foreach (COCObject ocObject in ocObjects)
            {
                if (ocObject.GetMediaRecord() is CCxL2Record)
                {
                    aPages.Add((CCxL2Record)ocObject.GetMediaRecord());
                }
                else if (ocObject.GetMediaRecord() is CCxL1Record && ocObject.GetMediaRecord().GetMediaType() == EOCMediaTypes.Document)
                {
                    CCxL1Record cxDocument = (CCxL1Record)ocObject.GetMediaRecord();
                    if (cxDocument.CxL2Records.Count == 0)
                        cxDocument.Fill();
                    foreach (CCxL2Record cxPage in cxDocument.CxL2Records)
                        aPages.Add(cxPage);
                }
            }

            foreach (CCxL2Record cxPage in aPages)
            {
                // Pages that are not PDF are passed over, so a document's image pages stay
                // untouched.
                if (!cxPage.IsPDF)
                    continue;

                strPdf = m_caseDatabase.GetFileSpec(cxPage);
                // A fresh temporary folder per page, named with a 32-digit hex Guid, so the
                // outputs of different pages never mix.
                strTempFolder = Path.Combine(Path.GetTempPath(), "OblaRo_Optimize_" + Guid.NewGuid().ToString("N"));
                splitter = new COCSourceSplitter();
                // Cloned so that forcing rasterizing and colours for this page leaves the shared
                // register settings unchanged. Without ForceColor or ForceBW, the cloned colour
                // setting applies.
                splitter.RegisterSettings = m_registerSettings.Clone();
                splitter.RegisterSettings.PdfSplitterRasterize = true;
                if (cxPage.ForceColor)
                    splitter.RegisterSettings.PdfSplitterColors = EPdfSplitterColors.RGB;
                else if (cxPage.ForceBW)
                    splitter.RegisterSettings.PdfSplitterColors = EPdfSplitterColors.Monochrome;
                // The database handlers are set on the splitter's trigger for the duration of the
                // split and removed again in the finally block.
                m_caseDatabase.SetHandlers(splitter.SysEventTrigger);

                try
                {
                    // Only the first output file is used, and only when the splitter produced at
                    // least one.
                    if (splitter.Split(strPdf, strTempFolder) && splitter.PageFileSpecs.Count > 0)
                    {
                        strPdfName = cxPage.Filename;
                        // Keeps the page's name and takes the output's extension; for example,
                        // "page1.pdf" with a ".png" output becomes "page1.png".
                        strImage = Path.ChangeExtension(strPdfName, Path.GetExtension(splitter.PageFileSpecs[0].ToString()));
                        // Overwrites any file of that name. The folder spec is joined by plain
                        // concatenation, so it must end with a separator.
                        File.Copy(splitter.PageFileSpecs[0].ToString(), m_caseDatabase.GetFolderSpec(cxPage) + strImage, true);

                        // The record is renamed before the update. If the update fails, the old
                        // name is restored and the page is skipped, with the PDF kept.
                        cxPage.Filename = strImage;
                        if (!m_caseDatabase.Update(new COCObject(cxPage), null, dbResults))
                        {
                            cxPage.Filename = strPdfName;
                            continue;
                        }
                        // A case-insensitive compare. The document record is renamed too only when
                        // its own Filename is the page's old name.
                        if (string.Compare(cxPage.CxL1.Filename, strPdfName, true) == 0)
                        {
                            cxPage.CxL1.Filename = strImage;
                            m_caseDatabase.Update(new COCObject(cxPage.CxL1), null, dbResults);
                        }
                        // The PDF is deleted only after the page record has been updated to the
                        // image.
                        File.Delete(strPdf);
                        bOptimized = true;
                    }
                }
                finally
                {
                    m_caseDatabase.UnsetHandlers(splitter.SysEventTrigger);
                    // The temporary folder and everything in it are removed whether or not the
                    // split succeeded.
                    if (Directory.Exists(strTempFolder))
                        Directory.Delete(strTempFolder, true);
                }
            }

            // True when at least one page was optimized.
            return bOptimized;
        }

        /// <summary>
        /// Shows the record's folder in the file explorer, or with WinFileExplorer lets the user
        /// pick files there to register.
        /// </summary>
        private bool OnCmdOpenFileExplorer(COCCommandArgs Args)
        {
            COCCommandParameter ocParameter = null;
            EOCSourceTypes eSourceType = EOCSourceTypes.Unknown;
            string strFolder = "";

            // The folder is that of the first object's file, or empty when there is no object or
            // it has no media record.
            if (Args.Objects != null && Args.Objects.Count > 0 && Args.Objects[0].GetMediaRecord() != null)
                strFolder = Path.GetDirectoryName(m_caseDatabase.GetFileSpec(Args.Objects[0]));

            if ((ocParameter = Args.GetParameter(EOCCommandParameters.SourceType)) != null)
                eSourceType = (EOCSourceTypes)ocParameter.AsInteger();

            // With WinFileExplorer set, the picking is done there and the tab is not shown.
            if ((ocParameter = Args.GetParameter(EOCCommandParameters.WinFileExplorer)) != null && ocParameter.AsBoolean())
                return m_viewFileExplorer.OpenWinFileExplorer(strFolder, eSourceType);

            ShowTab(m_viewFileExplorer);
            return m_viewFileExplorer.SelectFolder(strFolder);
        }

        /// <summary>Runs a command a view posted (EOCAppWndMessages.AsyncCommand), then acknowledges it.</summary>
        private bool OnWndMessage(object O, EOCAppWndMessages eOCWndMessage, ref Message rMsg)
        {
            // Handles only AsyncCommand messages and returns false for any other. It returns true
            // for every AsyncCommand, even when no view or command is found.
            COCBaseView view = null;
            COCCommandArgs Args = null;

            if (eOCWndMessage != EOCAppWndMessages.AsyncCommand)
                return false;

            // LParam carries the posting view's id; for example, (int)EOCAppViews.MediaBar finds
            // the media bar, whose AsyncCmdArgs holds the queued command.
            if ((view = GetView((EOCAppViews)rMsg.LParam.ToInt32())) != null && (Args = view.AsyncCmdArgs) != null)
            {
                // The view is passed as the sender, so sender checks such as the one in Activate
                // see the posting view.
                OnOCCommand(view, Args);
                view.AcknowledgeAsyncCommand(Args, Args.Successful);
            }

            return true;
        }

        #endregion

        #region Keyboard

        private void OnAccelerator(object O, EOCAccelerators eAccelerator, ref bool rProcessed)
        {
            COCBaseView view = null;

            // Accelerators are ignored when the hook is disabled or when the focus is outside this
            // form, such as in a separate dialog.
            if (m_appSettings.DisableKeyboardHook || !ContainsFocus)
                return;

            switch (eAccelerator)
            {
                // These accelerators are handled here and never reach a view.
                case EOCAccelerators.FileNew:
                    OnMenuNewCase();
                    rProcessed = true;
                    return;

                case EOCAccelerators.FileOpen:
                    OnMenuOpenCase();
                    rProcessed = true;
                    return;

                case EOCAccelerators.OpenLast:
                    // The first MRU entry is opened. The accelerator counts as processed even when
                    // the list is empty.
                    if (m_appSettings.MRU.Count > 0)
                        OpenCase(m_appSettings.MRU[0].ToString());
                    rProcessed = true;
                    return;

                case EOCAccelerators.SetCasePreferences:
                    // F2 is also a focused tree's own key to rename its node: the tree keeps it
                    if (m_caseDatabase.CxL1Records != null && !IsFocusInTree())
                    {
                        OnSetCasePreferences();
                        rProcessed = true;
                    }
                    return;
            }

            // Every other accelerator goes to the view holding the focus. With no such view,
            // rProcessed keeps the value it came with.
            if ((view = GetActiveView()) != null)
                rProcessed = view.OnPressAccelerator(eAccelerator);
        }

        /// <summary>True when the keyboard focus is in a case tree or in the box renaming its node.</summary>
        private static bool IsFocusInTree()
        {
            // Walks up the parent chain from the control holding the Win32 focus. A focus handle
            // that is not a WinForms control gives null and so false.
            for (Control ctrl = Control.FromHandle(RENLAREL.Win32.User.GetFocus()); ctrl != null; ctrl = ctrl.Parent)
            {
                if (ctrl is Infragistics.Win.UltraWinTree.UltraTree)
                    return true;
            }
            return false;
        }

        private void OnKeyDown(object O, Keys eKey, Keys eModifiers, ref bool rProcessed)
        {
            COCBaseView view = null;

            // Unlike OnAccelerator, there is no ContainsFocus check here; GetActiveView still
            // needs a view holding the focus.
            if (m_appSettings.DisableKeyboardHook)
                return;

            // Keys are withheld from a view that is in edit mode, so typing there is not taken as
            // a command.
            if ((view = GetActiveView()) != null && !view.IsInEditMode())
                rProcessed = view.OnKeyDown(eKey, eModifiers);
        }

        #endregion

        #region Errors

        /// <summary>Lists the errors the views, boxes and database report.</summary>
        private void OnSysError(object O, COCSysEventArgs Args)
        {
            // Errors marked not visible are dropped, as are errors that arrive once the list has
            // been disposed.
            if (!Args.Visible || m_ctrlErrors.IsDisposed)
                return;

            // The three column texts are set first and Add then lists them as a row. For example,
            // message "X" with exception "Y" shows "X (Y)"; an empty exception shows just the
            // message.
            m_ctrlErrors.Columns[0].Text = Args.Time;
            m_ctrlErrors.Columns[1].Text = Args.Source;
            m_ctrlErrors.Columns[2].Text = Args.Message + (Args.Exception.Length > 0 ? " (" + Args.Exception + ")" : "");
            m_ctrlErrors.Add();
        }

        /// <summary>The errors pane.</summary>
        public COCSysMessageCtrl Errors
        {
            get { return m_ctrlErrors; }
        }

        #endregion

        #region Window Events

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The window handle is stored in the settings as soon as it exists; OnFormClosed
            // clears it.
            m_appSettings.AppMainWnd = Handle;
        }

        /// <summary>Opens the case given on the command line, else the last case when the settings ask for it.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The splitters are set on load, when the form's sizes are known; for example, a pane
            // split 600 pixels high gets 450.
            m_ctrlSplitMain.SplitterDistance = 320;
            m_ctrlSplitPanes.SplitterDistance = m_ctrlSplitPanes.Height * 3 / 4;

            // A folder from the command line takes priority over reopening the first MRU entry.
            if (m_strCaseFolder.Length > 0)
                OpenCase(m_strCaseFolder);
            else if (m_appSettings.LoadLastCase && m_appSettings.MRU.Count > 0)
                OpenCase(m_appSettings.MRU[0].ToString());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base call runs first. A close that is not already cancelled is cancelled when a
            // view vetoes closing the case.
            base.OnFormClosing(e);

            if (!e.Cancel && !CloseCase())
                e.Cancel = true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The filters are removed first, so no posted command or key reaches the handlers
            // while the views are terminated.
            Application.RemoveMessageFilter(m_messageFilter);
            Application.RemoveMessageFilter(m_keyboardHook);

            // Each view writes its settings into the same store it read at startup, followed by
            // the register settings and the updates manager.
            foreach (COCBaseView view in m_aViews)
                view.Terminate(m_xmlSettings);
            m_registerSettings.Save(m_xmlSettings);
            m_updatesManager.Save(m_xmlSettings);

            // The settings drop their references to this window before the base handler runs.
            m_appSettings.AppMainWnd = IntPtr.Zero;
            m_appSettings.AppMainForm = null;

            base.OnFormClosed(e);
        }

        #endregion

        /// <summary>The case database the views share.</summary>
        public COCCaseDatabase CaseDatabase
        {
            get { return m_caseDatabase; }
        }
    }
}
