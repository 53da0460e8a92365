// Stand-in for Jam.Shell.ShellTreeView and ShellTreeNode (the shell library's folder tree): a WinForms TreeView
// over the file system's folders, filled as nodes expand, that hands its selected folder to the connected
// shell list views through its ShellControlConnector. Carries only the members the file explorer view uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Jam.Shell
{
	/// <summary>A folder node of the shell tree.</summary>
	public class ShellTreeNode : TreeNode
	{
		private readonly string m_strPath;
		private bool m_bFilled = false;

		public ShellTreeNode(string strText, string strPath)
			: base(strText)
		{
			m_strPath = strPath;
		}

		/// <summary>True when the node stands for a file system folder.</summary>
		public bool IsFolder
		{
			get { return !string.IsNullOrEmpty(m_strPath) && Directory.Exists(m_strPath); }
		}

		/// <summary>File system path of the folder.</summary>
		public new string FullPath
		{
			get { return m_strPath; }
		}

		internal bool Filled
		{
			get { return m_bFilled; }
			set { m_bFilled = value; }
		}
	}

	public class ShellTreeView : TreeView, ISupportInitialize
	{
		private const string DUMMY_NODE = "\u0001";

		private ShellFolder m_eRootedAt = ShellFolder.Desktop;
		private ShellFolder m_eSpecialFolder = ShellFolder.MyComputer;
		private string m_strRootedAtFileSystemFolder = "";
		private string m_strPendingPath = "";
		private ShellControlConnector m_connector = null;
		private bool m_bInitializing = false;
		private bool m_bFileSystemOnly = true;
		private bool m_bAutomaticRefresh = true;
		private int m_iChangeDelay = 0;
		private Color m_showColorCompressed = Color.Empty;
		private Color m_showColorEncrypted = Color.Empty;

		public ShellTreeView()
		{
			HideSelection = false;
		}

		#region Properties
		public ShellFolder RootedAt
		{
			get { return m_eRootedAt; }
			set { m_eRootedAt = value; if (!m_bInitializing) FillRoots(); }
		}

		public string RootedAtFileSystemFolder
		{
			get { return m_strRootedAtFileSystemFolder; }
			set { m_strRootedAtFileSystemFolder = value ?? ""; if (!m_bInitializing) FillRoots(); }
		}

		public ShellFolder SpecialFolder
		{
			get { return m_eSpecialFolder; }
			set { m_eSpecialFolder = value; }
		}

		public ShellControlConnector ShellControlConnector
		{
			get { return m_connector; }
			set { m_connector = value; }
		}

		public bool FileSystemOnly
		{
			get { return m_bFileSystemOnly; }
			set { m_bFileSystemOnly = value; }
		}

		public bool AutomaticRefresh
		{
			get { return m_bAutomaticRefresh; }
			set { m_bAutomaticRefresh = value; }
		}

		/// <summary>Delay (ms) before a new selection is handed to the connected lists.</summary>
		public int ChangeDelay
		{
			get { return m_iChangeDelay; }
			set { m_iChangeDelay = value; }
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

		public new ShellTreeNode SelectedNode
		{
			get { return base.SelectedNode as ShellTreeNode; }
			set { base.SelectedNode = value; }
		}

		/// <summary>File system path of the selected folder; setting it opens the tree down to that folder.</summary>
		public string SelectedPath
		{
			get
			{
				ShellTreeNode node = SelectedNode;
				return node != null ? node.FullPath : m_strPendingPath;
			}
			set
			{
				m_strPendingPath = value ?? "";
				if (!m_bInitializing)
					SelectPath(m_strPendingPath);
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
			FillRoots();
			SelectPath(m_strPendingPath);
		}
		#endregion

		#region Filling
		private void FillRoots()
		{
			BeginUpdate();
			try
			{
				Nodes.Clear();
				if (m_strRootedAtFileSystemFolder.Length > 0 && Directory.Exists(m_strRootedAtFileSystemFolder))
				{
					Nodes.Add(NewNode(m_strRootedAtFileSystemFolder));
				}
				else
				{
					if (m_eRootedAt == ShellFolder.Desktop)
					{
						string strHome = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
						if (strHome.Length > 0 && Directory.Exists(strHome))
							Nodes.Add(NewNode(strHome));
					}
					foreach (string strDrive in Environment.GetLogicalDrives())
					{
						if (Directory.Exists(strDrive))
							Nodes.Add(NewNode(strDrive));
					}
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		private ShellTreeNode NewNode(string strPath)
		{
			string strName = Path.GetFileName(strPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			ShellTreeNode node = new ShellTreeNode(strName.Length > 0 ? strName : strPath, strPath);
			node.Nodes.Add(DUMMY_NODE);
			return node;
		}

		private void FillNode(ShellTreeNode node)
		{
			if (node.Filled)
				return;
			node.Filled = true;
			node.Nodes.Clear();
			try
			{
				string[] aFolders = Directory.GetDirectories(node.FullPath);
				Array.Sort(aFolders, StringComparer.OrdinalIgnoreCase);
				foreach (string strFolder in aFolders)
				{
					if ((new DirectoryInfo(strFolder).Attributes & FileAttributes.Hidden) == 0)
						node.Nodes.Add(NewNode(strFolder));
				}
			}
			catch (Exception)
			{
				// unreadable folder: shown without children
			}
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			ShellTreeNode node = e.Node as ShellTreeNode;
			if (node != null)
				FillNode(node);
			base.OnBeforeExpand(e);
		}

		private void SelectPath(string strPath)
		{
			if (string.IsNullOrEmpty(strPath) || !Directory.Exists(strPath))
				return;
			string strFull = Path.GetFullPath(strPath);
			if (Nodes.Count == 0)
				FillRoots();

			ShellTreeNode best = null;
			foreach (TreeNode root in Nodes)
			{
				ShellTreeNode node = root as ShellTreeNode;
				if (node != null && IsUnder(strFull, node.FullPath) &&
					(best == null || node.FullPath.Length > best.FullPath.Length))
					best = node;
			}
			if (best == null)
				return;

			ShellTreeNode current = best;
			while (!SamePath(current.FullPath, strFull))
			{
				FillNode(current);
				ShellTreeNode next = null;
				foreach (TreeNode child in current.Nodes)
				{
					ShellTreeNode shellChild = child as ShellTreeNode;
					if (shellChild != null && IsUnder(strFull, shellChild.FullPath))
					{
						next = shellChild;
						break;
					}
				}
				if (next == null)
					break;
				current.Expand();
				current = next;
			}
			SelectedNode = current;
			current.EnsureVisible();
		}

		private static string Trimmed(string strPath)
		{
			string strTrimmed = strPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			return strTrimmed.Length > 0 ? strTrimmed : strPath;
		}

		private static bool SamePath(string a, string b)
		{
			return string.Equals(Trimmed(a), Trimmed(b), StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsUnder(string strPath, string strFolder)
		{
			string strBase = Trimmed(strFolder);
			if (SamePath(strPath, strBase))
				return true;
			if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strBase += Path.DirectorySeparatorChar;
			return strPath.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			ShellTreeNode node = e.Node as ShellTreeNode;
			if (node != null && m_connector != null)
				m_connector.FolderSelected(this, node.FullPath);
		}
	}
}
