using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Jam.Shell;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.Base.Views;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// File explorer view used to select files and folders for registration.
	/// </summary>
	public class CVFileExplorer : COCBaseView
	{
		#region Private constants
		/// <summary>
		/// Private constants
		/// </summary>
		private const string	SETTING_KEY_VIEW_STYLE_KEY				= "ViewMode";
		private const string	SETTING_KEY_LAST_FOLDER_KEY				= "LastFolder";
		private const string	SETTING_KEY_SHOW_TREE_KEY				= "ShowTree";
		private const string	SETTING_KEY_USE_STYLE_COLORS			= "UseStyleColors";
		private const string	SETTING_KEY_DYNAMIC_REFRESH_ENABLED		= "DynamicRefreshEnabled";
		#endregion

		#region Error-formatting constants
		private const int      EF_ADD_FILTER_EX                       = 8;
		private const int      EF_SELECT_FILTER_EX                    = 9;
		private const int      EF_LOAD_LIST_SELECTIONS_EX             = 10;
		private const int      EF_LOAD_TREE_SELECTION_EX              = 11;
		private const int      EF_GET_FILTER_SELECTION_EX             = 12;
		private const int      EF_GET_TOOL_EX                         = 13;
		private const int      EF_TB_TOOL_CLICK_EX                    = 14;
		private const int      EF_TOOL_AFTER_DROP_EX                  = 15;
		private const int      EF_TOOL_BEFORE_DROP_EX                 = 16;
		private const int      EF_TOOL_CHECK_STATE_EX                 = 17;
		private const int      EF_TOOL_ENABLE_EX                      = 18;
		private const int      EF_SET_FOLDER_TREE_VISIBLE_EX          = 19;
		private const int      EF_GET_COMMAND_PARAMS_EX               = 20;
		private const int      EF_OPEN_WIN_FILE_EXPLORER_EX           = 21;
		private const int      EF_LOAD_WIN_FILE_EXPLORER_SELECTIONS_EX = 22;
		#endregion

		#region Private members
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ctrlToolbar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockLeft;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockRight;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockTop;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea m_ctrlDockBottom;
		private System.Windows.Forms.Panel m_ctrlFoldersTreePane;
		private System.Windows.Forms.Panel m_ctrlFolderDropBoxPane;
		private System.Windows.Forms.ImageList m_ctrlImages;
		private Jam.Shell.ShellListView m_axFilesList;
		private Jam.Shell.ShellTreeView m_axFoldersTree;
		private System.Windows.Forms.Splitter m_ctrlSplitter;
		private Jam.Shell.ShellControlConnector m_shellControlConnector;

		private COCSourceFolder m_sourceFolder = new COCSourceFolder();

		private bool m_bFolderTreeVisible = true;
		private bool m_bTreeSelection = true;
		private bool m_bUseStyleColors = true;
		private bool m_bDynamicRefreshEnabled = true;

		private float m_fSplitterRatio = 0.5f;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public CVFileExplorer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_axFilesList.UseThreadPool = true;

			// Default view to the C: drive
			m_axFoldersTree.SelectedPath = @"C:\";
		}

		/// <summary>
		/// Selects the specified folder in the folders tree
		/// </summary>
		/// <param name="strFolder">Path to select</param>
		/// <returns>Returns true if successful</returns>
		public bool SelectFolder(string strFolder)
		{
			bool bNewValue = false;
			try
			{
				// Disregard empty strings
				if (strFolder.Length > 0 && Directory.Exists(strFolder))
				{
					// Set the FileView to the specified folder
					m_axFoldersTree.SelectedPath = strFolder;
					bNewValue = true;
				}
			}
			catch
			{
			}
			return bNewValue;
		}

		/// <summary>
		/// Opens the Windows file open file explorer
		/// </summary>
		/// <param name="sourceFolder">Folder to open the file explorer with</param>
		/// <returns>Returns true if successful</returns>
		public bool OpenWinFileExplorer(string sourceFolder, EOCSourceTypes eSourceType)
		{
			bool bNewValue = false;
			OpenFileDialog openFileDlg = null;
			COCSourceType sourceType = null;
			COCSourceFolder sourceFolderSel = new COCSourceFolder();

			try
			{
				// See if we can get the source type
				sourceType = SourceTypes.Find(eSourceType);

				// Create the dialog
				openFileDlg = new OpenFileDialog();
				openFileDlg.Title			= "Select Files";
				openFileDlg.CheckFileExists = true;
				openFileDlg.CheckPathExists = true;
				openFileDlg.Multiselect		= true;

				// Set the filter to the file types we can work with
				if (sourceType != null)
				{
					openFileDlg.Filter = sourceType.GetSelectFilesString() + "|" + sourceType.GetWndFilterString() + "|All Files (*.*)|*.*";
					if (sourceType.SourceType == EOCSourceTypes.Deposition)
					{
						// override this so we get deposition files
						openFileDlg.Filter = openFileDlg.Filter.Replace("Deposition", "Transcript");
					}
				}
				else
				{
					openFileDlg.Filter = "All Files (*.*)|*.*";
				}

				// Set to initial directory if one was specified
				if (sourceFolder.Length > 0)
				{
					openFileDlg.InitialDirectory = sourceFolder;
				}

				// Open the dialog
				if (openFileDlg.ShowDialog() == DialogResult.Cancel)
				{
					// They didn't select anything
					return false;
				}

				// Try to grab whatever the user may have selected
				if (openFileDlg.FileNames != null && openFileDlg.FileNames.GetUpperBound(0) >= 0 &&
					LoadWinFileExplorerSelections(openFileDlg.FileNames, sourceFolderSel))
				{
					// Send them a register command
					bNewValue = SendRegisterCommand(sourceFolderSel);
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "OpenWinFileExplorer", m_errFormatter.Message(EF_OPEN_WIN_FILE_EXPLORER_EX), e);
			}
			return bNewValue;
		}

		/// <summary>
		/// Set to false in preparation for loading settings
		/// </summary>
		public override void OnBeforeLoadWorkspace() 
		{
			// No drawing until this thing is ALL done loading
			SetPtxVisible(false);
		}

		/// <summary>
		/// Called to sync state to the current conditions after the settings had been loaded
		/// </summary>
		public override void OnAfterLoadWorkspace() 
		{
			// Now make it visible if it should be
			if (PaneVisible)
			{
				// Simulate the initial arrival into this view
				OnPaneVisibleChanged();
			}
		}

		/// <summary>
		/// Responds to application style changes
		/// </summary>
		/// <param name="backColor">The new background color</param>
		/// <param name="foreColor">The new foreground color</param>
		public override void OnAppStyleLibraryChanged(Color backColor, Color foreColor)
		{
			try
			{
				// Only change your colors if you're using style-sheet colors
				if (m_bUseStyleColors)
				{
					m_axFoldersTree.BackColor = backColor;
					m_axFoldersTree.ForeColor = foreColor;
					m_axFilesList.BackColor = backColor;
					m_axFilesList.ForeColor = foreColor;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Initializes this view and adds it as a subscriber to the global Command Notification
		/// service.
		/// </summary>
		/// <param name="xmlSettings">Settings source</param>
		/// <returns>Returns true if successful</returns>
		public override bool Initialize(COCXmlSettings xmlSettings)
		{
			ViewState eViewState = ViewState.List;
			string	  strLastFolder = "";

			bool	  bNewValue = m_bFolderTreeVisible;
			bool	  bRetVal = false;

			if (base.Initialize(xmlSettings))
			{
				// Set to the rest of the pane's settings
				if (xmlSettings.SetGroup(m_strPaneName))
				{
					// Load persistent settings
					bNewValue = xmlSettings.ReadBool(SETTING_KEY_SHOW_TREE_KEY, bNewValue);
					eViewState = (ViewState)xmlSettings.ReadEnum(SETTING_KEY_VIEW_STYLE_KEY, (Enum)eViewState);
					strLastFolder = xmlSettings.Read(SETTING_KEY_LAST_FOLDER_KEY, (object)strLastFolder).ToString();
					m_bUseStyleColors = xmlSettings.ReadBool(SETTING_KEY_USE_STYLE_COLORS, m_bUseStyleColors);
					m_bDynamicRefreshEnabled = xmlSettings.ReadBool(SETTING_KEY_DYNAMIC_REFRESH_ENABLED, m_bDynamicRefreshEnabled);

					// if there's a last folder then set to that
					if (strLastFolder.Length > 0 && Directory.Exists(strLastFolder))
					{
						m_axFoldersTree.SelectedPath = strLastFolder;
					}

					// Set to last known view state
					m_axFilesList.ViewState = eViewState;

					// Set the folder tree visible if desired
					SetFolderTreeVisible(bNewValue);

					// Set the dynamic refresh state
					m_axFoldersTree.AutomaticRefresh = m_bDynamicRefreshEnabled;
					m_axFilesList.AutomaticRefresh = m_bDynamicRefreshEnabled;
				}

				// We're all set to go
				bRetVal = true;
			}
			return bRetVal;
		}

		/// <summary>
		/// Called before the pane is remove from the system
		/// </summary>
		/// <param name="xmlSettings">Settings source</param>
		public override void Terminate(COCXmlSettings xmlSettings)
		{
			// Save out persistent settings
			if (xmlSettings.SetGroup(m_strPaneName))
			{
				xmlSettings.Write(SETTING_KEY_SHOW_TREE_KEY, m_bFolderTreeVisible);
				xmlSettings.Write(SETTING_KEY_VIEW_STYLE_KEY, m_axFilesList.ViewState);
				xmlSettings.Write(SETTING_KEY_LAST_FOLDER_KEY, m_axFoldersTree.SelectedPath);
				xmlSettings.Write(SETTING_KEY_USE_STYLE_COLORS, m_bUseStyleColors);
				xmlSettings.Write(SETTING_KEY_DYNAMIC_REFRESH_ENABLED, m_bDynamicRefreshEnabled);
			}

			base.Terminate(xmlSettings);
		}

		/// <summary>
		/// Uses this list view's shell control to retrieve selections in this view
		/// </summary>
		/// <param name="userSelections">User selections</param>
		/// <returns>Returns true if there are selections of this type</returns>
		private bool LoadListSelections(COCSourceFolder userSelections)
		{
			string strFilePath;

			try
			{
				// Keep track that the user is selecting items in the file list
				m_bTreeSelection = false;

				// Clear out old data first
				userSelections.Clear();

				// Set the source folder
				userSelections.Initialize(m_axFilesList.Path);

				// Get each display item
				foreach (string strItem in m_axFilesList.SelectedFiles)
				{
					// Fill the full path
					strFilePath = Path.Combine(m_axFilesList.Path, strItem);

					// see if it's a folder
					if (Directory.Exists(strFilePath))
					{
						userSelections.SubFolders.Add(new COCSourceFolder(strFilePath));
					}
					else if (File.Exists(strFilePath))
					{
						userSelections.Files.Add(new COCSourceFile(strFilePath));
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "LoadListSelections", m_errFormatter.Message(EF_LOAD_LIST_SELECTIONS_EX), e);
			}
			return userSelections.SubFolders.Count > 0 || userSelections.Files.Count > 0;
		}

		/// <summary>
		/// Loads the currently selected node in the folders tree view control
		/// </summary>
		/// <param name="userSelections">User selections</param>
		/// <returns>Returns true if there is an tree selection</returns>
		private bool LoadTreeSelection(COCSourceFolder userSelections)
		{
			ShellTreeNode selNode = null;
			bool bNewValue = false;

			try
			{
				// Keep track that the user is selecting items in the tree
				m_bTreeSelection = true;

				// Clear out old data first
				userSelections.Clear();

				// Set the selected folder from the tree view
				if (userSelections != null && m_axFoldersTree != null)
				{
					// Grab the currently selected node
					selNode = m_axFoldersTree.SelectedNode;

					// Add the currently selected folder with its files and subfolders, which
					// FillRegistrationSources reads
					if (selNode.IsFolder)
					{
						userSelections.Initialize(selNode.FullPath);
						userSelections.GetFiles();
						foreach (string strFolder in Directory.GetDirectories(selNode.FullPath))
							userSelections.SubFolders.Add(new COCSourceFolder(strFolder));
						bNewValue = true;
					}
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "LoadTreeSelection", m_errFormatter.Message(EF_LOAD_TREE_SELECTION_EX), e);
			}
			return bNewValue;
		}

		/// <summary>
		/// Loads the file paths returned by the win32 OpenFileDialog() selections
		/// </summary>
		/// <param name="userSelections">User selections</param>
		/// <returns>Returns true if there is an tree selection</returns>
		private bool LoadWinFileExplorerSelections(string[] paths, COCSourceFolder userSelections)
		{
			FileAttributes fileAttrs = FileAttributes.Normal;

			// Make sure paths aren't blank
			if (paths == null) return false;
			if (paths.GetUpperBound(0) < 0) return false;

			try
			{
				// Keep track that the user is selecting items in the tree
				m_bTreeSelection = false;

				// Clear out old data first
				userSelections.Clear();

				// Set the default folder
				userSelections.Initialize(Path.GetDirectoryName(paths[0]));

				// Walk the paths and setup their selections
				foreach (string path in paths)
				{
					// Get the file attributes
					fileAttrs = File.GetAttributes(path);

					// See if it's a folder
					if ((fileAttrs & FileAttributes.Directory) == FileAttributes.Directory)
						userSelections.SubFolders.Add(new COCSourceFolder(path));
					else
						userSelections.Files.Add(new COCSourceFile(path));
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "LoadWinFileExplorerSelections", m_errFormatter.Message(EF_LOAD_WIN_FILE_EXPLORER_SELECTIONS_EX), e);
			}
			return userSelections.SubFolders.Count > 0 || userSelections.Files.Count > 0;
		}

		/// <summary>
		/// Retrieves the current command parameters based on the specified command
		/// </summary>
		/// <param name="eCommand">Command being fired</param>
		/// <returns>Returns a collection of command parameters if there are any, null if not</returns>
		private COCCommandParameters GetCommandParams(EOCCommands eCommand)
		{
			COCCommandParameters newParams = null;

			try
			{
				// Create the collection
				newParams = new COCCommandParameters();

				// Set them based on the command
				switch (eCommand)
				{
					case EOCCommands.RegisterFiles:
						// Set the selection destination
						newParams.Add(EOCCommandParameters.RegisterSource, 5);
						newParams.Add(EOCCommandParameters.Total, m_sourceFolder.GetTotalFiles(true));
						break;
				}
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "GetCommandParams", m_errFormatter.Message(EF_GET_COMMAND_PARAMS_EX, eCommand), e);
			}
			return newParams;
		}

		/// <summary>
		/// Retrieves the current selections in the tree or file list
		/// </summary>
		/// <param name="eCommand">Command being fired</param>
		/// <param name="userSelections">Object containing the user selections</param>
		/// <returns>Returns a collection of objects if they exist, null if not</returns>
		private COCObjects GetCommandObjects(EOCCommands eCommand, COCSourceFolder userSelections)
		{
			COCObjects newObjects = null;
			COCObject newObject = null;

			try
			{
				// Create the objects collection
				newObjects = new COCObjects();

				// Create the object for this command
				newObject = new COCObject();

				switch (eCommand)
				{
					case EOCCommands.RegisterFiles:
						// Set the selected folders and files state
						m_sourceFolder.SelectedForRegistration = m_bTreeSelection;

						// Copy the center folder for registration
						newObject.SourceFolder = m_sourceFolder;
						break;

					default:
						// Copy in the user selections
						newObject.SourceFolder = userSelections;
						break;
				}

				// Assign cases and all that
				newObjects.Add(newObject);
			}
			catch
			{
				newObjects = null;
			}

			return newObjects;
		}

		/// <summary>
		/// Handles register requests by the toolbar
		/// </summary>
		private void OnRegister()
		{
			COCSourceFolder userSelections = new COCSourceFolder();
			bool bShowRegister = false;
  
			if (!LoadListSelections(userSelections))
				LoadTreeSelection(userSelections);
	
			// Show the register options dialog if selected; cancelling it stops the registration
			if (m_registerSettings != null && m_registerSettings.ShowOnDrop)
			{
				bShowRegister = !OpenRegisterSettings();
			}

			// Now send the actual command
			if (!bShowRegister)
				SendRegisterCommand(userSelections);
		}

		/// <summary>
		/// Sends the actual register command to everyone
		/// </summary>
		/// <param name="userSelections">Selections</param>
		/// <returns>Returns true if successful</returns>
		private bool SendRegisterCommand(COCSourceFolder userSelections)
		{
			bool bNewValue = false;

			// Verify there are infopacs filtered here
			if (userSelections.FillRegistrationSources(this.SourceTypes) > 0)
			{
				// Clear the current source folder
				m_sourceFolder.Clear();

				// Set to the new user selections
				m_sourceFolder = userSelections;

				// Get the registration object to report
				bNewValue = FireCommand(EOCCommands.RegisterFiles, userSelections);
			}
			else
			{
				MessageBox.Show("You must select the files or folders to be registered",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return bNewValue;
		}

		/// <summary>
		/// Opens the register settings dialog
		/// </summary>
		/// <returns>Returns true if OK button pressed</returns>
		private bool OpenRegisterSettings()
		{
			RENLAREL.OblaRo.Boxes.CFRegisterSettings fDlg	= null;
			bool	bResult = false;

			if (m_registerSettings == null)
				return false;

			try
			{
				// open and initialize the register setttings dialog
				fDlg = new RENLAREL.OblaRo.Boxes.CFRegisterSettings();
				fDlg.RegisterSettings = m_registerSettings;

				// Show it
				if (fDlg.ShowDialog(this) == DialogResult.OK)
				{
					bResult = true;
				}
				
			}
			catch (Exception e)
			{
				SysEventTrigger.FireError(this, "OpenRegisterSettings", "Failed to open register settings", e);
			}

			// Dispose of the memory if the dialog box was successfully opened
			if (fDlg != null) fDlg.Dispose();

			return bResult;
		}

		/// <summary>
		/// Responds to splitter movement events
		/// </summary>
		/// <param name="sender">Object sending the event</param>
		/// <param name="e">Event arguments</param>
		private void OnMoveSplitter(object sender, SplitterEventArgs e)
		{
			try
			{
				// make sure this thing ain't hid
				if (m_ctrlFoldersTreePane != null && !m_ctrlFoldersTreePane.IsDisposed &&
					m_ctrlFoldersTreePane.Width > 0 &&
					 e.X > 0)
				{
					// Calculate and save out the splitter ratio as a percentage
					// of the space being used by the tree view
					m_fSplitterRatio = (float)m_axFoldersTree.Width / m_ctrlFoldersTreePane.Width;
				}
			}
			catch
			{
			}
		}
		#region Toolbar event handlers

		/// <summary>
		/// Responds to mouse events on the toolbar
		/// </summary>
		/// <param name="sender">Object sending the event</param>
		/// <param name="e">Event arguments</param>
		private void OnTBToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			try
			{
				// Only if this is the active pane should it act on these
				if (!m_bIgnoreTBEvents)
				{
					// Fire the action event
					switch (e.Tool.Key)
					{
						case "MoveUp":
							m_axFilesList.GoUp();
							break;

						case "ViewIcons":
							m_axFilesList.ViewState = ViewState.IconicView;
							break;

						case "ViewList":
							m_axFilesList.ViewState = ViewState.List;
							break;

						case "ViewDetails":
							m_axFilesList.ViewState = ViewState.Details;
							break;

						case "ViewThumbnails":
							m_axFilesList.ViewState = ViewState.Thumbnails;
							break;

						case "Register":
							OnRegister();
							break;

						case "RegisterSettings":
							// open settings and initialize them
							OpenRegisterSettings();
							break;

						case "ShowTree":
							SetFolderTreeVisible(!m_bFolderTreeVisible);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "OnTBToolClick", 
											m_errFormatter.Message(EF_TB_TOOL_CLICK_EX, e.Tool.Key), ex);
			}
		}

		/// <summary>
		/// Handles before tool drop down events
		/// </summary>
		/// <param name="sender">Object sending the event</param>
		/// <param name="e">Event arguments</param>
		private void OnTBBeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			bool bSavedIgnoreEvents;

			try
			{
				switch (e.Tool.Key)
				{
					// just out and out lie about the contents of these menus
					case "ContextMenu":
					case "ViewStylesMenu":
						bSavedIgnoreEvents = m_bIgnoreTBEvents;
						try
						{
							m_bIgnoreTBEvents = true;
							SetToolbarToolChecked("ViewIcons", this.m_axFilesList.ViewState == ViewState.IconicView);
							SetToolbarToolChecked("ViewList", this.m_axFilesList.ViewState == ViewState.List);
							SetToolbarToolChecked("ViewDetails", this.m_axFilesList.ViewState == ViewState.Details);
							SetToolbarToolChecked("ViewThumbnails", this.m_axFilesList.ViewState == ViewState.Thumbnails);
						}
						catch
						{
						}
						m_bIgnoreTBEvents = bSavedIgnoreEvents;
						break;
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "OnTBBeforeToolDropdown", 
											m_errFormatter.Message(EF_TOOL_BEFORE_DROP_EX, e.Tool.Key), ex);
			}
		}

		/// <summary>
		/// Cancels the drop down of the toolbar list dropdown
		/// </summary>
		/// <param name="sender">Object sending the event</param>
		/// <param name="e">Event arguments</param>
		private void OnTBBeforeToolbarListDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventArgs e)
		{
			// Don't display the toolbars list
			e.Cancel = true;
		}
		#endregion

		/// <summary>
		/// Sets the splitter ratio and re-lays out the listview and treeview
		/// </summary>
		/// <param name="fRatio">Ratio to set to</param>
		private void SetSplitterRatio(float fRatio)
		{
			if (fRatio <= 0)
				fRatio = 0.1f;
			else if (fRatio > 1)
				fRatio = 1;

			// Set it and recalc the sizes
			m_fSplitterRatio = fRatio;
			RecalcLayout();
		}

		/// <summary>
		/// Toggles the folders tree view control visibility
		/// </summary>
		/// <param name="bVisible">Visibility setting</param>
		private void SetFolderTreeVisible(bool bVisible)
		{
			try
			{
				// Toggle it
				m_axFoldersTree.Visible = bVisible;
				m_ctrlSplitter.Visible = bVisible;

				// Lay everything back out again
				RecalcLayout();

				// force the list view to re-position itself
				try
				{
					this.SetBounds(this.Left, this.Top, this.Width + 1, this.Height + 1);	// shrinkem
					this.SetBounds(this.Left, this.Top, this.Width - 1, this.Height - 1);	// grow 'em back
				}
				catch
				{
				}

				// Toggle the tool
				m_bIgnoreTBEvents = true;
				SetToolbarToolChecked(SETTING_KEY_SHOW_TREE_KEY, bVisible);
				m_bIgnoreTBEvents = false;

				// Save out the state
				m_bFolderTreeVisible = bVisible;
			}
			catch (Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetFolderTreeVisible", m_errFormatter.Message(EF_SET_FOLDER_TREE_VISIBLE_EX, bVisible), e);
			}
		}

		/// <summary>
		/// Displays the right-click popup menu
		/// </summary>
		/// <param name="bTreeAction">True for tree node popup, false for list node popup</param>
		private void SetContextMenuVisible(bool bTreeAction)
		{
			// Just show this thing and forget about it - UI manager recalcs itself
			if (m_ctrlToolbar != null)
				m_ctrlToolbar.ShowPopup("ContextMenu", Control.MousePosition);
		}

		/// <summary>
		/// Shows or hides the ptx controls only (folder tree and list views)
		/// </summary>
		/// <param name="bVisible">Visibility</param>
		private void SetPtxVisible(bool bVisible)
		{
			// Make these visible before continuing
			if (m_axFilesList != null && !m_axFilesList.IsDisposed)
			{
				m_axFilesList.Visible = bVisible;
			}

			// Tree
			if (m_axFoldersTree != null && !m_axFoldersTree.IsDisposed)
			{
				m_axFoldersTree.Visible = (bVisible && m_bFolderTreeVisible);
			}
		}

		/// <summary>
		/// Refreshes the list and tree views after they are revealed from beneath the ptx control
		/// </summary>
		protected override void OnPaneVisibleChanged()
		{
			// Free repaint on both of these controls when they are first revealed
			if (PaneVisible)
			{
				// Need to ensure that this REALLY SET FOR REAL IN NUTS AND BOLTS!!
				SetPtxVisible(true);

				// force the list view to re-position itself
				try
				{
					this.SetBounds(this.Left, this.Top, this.Width + 1, this.Height + 1);	// shrinkem
					this.SetBounds(this.Left, this.Top, this.Width - 1, this.Height - 1);	// grow 'em back
				}
				catch
				{
				}
			}
		}

		#region Miscellaneous overrides
		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Clear these object out - they have COCSourceFolder objects embedded...
				if (m_sourceFolder != null)
					m_sourceFolder.Clear();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVFileExplorer));
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool registerSettingsTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RegisterSettings");
			Infragistics.Win.UltraWinToolbars.ButtonTool registerTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Register");
			Infragistics.Win.UltraWinToolbars.ButtonTool moveUpTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MoveUp");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowTree", "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewStylesMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool moveUpTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MoveUp");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewStylesMenu");
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewIcons", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool27 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewList", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool28 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewDetails", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool29 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewThumbnails", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool30 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewIcons", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool31 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewList", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool32 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewDetails", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool33 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewThumbnails", "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContextMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool registerTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Register");
			Infragistics.Win.UltraWinToolbars.ButtonTool registerSettingsTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RegisterSettings");
			Infragistics.Win.UltraWinToolbars.ButtonTool moveUpTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MoveUp");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool34 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewThumbnails", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool35 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewIcons", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool36 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewList", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool37 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewDetails", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool38 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowTree", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool registerTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Register");
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool39 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowTree", "");
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool registerSettingsTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RegisterSettings");
			Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();

			this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
			this.m_ctrlFolderDropBoxPane = new System.Windows.Forms.Panel();
			this.m_ctrlFoldersTreePane = new System.Windows.Forms.Panel();
			this.m_axFilesList = new Jam.Shell.ShellListView();
			this.m_shellControlConnector = new Jam.Shell.ShellControlConnector();
			this.m_ctrlSplitter = new System.Windows.Forms.Splitter();
			this.m_axFoldersTree = new Jam.Shell.ShellTreeView();
			this.m_ctrlDockLeft = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.m_ctrlDockRight = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlDockTop = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ctrlDockBottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();

			this.m_ctrlFolderDropBoxPane.SuspendLayout();
			this.m_ctrlFoldersTreePane.SuspendLayout();

			((System.ComponentModel.ISupportInitialize)(this.m_axFilesList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_axFoldersTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).BeginInit();
			this.SuspendLayout();

			// m_ctrlImages
			this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
			this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlImages.Images.SetKeyName(0, "register_files.png");
			this.m_ctrlImages.Images.SetKeyName(1, "preferences.png");
			this.m_ctrlImages.Images.SetKeyName(2, "select_file_view_style.png");
			this.m_ctrlImages.Images.SetKeyName(3, "show_tree.png");
			this.m_ctrlImages.Images.SetKeyName(4, "up_level.png");

			// m_ctrlFolderDropBoxPane
			this.m_ctrlFolderDropBoxPane.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlFolderDropBoxPane.Controls.Add(this.m_ctrlFoldersTreePane);
			this.m_ctrlFolderDropBoxPane.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_ctrlFolderDropBoxPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlFolderDropBoxPane.Location = new System.Drawing.Point(0, 53);
			this.m_ctrlFolderDropBoxPane.Name = "m_ctrlFolderDropBoxPane";
			this.m_ctrlFolderDropBoxPane.Size = new System.Drawing.Size(633, 479);
			this.m_ctrlFolderDropBoxPane.TabIndex = 0;

			// m_ctrlFoldersTreePane
			this.m_ctrlFoldersTreePane.BackColor = System.Drawing.SystemColors.Control;
			this.m_ctrlFoldersTreePane.Controls.Add(this.m_axFilesList);
			this.m_ctrlFoldersTreePane.Controls.Add(this.m_ctrlSplitter);
			this.m_ctrlFoldersTreePane.Controls.Add(this.m_axFoldersTree);
			this.m_ctrlFoldersTreePane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ctrlFoldersTreePane.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlFoldersTreePane.Name = "m_ctrlFoldersTreePane";
			this.m_ctrlFoldersTreePane.Size = new System.Drawing.Size(633, 479);
			this.m_ctrlFoldersTreePane.TabIndex = 12;
			// 
			// m_axFilesList
			// 
			this.m_axFilesList.AutoSizeColumn = ((short)(-1));
			this.m_axFilesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_axFilesList.FileSystemOnly = true;
			this.m_axFilesList.Filter = "";
			this.m_axFilesList.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_axFilesList.FullRowSelect = true;
			this.m_axFilesList.IsDropTarget = false;
			this.m_axFilesList.Location = new System.Drawing.Point(187, 0);
			this.m_axFilesList.Name = "m_axFilesList";
			this.m_axFilesList.Path = "C:\\";
			this.m_axFilesList.ShellControlConnector = this.m_shellControlConnector;
			this.m_axFilesList.ShowColorCompressed = System.Drawing.Color.Empty;
			this.m_axFilesList.ShowColorEncrypted = System.Drawing.Color.Empty;
			this.m_axFilesList.Size = new System.Drawing.Size(446, 479);
			this.m_axFilesList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_axFilesList.SpecialFolder = Jam.Shell.ShellFolder.MyComputer;
			this.m_axFilesList.TabIndex = 13;
			this.m_axFilesList.ThumbnailBorderColor = System.Drawing.Color.LightGray;
			this.m_axFilesList.ThumbnailSize = new System.Drawing.Size(96, 96);
			this.m_axFilesList.UseCompatibleStateImageBehavior = false;
			this.m_axFilesList.UseSystemFont = false;
			this.m_axFilesList.ViewState = Jam.Shell.ViewState.List;
			this.m_axFilesList.Visible = false;
			this.m_axFilesList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_axFilesList_MouseDown);
			// 
			// m_shellControlConnector
			// 
			this.m_shellControlConnector.Enabled = true;
			// 
			// m_ctrlSplitter
			// 
			this.m_ctrlSplitter.Location = new System.Drawing.Point(184, 0);
			this.m_ctrlSplitter.Name = "m_ctrlSplitter";
			this.m_ctrlSplitter.Size = new System.Drawing.Size(3, 479);
			this.m_ctrlSplitter.TabIndex = 12;
			this.m_ctrlSplitter.TabStop = false;
			// 
			// m_axFoldersTree
			// 
			this.m_axFoldersTree.ChangeDelay = 500;
			this.m_axFoldersTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_axFoldersTree.FileSystemOnly = true;
			this.m_axFoldersTree.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_axFoldersTree.Indent = 19;
			this.m_axFoldersTree.Location = new System.Drawing.Point(0, 0);
			this.m_axFoldersTree.Name = "m_axFoldersTree";
			this.m_axFoldersTree.RootedAt = Jam.Shell.ShellFolder.Desktop;
			this.m_axFoldersTree.RootedAtFileSystemFolder = "";
			this.m_axFoldersTree.SelectedPath = "C:\\";
			this.m_axFoldersTree.ShellControlConnector = this.m_shellControlConnector;
			this.m_axFoldersTree.ShowColorCompressed = System.Drawing.Color.Empty;
			this.m_axFoldersTree.ShowColorEncrypted = System.Drawing.Color.Empty;
			this.m_axFoldersTree.Size = new System.Drawing.Size(184, 479);
			this.m_axFoldersTree.Sorted = true;
			this.m_axFoldersTree.SpecialFolder = Jam.Shell.ShellFolder.MyComputer;
			this.m_axFoldersTree.TabIndex = 12;
			this.m_axFoldersTree.Visible = false;
			this.m_axFoldersTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_axFoldersTree_MouseDown);
			// 
			// m_ctrlDockLeft
			// 
			this.m_ctrlDockLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this.m_ctrlDockLeft.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.m_ctrlDockLeft.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockLeft.Location = new System.Drawing.Point(0, 53);
			this.m_ctrlDockLeft.Name = "m_ctrlDockLeft";
			this.m_ctrlDockLeft.Size = new System.Drawing.Size(0, 479);
			this.m_ctrlDockLeft.ToolbarsManager = this.m_ctrlToolbar;
			// 
			// m_ctrlToolbar
			// 
			this.m_ctrlToolbar.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
			this.m_ctrlToolbar.DesignerFlags = 1;
			this.m_ctrlToolbar.DockWithinContainer = this;
			this.m_ctrlToolbar.ImageListSmall = this.m_ctrlImages;
			this.m_ctrlToolbar.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.m_ctrlToolbar.MdiMergeable = false;
			appearance29.BackColor = System.Drawing.Color.Transparent;
			this.m_ctrlToolbar.MenuSettings.ToolAppearance = appearance29;
			this.m_ctrlToolbar.ShowFullMenusDelay = 500;
			this.m_ctrlToolbar.ShowQuickCustomizeButton = false;
			this.m_ctrlToolbar.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			registerSettingsTool4.InstanceProps.IsFirstInGroup = true;
			moveUpTool1.InstanceProps.IsFirstInGroup = true;
			stateButtonTool24.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            registerSettingsTool4,
            registerTool4,
            moveUpTool1,
            stateButtonTool24,
            popupMenuTool8});
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.BorderStyleDocked = Infragistics.Win.UIElementBorderStyle.None;
			ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.ShowInToolbarList = false;
			ultraToolbar1.Text = "MainToolbar";
			this.m_ctrlToolbar.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			this.m_ctrlToolbar.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.m_ctrlToolbar.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.NotPresent;
			appearance30.Image = 4;
			moveUpTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
			moveUpTool2.SharedPropsInternal.Caption = "&Up One Level";
			moveUpTool2.SharedPropsInternal.Category = "Toolbar";
			moveUpTool2.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			popupMenuTool9.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			popupMenuTool9.Settings.PopupStyle = Infragistics.Win.UltraWinToolbars.PopupStyle.Menu;
			appearance31.BackColor = System.Drawing.Color.Transparent;
			popupMenuTool9.Settings.ToolAppearance = appearance31;
			popupMenuTool9.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.Inherit;
			appearance32.Image = 2;
			popupMenuTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance32;
			popupMenuTool9.SharedPropsInternal.Caption = "&View Styles";
			popupMenuTool9.SharedPropsInternal.Category = "Toolbar";
			popupMenuTool9.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.Inherit;
			popupMenuTool9.SharedPropsInternal.ToolTipText = "Select file view style";
			stateButtonTool26.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool27.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool28.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool29.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool26,
            stateButtonTool27,
            stateButtonTool28,
            stateButtonTool29});
			stateButtonTool30.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool30.SharedPropsInternal.Caption = "&Icons";
			stateButtonTool30.SharedPropsInternal.Category = "View";
			stateButtonTool30.SharedPropsInternal.ToolTipText = "Show Iconic View";
			stateButtonTool31.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool31.SharedPropsInternal.Caption = "&List";
			stateButtonTool31.SharedPropsInternal.Category = "View";
			stateButtonTool31.SharedPropsInternal.ToolTipText = "List Files";
			stateButtonTool32.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool32.SharedPropsInternal.Caption = "&Details";
			stateButtonTool32.SharedPropsInternal.Category = "View";
			stateButtonTool32.SharedPropsInternal.ToolTipText = "Show File Details";
			stateButtonTool33.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool33.SharedPropsInternal.Caption = "&Thumbnails";
			stateButtonTool33.SharedPropsInternal.Category = "View";
			stateButtonTool33.SharedPropsInternal.ToolTipText = "Display Thumbnail Images";
			contextMenuTool12.SharedPropsInternal.Caption = "ContextMenu";
			contextMenuTool12.SharedPropsInternal.Visible = false;
			moveUpTool3.InstanceProps.IsFirstInGroup = true;
			stateButtonTool34.InstanceProps.IsFirstInGroup = true;
			stateButtonTool34.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool35.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool36.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool37.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool38.InstanceProps.IsFirstInGroup = true;
			stateButtonTool38.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			contextMenuTool12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            registerTool8,
            registerSettingsTool8,
            moveUpTool3,
            stateButtonTool34,
            stateButtonTool35,
            stateButtonTool36,
            stateButtonTool37,
            stateButtonTool38});
			appearance33.Image = 0;
			registerTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance33;
			registerTool9.SharedPropsInternal.Caption = "Register &Files";
			registerTool9.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			stateButtonTool39.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			appearance34.Image = 3;
			stateButtonTool39.SharedPropsInternal.AppearancesSmall.Appearance = appearance34;
			stateButtonTool39.SharedPropsInternal.Caption = "&Show Folder Tree";
			stateButtonTool39.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			stateButtonTool39.SharedPropsInternal.ToolTipText = "Show Tree";
			appearance35.Image = 1;
			registerSettingsTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance35;
			registerSettingsTool9.SharedPropsInternal.Caption = "&Registration Settings ...";
			registerSettingsTool9.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			this.m_ctrlToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            moveUpTool2,
            popupMenuTool9,
            stateButtonTool30,
            stateButtonTool31,
            stateButtonTool32,
            stateButtonTool33,
            contextMenuTool12,
            registerTool9,
            stateButtonTool39,
            registerSettingsTool9});
			this.m_ctrlToolbar.BeforeToolbarListDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventHandler(this.OnTBBeforeToolbarListDropdown);
			this.m_ctrlToolbar.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.OnTBBeforeToolDropdown);
			this.m_ctrlToolbar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnTBToolClick);
			// 
			// m_ctrlDockRight
			// 
			this.m_ctrlDockRight.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this.m_ctrlDockRight.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.m_ctrlDockRight.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockRight.Location = new System.Drawing.Point(633, 53);
			this.m_ctrlDockRight.Name = "m_ctrlDockRight";
			this.m_ctrlDockRight.Size = new System.Drawing.Size(0, 479);
			this.m_ctrlDockRight.ToolbarsManager = this.m_ctrlToolbar;

			// m_ctrlDockTop
			this.m_ctrlDockTop.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this.m_ctrlDockTop.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.m_ctrlDockTop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockTop.Location = new System.Drawing.Point(0, 0);
			this.m_ctrlDockTop.Name = "m_ctrlDockTop";
			this.m_ctrlDockTop.Size = new System.Drawing.Size(633, 53);
			this.m_ctrlDockTop.ToolbarsManager = this.m_ctrlToolbar;

			// m_ctrlDockBottom
			this.m_ctrlDockBottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_ctrlDockBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			this.m_ctrlDockBottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.m_ctrlDockBottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ctrlDockBottom.Location = new System.Drawing.Point(0, 532);
			this.m_ctrlDockBottom.Name = "m_ctrlDockBottom";
			this.m_ctrlDockBottom.Size = new System.Drawing.Size(633, 0);
			this.m_ctrlDockBottom.ToolbarsManager = this.m_ctrlToolbar;
			// 
			// CVFileExplorer
			// 
			this.Controls.Add(this.m_ctrlFolderDropBoxPane);
			this.Controls.Add(this.m_ctrlDockLeft);
			this.Controls.Add(this.m_ctrlDockRight);
			this.Controls.Add(this.m_ctrlDockBottom);
			this.Controls.Add(this.m_ctrlDockTop);
			this.Name = "CVFileExplorer";
			this.Size = new System.Drawing.Size(633, 532);
			this.m_ctrlFolderDropBoxPane.ResumeLayout(false);
			this.m_ctrlFoldersTreePane.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_axFilesList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_axFoldersTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ctrlToolbar)).EndInit();

			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Overrides the FillFormatter() function to fill in this 
		/// views error strings
		/// </summary>
		protected override void FillFormatter()
		{
			// Fill in the base class
			base.FillFormatter();

			// Fill in this classes
			if (m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				m_errFormatter.FormatStrings.Add(@"Exception when trying to add %1 to the file filter list");
				m_errFormatter.FormatStrings.Add(@"Exception when trying to make %1 the active file filter");
				m_errFormatter.FormatStrings.Add(@"Exception when trying to get selections in the file list");
				m_errFormatter.FormatStrings.Add(@"Exception when trying to get selections in the folder tree");
				m_errFormatter.FormatStrings.Add(@"Exception when trying to retrieve the current filter selection");
				m_errFormatter.FormatStrings.Add(@"Exception when trying to retrieve the tool with the specified key: Key = %1");
				m_errFormatter.FormatStrings.Add(@"Exception when processing the tool click event: Key = %1");
				m_errFormatter.FormatStrings.Add(@"Exception after creating the drop down: Key = %1");
				m_errFormatter.FormatStrings.Add(@"Exception before creating the drop down: Key = %1");
				m_errFormatter.FormatStrings.Add(@"Exception in the attempt to set the tool's check state: Key = %1 Checked = %2");
				m_errFormatter.FormatStrings.Add(@"Exception in the attempt to enable/disable the tool: Key = %1 Enabled = %2");
				m_errFormatter.FormatStrings.Add(@"Exception when changing the visibility of the folder tree: Show = %1");
				m_errFormatter.FormatStrings.Add(@"Exception when building the command event parameters: Command = %1");
				m_errFormatter.FormatStrings.Add(@"Exception when attempting to register with Windows file explorer");
				m_errFormatter.FormatStrings.Add(@"Exception when attempting to load files from Windows file explorer");
			}
		}

		/// <summary>
		/// If the view loads up visible, then this method and re-layout will 
		/// make sure that the views are in their proper places initially
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad (e);
			}
			catch	{}

			// Set to the last known ratio
			this.SetSplitterRatio(m_fSplitterRatio);

			// Set the last known visible state
			this.SetFolderTreeVisible(m_bFolderTreeVisible);
		}

		/// <summary>
		/// Re-lays out all the components on this view when someone decides to
		/// re-size for them
		/// </summary>
		protected override void RecalcLayout()
		{
			try
			{
				// Recalculate the folder view size based on the current splitter ratio
				if (m_axFoldersTree != null && !m_axFoldersTree.IsDisposed && m_fSplitterRatio > 0 && m_ctrlFoldersTreePane.Width > 0)
				{
					// Calculate the width of the columns
					float fTreeWidth = (float)m_ctrlFoldersTreePane.Width * m_fSplitterRatio;
					m_axFoldersTree.Size = new System.Drawing.Size((int)fTreeWidth, m_axFoldersTree.Height);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fires a command out from this view
		/// </summary>
		/// <param name="eCommand">Command being fired</param>
		/// <param name="userSelections">Selection desription</param>
		/// <returns>Returns true if successful</returns>
		protected bool FireCommand(EOCCommands eCommand, COCSourceFolder userSelections)
		{
			// Make sure registration command is here
			return FireCommand(eCommand, GetCommandObjects(eCommand, userSelections), GetCommandParams(eCommand));
		}

		/// <summary>
		/// Returns the form's toolbars manager - to 
		/// allow subclasses to modify the toolbars
		/// </summary>
		/// <returns>Returns the toolbars manager</returns>
		protected override UltraToolbarsManager GetToolbarsManager()
		{
			return m_ctrlToolbar;
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Get - returns the source folder composite - set during OnRegisterFilter.
		/// </summary>
		public COCSourceFolder SourceFolder
		{
			get
			{
				return m_sourceFolder;
			}
		}
		#endregion

		#region Misc event handlers
		/// <summary>
		/// Handles tree selection events
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Event arguments</param>
		private void m_axFoldersTree_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
		}

		/// <summary>
		/// Handles mouse down events in the folder tree
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Event arguments</param>
		private void m_axFoldersTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ShellTreeNode clickedNode = null;

			if (e.Button == MouseButtons.Right)
			{
				// The folder right-clicked is the one the popup's commands act on
				if ((clickedNode = m_axFoldersTree.GetNodeAt(e.X, e.Y) as ShellTreeNode) != null)
					m_axFoldersTree.SelectedNode = clickedNode;
				SetContextMenuVisible(true);
			}
		}

		/// <summary>
		/// Handles mouse down events in the file list
		/// </summary>
		/// <param name="sender">Object firing the event</param>
		/// <param name="e">Event arguments</param>
		private void m_axFilesList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				SetContextMenuVisible(false);
		}
		#endregion
	}
}
