/*
 * The program's own folder picker (RENLAREL.Win32), on the WinForms FolderBrowserDialog.
 */
using System;
using System.Windows.Forms;

namespace RENLAREL.Win32
{
	public class ShellFolderBrowser
	{
		/// <summary>
		/// Never null: both the initializer and the Folder setter turn null into an empty string,
		/// so the dialog always gets a string.
		/// </summary>
		private string	m_strFolder		= "";
		private string	m_strPrompt		= "";
		private bool	m_bNoNewFolder	= false;

		public ShellFolderBrowser()
		{
		}

		/// <summary>Shows the dialog over the window; on OK, Folder holds the chosen folder.</summary>
		public DialogResult ShowDialog(IntPtr hWndOwner)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				DialogResult eResult;

				dlg.SelectedPath = m_strFolder;
				dlg.Description = m_strPrompt;
				dlg.ShowNewFolderButton = !m_bNoNewFolder;

				// Control.FromHandle answers null for a handle that no WinForms control owns, and
				// the dialog then opens with no owner.
				Control owner = Control.FromHandle(hWndOwner);
				eResult = (owner != null) ? dlg.ShowDialog(owner) : dlg.ShowDialog();
				// Cancel or close leaves Folder as it was, so showing again opens at the earlier
				// folder.
				if (eResult == DialogResult.OK) m_strFolder = dlg.SelectedPath;
				return eResult;
			}
		}

		public string Folder
		{
			get { return m_strFolder; }
			set { m_strFolder = (value != null) ? value : ""; }
		}

		public string Prompt
		{
			get { return m_strPrompt; }
			set { m_strPrompt = (value != null) ? value : ""; }
		}

		public bool NoNewFolder
		{
			get { return m_bNoNewFolder; }
			set { m_bNoNewFolder = value; }
		}
	}
}
