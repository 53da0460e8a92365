// Stand-in for Ookii.Dialogs.VistaFolderBrowserDialog (the Vista-style folder picker of the Ookii.Dialogs
// library, which no registry serves). It hands on to WinForms' FolderBrowserDialog and carries only the
// members the program calls: SelectedPath, ShowNewFolderButton and ShowDialog().
using System.Windows.Forms;

namespace Ookii.Dialogs
{
    public class VistaFolderBrowserDialog
    {
        private string m_strSelectedPath = "";
        private bool m_bShowNewFolderButton = true;

        public string SelectedPath
        {
            get { return m_strSelectedPath; }
            set { m_strSelectedPath = value ?? ""; }
        }

        public bool ShowNewFolderButton
        {
            get { return m_bShowNewFolderButton; }
            set { m_bShowNewFolderButton = value; }
        }

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dlgFolder = new FolderBrowserDialog())
            {
                dlgFolder.SelectedPath = m_strSelectedPath;
                dlgFolder.ShowNewFolderButton = m_bShowNewFolderButton;

                DialogResult eResult = dlgFolder.ShowDialog();
                if (eResult == DialogResult.OK)
                    m_strSelectedPath = dlgFolder.SelectedPath;
                return eResult;
            }
        }
    }
}
