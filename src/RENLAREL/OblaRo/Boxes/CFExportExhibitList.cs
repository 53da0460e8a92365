/*
 * Lets the user choose what goes into an exported exhibit list (documents, videos, transcripts)
 * and the output folder, and copies the choices into the shared export settings object. The caller
 * assigns ExportSettings and ExportFormat before showing the form. On load Exchange(false) copies
 * the settings into the controls, and OK calls Exchange(true) to copy them back before closing
 * with DialogResult.OK. Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFExportExhibitList : RENLAREL.OblaRo.Boxes.CFOCBase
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
		private System.Windows.Forms.CheckBox m_ctrlIncludeDocuments;
		private System.Windows.Forms.CheckBox m_ctrlIncludeVideos;
		private System.Windows.Forms.CheckBox m_ctrlIncludeTranscripts;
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
		private RENLAREL.OblaRo.CSLib.EOCExportFormats m_eExportFormat		= RENLAREL.OblaRo.CSLib.EOCExportFormats.ExhibitList;
		#endregion

		public CFExportExhibitList()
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
					// Each include checkbox maps to one exhibit-list flag, and the folder text is
					// stored as typed.
					m_exportSettings.IncludeDocumentsInExhibitList = m_ctrlIncludeDocuments.Checked;
					m_exportSettings.IncludeVideosInExhibitList = m_ctrlIncludeVideos.Checked;
					m_exportSettings.IncludeTranscriptsInExhibitList = m_ctrlIncludeTranscripts.Checked;
					m_exportSettings.OutputFolder = m_ctrlOutputFolder.Text;
				}
				else
				{
					m_ctrlIncludeDocuments.Checked = m_exportSettings.IncludeDocumentsInExhibitList;
					m_ctrlIncludeVideos.Checked = m_exportSettings.IncludeVideosInExhibitList;
					m_ctrlIncludeTranscripts.Checked = m_exportSettings.IncludeTranscriptsInExhibitList;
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
			this.m_ctrlIncludeDocuments = new System.Windows.Forms.CheckBox();
			this.m_ctrlIncludeVideos = new System.Windows.Forms.CheckBox();
			this.m_ctrlIncludeTranscripts = new System.Windows.Forms.CheckBox();
			this.m_ctrlOutputFolderLabel = new System.Windows.Forms.Label();
			this.m_ctrlOutputFolder = new System.Windows.Forms.TextBox();
			this.m_ctrlBrowseOutputFolder = new System.Windows.Forms.Button();
			this.m_ctrlOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.Location = new System.Drawing.Point(270, 168);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 2;
			this.m_ctrlCancel.Text = "&Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.Location = new System.Drawing.Point(185, 168);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 1;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlOptionsGroup
			// 
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlIncludeDocuments);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlIncludeVideos);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlIncludeTranscripts);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolderLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolder);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlBrowseOutputFolder);
			this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 8);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(335, 151);
			this.m_ctrlOptionsGroup.TabIndex = 0;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			// 
			// m_ctrlIncludeDocuments
			// 
			this.m_ctrlIncludeDocuments.Location = new System.Drawing.Point(15, 19);
			this.m_ctrlIncludeDocuments.Name = "m_ctrlIncludeDocuments";
			this.m_ctrlIncludeDocuments.Size = new System.Drawing.Size(300, 22);
			this.m_ctrlIncludeDocuments.TabIndex = 0;
			this.m_ctrlIncludeDocuments.Text = "Include documents";
			// 
			// m_ctrlIncludeVideos
			// 
			this.m_ctrlIncludeVideos.Location = new System.Drawing.Point(15, 43);
			this.m_ctrlIncludeVideos.Name = "m_ctrlIncludeVideos";
			this.m_ctrlIncludeVideos.Size = new System.Drawing.Size(300, 22);
			this.m_ctrlIncludeVideos.TabIndex = 1;
			this.m_ctrlIncludeVideos.Text = "Include videos";
			// 
			// m_ctrlIncludeTranscripts
			// 
			this.m_ctrlIncludeTranscripts.Location = new System.Drawing.Point(15, 67);
			this.m_ctrlIncludeTranscripts.Name = "m_ctrlIncludeTranscripts";
			this.m_ctrlIncludeTranscripts.Size = new System.Drawing.Size(300, 22);
			this.m_ctrlIncludeTranscripts.TabIndex = 2;
			this.m_ctrlIncludeTranscripts.Text = "Include transcripts";
			// 
			// m_ctrlOutputFolderLabel
			// 
			this.m_ctrlOutputFolderLabel.Location = new System.Drawing.Point(15, 97);
			this.m_ctrlOutputFolderLabel.Name = "m_ctrlOutputFolderLabel";
			this.m_ctrlOutputFolderLabel.Size = new System.Drawing.Size(179, 16);
			this.m_ctrlOutputFolderLabel.Text = "Output Folder";
			// 
			// m_ctrlOutputFolder
			// 
			this.m_ctrlOutputFolder.Location = new System.Drawing.Point(15, 116);
			this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
			this.m_ctrlOutputFolder.Size = new System.Drawing.Size(278, 20);
			this.m_ctrlOutputFolder.TabIndex = 3;
			// 
			// m_ctrlBrowseOutputFolder
			// 
			this.m_ctrlBrowseOutputFolder.Location = new System.Drawing.Point(298, 114);
			this.m_ctrlBrowseOutputFolder.Name = "m_ctrlBrowseOutputFolder";
			this.m_ctrlBrowseOutputFolder.Size = new System.Drawing.Size(24, 24);
			this.m_ctrlBrowseOutputFolder.TabIndex = 4;
			this.m_ctrlBrowseOutputFolder.Text = "...";
			this.m_ctrlBrowseOutputFolder.Click += new System.EventHandler(this.OnClickBrowseFolder);
			// 
			// CFExportExhibitList
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(355, 203);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlOptionsGroup);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFExportExhibitList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export Exhibit List";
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
		#endregion
	}
}
