using System;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo
{
    /// <summary>The program's main window: hosts the case views (joined by the views issue) and its own case menu.</summary>
    public class CMainWnd : Form
    {
        private COCAppSettings m_appSettings = null;
        private string m_strCaseFolder = "";
        private MenuStrip m_ctrlMenu = null;

        public CMainWnd(COCAppSettings appSettings, string strCaseFolder)
        {
            m_appSettings = appSettings;
            m_strCaseFolder = strCaseFolder != null ? strCaseFolder : "";

            Text = "OblaRo";
            Width = 1024;
            Height = 768;

            m_ctrlMenu = new MenuStrip();
            ToolStripMenuItem ctrlFile = new ToolStripMenuItem("&File");
            ctrlFile.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            m_ctrlMenu.Items.Add(ctrlFile);
            MainMenuStrip = m_ctrlMenu;
            Controls.Add(m_ctrlMenu);

            m_appSettings.AppMainForm = this;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_appSettings.AppMainWnd = Handle;
        }
    }
}
