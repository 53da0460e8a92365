/*
 * TreeSortSettings: keeps a tree's sort setting while the case trees refill nodes, so that nodes
 * added during the fill keep the order they are added in; Restore puts the setting back.
 */
using Infragistics.Win.UltraWinTree;

namespace RENLAREL.OblaRo.Views
{
	public class TreeSortSettings
	{
		private UltraTree	m_tree = null;
		private SortType	m_eSort = SortType.Default;

		private TreeSortSettings(UltraTree tree)
		{
			m_tree = tree;
			if (m_tree != null && m_tree.Override != null)
				m_eSort = m_tree.Override.Sort;
		}

		/// <summary>
		/// Saves the tree's sort setting; with bSuspend the tree stops sorting until Restore.
		/// </summary>
		public static TreeSortSettings FromTree(UltraTree tree, bool bSuspend)
		{
			TreeSortSettings settings = new TreeSortSettings(tree);

			if (bSuspend && tree != null && tree.Override != null)
				tree.Override.Sort = SortType.None;

			return settings;
		}

		/// <summary>
		/// Puts the saved sort setting back.
		/// </summary>
		public void Restore()
		{
			if (m_tree != null && m_tree.Override != null)
				m_tree.Override.Sort = m_eSort;
		}
	}
}
