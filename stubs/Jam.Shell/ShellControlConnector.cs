// Stand-in for Jam.Shell.ShellControlConnector (the component that joins a shell tree and a shell list so that
// the list shows the folder selected in the tree): the connected controls register with it and it hands the
// tree's selected folder to the lists while Enabled.
using System.Collections.Generic;
using System.ComponentModel;

namespace Jam.Shell
{
	public class ShellControlConnector : Component
	{
		private bool m_bEnabled = true;
		private readonly List<ShellListView> m_aLists = new List<ShellListView>();

		public bool Enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		internal void Connect(ShellListView list)
		{
			if (list != null && !m_aLists.Contains(list))
				m_aLists.Add(list);
		}

		internal void Disconnect(ShellListView list)
		{
			m_aLists.Remove(list);
		}

		internal void FolderSelected(ShellTreeView tree, string strPath)
		{
			if (!m_bEnabled || string.IsNullOrEmpty(strPath))
				return;
			foreach (ShellListView list in m_aLists.ToArray())
				list.Path = strPath;
		}
	}
}
