/*
 * Provides the shared behaviour that every pane of the application inherits. Commands carry the
 * pane's view ids and go to subscribers of OCCommandEvent, either at once or by posting a thread
 * message; a posted command's arguments wait in AsyncCmdArgs until AcknowledgeAsyncCommand
 * releases them. Shared objects such as settings, the case database, the clipboard and the type
 * tables arrive through property setters, each of which stores the value and then calls an empty
 * virtual change hook for derived views to override. Window events map onto OnCreatePane,
 * OnDestroyPane and RecalcLayout. The OnStart...Drag methods record drag state, and ResetDragDrop
 * clears it. Toolbar helpers depend on GetToolbarsManager and report failures through a message
 * formatter whose strings are looked up by the EF_BASEVIEW_ constants.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.Win32;
using Infragistics.Win.UltraWinToolbars;

namespace RENLAREL.OblaRo.Base.Views
{
    /// <summary>
    /// defines the base class for the OblaRo application views
    /// </summary>
    public class COCBaseView : UserControl
    {
        /// <summary>
        /// Each constant is a position in m_errFormatter's string list and must match the order in
        /// which FillFormatter adds the texts: 0 is the first Add call, and 4 is the folder-browse
        /// message.
        /// </summary>
        protected const int EF_BASEVIEW_GET_TOOLBAR_EX			= 0;
        protected const int EF_BASEVIEW_GET_TOOLBAR_TOOL_EX		= 1;
        protected const int EF_BASEVIEW_SET_TOOLBAR_TOOL_ENABLED_EX	= 2;
        protected const int EF_BASEVIEW_SET_TOOLBAR_TOOL_CHECKED_EX	= 3;
        protected const int EF_BASEVIEW_BROWSE_FOLDER_EX		= 4;
        protected const int EF_BASEVIEW_RESERVED_5			= 5;
        protected const int EF_BASEVIEW_RESERVED_6			= 6;
        protected const int EF_BASEVIEW_RESERVED_7			= 7;
        /// <summary>
        /// Equals the highest index, 7, not the count of eight strings.
        /// </summary>
        protected const int EF_BASEVIEW_MAX				= 7;

        /// <summary>
        /// Created as a field initializer, so it already exists when the constructor calls
        /// FillFormatter.
        /// </summary>
        protected RENLAREL.OblaRo.CSLib.COCMessageFormatter	m_errFormatter = new RENLAREL.OblaRo.CSLib.COCMessageFormatter();

        /// <summary>
        /// base view attribute declarations
        /// </summary>
        protected EDragSourceTypes	m_eDragSourceType;

        /// <summary>
        /// Both ids are copied into every COCCommandArgs built by the FireCommand and
        /// FireAsyncCommand overloads, and m_iAppViewId is also sent as the last argument of the
        /// posted thread message. The child id starts at -1, and its setter has no side effects.
        /// </summary>
        protected int		m_iAppViewId;
        protected int		m_iChildViewId = -1;

        /// <summary>
        /// m_bPaneVisible changes only through SetPaneVisible. m_bDeleteConfirmed is set back to
        /// false by OnDatabaseChanged whenever a different database is assigned.
        /// </summary>
        protected bool		m_bPaneVisible;
        protected bool		m_bDeleteConfirmed;
        protected bool		m_bIgnoreTBEvents;

        /// <summary>
        /// base view reference declarations - the derived view should not destroy the referenced objects,
        /// since the objects are owned by the root application
        /// </summary>
        protected COCObject	m_dragSource;

        /// <summary>
        /// Filled by OnStartRegisterDrag from the source and media type tables and set back to 0 by
        /// ResetDragDrop. The register type starts as Unknown, as after a reset.
        /// </summary>
        protected EOCMediaTypes	m_eSourceMediaType;
        protected EOCSourceTypes	m_eSourceRegisterType = EOCSourceTypes.Unknown;

        /// <summary>
        /// Holds the arguments of the one command posted by FireAsyncCommand; a second post before
        /// acknowledgement replaces it.
        /// </summary>
        protected COCCommandArgs	m_asyncCmdArgs;

        /// <summary>
        /// Each of these is assigned through a property setter below, which fires its own change
        /// hook.
        /// </summary>
        protected COCObjects	m_appClipboard;
        protected COCSourceTypes	m_sourceTypes;
        protected COCMediaTypes	m_mediaTypes;
        protected COCCaseDatabase	m_caseDatabase;
        protected COCRegisterSettings	m_registerSettings;
        protected COCAppSettings	m_appSettings;
        protected COCCaseSettings	m_caseSettings;
        protected COCLocalSettings	m_localSettings;

        /// <summary>
        /// Copied into m_sysEventTrigger's name so diagnostics fired by this view identify the
        /// pane.
        /// </summary>
        protected string			m_strPaneName = "";

        /// <summary>
        /// common command event to be sent to the application for processing
        /// </summary>
        private OCCommandHandler	_clientEvent = null;

        /// <summary>
        /// OblaRo system event trigger object
        /// </summary>
        protected COCSysEventTrigger	m_sysEventTrigger = new COCSysEventTrigger();


        /// <summary>
        /// Gives the event trigger the current pane name, which SetPaneName keeps in step later,
        /// and then loads the error format strings.
        /// </summary>
        public COCBaseView()
        {
            m_sysEventTrigger.Name = m_strPaneName;

            FillFormatter();
        }


        #region "Event Handlers"

        /// <summary>
        /// The explicit accessors combine and remove delegates on _clientEvent, which FireCommand
        /// and OnOCCommand invoke with this view as the sender.
        /// </summary>
        public event OCCommandHandler OCCommandEvent
        {
            add { _clientEvent = (OCCommandHandler)System.Delegate.Combine(_clientEvent, value); }
            remove { _clientEvent = (OCCommandHandler)System.Delegate.Remove(_clientEvent, value); }
        }
        #endregion


        /// <summary>
        /// base view interface common command handler
        /// </summary>
        protected virtual bool FireCommand(COCCommandArgs Args)
        {
            // Handlers report their outcome through Args.Successful; with several subscribers, the
            // value left after the last handler is returned. With no subscriber the command counts
            // as done and true is returned. Any exception from a handler is caught and gives
            // false.
            try
            {
                if(_clientEvent != null)
                {
                    _clientEvent(this, Args);

                    return Args.Successful;
                }

                return true;
            }
            catch{}

            return false;
        }


        /// <summary>
        /// Packs the command, this view's app and child ids, the objects and the parameters into
        /// one COCCommandArgs. An exception while building or sending it is sent as a diagnostic
        /// and yields false.
        /// </summary>
        protected virtual bool FireCommand(EOCCommands eCommand, COCObjects cmdObjects, COCCommandParameters cmdParameters)
        {
            COCCommandArgs	cmdCommandArgs = null;

            try
            {
                if((cmdCommandArgs = new COCCommandArgs(eCommand, m_iAppViewId, m_iChildViewId, cmdObjects, cmdParameters)) != null)
                    return FireCommand(cmdCommandArgs);
            }
            catch(Exception ex)
            {
                m_sysEventTrigger.FireDiagnostic(this, "FireCommand", "Fire " + eCommand.ToString() + " command Ex: " + ex.ToString());
            }
            
            return false;
        }


        protected virtual bool FireCommand(EOCCommands eCommand, COCObjects cmdObjects)
        { return FireCommand(eCommand, cmdObjects, null); }


        /// <summary>
        /// Wraps the single object in a new collection, so handlers always receive a COCObjects
        /// even for single-object commands.
        /// </summary>
        protected virtual bool FireCommand(EOCCommands eCommand, COCObject cmdObject, COCCommandParameters cmdParameters)
        {
            COCObjects	cmdObjects = new COCObjects();

            cmdObjects.Add(cmdObject);

            return FireCommand(eCommand, cmdObjects, cmdParameters);
        }


        protected virtual bool FireCommand(EOCCommands eCommand, COCObject cmdObject)
        { return FireCommand(eCommand, cmdObject, null); }


        /// <summary>
        /// The cast selects the collection overload; a bare null would match both the COCObjects
        /// and COCObject overloads.
        /// </summary>
        protected virtual bool FireCommand(EOCCommands eCommand)
        { return FireCommand(eCommand, (COCObjects)null, null); }


        /// <summary>
        /// Posting needs app settings with a non-zero main window handle. The arguments are stored
        /// through the AsyncCmdArgs setter first, so OnAsyncCmdArgsChanged runs. Message 1025 then
        /// goes to the current thread's own queue carrying only the command value and AppViewId, so
        /// the full arguments are available only through AsyncCmdArgs.
        /// </summary>
        protected virtual bool FireAsyncCommand(COCCommandArgs Args)
        {
            bool	bPosted = false;

            try
            {
                if(m_appSettings != null && m_appSettings.AppMainWnd != System.IntPtr.Zero)
                {
                    this.AsyncCmdArgs = Args;

                    User.PostThreadMessage(Kernel.GetCurrentThreadId(), 1025, (int)Args.Command, this.AppViewId);
                    bPosted = true;
                }
            }
            catch(Exception ex)
            {
                m_sysEventTrigger.FireDiagnostic(this, "FireAsyncCommand", ex);
            }

            /// fire command immediately if it could not be posted
            if(!bPosted)
            {
                // When posting fails or throws, the command runs synchronously through the
                // handlers and the failure is logged as a diagnostic.
                this.FireCommand(Args);
                this.m_sysEventTrigger.FireDiagnostic(this, "FireAsyncCommand", "Asynchronous failed: command = " + Args.Command.ToString());
            }

            // Returns false on the fallback path even if the synchronous command succeeded, so
            // callers can tell that the command was not queued.
            return bPosted;
        }


        /// <summary>
        /// Builds the arguments from this view's ids the same way FireCommand does. An exception
        /// here is sent as a diagnostic and yields false without any synchronous fallback.
        /// </summary>
        protected virtual bool FireAsyncCommand(EOCCommands eCommand, COCObjects aObjects, COCCommandParameters cmdParameters)
        {
            COCCommandArgs	cmdArgs = null;

            try
            {
                if((cmdArgs = new COCCommandArgs(eCommand, m_iAppViewId, m_iChildViewId, aObjects, cmdParameters)) != null)
                    return FireAsyncCommand(cmdArgs);
            }
            catch(Exception ex)
            {
                m_sysEventTrigger.FireDiagnostic(this, "FireAsyncCommand", "Post " + eCommand.ToString() + " command Ex: " + ex.ToString());
            }
            
            return false;
        }


        protected virtual bool FireAsyncCommand(EOCCommands eCommand, COCObjects aObjects)
        { return FireAsyncCommand(eCommand, aObjects, null); }


        protected virtual bool FireAsyncCommand(EOCCommands eCommand, COCObject ocObject, COCCommandParameters cmdParameters)
        {
            COCObjects	cmdObjects = new COCObjects();

            cmdObjects.Add(ocObject);

            return FireAsyncCommand(eCommand, cmdObjects, cmdParameters);
        }


        protected virtual bool FireAsyncCommand(EOCCommands eCommand, COCObject ocObject)
        { return FireAsyncCommand(eCommand, ocObject, null); }


        /// <summary>
        /// The cast selects the collection overload for the same reason as in
        /// FireCommand(eCommand).
        /// </summary>
        protected virtual bool FireAsyncCommand(EOCCommands eCommand)
        { return FireAsyncCommand(eCommand, (COCObjects)null, null); }


        #region "Accessors"

        public COCSysEventTrigger SysEventTrigger
        { get { return m_sysEventTrigger; } }


        /// <summary>
        /// Assignments go through SetAsyncCmdArgs, so derived views see OnAsyncCmdArgsChanged.
        /// AcknowledgeAsyncCommand clears the field directly and does not fire that hook.
        /// </summary>
        public COCCommandArgs AsyncCmdArgs
        {
            get { return m_asyncCmdArgs; }
            set { SetAsyncCmdArgs(value); }
        }


        public int AppViewId
        {
            get { return m_iAppViewId; }
            set { SetAppViewId(value); }
        }


        public int ChildViewId
        {
            get { return m_iChildViewId; }
            set { m_iChildViewId = value; }
        }


        /// <summary>
        /// Setting the same value again does nothing; only a real change calls
        /// OnPaneVisibleChanged.
        /// </summary>
        public bool PaneVisible
        {
            get { return m_bPaneVisible; }
            set { SetPaneVisible(value); }
        }


        public string PaneName
        {
            get { return m_strPaneName; }
            set { SetPaneName(value); }
        }


        public COCRegisterSettings RegisterSettings
        {
            get { return m_registerSettings; }
            set { SetRegisterSettings(value); }
        }


        public COCAppSettings AppSettings
        {
            get { return m_appSettings; }
            set { SetAppSettings(value); }
        }


        public COCCaseSettings CaseSettings
        {
            get { return m_caseSettings; }
            set { SetCaseSettings(value); }
        }


        public COCLocalSettings LocalSettings
        {
            get { return m_localSettings; }
            set { SetLocalSettings(value); }
        }


        /// <summary>
        /// SetDatabase ignores a second assignment of the same instance, unlike the other settings
        /// setters, which always fire their hook.
        /// </summary>
        public COCCaseDatabase Database
        {
            get { return m_caseDatabase; }
            set { SetDatabase(value); }
        }


        public COCMediaTypes MediaTypes
        {
            get { return m_mediaTypes; }
            set { SetMediaTypes(value); }
        }


        public COCSourceTypes SourceTypes
        {
            get { return m_sourceTypes; }
            set { SetSourceTypes(value); }
        }


        public COCObjects AppClipboard
        {
            get { return m_appClipboard; }
            set { SetAppClipboard(value); }
        }
        #endregion


        /// <summary>
        /// base view interface virtual operations
        /// </summary>
        public virtual bool Initialize(COCXmlSettings xmlSettings)
        { return true; }


        public virtual void Terminate(COCXmlSettings xmlSettings)
        { /* no default behavior required */ }


        /// <summary>
        /// Activate and Open report success by default, while OnPressAccelerator and OnKeyDown
        /// return false unless a derived view overrides them.
        /// </summary>
        public virtual bool Activate(COCObject activateObject, EOCAppViews eAppView, int iChildViewId)
        { return true; }


        public virtual void OnPaneActivate()
        { /* no default behavior required */ }


        public virtual void OnPaneDeactivate()
        { /* no default behavior required */ }


        public virtual bool OnPressAccelerator(EOCAccelerators eAccelerator)
        { return false; }


        public virtual void OnBeforeLoadWorkspace()
        { /* no default behavior required */ }


        public virtual void OnAfterLoadWorkspace()
        { /* no default behavior required */ }


        public virtual bool OnKeyDown(Keys eKey, Keys eModifiers)
        { return false; }


        public virtual bool Open(COCObject openObject, EOCAppViews eAppView, int iChildViewId)
        { return true; }


        /// <summary>
        /// Forwards only parents whose SubObjects list is non-empty, and parentObjects itself must
        /// not be null. For example, two parents with three and zero sub objects give three calls
        /// to the three-argument overload, all for the first parent.
        /// </summary>
        public virtual void OnDeleted(COCObjects parentObjects)
        {
            foreach(COCObject parentObject in parentObjects)
            {
                if(parentObject.SubObjects != null && parentObject.SubObjects.Count > 0)
                    OnDeleted(parentObject);
            }
        }


        /// <summary>
        /// Calls the per-item overload once for each sub object, so SubObjects must not be null
        /// when this overload is called directly.
        /// </summary>
        public virtual void OnDeleted(COCObject parentObject)
        {
            foreach(COCObject deletedObject in parentObject.SubObjects)
            { OnDeleted(parentObject, deletedObject); }
        }


        public virtual void OnDeleted(COCObject parentObject, COCObject deletedObject)
        { /* no default behavior required */ }


        public virtual void OnReordered(COCObject reorderedObject)
        { /* no default behavior required */ }


        public virtual void OnRegistered(COCSourceFolder srcFolder, EOCAppViews eAppView, int iChildViewId)
        { /* no default behavior required */ }


        public virtual void OnAppStyleLibraryChanged(Color backColor, Color foreColor)
        { /* no default behavior required */ }


        public virtual void OnAdded(COCObject parentObject, COCObjects addedObjects)
        { /* no default behavior required */ }


        public virtual void OnMoved(COCObject movedObject)
        { /* no default behavior required */ }


        public virtual void OnUpdated(COCObject updatedObject)
        { /* no default behavior required */ }


        /// <summary>
        /// Passes each object of the collection to the single-object overload; a null collection
        /// does nothing.
        /// </summary>
        public virtual void OnUpdated(COCObjects updatedObjects)
        {
            if(updatedObjects != null)
            {
                foreach(COCObject updatedObject in updatedObjects)
                {
                    OnUpdated(updatedObject);
                }
            }
        }


        public virtual void OnEdited(COCObject editedObject, CGarteLixResults dbResults)
        { /* no default behavior required */ }


        /// <summary>
        /// Passes each object to the single-object overload with the same dbResults for every call;
        /// a null collection does nothing.
        /// </summary>
        public virtual void OnEdited(COCObjects editedObjects, CGarteLixResults dbResults)
        {
            if(editedObjects != null)
            {
                foreach(COCObject editedObject in editedObjects)
                {
                    OnEdited(editedObject, dbResults);
                }
            }
        }


        public virtual void OnClipboardUpdated()
        { /* no default behavior required */ }


        public virtual COCObjects GetCmdPrintObjects()
        { return null; }


        public virtual void OnBeforeSetPreferences()
        { }


        public virtual void OnAfterSetPreferences(bool bCancelled)
        { }


        public virtual bool CanCloseDatabase()
        { return true; }


        public virtual bool IsInEditMode()
        { return false; }


        public virtual void RefreshText()
        { }


        /// <summary>
        /// Clears any earlier drag, then finds the media type in two steps: the source type entry
        /// for eSourceType gives a media type key, and that media type's L1Type is kept. If either
        /// table is missing or either lookup finds nothing, the media type stays 0, but the drag is
        /// still marked as a Source drag.
        /// </summary>
        public virtual void OnStartRegisterDrag(EOCSourceTypes eSourceType)
        {
            COCMediaType  cmType = null;
            COCSourceType cType = null;

            ResetDragDrop();

            /// set up attributes based on the source type which the user clicked on
            m_eSourceRegisterType = eSourceType;

            /// find media type of this source
            m_eSourceMediaType = 0;

            if(m_mediaTypes != null && m_sourceTypes != null)
            {
                if((cType = m_sourceTypes.Find(this.m_eSourceRegisterType)) != null)
                {
                    if((cmType = m_mediaTypes.Find(cType.MediaType)) != null)
                        this.m_eSourceMediaType = cmType.L1Type;
                }
            }

            m_eDragSourceType = EDragSourceTypes.Source;
        }


        public virtual void OnCompleteRegisterDrag()
        { ResetDragDrop(); }


        /// <summary>
        /// Only an object with at least one source object starts a records drag; otherwise the
        /// reset state, with drag type None, remains. The object is held by reference and belongs
        /// to the application.
        /// </summary>
        public virtual void OnStartDragRecords(COCObject O)
        {
            ResetDragDrop();

            if(O != null && O.SourceObjects != null && O.SourceObjects.Count > 0)
            {
                m_dragSource = O; 

                m_eDragSourceType = EDragSourceTypes.Records;
            }
        }


        public virtual void OnCompleteDataDrag()
        { ResetDragDrop(); }


        /// <summary>
        /// Clears the pending slot only when Args is the same instance that was stored, so
        /// acknowledging an older command does not drop a newer one. bSuccessful is not used by
        /// this default.
        /// </summary>
        public virtual void AcknowledgeAsyncCommand(COCCommandArgs Args, bool bSuccessful)
        {
            if(Args != null && object.ReferenceEquals(Args, m_asyncCmdArgs))
                m_asyncCmdArgs = null;
        }


        /// <summary>
        /// Resets all four drag fields. It is called at the start of each drag, so nothing from an
        /// earlier, unfinished drag carries over, and by both completion handlers.
        /// </summary>
        public virtual void ResetDragDrop()
        {
            m_eSourceRegisterType = EOCSourceTypes.Unknown;
            m_eSourceMediaType = 0;
            m_dragSource = null;

            m_eDragSourceType = EDragSourceTypes.None;
        }


        /// <summary>
        /// Enables dropping and wires the five drag events to the virtual handlers at the end of
        /// the class, so derived views that call it get Escape cancelling a drag without extra
        /// code.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            this.SuspendLayout();

            //
            // BaseView
            //
            this.AllowDrop = true;
            this.Name = "COCBaseView";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.DragLeave += new System.EventHandler(this.OnDragLeave);
            this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.OnQueryContinueDrag);

            this.ResumeLayout(false);
        }


        /// <summary>
        /// Only passes through to the base; the shared objects this view references are not
        /// disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        /// <summary>
        /// base view interface virtual window event handlers
        /// </summary>
        protected virtual void OnCreatePane()
        { RecalcLayout(); }


        protected virtual void OnDestroyPane()
        { /* no default behavior required */ }


        /// <summary>
        /// Runs once when the handle is created and again after every resize; it does nothing until
        /// a derived view lays out its children.
        /// </summary>
        protected virtual void RecalcLayout()
        { /* no default behavior required */ }


        /// <summary>
        /// Relays a command to this view's subscribers with this view as the sender instead of O.
        /// Unlike FireCommand, it returns nothing and does not catch handler exceptions.
        /// </summary>
        protected virtual void OnOCCommand(Object O, COCCommandArgs Args)
        {
            if(_clientEvent != null)
                _clientEvent(this, Args);
        }


        #region "Property Behavior"

        /// <summary>
        /// base view property handlers
        /// </summary>
        protected virtual void SetAppViewId(int iAppViewId)
        {
            // The hook runs on every assignment, even when the id is unchanged.
            m_iAppViewId = iAppViewId;

            this.OnAppViewIdChanged();
        }


        protected virtual void OnAppViewIdChanged()
        { /* no default behavior required */ }


        protected virtual void SetPaneName(string strPaneName)
        {
            // The trigger name is updated before OnPaneNameChanged runs, so diagnostics fired from
            // the hook already carry the new name.
            m_strPaneName = strPaneName;

            /// set the system event trigger generator name
            m_sysEventTrigger.Name = m_strPaneName;

            this.OnPaneNameChanged();
        }


        protected virtual void OnPaneNameChanged()
        { /* no default behavior required */ }


        protected virtual void SetPaneVisible(bool bPaneVisible)
        {
            // Only a real change stores the value and fires the hook.
            if(m_bPaneVisible != bPaneVisible)
            {
                m_bPaneVisible = bPaneVisible;

                this.OnPaneVisibleChanged();
            }
        }


        protected virtual void OnPaneVisibleChanged()
        { /* no default behavior required */ }


        protected virtual void SetAppClipboard(COCObjects appClipboard)
        {
            m_appClipboard = appClipboard;

            this.OnAppClipboardChanged();
        }


        protected virtual void OnAppClipboardChanged()
        { /* no default behavior required */ }


        protected virtual void SetRegisterSettings(COCRegisterSettings regSettings)
        {
            m_registerSettings = regSettings;

            this.OnRegisterSettingsChanged();
        }


        protected virtual void OnRegisterSettingsChanged()
        { /* no default behavior required */ }


        protected virtual void SetAppSettings(COCAppSettings appSettings)
        {
            m_appSettings = appSettings;

            this.OnAppSettingsChanged();
        }


        protected virtual void OnAppSettingsChanged()
        { /* no default behavior required */ }


        protected virtual void SetCaseSettings(COCCaseSettings caseSettings)
        {
            m_caseSettings = caseSettings;

            this.OnCaseSettingsChanged();
        }


        protected virtual void OnCaseSettingsChanged()
        { /* no default behavior required */ }


        protected virtual void SetLocalSettings(COCLocalSettings localSettings)
        {
            m_localSettings = localSettings;

            this.OnLocalSettingsChanged();
        }


        protected virtual void OnLocalSettingsChanged()
        { /* no default behavior required */ }


        public virtual void OnLiveNotebookChanged(CCxNotebookRecord cxPrevNotebook, CCxNotebookRecord cxLiveNotebook)
        { /* no default behavior required */ }


        protected virtual void SetMediaTypes(COCMediaTypes mediaTypes)
        {
            m_mediaTypes = mediaTypes;

            this.OnMediaTypesChanged();
        }


        protected virtual void OnMediaTypesChanged()
        { /* no default behavior required */ }


        protected virtual void SetSourceTypes(COCSourceTypes sourceTypes)
        {
            m_sourceTypes = sourceTypes;

            this.OnSourceTypesChanged();
        }


        protected virtual void OnSourceTypesChanged()
        { /* no default behavior required */ }


        protected virtual void SetDatabase(COCCaseDatabase caseDatabase)
        {
            // Compares references, so assigning an equal but distinct database object still counts
            // as a change.
            if(!object.ReferenceEquals(m_caseDatabase, caseDatabase))
            {
                m_caseDatabase = caseDatabase;

                this.OnDatabaseChanged();
            }
        }


        /// <summary>
        /// A delete confirmation given for the previous database does not carry over to the new
        /// one.
        /// </summary>
        protected virtual void OnDatabaseChanged()
        { m_bDeleteConfirmed = false; }


        protected virtual void SetAsyncCmdArgs(COCCommandArgs args)
        {
            m_asyncCmdArgs = args;

            this.OnAsyncCmdArgsChanged();
        }


        protected virtual void OnAsyncCmdArgsChanged()
        { /* no default behavior required */ }
        #endregion


        #region "Window Events"

        /// <summary>
        /// OnCreatePane, and with it RecalcLayout, runs before the base raises HandleCreated, so
        /// layout is done before outside subscribers see the handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            OnCreatePane();

            base.OnHandleCreated(e);
        }


        /// <summary>
        /// OnDestroyPane runs before the base raises HandleDestroyed.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            OnDestroyPane();

            base.OnHandleDestroyed(e);
        }


        /// <summary>
        /// Resize subscribers run before the layout is recalculated.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            RecalcLayout();
        }
        #endregion


        #region "Utility Functions"

        /// <summary>
        /// base view interface utility functions
        /// </summary>
        public virtual bool BrowseFolder(ref string rstrFolder, string strMessage)
        {
            // rstrFolder sets the dialog's starting folder and is overwritten only when the user
            // confirms with OK. Cancelling or an exception leaves it unchanged and returns false.
            // The dialog is shown against this view's window handle.
            ShellFolderBrowser	browseFolder = null;
            bool		bBrowsed = false;

            try
            {
                browseFolder = new ShellFolderBrowser();

                browseFolder.Folder = rstrFolder;
                browseFolder.Prompt = strMessage;
                browseFolder.NoNewFolder = false;

                if(browseFolder.ShowDialog(this.Handle) == DialogResult.OK)
                {
                    rstrFolder = browseFolder.Folder;
                    bBrowsed   = true;
                }
            }
            catch(Exception ex)
            {
                // Failures are reported with format string 4, which takes no arguments.
                m_sysEventTrigger.FireError(this, "BrowseFolder", m_errFormatter.Message(EF_BASEVIEW_BROWSE_FOLDER_EX), ex);
            }

            return bBrowsed;
        }


        protected virtual void FillFormatter()
        {
            // The order of the Add calls defines the indexes used by the EF_BASEVIEW_ constants.
            // Because the constructor calls this virtual method, an override runs before the
            // derived class's own constructor body and field assignments in that body.
            if(m_errFormatter == null) return;

            if(m_errFormatter.FormatStrings == null) return;

            // %1 and %2 are filled from the extra arguments passed to Message, such as the tool
            // key and the enabled or checked flag.
            m_errFormatter.FormatStrings.Add("Exception when attempting to locate the toolbar named %1");
            m_errFormatter.FormatStrings.Add("Exception when attempting to locate the toolbar tool named %1");
            m_errFormatter.FormatStrings.Add("Exception in the attempt to enable/disable the tool: Key = %1 Enabled = %2");
            m_errFormatter.FormatStrings.Add("Exception in the attempt to set the tool's check state: Key = %1 Checked = %2");
            m_errFormatter.FormatStrings.Add("Exception while attempting to browse for a folder.");
            m_errFormatter.FormatStrings.Add("Reserved COCBaseView error string 5");
            m_errFormatter.FormatStrings.Add("Reserved COCBaseView error string 6");
            m_errFormatter.FormatStrings.Add("Reserved COCBaseView error string 7");
        }


        /// <summary>
        /// Shows a modal warning, then gives focus to ctrlSelect if one is passed. It always
        /// returns false, so validation code can write return Warn(...) to fail and point the user
        /// at the field in one step.
        /// </summary>
        protected virtual bool Warn(string strMsg, Control ctrlSelect)
        {
            MessageBox.Show(strMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            if(ctrlSelect != null)
                ctrlSelect.Focus();

            return false;
        }


        protected virtual bool Warn(string strWarning)
        { return Warn(strWarning, null); }


        /// <summary>
        /// aObjects must not be null; every object is packed in turn into the same packedObjects
        /// list.
        /// </summary>
        protected virtual void Pack(COCObjects aObjects, bool bSubObjects, COCObjects packedObjects)
        {
            foreach(COCObject ocObject in aObjects)
                Pack(ocObject, bSubObjects, packedObjects);
        }


        protected virtual void Pack(COCObject ocObject, bool bSubObjects, COCObjects packedObjects)
        {
            // Works depth-first, adding each object's media record, wrapped in a new COCObject,
            // before its dependents. bSubObjects chooses SubObjects, otherwise SourceObjects, and
            // the same choice holds at every level. For example, an object with a media record and
            // two sub objects that each have one gives three entries, parent first, when
            // bSubObjects is true. Objects without a media record add nothing, but their
            // dependents are still visited.
            COCObjects	subObjects = null;

            /// include the media object
            if(ocObject.GetMediaRecord() != null)
                packedObjects.Add(new COCObject(ocObject.GetMediaRecord()));

            /// get either source or sub objects
            if(bSubObjects)
                subObjects = ocObject.SubObjects;
            else
                subObjects = ocObject.SourceObjects;

            /// pack the dependent objects as well
            if(subObjects != null && subObjects.Count > 0)
            {
                foreach(COCObject subObject in subObjects)
                    Pack(subObject, bSubObjects, packedObjects);
            }
        }


        /// <summary>
        /// Digital photos and videos can be rotated. L1, L2 and L4 image records are decided by
        /// following their source back to such media, and every other type returns false. For
        /// example, an L4 image whose source is a digital photo returns true through one recursive
        /// call.
        /// </summary>
        protected virtual bool CanRotate(CCxCaseRecord caseRecord)
        {
            CCxL1Record		cxL1 = null;

            switch(caseRecord.MediaType)
            {
                case EOCMediaTypes.Page:
                case EOCMediaTypes.Segment:
                    return true;

                case EOCMediaTypes.Presentation:
                    // An L1 record is decided by its first L2 record only. When none are loaded,
                    // Fill is called first to populate them.
                    cxL1 = (CCxL1Record)caseRecord;

                    if(cxL1.CxL2Records == null || cxL1.CxL2Records.Count == 0)
                        ((CCxCaseRecord)cxL1).Fill();

                    return cxL1.CxL2Records.Count > 0 && cxL1.CxL2Records[0].GetSource() != null && CanRotate(cxL1.CxL2Records[0].GetSource());

                case EOCMediaTypes.Scene:
                    return ((CCxL2Record)caseRecord).GetSource() != null && CanRotate(((CCxL2Record)caseRecord).GetSource());

                case EOCMediaTypes.Link:
                    return ((CCxL4Record)caseRecord).GetSource() != null && CanRotate(((CCxL4Record)caseRecord).GetSource());
            }

            return false;
        }


        protected virtual bool GetControlPressed()
        { return COCHelper.IsControlKeyPressed(); }


        protected virtual bool GetShiftPressed()
        { return COCHelper.IsShiftKeyPressed(); }


        /// <summary>
        /// Returns null here, so every toolbar helper below finds nothing and changes nothing until
        /// a derived view returns its manager.
        /// </summary>
        protected virtual UltraToolbarsManager GetToolbarsManager()
        { return null; }


        /// <summary>
        /// An exception from the key lookup is reported with string 0 unless bSuppress is set;
        /// either way, null is returned. The one-argument overload never suppresses.
        /// </summary>
        protected virtual UltraToolbar GetToolbar(string strKey, bool bSuppress)
        {
            UltraToolbarsManager  toolbarsManager = null;
            UltraToolbar		  toolbar = null;

            try
            {
                if((toolbarsManager = GetToolbarsManager()) != null)
                    toolbar = toolbarsManager.Toolbars[strKey];
            }
            catch(Exception ex)
            {
                if(!bSuppress)
                    m_sysEventTrigger.FireError(this, "GetToolbar", m_errFormatter.Message(EF_BASEVIEW_GET_TOOLBAR_EX, strKey), ex);
            }

            return toolbar;
        }


        protected virtual UltraToolbar GetToolbar(string strKey)
        { return GetToolbar(strKey, false); }


        /// <summary>
        /// An exception from the key lookup is reported with string 1 unless bSuppress is set;
        /// either way, null is returned. The one-argument overload never suppresses.
        /// </summary>
        protected virtual ToolBase GetToolbarTool(string strKey, bool bSuppress)
        {
            ToolBase              toolbarTool = null;
            UltraToolbarsManager  toolbarsManager = null;

            try
            {
                if((toolbarsManager = GetToolbarsManager()) != null)
                    toolbarTool = toolbarsManager.Tools[strKey];
            }
            catch(Exception ex)
            {
                if(!bSuppress)
                    m_sysEventTrigger.FireError(this, "GetToolbarTool", m_errFormatter.Message(EF_BASEVIEW_GET_TOOLBAR_TOOL_EX, strKey), ex);
            }

            return toolbarTool;
        }


        protected virtual ToolBase GetToolbarTool(string strKey)
        { return GetToolbarTool(strKey, false); }


        /// <summary>
        /// A failed lookup is already reported by GetToolbarTool and leaves the tool unchanged.
        /// This method's own report, string 2, covers exceptions raised while setting Enabled.
        /// </summary>
        protected virtual void SetToolbarToolEnabled(string strKey, bool bEnabled)
        {
            ToolBase	toolbarTool = null;

            try
            {
                if((toolbarTool = this.GetToolbarTool(strKey)) != null)
                    toolbarTool.SharedProps.Enabled = bEnabled;
            }
            catch(Exception ex)
            {
                m_sysEventTrigger.FireError(
                    this,
                    "SetToolbarToolEnabled",
                    m_errFormatter.Message(EF_BASEVIEW_SET_TOOLBAR_TOOL_ENABLED_EX,
                    strKey,
                    bEnabled),
                    ex);
            }
        }


        /// <summary>
        /// The tool is cast to StateButtonTool, so a key that names any other kind of tool throws
        /// InvalidCastException. That exception is reported with string 3, and the state stays
        /// unchanged.
        /// </summary>
        protected virtual void SetToolbarToolChecked(string strKey, bool bChecked)
        {
            StateButtonTool	toolbarTool = null;

            try
            {
                if((toolbarTool = (StateButtonTool)this.GetToolbarTool(strKey)) != null)
                    toolbarTool.Checked = bChecked;
            }
            catch(Exception ex)
            {
                m_sysEventTrigger.FireError(
                    this,
                    "SetToolbarToolChecked",
                    m_errFormatter.Message(EF_BASEVIEW_SET_TOOLBAR_TOOL_CHECKED_EX,
                    strKey,
                    bChecked),
                    ex);
            }
        }
        #endregion


        #region "Utility Enums"

        /// <summary>
        /// None means no drag is in progress, Records a drag started from record objects, and
        /// Source a drag started from a source type.
        /// </summary>
        protected enum EDragSourceTypes
        { None, Records, Source }
        #endregion


        #region "Control Event Handlers"

        /// <summary>
        /// base view interface drag and drop control event handler
        /// </summary>
        protected virtual void OnDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        { /* no default behavior required */ }


        protected virtual void OnDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        { /* no default behavior required */ }


        protected virtual void OnDragLeave(object sender, System.EventArgs e)
        { /* no default behavior required */ }


        protected virtual void OnDragOver(object sender, System.Windows.Forms.DragEventArgs e)
        { /* no default behavior required */ }


        /// <summary>
        /// Escape cancels the drag; otherwise the action already chosen is left as it is.
        /// </summary>
        protected virtual void OnQueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            if(e.EscapePressed)
                e.Action = DragAction.Cancel;
        }
        #endregion
    }
}
