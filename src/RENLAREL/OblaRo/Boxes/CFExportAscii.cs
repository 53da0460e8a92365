/*
 * Lets the user set the options for exporting ASCII presentations or notebooks and copies them into
 * the shared export settings object: the designation format, one output file or one per record,
 * automatic file names, overwrite confirmation, sub-notebooks and the output folder. The caller
 * assigns ExportSettings, ExportFormat and SourceNotebooks before showing the form. On load
 * Exchange(false) copies the settings into the controls, and OK calls Exchange(true) to copy them
 * back before closing with DialogResult.OK. Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFExportAscii : RENLAREL.OblaRo.Boxes.CFOCBase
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
		private System.Windows.Forms.Label m_ctrlDesignationFormatLabel;
		private System.Windows.Forms.ComboBox m_ctrlDesignationFormats;
		private System.Windows.Forms.CheckBox m_ctrlSingleOutputFile;
		private System.Windows.Forms.CheckBox m_ctrlAutoFilenames;
		private System.Windows.Forms.CheckBox m_ctrlConfirmOverwrite;
		private System.Windows.Forms.CheckBox m_ctrlSubNotebooks;
		private System.Windows.Forms.Label m_ctrlOutputFolderLabel;
		private System.Windows.Forms.TextBox m_ctrlOutputFolder;
		private System.Windows.Forms.Button m_ctrlBrowseOutputFolder;
		#endregion

		#region MEMBER VARIABLES
		/// <summary>
		/// Must be set through ExportSettings before the form loads; if it is null, Exchange throws
		/// inside its try, reports the error and OK stays disabled.
		/// </summary>
		private RENLAREL.OblaRo.CSLib.COCExportSettings m_exportSettings	= null;
		private RENLAREL.OblaRo.CSLib.EOCExportFormats m_eExportFormat		= RENLAREL.OblaRo.CSLib.EOCExportFormats.AsciiPresentation;
		/// <summary>
		/// Decides whether the sub-notebook checkbox is shown when the form loads.
		/// </summary>
		private bool m_bSourceNotebooks										= false;
		#endregion

		public CFExportAscii()
		{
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
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			// OK is enabled only if the settings reached the controls without an exception, so a
			// failed load cannot be written back.
			m_ctrlOk.Enabled = Exchange(false);
			// The checkbox is still filled from the settings when hidden, and its value is written
			// back on OK either way.
			m_ctrlSubNotebooks.Visible = m_bSourceNotebooks;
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
					// With no item selected, for example when the list is empty, SelectedIndex is
					// -1 and the stored index is left as it was.
					if (m_ctrlDesignationFormats.SelectedIndex >= 0)
						m_exportSettings.DesignationFormatIndex = m_ctrlDesignationFormats.SelectedIndex;
					m_exportSettings.SingleOutputFile = m_ctrlSingleOutputFile.Checked;
					m_exportSettings.AutoFilenames = m_ctrlAutoFilenames.Checked;
					m_exportSettings.ConfirmOverwrite = m_ctrlConfirmOverwrite.Checked;
					m_exportSettings.SubNotebooks = m_ctrlSubNotebooks.Checked;
					m_exportSettings.OutputFolder = m_ctrlOutputFolder.Text;
				}
				else
				{
					m_exportSettings.GetDesignationFormat();
					// The list is rebuilt in DesignationFormats order, so an item's position
					// equals its index in the settings and SelectedIndex maps straight to
					// DesignationFormatIndex.
					m_ctrlDesignationFormats.Items.Clear();
					foreach (COCExportDesignationFormat designationFormat in m_exportSettings.DesignationFormats)
						m_ctrlDesignationFormats.Items.Add(designationFormat.Label);
					// A stored index past the end leaves nothing selected; for example index 3
					// with two formats shows an empty choice, and OK then keeps 3 because of the
					// check on SelectedIndex.
					if (m_exportSettings.DesignationFormatIndex < m_ctrlDesignationFormats.Items.Count)
						m_ctrlDesignationFormats.SelectedIndex = m_exportSettings.DesignationFormatIndex;
					m_ctrlSingleOutputFile.Checked = m_exportSettings.SingleOutputFile;
					m_ctrlAutoFilenames.Checked = m_exportSettings.AutoFilenames;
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
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
			this.m_ctrlDesignationFormatLabel = new System.Windows.Forms.Label();
			this.m_ctrlDesignationFormats = new System.Windows.Forms.ComboBox();
			this.m_ctrlSingleOutputFile = new System.Windows.Forms.CheckBox();
			this.m_ctrlAutoFilenames = new System.Windows.Forms.CheckBox();
			this.m_ctrlConfirmOverwrite = new System.Windows.Forms.CheckBox();
			this.m_ctrlSubNotebooks = new System.Windows.Forms.CheckBox();
			this.m_ctrlOutputFolderLabel = new System.Windows.Forms.Label();
			this.m_ctrlOutputFolder = new System.Windows.Forms.TextBox();
			this.m_ctrlBrowseOutputFolder = new System.Windows.Forms.Button();
			this.m_ctrlOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.Location = new System.Drawing.Point(270, 237);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 2;
			this.m_ctrlCancel.Text = "&Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.Location = new System.Drawing.Point(185, 237);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 1;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlOptionsGroup
			// 
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDesignationFormatLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlDesignationFormats);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlSingleOutputFile);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlAutoFilenames);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlConfirmOverwrite);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlSubNotebooks);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolderLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolder);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlBrowseOutputFolder);
			this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 8);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(335, 220);
			this.m_ctrlOptionsGroup.TabIndex = 0;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			// 
			// m_ctrlDesignationFormatLabel
			// 
			this.m_ctrlDesignationFormatLabel.Location = new System.Drawing.Point(15, 18);
			this.m_ctrlDesignationFormatLabel.Name = "m_ctrlDesignationFormatLabel";
			this.m_ctrlDesignationFormatLabel.Size = new System.Drawing.Size(200, 16);
			this.m_ctrlDesignationFormatLabel.Text = "Designation Format";
			// 
			// m_ctrlDesignationFormats
			// 
			this.m_ctrlDesignationFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ctrlDesignationFormats.Location = new System.Drawing.Point(15, 36);
			this.m_ctrlDesignationFormats.Name = "m_ctrlDesignationFormats";
			this.m_ctrlDesignationFormats.Size = new System.Drawing.Size(307, 21);
			this.m_ctrlDesignationFormats.TabIndex = 0;
			// 
			// m_ctrlSingleOutputFile
			// 
			this.m_ctrlSingleOutputFile.Location = new System.Drawing.Point(15, 64);
			this.m_ctrlSingleOutputFile.Name = "m_ctrlSingleOutputFile";
			this.m_ctrlSingleOutputFile.Size = new System.Drawing.Size(228, 22);
			this.m_ctrlSingleOutputFile.TabIndex = 1;
			this.m_ctrlSingleOutputFile.Text = "Export to a single output file";
			// 
			// m_ctrlAutoFilenames
			// 
			this.m_ctrlAutoFilenames.Location = new System.Drawing.Point(15, 88);
			this.m_ctrlAutoFilenames.Name = "m_ctrlAutoFilenames";
			this.m_ctrlAutoFilenames.Size = new System.Drawing.Size(228, 22);
			this.m_ctrlAutoFilenames.TabIndex = 2;
			this.m_ctrlAutoFilenames.Text = "Name the files automatically";
			// 
			// m_ctrlConfirmOverwrite
			// 
			this.m_ctrlConfirmOverwrite.Location = new System.Drawing.Point(15, 112);
			this.m_ctrlConfirmOverwrite.Name = "m_ctrlConfirmOverwrite";
			this.m_ctrlConfirmOverwrite.Size = new System.Drawing.Size(228, 22);
			this.m_ctrlConfirmOverwrite.TabIndex = 3;
			this.m_ctrlConfirmOverwrite.Text = "Confirm overwrite if file(s) exists";
			// 
			// m_ctrlSubNotebooks
			// 
			this.m_ctrlSubNotebooks.Location = new System.Drawing.Point(15, 136);
			this.m_ctrlSubNotebooks.Name = "m_ctrlSubNotebooks";
			this.m_ctrlSubNotebooks.Size = new System.Drawing.Size(228, 22);
			this.m_ctrlSubNotebooks.TabIndex = 4;
			this.m_ctrlSubNotebooks.Text = "Include sub-notebooks";
			this.m_ctrlSubNotebooks.Visible = false;
			// 
			// m_ctrlOutputFolderLabel
			// 
			this.m_ctrlOutputFolderLabel.Location = new System.Drawing.Point(15, 166);
			this.m_ctrlOutputFolderLabel.Name = "m_ctrlOutputFolderLabel";
			this.m_ctrlOutputFolderLabel.Size = new System.Drawing.Size(179, 16);
			this.m_ctrlOutputFolderLabel.Text = "Output Folder";
			// 
			// m_ctrlOutputFolder
			// 
			this.m_ctrlOutputFolder.Location = new System.Drawing.Point(15, 185);
			this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
			this.m_ctrlOutputFolder.Size = new System.Drawing.Size(278, 20);
			this.m_ctrlOutputFolder.TabIndex = 5;
			// 
			// m_ctrlBrowseOutputFolder
			// 
			this.m_ctrlBrowseOutputFolder.Location = new System.Drawing.Point(298, 183);
			this.m_ctrlBrowseOutputFolder.Name = "m_ctrlBrowseOutputFolder";
			this.m_ctrlBrowseOutputFolder.Size = new System.Drawing.Size(24, 24);
			this.m_ctrlBrowseOutputFolder.TabIndex = 6;
			this.m_ctrlBrowseOutputFolder.Text = "...";
			this.m_ctrlBrowseOutputFolder.Click += new System.EventHandler(this.OnClickBrowseFolder);
			// 
			// CFExportAscii
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(355, 272);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlOptionsGroup);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFExportAscii";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export ASCII";
			this.m_ctrlOptionsGroup.ResumeLayout(false);
			this.m_ctrlOptionsGroup.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region CONTROL EVENTS
		private void OnClickOk(object sender, System.EventArgs e)
		{
			// The form closes with OK whether or not Exchange succeeds; a failure is reported
			// through the error trigger.
			Exchange(true);
			DialogResult = DialogResult.OK;
			Close();
		}
		private void OnClickBrowseFolder(object sender, System.EventArgs e)
		{
			string strFolder = m_ctrlOutputFolder.Text;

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
			// Nothing is written back, so the settings object keeps its values.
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
		public RENLAREL.OblaRo.CSLib.EOCExportFormats ExportFormat
		{
			get{ return m_eExportFormat; }
			set{ m_eExportFormat = value; }
		}
		public bool SourceNotebooks
		{
			get{ return m_bSourceNotebooks; }
			set{ m_bSourceNotebooks = value; }
		}
		#endregion
	}
}
