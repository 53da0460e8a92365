/*
 * Runs a modal "New Case" dialog that collects a parent folder and a case name, then creates the
 * case folder before closing with OK. Callers may preset FullName, ParentFolder or SetParentFolder
 * before showing the form, and OnLoad copies those fields into the controls. The browse button
 * rewrites the location label, and OnClickOk copies both controls back into the fields, checks the
 * name, builds the path with GetCaseFolderSpec and creates it. After an OK result, the properties
 * and GetCaseFolderSpec return the values that were accepted.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Boxes
{
    public class CFCreateCase : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button m_ctrlCancel;
        private System.Windows.Forms.Button m_ctrlOk;
        private System.Windows.Forms.Button m_ctrlBrowse;
        private System.Windows.Forms.ImageList m_ctrlImages;
        private System.Windows.Forms.Label m_ctrlParentFolder;
        private System.Windows.Forms.Label m_ctrlParentFolderLabel;
        private System.Windows.Forms.TextBox m_ctrlFullName;
        private System.Windows.Forms.Label m_ctrlFullNameLabel;

        private System.Windows.Forms.Label m_ctrlBriefNameLabel;
        private System.Windows.Forms.TextBox m_ctrlBriefName;

        private string m_strFullName = "";
        /// <summary>
        /// Used as the starting location when no caller sets one. OnLoad turns an empty value into
        /// C:\ but leaves a null value alone.
        /// </summary>
        private string m_strParentFolder = @"c:\";
        private string m_strBriefName = "";

        public CFCreateCase()
        {
            InitializeComponent();
        }

        public void SetParentFolder(string strCaseFolder)
        {
            m_strParentFolder = RENLAREL.OblaRo.CSLib.COCHelper.GetParentFolder(strCaseFolder);
        }

        /// <summary>
        /// Joins the parent folder and the case name, adding a backslash only when one is missing.
        /// For example, "D:\Cases" and "Smith" give "D:\Cases\Smith". If either part is empty, the
        /// result is "", which callers should treat as having no case folder.
        /// </summary>
        public string GetCaseFolderSpec()
        {
            string strCaseFolder = "";

            if (m_strParentFolder.Length > 0 && m_strFullName.Length > 0)
            {
                strCaseFolder = m_strParentFolder;

                if (!strCaseFolder.EndsWith(@"\"))
                    strCaseFolder += @"\";

                strCaseFolder += m_strFullName;
            }

            return strCaseFolder;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFCreateCase));
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlOk = new System.Windows.Forms.Button();
            this.m_ctrlParentFolder = new System.Windows.Forms.Label();
            this.m_ctrlBrowse = new System.Windows.Forms.Button();
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlParentFolderLabel = new System.Windows.Forms.Label();
            this.m_ctrlFullName = new System.Windows.Forms.TextBox();
            this.m_ctrlFullNameLabel = new System.Windows.Forms.Label();
            this.m_ctrlBriefNameLabel = new System.Windows.Forms.Label();
            this.m_ctrlBriefName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlCancel.Location = new System.Drawing.Point(304, 102);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 3;
            this.m_ctrlCancel.Text = "  &Cancel";
            // 
            // m_ctrlOk
            // 
            this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlOk.Location = new System.Drawing.Point(223, 102);
            this.m_ctrlOk.Name = "m_ctrlOk";
            this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOk.TabIndex = 2;
            this.m_ctrlOk.Text = "&OK";
            this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
            // 
            // m_ctrlParentFolder
            // 
            this.m_ctrlParentFolder.Location = new System.Drawing.Point(85, 20);
            this.m_ctrlParentFolder.Name = "m_ctrlParentFolder";
            this.m_ctrlParentFolder.Size = new System.Drawing.Size(264, 20);
            this.m_ctrlParentFolder.TabIndex = 12;
            this.m_ctrlParentFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlBrowse
            // 
            this.m_ctrlBrowse.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.m_ctrlBrowse.ImageIndex = 0;
            this.m_ctrlBrowse.ImageList = this.m_ctrlImages;
            this.m_ctrlBrowse.Location = new System.Drawing.Point(355, 18);
            this.m_ctrlBrowse.Name = "m_ctrlBrowse";
            this.m_ctrlBrowse.Size = new System.Drawing.Size(24, 24);
            this.m_ctrlBrowse.TabIndex = 4;
            this.m_ctrlBrowse.Click += new System.EventHandler(this.OnBrowse);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "folder_closed_grey.png");
            // 
            // m_ctrlParentFolderLabel
            // 
            this.m_ctrlParentFolderLabel.Location = new System.Drawing.Point(8, 20);
            this.m_ctrlParentFolderLabel.Name = "m_ctrlParentFolderLabel";
            this.m_ctrlParentFolderLabel.Size = new System.Drawing.Size(71, 20);
            this.m_ctrlParentFolderLabel.TabIndex = 13;
            this.m_ctrlParentFolderLabel.Text = "Location:";
            this.m_ctrlParentFolderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlFullName
            // 
            this.m_ctrlFullName.Location = new System.Drawing.Point(84, 60);
            this.m_ctrlFullName.Name = "m_ctrlFullName";
            this.m_ctrlFullName.Size = new System.Drawing.Size(295, 20);
            this.m_ctrlFullName.TabIndex = 0;
            // 
            // m_ctrlFullNameLabel
            // 
            this.m_ctrlFullNameLabel.Location = new System.Drawing.Point(9, 59);
            this.m_ctrlFullNameLabel.Name = "m_ctrlFullNameLabel";
            this.m_ctrlFullNameLabel.Size = new System.Drawing.Size(58, 20);
            this.m_ctrlFullNameLabel.TabIndex = 15;
            this.m_ctrlFullNameLabel.Text = "Name : ";
            this.m_ctrlFullNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlBriefNameLabel
            // 
            this.m_ctrlBriefNameLabel.Location = new System.Drawing.Point(12, 101);
            this.m_ctrlBriefNameLabel.Name = "m_ctrlBriefNameLabel";
            this.m_ctrlBriefNameLabel.Size = new System.Drawing.Size(70, 20);
            this.m_ctrlBriefNameLabel.TabIndex = 17;
            this.m_ctrlBriefNameLabel.Text = "Brief Name : ";
            this.m_ctrlBriefNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlBriefNameLabel.Visible = false;
            // 
            // m_ctrlBriefName
            // 
            this.m_ctrlBriefName.Location = new System.Drawing.Point(45, 104);
            this.m_ctrlBriefName.Name = "m_ctrlBriefName";
            this.m_ctrlBriefName.Size = new System.Drawing.Size(70, 20);
            this.m_ctrlBriefName.TabIndex = 1;
            this.m_ctrlBriefName.Visible = false;
            // 
            // CFCreateCase
            // 
            this.AcceptButton = this.m_ctrlOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_ctrlCancel;
            this.ClientSize = new System.Drawing.Size(392, 138);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlBriefNameLabel);
            this.Controls.Add(this.m_ctrlBriefName);
            this.Controls.Add(this.m_ctrlFullNameLabel);
            this.Controls.Add(this.m_ctrlFullName);
            this.Controls.Add(this.m_ctrlParentFolderLabel);
            this.Controls.Add(this.m_ctrlParentFolder);
            this.Controls.Add(this.m_ctrlBrowse);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFCreateCase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " New Case";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs when the form loads, so values set before ShowDialog appear in the controls.
        /// </summary>
        protected void OnLoad(Object sender, EventArgs e)
        {
            if (null != m_strParentFolder && null != m_ctrlParentFolder)
            {
                if (0 == m_strParentFolder.Length)
                    m_strParentFolder = @"C:\";

                m_ctrlParentFolder.Text = m_strParentFolder;
            }

            if (null != m_strFullName && null != m_ctrlFullName)
            {
                m_ctrlFullName.Text = m_strFullName;
            }
        }

        /// <summary>
        /// Starts the picker at the current location. On OK it stores the chosen path with a
        /// trailing separator, so GetCaseFolderSpec does not add a second backslash.
        /// </summary>
        protected void OnBrowse(Object sender, EventArgs e)
        {
            Ookii.Dialogs.VistaFolderBrowserDialog dialog = new Ookii.Dialogs.VistaFolderBrowserDialog();

            dialog.SelectedPath = m_ctrlParentFolder.Text;
            dialog.ShowNewFolderButton = true;

            if (DialogResult.OK == dialog.ShowDialog())
            {
                m_ctrlParentFolder.Text = dialog.SelectedPath;

                if (!m_ctrlParentFolder.Text.EndsWith("\\") &&
                    !m_ctrlParentFolder.Text.EndsWith("/"))
                {
                    m_ctrlParentFolder.Text += "\\";
                }
            }
        }

        /// <summary>
        /// Leaves the dialog open on every failure, so the user can correct the input and press OK
        /// again.
        /// </summary>
        protected void OnClickOk(Object sender, EventArgs e)
        {
            string strPath = "";
            string strMessage = "";
            string strMatch = "\\/*:?\"<>|'";


            // The fields are updated before validation, so they hold the typed text even when the
            // name is rejected.
            m_strParentFolder = m_ctrlParentFolder.Text;
            m_strFullName = m_ctrlFullName.Text;

            if (0 == m_strFullName.Length)
            {
                MessageBox.Show("You must provide a full name for the new case",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                m_ctrlFullName.Focus();
                return;
            }

            // The name becomes a single path segment, so separators and wildcard characters are
            // refused. The same set is listed back to the user.
            if (-1 != m_strFullName.IndexOfAny(strMatch.ToCharArray()))
            {
                strMessage = "Full names can not contain any of the following characters:\n" + strMatch;
                MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                m_ctrlFullName.Focus();
                m_ctrlFullName.SelectAll();
                return;
            }

            m_strBriefName = m_ctrlBriefName.Text;

            strPath = GetCaseFolderSpec();

            // An existing folder is accepted silently, so choosing the name of an existing case
            // reuses its folder.
            if (!Directory.Exists(strPath))
            {
                try
                {
                    Directory.CreateDirectory(strPath);
                }
                catch
                {
                    strMessage = string.Format("Unable to create the folder for the new case: {0}", strPath);
                    MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_ctrlFullName.Focus();
                    return;
                }
            }

            // OK is set only here, after the folder exists. Closing through Cancel gives the
            // Cancel result from the button's DialogResult.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        public string FullName
        {
            get { return (m_strFullName); }
            set { m_strFullName = value; }
        }

        public string BriefName
        {
            get { return (m_strBriefName); }
            set { m_strBriefName = value; }
        }

        public string ParentFolder
        {
            get { return (m_strParentFolder); }
            set { m_strParentFolder = value; }
        }
    }
}
