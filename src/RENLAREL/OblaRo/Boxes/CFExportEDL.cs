/*
 * Lets the user set the options for exporting edit decision lists and copies them into a shared
 * export settings object. The caller assigns ExportSettings and SourceNotebooks before showing the
 * form. On load, Exchange(false) copies the settings into the controls, and OK calls
 * Exchange(true) to copy them back before closing with DialogResult.OK. Cancel closes without
 * writing, so the settings object keeps its values. An exception in either direction is caught and
 * reported through the base form's error trigger instead of propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;
namespace RENLAREL.OblaRo.Boxes
{
	public class CFExportEDL : RENLAREL.OblaRo.Boxes.CFOCBase
	{
		#region ERROR MESSAGES
		/// <summary>
		/// Code passed to the formatter when an exchange fails; it pairs with the format string
		/// added in FillFormatter.
		/// </summary>
		protected const int EF_EXCHANGE_EX		= 8;
		#endregion
		#region MEMBER CONTROLS
		private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.Button m_ctrlOk;
		private System.Windows.Forms.GroupBox m_ctrlOptionsGroup;
		private System.Windows.Forms.CheckBox m_ctrlConfirmOverwrite;
		private System.Windows.Forms.ImageList m_ctrlImages;
		private System.Windows.Forms.Label m_ctrlOutputFolderLabel;
		private System.Windows.Forms.TextBox m_ctrlOutputFolder;
		private System.Windows.Forms.Button m_ctrlBrowseOutputFolder;
		private System.Windows.Forms.CheckBox m_ctrlSubNotebooks;
		#endregion
		#region MEMBER VARIABLES
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Must be set through ExportSettings before the form loads; if it is null, Exchange throws
		/// inside its try, reports the error and the OK button stays disabled.
		/// </summary>
		private RENLAREL.OblaRo.CSLib.COCExportSettings m_exportSettings	= null;
		/// <summary>
		/// Decides whether the sub-notebook checkbox is shown when the form loads.
		/// </summary>
		private bool m_bSourceNotebooks								= false;
		#endregion

		public CFExportEDL()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region OVERRIDES
		/// <summary>
		/// Returns early when the formatter or its string list is missing, so neither the base
		/// strings nor this one are added; %1 receives the bSetMembers flag.
		/// </summary>
		protected override void FillFormatter()
		{
			if(m_errFormatter == null)
				return;
			if(m_errFormatter.FormatStrings == null)
				return;
			
			base.FillFormatter();

			m_errFormatter.FormatStrings.Add("Exception raised while attempting to exchange the values: SetValues = %1");

		}
		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			// OK is enabled only if the settings loaded into the controls without an exception, so
			// a failed load cannot be written back.
			m_ctrlOk.Enabled = Exchange(false);
			m_ctrlSubNotebooks.Visible = m_bSourceNotebooks;
			// The hidden checkbox leaves a gap above the overwrite option, so that option moves up
			// 15 pixels to close it.
			if(!m_ctrlSubNotebooks.Visible)
				m_ctrlConfirmOverwrite.Top -= 15;
		}
		
		/// <summary>
		/// Copies controls into the settings when bSetMembers is true, otherwise settings into
		/// controls; returns true only if every assignment completed.
		/// </summary>
		private bool Exchange(bool bSetMembers)
		{
			bool bRet = false;

			try
			{
                if (bSetMembers)
                {
                    m_exportSettings.ConfirmOverwrite = m_ctrlConfirmOverwrite.Checked;
                    m_exportSettings.SubNotebooks = m_ctrlSubNotebooks.Checked;
                    m_exportSettings.OutputFolder = m_ctrlOutputFolder.Text;
                }
                else
                {
                    m_ctrlConfirmOverwrite.Checked = m_exportSettings.ConfirmOverwrite;
                    m_ctrlSubNotebooks.Checked = m_exportSettings.SubNotebooks;
                    m_ctrlOutputFolder.Text = m_exportSettings.OutputFolder;
                }
                bRet = true; 
			}
			catch(System.Exception e1)
			{
				m_sysEventTrigger.FireError(this,"Exchange",m_errFormatter.Message(EF_EXCHANGE_EX,bSetMembers),e1);
			}
			return bRet;
		}
		#endregion
		#region VISUAL STUDIO CODE
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFExportEDL));
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlOk = new System.Windows.Forms.Button();
            this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlOutputFolderLabel = new System.Windows.Forms.Label();
            this.m_ctrlOutputFolder = new System.Windows.Forms.TextBox();
            this.m_ctrlBrowseOutputFolder = new System.Windows.Forms.Button();
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlSubNotebooks = new System.Windows.Forms.CheckBox();
            this.m_ctrlConfirmOverwrite = new System.Windows.Forms.CheckBox();
            this.m_ctrlOptionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlCancel.Location = new System.Drawing.Point(270, 147);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 2;
            this.m_ctrlCancel.Text = "  &Cancel";
            this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // m_ctrlOk
            // 
            this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlOk.Location = new System.Drawing.Point(185, 147);
            this.m_ctrlOk.Name = "m_ctrlOk";
            this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOk.TabIndex = 1;
            this.m_ctrlOk.Text = "&OK";
            this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
            // 
            // m_ctrlOptionsGroup
            // 
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolderLabel);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolder);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlBrowseOutputFolder);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlSubNotebooks);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlConfirmOverwrite);
            this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 8);
            this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
            this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(335, 130);
            this.m_ctrlOptionsGroup.TabIndex = 0;
            this.m_ctrlOptionsGroup.TabStop = false;
            this.m_ctrlOptionsGroup.Text = "Options";
            // 
            // m_ctrlOutputFolderLabel
            // 
            this.m_ctrlOutputFolderLabel.Location = new System.Drawing.Point(16, 76);
            this.m_ctrlOutputFolderLabel.Name = "m_ctrlOutputFolderLabel";
            this.m_ctrlOutputFolderLabel.Size = new System.Drawing.Size(179, 16);
            this.m_ctrlOutputFolderLabel.TabIndex = 12;
            this.m_ctrlOutputFolderLabel.Text = "Output Folder";
            this.m_ctrlOutputFolderLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_ctrlOutputFolder
            // 
            this.m_ctrlOutputFolder.Location = new System.Drawing.Point(15, 95);
            this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
            this.m_ctrlOutputFolder.Size = new System.Drawing.Size(278, 20);
            this.m_ctrlOutputFolder.TabIndex = 2;
            // 
            // m_ctrlBrowseOutputFolder
            // 
            this.m_ctrlBrowseOutputFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_ctrlBrowseOutputFolder.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_ctrlBrowseOutputFolder.ImageIndex = 0;
            this.m_ctrlBrowseOutputFolder.ImageList = this.m_ctrlImages;
            this.m_ctrlBrowseOutputFolder.Location = new System.Drawing.Point(298, 93);
            this.m_ctrlBrowseOutputFolder.Name = "m_ctrlBrowseOutputFolder";
            this.m_ctrlBrowseOutputFolder.Size = new System.Drawing.Size(24, 24);
            this.m_ctrlBrowseOutputFolder.TabIndex = 3;
            this.m_ctrlBrowseOutputFolder.Click += new System.EventHandler(this.OnClickBrowseFolder);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "folder_closed_grey.png");
            // 
            // m_ctrlSubNotebooks
            // 
            this.m_ctrlSubNotebooks.Location = new System.Drawing.Point(15, 19);
            this.m_ctrlSubNotebooks.Name = "m_ctrlSubNotebooks";
            this.m_ctrlSubNotebooks.Size = new System.Drawing.Size(166, 22);
            this.m_ctrlSubNotebooks.TabIndex = 0;
            this.m_ctrlSubNotebooks.Text = "Include sub-notebooks";
            this.m_ctrlSubNotebooks.Visible = false;
            // 
            // m_ctrlConfirmOverwrite
            // 
            this.m_ctrlConfirmOverwrite.Location = new System.Drawing.Point(15, 42);
            this.m_ctrlConfirmOverwrite.Name = "m_ctrlConfirmOverwrite";
            this.m_ctrlConfirmOverwrite.Size = new System.Drawing.Size(228, 24);
            this.m_ctrlConfirmOverwrite.TabIndex = 1;
            this.m_ctrlConfirmOverwrite.Text = "Confirm overwrite if file(s) exists";
            // 
            // CFExportEDL
            // 
            this.AcceptButton = this.m_ctrlOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_ctrlCancel;
            this.ClientSize = new System.Drawing.Size(355, 184);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlOptionsGroup);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFExportEDL";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export EDL";
            this.m_ctrlOptionsGroup.ResumeLayout(false);
            this.m_ctrlOptionsGroup.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		#region CONTROL EVENTS


		private void OnClickOk(object sender, System.EventArgs e)
		{
			Exchange(true);
			DialogResult = DialogResult.OK;
			Close();
		}
		private void OnClickBrowseFolder(object sender, System.EventArgs e)
		{
			string strFolder="";

			strFolder = m_ctrlOutputFolder.Text;
			// An empty text box falls back to the stored folder as the browser's starting point.
			if(strFolder.Length == 0)
				strFolder = m_exportSettings.OutputFolder;

			// strFolder comes back through ref, and the text box changes only when BrowseFolder
			// returns true.
			if(BrowseFolder(ref strFolder,"Choose An Output Folder"))
                m_ctrlOutputFolder.Text = strFolder;
		}
		private void OnClickCancel(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
		#region PROPERTIES
		public RENLAREL.OblaRo.CSLib.COCExportSettings ExportSettings
		{
			get{ return m_exportSettings; }
			set{ m_exportSettings = value; }
		}
		public bool SourceNotebooks
		{
			get{ return m_bSourceNotebooks; }
			set{ m_bSourceNotebooks = value; }
		}
		#endregion
	}
}
