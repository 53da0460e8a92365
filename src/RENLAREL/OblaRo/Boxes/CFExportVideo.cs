/*
 * Collects the options for exporting video and stores them in a shared export settings object. The
 * options are MPEG-1 or WMV with an encoding profile, closed captions with a format and
 * highlighter colours, sub-notebooks, overwrite confirmation and the output folder. The caller
 * sets ExportSettings and SourceNotebooks before showing the form. OnLoad prepares the caption
 * controls, then Exchange(false) fills the profile list from the application's video studio
 * settings and copies the stored values in. OK writes them back with Exchange(true). Profiles are
 * shown by display label but stored by registered ID, translated through FilteredWMVProfiles,
 * whose keys are labels and whose values are IDs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;
namespace RENLAREL.OblaRo.Boxes
{
	public class CFExportVideo : RENLAREL.OblaRo.Boxes.CFOCBase
	{
		#region ERROR MESSAGES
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
		private System.Windows.Forms.RadioButton m_ctrlWMV;
		private System.Windows.Forms.RadioButton m_ctrlMPEG1;
		#endregion
		#region MEMBER VARIABLES
		private System.ComponentModel.IContainer components;
		private RENLAREL.OblaRo.CSLib.COCExportSettings m_exportSettings	= null;
		/// <summary>
		/// Holds profile display labels and is enabled only while WMV is selected.
		/// </summary>
		private System.Windows.Forms.ComboBox m_ctrlWMVProfiles;
		private System.Windows.Forms.CheckBox m_ccUseHighlighter;
		private System.Windows.Forms.ComboBox m_ccFormats;
		private System.Windows.Forms.CheckBox m_ccIncludeCheck;
		private System.Windows.Forms.Label m_highlighterDisclaimer;
		private bool m_bSourceNotebooks								= false;
		#endregion

		public CFExportVideo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region OVERRIDES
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
		/// <summary>
		/// The caption combo gets a valid selection and the caption controls get their enabled
		/// state before Exchange runs. If Exchange then checks the include box, its CheckedChanged
		/// handler enables them again.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			m_ccFormats.SelectedIndex = 0;
			OnClickCCInclude(null, null);
			OnChangeCCFormat(null,null);
			// OK is enabled only if loading the settings into the controls raised no exception.
			m_ctrlOk.Enabled = Exchange(false);
			m_ctrlSubNotebooks.Visible = m_bSourceNotebooks;
		}

		private bool Exchange(bool bSetMembers)
		{
			bool bRet = false;

			try
			{
				if(bSetMembers)
				{
					m_exportSettings.ConfirmOverwrite = m_ctrlConfirmOverwrite.Checked;
					m_exportSettings.SubNotebooks = m_ctrlSubNotebooks.Checked;
					m_exportSettings.OutputFolder = m_ctrlOutputFolder.Text;
					m_exportSettings.UseHighlightersInClosedCaptions = m_ccUseHighlighter.Checked;
					m_exportSettings.IncludeClosedCaptions = m_ccIncludeCheck.Checked;
					// The combo index is cast to EClosedCaptionFormats and stored by name, so the
					// order of the combo items must match the enum's values.
					m_exportSettings.ClosedCaptionFormat = ((EClosedCaptionFormats)m_ccFormats.SelectedIndex).ToString();
					if(m_ctrlMPEG1.Checked)
						m_exportSettings.VideoFormat = EFenbeRixFormats.MPEG1;
					else if (m_ctrlWMV.Checked)
					{
						m_exportSettings.VideoFormat = EFenbeRixFormats.WMV;
						// With an empty profile list, SelectedWMVProfile keeps its earlier value.
						// If the label has no registered ID, the label itself is stored, and
						// GetWMVProfileIndex can still match it later.
						if(m_ctrlWMVProfiles.Text.Length > 0)
						{
							m_exportSettings.SelectedWMVProfile = GetRegisteredID(m_ctrlWMVProfiles.Text);
							if(m_exportSettings.SelectedWMVProfile.Length == 0)
								m_exportSettings.SelectedWMVProfile = m_ctrlWMVProfiles.Text;
						}
					}
				}
				else
				{
					// The list is filled first so that the stored profile can be selected in it.
					FillWMVProfiles();
					m_ccUseHighlighter.Checked = m_exportSettings.UseHighlightersInClosedCaptions;
					m_ccIncludeCheck.Checked = m_exportSettings.IncludeClosedCaptions;
					EClosedCaptionFormats format = EClosedCaptionFormats.WEBVTT;
					// When parsing fails, TryParse sets format to the enum's zero value, so the
					// combo falls back to index 0. A numeric string also parses, and an index
					// beyond the three items makes the next assignment throw, which fails the
					// whole exchange.
					System.Enum.TryParse(m_exportSettings.ClosedCaptionFormat, out format);
					m_ccFormats.SelectedIndex = (int)format;
					OnChangeCCFormat(null, null);
					m_ctrlConfirmOverwrite.Checked = m_exportSettings.ConfirmOverwrite;
					m_ctrlSubNotebooks.Checked = m_exportSettings.SubNotebooks;
					m_ctrlOutputFolder.Text = m_exportSettings.OutputFolder;
					m_ctrlMPEG1.Checked = (m_exportSettings.VideoFormat == EFenbeRixFormats.MPEG1);
					// Any stored format other than MPEG1 selects WMV. Setting Checked in code does
					// not raise Click, so OnClickFormat is called directly to refresh the profile
					// combo's enabled state.
					m_ctrlWMV.Checked = !m_ctrlMPEG1.Checked;
					OnClickFormat(m_ctrlWMV,EventArgs.Empty);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFExportVideo));
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
			this.m_highlighterDisclaimer = new System.Windows.Forms.Label();
			this.m_ccUseHighlighter = new System.Windows.Forms.CheckBox();
			this.m_ctrlConfirmOverwrite = new System.Windows.Forms.CheckBox();
			this.m_ctrlWMVProfiles = new System.Windows.Forms.ComboBox();
			this.m_ccFormats = new System.Windows.Forms.ComboBox();
			this.m_ctrlWMV = new System.Windows.Forms.RadioButton();
			this.m_ccIncludeCheck = new System.Windows.Forms.CheckBox();
			this.m_ctrlMPEG1 = new System.Windows.Forms.RadioButton();
			this.m_ctrlOutputFolderLabel = new System.Windows.Forms.Label();
			this.m_ctrlOutputFolder = new System.Windows.Forms.TextBox();
			this.m_ctrlSubNotebooks = new System.Windows.Forms.CheckBox();
			this.m_ctrlBrowseOutputFolder = new System.Windows.Forms.Button();
			this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
			this.m_ctrlOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlCancel.Location = new System.Drawing.Point(286, 342);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 2;
			this.m_ctrlCancel.Text = "  &Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlOk.Location = new System.Drawing.Point(194, 342);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 1;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlOptionsGroup
			// 
			this.m_ctrlOptionsGroup.Controls.Add(this.m_highlighterDisclaimer);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ccUseHighlighter);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlConfirmOverwrite);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlWMVProfiles);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ccFormats);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlWMV);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ccIncludeCheck);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlMPEG1);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolderLabel);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOutputFolder);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlSubNotebooks);
			this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlBrowseOutputFolder);
			this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 8);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(353, 324);
			this.m_ctrlOptionsGroup.TabIndex = 0;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			// 
			// m_highlighterDisclaimer
			// 
			this.m_highlighterDisclaimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_highlighterDisclaimer.Location = new System.Drawing.Point(49, 207);
			this.m_highlighterDisclaimer.Name = "m_highlighterDisclaimer";
			this.m_highlighterDisclaimer.Size = new System.Drawing.Size(277, 20);
			this.m_highlighterDisclaimer.TabIndex = 19;
			this.m_highlighterDisclaimer.Text = "Note: Highlighter colors require a compatible player";
			// 
			// m_ccUseHighlighter
			// 
			this.m_ccUseHighlighter.Location = new System.Drawing.Point(33, 183);
			this.m_ccUseHighlighter.Name = "m_ccUseHighlighter";
			this.m_ccUseHighlighter.Size = new System.Drawing.Size(228, 24);
			this.m_ccUseHighlighter.TabIndex = 18;
			this.m_ccUseHighlighter.Text = "Use assigned highlighter colors";
			// 
			// m_ctrlConfirmOverwrite
			// 
			this.m_ctrlConfirmOverwrite.Location = new System.Drawing.Point(15, 238);
			this.m_ctrlConfirmOverwrite.Name = "m_ctrlConfirmOverwrite";
			this.m_ctrlConfirmOverwrite.Size = new System.Drawing.Size(228, 24);
			this.m_ctrlConfirmOverwrite.TabIndex = 1;
			this.m_ctrlConfirmOverwrite.Text = "Confirm overwrite if file(s) exists";
			// 
			// m_ctrlWMVProfiles
			// 
			this.m_ctrlWMVProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ctrlWMVProfiles.FormattingEnabled = true;
			this.m_ctrlWMVProfiles.Location = new System.Drawing.Point(33, 77);
			this.m_ctrlWMVProfiles.Name = "m_ctrlWMVProfiles";
			this.m_ctrlWMVProfiles.Size = new System.Drawing.Size(308, 21);
			this.m_ctrlWMVProfiles.TabIndex = 15;
			// 
			// m_ccFormats
			// 
			this.m_ccFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ccFormats.FormattingEnabled = true;
			this.m_ccFormats.Items.AddRange(new object[] {
            "WebVTT",
            "SubRip (SRT)",
            "SMI"});
			this.m_ccFormats.Location = new System.Drawing.Point(33, 160);
			this.m_ccFormats.Name = "m_ccFormats";
			this.m_ccFormats.Size = new System.Drawing.Size(169, 21);
			this.m_ccFormats.TabIndex = 17;
			this.m_ccFormats.SelectedIndexChanged += new System.EventHandler(this.OnChangeCCFormat);
			// 
			// m_ctrlWMV
			// 
			this.m_ctrlWMV.AutoSize = true;
			this.m_ctrlWMV.Location = new System.Drawing.Point(15, 53);
			this.m_ctrlWMV.Name = "m_ctrlWMV";
			this.m_ctrlWMV.Size = new System.Drawing.Size(123, 17);
			this.m_ctrlWMV.TabIndex = 14;
			this.m_ctrlWMV.TabStop = true;
			this.m_ctrlWMV.Text = "WMV (Select Profile)";
			this.m_ctrlWMV.UseVisualStyleBackColor = true;
			this.m_ctrlWMV.Click += new System.EventHandler(this.OnClickFormat);
			// 
			// m_ccIncludeCheck
			// 
			this.m_ccIncludeCheck.Location = new System.Drawing.Point(15, 132);
			this.m_ccIncludeCheck.Name = "m_ccIncludeCheck";
			this.m_ccIncludeCheck.Size = new System.Drawing.Size(228, 24);
			this.m_ccIncludeCheck.TabIndex = 16;
			this.m_ccIncludeCheck.Text = "Include closed captions:";
			this.m_ccIncludeCheck.CheckedChanged += new System.EventHandler(this.OnClickCCInclude);
			// 
			// m_ctrlMPEG1
			// 
			this.m_ctrlMPEG1.AutoSize = true;
			this.m_ctrlMPEG1.Location = new System.Drawing.Point(15, 29);
			this.m_ctrlMPEG1.Name = "m_ctrlMPEG1";
			this.m_ctrlMPEG1.Size = new System.Drawing.Size(65, 17);
			this.m_ctrlMPEG1.TabIndex = 13;
			this.m_ctrlMPEG1.TabStop = true;
			this.m_ctrlMPEG1.Text = "MPEG 1";
			this.m_ctrlMPEG1.UseVisualStyleBackColor = true;
			this.m_ctrlMPEG1.Click += new System.EventHandler(this.OnClickFormat);
			// 
			// m_ctrlOutputFolderLabel
			// 
			this.m_ctrlOutputFolderLabel.Location = new System.Drawing.Point(14, 265);
			this.m_ctrlOutputFolderLabel.Name = "m_ctrlOutputFolderLabel";
			this.m_ctrlOutputFolderLabel.Size = new System.Drawing.Size(178, 16);
			this.m_ctrlOutputFolderLabel.TabIndex = 12;
			this.m_ctrlOutputFolderLabel.Text = "Output Folder";
			this.m_ctrlOutputFolderLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_ctrlOutputFolder
			// 
			this.m_ctrlOutputFolder.Location = new System.Drawing.Point(15, 289);
			this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
			this.m_ctrlOutputFolder.Size = new System.Drawing.Size(297, 20);
			this.m_ctrlOutputFolder.TabIndex = 2;
			// 
			// m_ctrlSubNotebooks
			// 
			this.m_ctrlSubNotebooks.Location = new System.Drawing.Point(15, 108);
			this.m_ctrlSubNotebooks.Name = "m_ctrlSubNotebooks";
			this.m_ctrlSubNotebooks.Size = new System.Drawing.Size(166, 22);
			this.m_ctrlSubNotebooks.TabIndex = 0;
			this.m_ctrlSubNotebooks.Text = "Include sub-notebooks";
			this.m_ctrlSubNotebooks.Visible = false;
			// 
			// m_ctrlBrowseOutputFolder
			// 
			this.m_ctrlBrowseOutputFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_ctrlBrowseOutputFolder.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.m_ctrlBrowseOutputFolder.ImageIndex = 0;
			this.m_ctrlBrowseOutputFolder.ImageList = this.m_ctrlImages;
			this.m_ctrlBrowseOutputFolder.Location = new System.Drawing.Point(317, 286);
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
			// CFExportVideo
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(375, 378);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlOptionsGroup);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFExportVideo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export Video";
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
			if(strFolder.Length == 0)
				strFolder = m_exportSettings.OutputFolder;

			if(BrowseFolder(ref strFolder,"Choose An Output Folder"))
				m_ctrlOutputFolder.Text = strFolder;
		}
		private void OnClickCancel(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		/// <summary>
		/// Shared by both format radio buttons.
		/// </summary>
		private void OnClickFormat(object sender, System.EventArgs e)
		{
			m_ctrlWMVProfiles.Enabled = m_ctrlWMV.Checked;
		}
		/// <summary>
		/// Caption format, highlighter option and note are usable only while captions are included.
		/// </summary>
		private void OnClickCCInclude(object sender, System.EventArgs e)
		{
			bool bEnable = m_ccIncludeCheck.Checked;
			m_ccFormats.Enabled = bEnable;
			m_ccUseHighlighter.Enabled = bEnable;
			m_highlighterDisclaimer.Enabled = bEnable;
		}
		private void OnChangeCCFormat(object sender, EventArgs e)
		{
		}
		#endregion
		#region HELPERS
		/// <summary>
		/// Filtered profiles are listed only if their label maps to a non-empty ID; if none
		/// qualify, every registered profile is listed instead. The stored profile is selected when
		/// found, otherwise the first item. Exceptions are swallowed, which can leave the list
		/// partly filled.
		/// </summary>
		private void FillWMVProfiles()
		{
			int iSel = -1;
			try
			{
				m_ctrlWMVProfiles.Items.Clear();
				if(m_appSettings != null && m_appSettings.VideoStudioSettings != null && m_appSettings.VideoStudioSettings.RegisteredWMVProfiles != null)
				{
					if(m_appSettings.VideoStudioSettings.FilteredWMVProfiles != null)
					{
						foreach (KeyValuePair<string, string> prof in m_appSettings.VideoStudioSettings.FilteredWMVProfiles)
						{
							if (GetRegisteredID(prof.Key).Length > 0)
							m_ctrlWMVProfiles.Items.Add(prof.Key);
						}
					}
					if(m_ctrlWMVProfiles.Items.Count == 0)
					{
						foreach(object displayLabel in m_appSettings.VideoStudioSettings.RegisteredWMVProfiles)
							m_ctrlWMVProfiles.Items.Add(displayLabel);
					}
				}
				if(m_ctrlWMVProfiles.Items.Count > 0)
				{
					if(m_exportSettings.SelectedWMVProfile.Length > 0)
						iSel = GetWMVProfileIndex(m_exportSettings.SelectedWMVProfile);
					if(iSel < 0)
						iSel = 0;
					m_ctrlWMVProfiles.SelectedIndex = iSel;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Accepts either an ID or a label: a case-insensitive match on an ID is first replaced by
		/// its label, then the label is searched for in the combo items. Returns -1 when nothing
		/// matches.
		/// </summary>
		private int GetWMVProfileIndex(string strProfile)
		{
			int iRet= -1;

			try
			{
				if(m_appSettings.VideoStudioSettings.FilteredWMVProfiles != null && m_appSettings.VideoStudioSettings.FilteredWMVProfiles.Count > 0)
				{
					foreach (KeyValuePair<string, string> prof in m_appSettings.VideoStudioSettings.FilteredWMVProfiles)
					{
						if(string.Compare(prof.Value, strProfile, true) == 0)
						{
							strProfile = prof.Key;
							break;
						}
					}
				}
				if(m_ctrlWMVProfiles.Items.Count > 0)
				{
					for(int i=0; i < m_ctrlWMVProfiles.Items.Count; i++)
					{
						if(string.Compare(strProfile,m_ctrlWMVProfiles.Items[i].ToString(), true) == 0)
						{
							iRet = i;
							break;
						}
					}
				}
			}
			catch
			{
			}

			return iRet;
		}
		/// <summary>
		/// Case-insensitive lookup from label to ID; returns an empty string when the label, the
		/// filtered list or the settings are missing.
		/// </summary>
		private string GetRegisteredID(string displayLabel)
		{
			string strRet = "";
			try
			{
				if(m_appSettings != null && m_appSettings.VideoStudioSettings != null)
				{
					if(m_appSettings.VideoStudioSettings.FilteredWMVProfiles != null)
					{
						foreach (KeyValuePair<string, string> prof in m_appSettings.VideoStudioSettings.FilteredWMVProfiles)
						{
							if (string.Compare(displayLabel, prof.Key, true) == 0)
							{
								strRet = prof.Value;
								break;
							}
						}
					}
				}
			}
			catch
			{
			}
			return strRet;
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
