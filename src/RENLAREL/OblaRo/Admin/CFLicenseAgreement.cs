/*
 * Shows the licence text from an HTML file in the application folder inside an embedded browser,
 * and makes the user choose agree or disagree before the dialog closes. OnLoad builds the file
 * path, loads the page and disables OK. The two radio-button click handlers keep exactly one
 * option checked and enable OK. OnClickOK turns the checked option into m_bIsAccepted and a
 * DialogResult of OK or Cancel, then closes, after which callers read IsAccepted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using System.IO;
using RENLAREL.OblaRo.CSLib;
using com.softwarekey.Client.Licensing;


namespace RENLAREL.OblaRo.Admin
{
    public class CFLicenseAgreement : Form
    {
        #region Constants

        /// <summary>
        /// Appended to the application folder in OnLoad, so the file must sit beside the program.
        /// </summary>
        private const string        OBLARO_EULA_FILENAME = "oblaro_eula.html";
        #endregion                  // Constants

        #region Data

        private System.ComponentModel.IContainer components;

        private Button              m_ctrlOK;
        private RadioButton         m_ctrlAcceptAgreement;
        private RadioButton         m_ctrlDeclineAgreement;
        private WebBrowser          m_ctrlEULA;

        /// <summary>
        /// Stays false unless OnClickOK runs with the agree option checked.
        /// </summary>
        private bool                m_bIsAccepted;
        #endregion                  // Data

        #region Construction, Destruction and Initialization

        /// <summary>
        /// Constructor
        /// </summary>

        public CFLicenseAgreement()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Dispose method for deallocation
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        /// Form load
        /// </summary>
        /// <param name="p_evt">The Event Information</param>

        protected override void OnLoad(
            EventArgs                       p_evt
            )
        {
            string                          l_strFilename = "";
            base.OnLoad(p_evt);

            l_strFilename = COCHelper.GetApplicationFolder();
            // Adds a separator only when missing, so "C:\App" and "C:\App\" both become
            // "C:\App\oblaro_eula.html".
            if (!l_strFilename.EndsWith("\\"))
                l_strFilename += "\\";
            l_strFilename += OBLARO_EULA_FILENAME;
            
            // A missing file only shows an error message, and the dialog still opens with an empty
            // browser so the user can still answer.
            if (File.Exists(l_strFilename))
                m_ctrlEULA.Navigate(l_strFilename);
            else
                MessageBox.Show(Owner, String.Format("Unable to locate {0} to display OblaRo EULA", l_strFilename), 
                    "Error", MessageBoxButtons.OK);

            // OK starts disabled and is enabled only by the two radio click handlers, so the user
            // must pick an option first.
            m_ctrlOK.Enabled = false;
        }
        #endregion

        #region Initialization/Disposal

        /// <summary>
        /// Form initialization
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFLicenseAgreement));
            this.m_ctrlOK = new System.Windows.Forms.Button();
            this.m_ctrlAcceptAgreement = new System.Windows.Forms.RadioButton();
            this.m_ctrlDeclineAgreement = new System.Windows.Forms.RadioButton();
            this.m_ctrlEULA = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // m_ctrlOK
            // 
            this.m_ctrlOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlOK.Location = new System.Drawing.Point(522, 399);
            this.m_ctrlOK.Name = "m_ctrlOK";
            this.m_ctrlOK.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOK.TabIndex = 3;
            this.m_ctrlOK.Text = "OK";
            this.m_ctrlOK.UseVisualStyleBackColor = true;
            this.m_ctrlOK.Click += new System.EventHandler(this.OnClickOK);
            // 
            // m_ctrlAcceptAgreement
            // 
            this.m_ctrlAcceptAgreement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlAcceptAgreement.AutoCheck = false;
            this.m_ctrlAcceptAgreement.AutoSize = true;
            this.m_ctrlAcceptAgreement.Location = new System.Drawing.Point(233, 400);
            this.m_ctrlAcceptAgreement.Name = "m_ctrlAcceptAgreement";
            this.m_ctrlAcceptAgreement.Size = new System.Drawing.Size(59, 17);
            this.m_ctrlAcceptAgreement.TabIndex = 1;
            this.m_ctrlAcceptAgreement.TabStop = true;
            this.m_ctrlAcceptAgreement.Text = "I Agree";
            this.m_ctrlAcceptAgreement.UseVisualStyleBackColor = true;
            this.m_ctrlAcceptAgreement.Click += new System.EventHandler(this.OnClickAcceptAgreement);
            // 
            // m_ctrlDeclineAgreement
            // 
            this.m_ctrlDeclineAgreement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlDeclineAgreement.AutoCheck = false;
            this.m_ctrlDeclineAgreement.AutoSize = true;
            this.m_ctrlDeclineAgreement.Location = new System.Drawing.Point(303, 400);
            this.m_ctrlDeclineAgreement.Name = "m_ctrlDeclineAgreement";
            this.m_ctrlDeclineAgreement.Size = new System.Drawing.Size(91, 17);
            this.m_ctrlDeclineAgreement.TabIndex = 2;
            this.m_ctrlDeclineAgreement.TabStop = true;
            this.m_ctrlDeclineAgreement.Text = "I do not agree";
            this.m_ctrlDeclineAgreement.UseVisualStyleBackColor = true;
            this.m_ctrlDeclineAgreement.Click += new System.EventHandler(this.OnClickDeclineAgreement);
            // 
            // m_ctrlEULA
            // 
            this.m_ctrlEULA.AllowNavigation = false;
            this.m_ctrlEULA.AllowWebBrowserDrop = false;
            this.m_ctrlEULA.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlEULA.IsWebBrowserContextMenuEnabled = false;
            this.m_ctrlEULA.Location = new System.Drawing.Point(12, 12);
            this.m_ctrlEULA.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_ctrlEULA.Name = "m_ctrlEULA";
            this.m_ctrlEULA.ScriptErrorsSuppressed = true;
            this.m_ctrlEULA.Size = new System.Drawing.Size(603, 374);
            this.m_ctrlEULA.TabIndex = 0;
            // 
            // CFLicenseAgreement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(627, 432);
            this.Controls.Add(this.m_ctrlEULA);
            this.Controls.Add(this.m_ctrlDeclineAgreement);
            this.Controls.Add(this.m_ctrlAcceptAgreement);
            this.Controls.Add(this.m_ctrlOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFLicenseAgreement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EULA";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion                  // Initialization/Disposal

        #endregion                  // Construction, Destruction and Initialiation

        #region Events
        
        /// <summary>
        /// AutoCheck is off on both radio buttons, so these handlers set both Checked states
        /// themselves to keep the pair exclusive.
        /// </summary>
        private void OnClickAcceptAgreement(object sender, EventArgs e)
        {
            m_ctrlAcceptAgreement.Checked = true;
            m_ctrlDeclineAgreement.Checked = false;
            m_ctrlOK.Enabled = true;
        }

        private void OnClickDeclineAgreement(object sender, EventArgs e)
        {
            m_ctrlAcceptAgreement.Checked = false;
            m_ctrlDeclineAgreement.Checked = true;
            m_ctrlOK.Enabled = true;
        }
        
        private void OnClickOK(object sender, EventArgs e)
        {
            if (m_ctrlAcceptAgreement.Checked)
            {
                m_bIsAccepted = true;
                // Setting DialogResult lets a ShowDialog caller see OK for agree and Cancel for
                // disagree, matching IsAccepted.
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (m_ctrlDeclineAgreement.Checked)
            {
                m_bIsAccepted = false;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
                MessageBox.Show(Owner, "You must either accept or decline the agreement", "Accept?",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns TRUE if the user accepted license agreement
        /// </summary>
        public bool IsAccepted
        {
            get {return m_bIsAccepted;}
        }

        #endregion
    }
}
