// Stand-in for Jam.Shell.ShellListView (the shell library's file list): a WinForms ListView over one file system
// folder (folders first, then files), with the list styles of the shell view, going up a level, the selected
// names, automatic refresh through a FileSystemWatcher, and the shell's drag of the selected files (FileDrop), a
// press on one of several selected files dragging them all.
// Carries only the members the file explorer view uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Jam.Shell
{
	public class ShellListView : ListView, ISupportInitialize
	{
		private static readonly string[] IMAGE_EXTENSIONS = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

		private string m_strPath = "";
		private string m_strFilter = "";
		private ViewState m_eViewState = ViewState.List;
		private ShellFolder m_eSpecialFolder = ShellFolder.MyComputer;
		private ShellControlConnector m_connector = null;
		private FileSystemWatcher m_watcher = null;
		private bool m_bInitializing = false;
		private bool m_bAutomaticRefresh = true;
		private bool m_bUseThreadPool = false;
		private bool m_bFileSystemOnly = true;
		private bool m_bUseSystemFont = true;
		private short m_sAutoSizeColumn = -1;
		private Size m_thumbnailSize = new Size(96, 96);
		private Color m_thumbnailBorderColor = Color.LightGray;
		private Color m_showColorCompressed = Color.Empty;
		private Color m_showColorEncrypted = Color.Empty;
		private ImageList m_thumbnails = null;
		private readonly List<ListViewItem> m_aPressedSelection = new List<ListViewItem>();

		public ShellListView()
		{
			Columns.Add("Name", 200);
			Columns.Add("Size", 80, HorizontalAlignment.Right);
			Columns.Add("Type", 80);
			Columns.Add("Modified", 130);
			View = View.List;
		}

		#region Properties
		/// <summary>Folder shown in the list.</summary>
		public string Path
		{
			get { return m_strPath; }
			set
			{
				m_strPath = value ?? "";
				if (!m_bInitializing)
					FillList();
			}
		}

		/// <summary>File name filter, e.g. "*.pdf;*.jpg" (empty shows every file).</summary>
		public string Filter
		{
			get { return m_strFilter; }
			set { m_strFilter = value ?? ""; if (!m_bInitializing) FillList(); }
		}

		public ViewState ViewState
		{
			get { return m_eViewState; }
			set
			{
				m_eViewState = value;
				switch (value)
				{
					case ViewState.IconicView: View = View.LargeIcon; break;
					case ViewState.Details: View = View.Details; break;
					case ViewState.Thumbnails: View = View.LargeIcon; break;
					default: View = View.List; break;
				}
				if (!m_bInitializing)
					FillList();
			}
		}

		public ShellFolder SpecialFolder
		{
			get { return m_eSpecialFolder; }
			set { m_eSpecialFolder = value; }
		}

		public ShellControlConnector ShellControlConnector
		{
			get { return m_connector; }
			set
			{
				if (m_connector != null)
					m_connector.Disconnect(this);
				m_connector = value;
				if (m_connector != null)
					m_connector.Connect(this);
			}
		}

		public bool AutomaticRefresh
		{
			get { return m_bAutomaticRefresh; }
			set { m_bAutomaticRefresh = value; WatchFolder(); }
		}

		public bool UseThreadPool
		{
			get { return m_bUseThreadPool; }
			set { m_bUseThreadPool = value; }
		}

		public bool FileSystemOnly
		{
			get { return m_bFileSystemOnly; }
			set { m_bFileSystemOnly = value; }
		}

		/// <summary>
		/// This only switches AllowDrop: the stub handles no drop itself, while the shell list view
		/// copies or moves dropped files into its folder.
		/// </summary>
		public bool IsDropTarget
		{
			get { return AllowDrop; }
			set { AllowDrop = value; }
		}

		public bool UseSystemFont
		{
			get { return m_bUseSystemFont; }
			set
			{
				m_bUseSystemFont = value;
				if (value)
					Font = SystemFonts.IconTitleFont;
			}
		}

		/// <summary>Index of the details column sized to its contents (-1: none).</summary>
		public short AutoSizeColumn
		{
			get { return m_sAutoSizeColumn; }
			set { m_sAutoSizeColumn = value; }
		}

		public Size ThumbnailSize
		{
			get { return m_thumbnailSize; }
			set { m_thumbnailSize = value; }
		}

		public Color ThumbnailBorderColor
		{
			get { return m_thumbnailBorderColor; }
			set { m_thumbnailBorderColor = value; }
		}

		public Color ShowColorCompressed
		{
			get { return m_showColorCompressed; }
			set { m_showColorCompressed = value; }
		}

		public Color ShowColorEncrypted
		{
			get { return m_showColorEncrypted; }
			set { m_showColorEncrypted = value; }
		}

		/// <summary>Names (relative to Path) of the selected files and folders.</summary>
		public string[] SelectedFiles
		{
			get
			{
				List<string> aNames = new List<string>();
				foreach (ListViewItem item in SelectedItems)
					aNames.Add(item.Text);
				return aNames.ToArray();
			}
		}
		#endregion

		#region ISupportInitialize
		public void BeginInit()
		{
			m_bInitializing = true;
		}

		public void EndInit()
		{
			m_bInitializing = false;
			if (m_strPath.Length == 0 || !Directory.Exists(m_strPath))
				m_strPath = m_eSpecialFolder == ShellFolder.Desktop ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : "";
			FillList();
		}
		#endregion

		/// <summary>Shows the parent of the current folder.</summary>
		public void GoUp()
		{
			if (m_strPath.Length == 0)
				return;
			DirectoryInfo parent = Directory.GetParent(m_strPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));
			Path = parent != null ? parent.FullName : "";
		}

		#region Filling
		private void FillList()
		{
			BeginUpdate();
			try
			{
				Items.Clear();
				if (m_thumbnails != null)
				{
					LargeImageList = null;
					m_thumbnails.Dispose();
					m_thumbnails = null;
				}
				if (m_eViewState == ViewState.Thumbnails)
				{
					m_thumbnails = new ImageList();
					m_thumbnails.ImageSize = new Size(Math.Min(256, Math.Max(16, m_thumbnailSize.Width)), Math.Min(256, Math.Max(16, m_thumbnailSize.Height)));
					m_thumbnails.ColorDepth = ColorDepth.Depth32Bit;
					LargeImageList = m_thumbnails;
				}

				if (m_strPath.Length == 0)
				{
					// My Computer: the drives
					foreach (string strDrive in Environment.GetLogicalDrives())
						Items.Add(new ListViewItem(new string[] { strDrive, "", "Drive", "" }));
				}
				else if (Directory.Exists(m_strPath))
				{
					string[] aFolders = Directory.GetDirectories(m_strPath);
					Array.Sort(aFolders, StringComparer.OrdinalIgnoreCase);
					foreach (string strFolder in aFolders)
					{
						DirectoryInfo info = new DirectoryInfo(strFolder);
						if ((info.Attributes & FileAttributes.Hidden) == 0)
							Items.Add(new ListViewItem(new string[] { info.Name, "", "Folder", info.LastWriteTime.ToString() }));
					}

					List<string> aFiles = new List<string>();
					string[] aPatterns = m_strFilter.Split(new char[] { ';', '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
					if (aPatterns.Length == 0)
						aFiles.AddRange(Directory.GetFiles(m_strPath));
					else
					{
						foreach (string strPattern in aPatterns)
						{
							foreach (string strFile in Directory.GetFiles(m_strPath, strPattern.Trim()))
							{
								if (!aFiles.Contains(strFile))
									aFiles.Add(strFile);
							}
						}
					}
					aFiles.Sort(StringComparer.OrdinalIgnoreCase);
					foreach (string strFile in aFiles)
					{
						FileInfo info = new FileInfo(strFile);
						if ((info.Attributes & FileAttributes.Hidden) != 0)
							continue;
						ListViewItem item = new ListViewItem(new string[] { info.Name, info.Length.ToString("N0"), info.Extension.TrimStart('.').ToUpper(), info.LastWriteTime.ToString() });
						if (m_thumbnails != null)
							item.ImageIndex = AddThumbnail(strFile);
						Items.Add(item);
					}
				}
				if (m_sAutoSizeColumn >= 0 && m_sAutoSizeColumn < Columns.Count && View == View.Details)
					Columns[m_sAutoSizeColumn].Width = -1;
			}
			catch (Exception)
			{
				// unreadable folder: shown empty
			}
			finally
			{
				EndUpdate();
			}
			WatchFolder();
		}

		/// <summary>
		/// Thumbnails come only from image files with the listed extensions, loaded and scaled
		/// here; other items get index -1 and no image. No view of this stub shows system icons,
		/// which the shell view takes from Windows.
		/// </summary>
		private int AddThumbnail(string strFile)
		{
			if (Array.IndexOf(IMAGE_EXTENSIONS, System.IO.Path.GetExtension(strFile).ToLower()) < 0)
				return -1;
			try
			{
				using (Image image = Image.FromFile(strFile))
				{
					Size size = m_thumbnails.ImageSize;
					Bitmap thumb = new Bitmap(size.Width, size.Height);
					using (Graphics g = Graphics.FromImage(thumb))
					{
						float fScale = Math.Min((float)(size.Width - 2) / image.Width, (float)(size.Height - 2) / image.Height);
						int iWidth = Math.Max(1, (int)(image.Width * fScale));
						int iHeight = Math.Max(1, (int)(image.Height * fScale));
						g.DrawImage(image, (size.Width - iWidth) / 2, (size.Height - iHeight) / 2, iWidth, iHeight);
						using (Pen pen = new Pen(m_thumbnailBorderColor))
							g.DrawRectangle(pen, 0, 0, size.Width - 1, size.Height - 1);
					}
					m_thumbnails.Images.Add(thumb);
					return m_thumbnails.Images.Count - 1;
				}
			}
			catch (Exception)
			{
				return -1;
			}
		}

		private void WatchFolder()
		{
			if (m_watcher != null)
			{
				m_watcher.EnableRaisingEvents = false;
				m_watcher.Dispose();
				m_watcher = null;
			}
			if (!m_bAutomaticRefresh || m_bInitializing || m_strPath.Length == 0 || !Directory.Exists(m_strPath))
				return;
			try
			{
				m_watcher = new FileSystemWatcher(m_strPath);
				FileSystemEventHandler onChange = delegate { RefreshFromWatcher(); };
				m_watcher.Created += onChange;
				m_watcher.Deleted += onChange;
				m_watcher.Renamed += delegate { RefreshFromWatcher(); };
				m_watcher.EnableRaisingEvents = true;
			}
			catch (Exception)
			{
				m_watcher = null;
			}
		}

		private void RefreshFromWatcher()
		{
			if (IsHandleCreated && !IsDisposed)
				BeginInvoke(new MethodInvoker(FillList));
		}
		#endregion

		#region Shell behaviour
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// A double-click only enters a single selected folder and does not open a file, while
			// the shell list view carries out the item's default action.
			if (SelectedItems.Count == 1)
			{
				string strItem = SelectedItems[0].Text;
				string strFull = m_strPath.Length > 0 ? System.IO.Path.Combine(m_strPath, strItem) : strItem;
				if (Directory.Exists(strFull))
					Path = strFull;
			}
		}

		/// <summary>
		/// A press on an item of a multi-selection keeps the selection for a drag, as the shell does: Mono's
		/// list leaves only the pressed item selected, right after this.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			ListViewItem item = GetItemAt(e.X, e.Y);

			m_aPressedSelection.Clear();
			if (e.Button == MouseButtons.Left && ModifierKeys == Keys.None && item != null && item.Selected)
				foreach (ListViewItem selected in SelectedItems)
					m_aPressedSelection.Add(selected);
			base.OnMouseDown(e);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			if (m_aPressedSelection.Contains(e.Item as ListViewItem))
				foreach (ListViewItem item in m_aPressedSelection)
					item.Selected = true;
			base.OnItemDrag(e);
			List<string> aPaths = new List<string>();
			foreach (string strItem in SelectedFiles)
				aPaths.Add(m_strPath.Length > 0 ? System.IO.Path.Combine(m_strPath, strItem) : strItem);
			if (aPaths.Count > 0)
				DoDragDrop(new DataObject(DataFormats.FileDrop, aPaths.ToArray()), DragDropEffects.Copy | DragDropEffects.Link);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ShellControlConnector = null;
				if (m_watcher != null)
				{
					m_watcher.Dispose();
					m_watcher = null;
				}
				if (m_thumbnails != null)
				{
					m_thumbnails.Dispose();
					m_thumbnails = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
