/*
 * Builds presentation run reports from a modal dialog. Prepare gathers presentation records from
 * the user's selections, walking notebooks recursively and skipping duplicates, and
 * Exchange(false) loads the stored settings into the controls. On OK, Exchange(true) writes the
 * controls back and OnClickOk calls Generate either once for all presentations or once per
 * presentation. Generate turns each presentation into a report descriptor through
 * CreatePresentation and CreateScene, which total scene and highlighter durations and gather
 * lines, links, deponents and exhibits, then saves the report and converts it to PDF. The settings
 * object must be assigned through Options first, because Exchange, FillStyles and Generate all
 * read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Reports;


namespace RENLAREL.OblaRo.Reports
{
    public class CFRGPresentationRun : CFRGBase
	{
		/// <summary>
		/// Indexes into m_errFormatter's format strings; FillFormatter appends its eleven messages
		/// in the same order as these values, 16 to 26, so reordering either side mismatches the
		/// messages.
		/// </summary>
		private const	int	    EF_EXCHANGE_EX			        = 16;
		private const	int	    EF_SET_CONTROL_STATES_EX	    = 17;
		private const	int	    EF_ADD_PRESENTATION_EX	        = 18;
		private const	int	    EF_ADD_NOTEBOOK_EX		        = 19;
		private const	int	    EF_PREPARE_EX			        = 20;
		private const	int	    EF_FILL_STYLES_EX		        = 21;
		private const	int	    EF_SET_STYLE_EX			        = 22;
		private const	int	    EF_GENERATE_EX			        = 23;
		private const	int	    EF_CREATE_PRESENTATION_EX       = 24;
		private const	int	    EF_CREATE_SCENE_EX			    = 25;
		private const	int	    EF_NO_XML_DESIGNATION		    = 26;


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button         m_ctrlCancel;
		private System.Windows.Forms.Button         m_ctrlOk;
		private System.Windows.Forms.GroupBox       m_ctrlStyleGroup;
		private System.Windows.Forms.GroupBox       m_ctrlMediaGroup;
		private System.Windows.Forms.Label          m_ctrlPresentations;
		private System.Windows.Forms.Label          m_ctrlPresentationsLabel;
        private System.Windows.Forms.Label m_ctrlOutputFolderLabel;
        private System.Windows.Forms.TextBox m_ctrlOutputFolder;
        private System.Windows.Forms.Button m_ctrlBrowseOutputFolder;
		private System.Windows.Forms.CheckBox       m_ctrlOpenViewer;
		private System.Windows.Forms.CheckBox       m_ctrlPrintColorKey;
		private System.Windows.Forms.Label          m_ctrlStyleLabel;
		private System.Windows.Forms.ComboBox       m_ctrlStyles;
		private System.Windows.Forms.ImageList      m_ctrlImages;
		/// <summary>
		/// Settings shared by the controls and the report; set from outside through Options.
		/// </summary>
		private COCPresentationRunReportSettings    m_reportOptions;
        private CheckBox openOutputFolderCheck;
		/// <summary>
		/// When true, OnClickOk puts every collected presentation into one report; otherwise each
		/// presentation gets its own report.
		/// </summary>
		private bool                                m_bMerge               = false;
        /// <summary>
        /// Presentations collected by Prepare, kept free of duplicates by AddPresentation.
        /// </summary>
        private CCxL1Records m_cxPresentations = new CCxL1Records();

		public CFRGPresentationRun()
		{
			// Named before InitializeComponent so errors raised from then on carry this form's
			// name.
			m_sysEventTrigger.Name = "RGPresentationRun Form";

			InitializeComponent();
		}

		public override bool Prepare()
		{
			bool bSuccessful = false;

			if(!base.Prepare())
				return false;

			try
			{
				// Cleared first so a repeated Prepare does not add to the previous selection.
				m_cxPresentations.Clear();
				if(m_userSelections != null	&& m_userSelections.Count > 0)
				{
					foreach(COCObject ocObject in m_userSelections)
					{
						// A selection with a record is used only if it is a presentation; a
						// notebook is examined only when the selection has no record.
						if(ocObject.IL1Record != null)
						{
							if(ocObject.MediaType == EOCMediaTypes.Presentation)
								AddPresentation(ocObject.IL1Record as CCxL1Record);
						}
						else if(ocObject.INotebook != null)
						{
							AddNotebook(ocObject.INotebook as CCxNotebookRecord);
						}
					}
					
					// Succeeds only if at least one presentation was found, directly or inside a
					// notebook.
					if(m_cxPresentations.Count > 0)
						bSuccessful = true;
					else
						Warn("Unable to locate a presentation for this report");
				}
				else
					Warn("You must select the records to be included in the report(s)");
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "Prepare",
					m_errFormatter.Message(EF_PREPARE_EX), e);
			}

			return bSuccessful;
		}

		protected override bool Exchange(bool bSetMembers)
		{
			bool	bSuccessful = false;

			try
			{
				// true copies controls into m_reportOptions; false fills the controls from it.
				if(bSetMembers)
				{
					m_reportOptions.OpenViewer	 = m_ctrlOpenViewer.Checked;
					m_reportOptions.PrintColorKey = m_ctrlPrintColorKey.Checked;
                    m_reportOptions.OpenFolder = openOutputFolderCheck.Checked;
					// If SetOutputFolder rejects the folder text, the result stays false and
					// OnClickOk generates nothing, leaving the dialog open.
					if(SetOutputFolder(m_ctrlOutputFolder.Text, true))
					{
                        // SetStyle sets the Standard style, since the style combo box is hidden
                        // and disabled.
                        bSuccessful = SetStyle();
					}
				}
				else
				{
					FillStyles();
					// An empty stored folder is replaced by the default, and that default is saved
					// into the settings as well.
					if(Options.OutputFolder.Length == 0)
						Options.OutputFolder = GetDefaultOutputFolder();
					m_ctrlOutputFolder.Text		= Options.OutputFolder;
					m_ctrlOpenViewer.Checked	= Options.OpenViewer;
					m_ctrlPrintColorKey.Checked	= Options.PrintColorKey;
                    openOutputFolderCheck.Checked = Options.OpenFolder;

					if(m_cxPresentations != null && m_cxPresentations.Count > 0)
                    {
                        m_ctrlPresentations.Text = "";
                        foreach(CCxL1Record mediaRecord in m_cxPresentations)
                        {
                            // Builds a comma list of media ids, e.g. records A1 and B2 give
                            // "A1,B2".
                            if (m_ctrlPresentations.Text.Length > 0)
                                m_ctrlPresentations.Text += ",";
                            m_ctrlPresentations.Text += mediaRecord.MediaId;
                        }
                    }
					else 
					{
                        m_ctrlPresentations.Text = "";
						m_ctrlPresentationsLabel.Enabled = false;
					}

					bSuccessful = true;
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "Exchange",
					m_errFormatter.Message(EF_EXCHANGE_EX, bSetMembers), e);
			}

			return bSuccessful;
		}

		protected override COCBaseReportSettings GetOptions()
		{
			return m_reportOptions;
		}

		/// <summary>
		/// Adds "summary" to file names only for the Summary style, so Summary and Standard output
		/// of one presentation get different names.
		/// </summary>
		protected override string GetFileSuffix(CCxL1Record cxOwner)
		{
			string sFileSuffix = "";

			if(Options != null && Options.Style == EOCPresentationRunReportStyles.Summary)
				sFileSuffix = "summary";

			return sFileSuffix;
		}

		/// <summary>
		/// No control states depend on other controls in this dialog, so nothing is done.
		/// </summary>
		protected override void SetControlStates(bool bLoading)
		{
		}

		protected override void FillFormatter()
		{
			base.FillFormatter();
			
			if(m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				// The first string pairs with EF_EXCHANGE_EX and the last with
				// EF_NO_XML_DESIGNATION.
				m_errFormatter.FormatStrings.Add("Exception raised while exchanging the control values: bSetMembers = %1");
				m_errFormatter.FormatStrings.Add("Exception raised while setting the control states");
				m_errFormatter.FormatStrings.Add("Exception raised while adding the presentation: %1");
				m_errFormatter.FormatStrings.Add("Exception raised while adding the notebook: %1");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to prepare the transcript report.");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to fill the list of available report styles.");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the report style");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to generate the presentation run report");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to create the report's presentation descriptor: barcode = %1");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to create a scene descriptor: barcode = %1");
				m_errFormatter.FormatStrings.Add("Unable to retrieve XML designation for the scene: barcode = %1");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing &&components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFRGPresentationRun));
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlOk = new System.Windows.Forms.Button();
            this.m_ctrlOutputFolderLabel = new System.Windows.Forms.Label();
            this.m_ctrlOutputFolder = new System.Windows.Forms.TextBox();
            this.m_ctrlBrowseOutputFolder = new System.Windows.Forms.Button();
            this.m_ctrlImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ctrlOpenViewer = new System.Windows.Forms.CheckBox();
            this.m_ctrlStyleGroup = new System.Windows.Forms.GroupBox();
            this.openOutputFolderCheck = new System.Windows.Forms.CheckBox();
            this.m_ctrlPrintColorKey = new System.Windows.Forms.CheckBox();
            this.m_ctrlStyleLabel = new System.Windows.Forms.Label();
            this.m_ctrlStyles = new System.Windows.Forms.ComboBox();
            this.m_ctrlMediaGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlPresentations = new System.Windows.Forms.Label();
            this.m_ctrlPresentationsLabel = new System.Windows.Forms.Label();
            this.m_ctrlStyleGroup.SuspendLayout();
            this.m_ctrlMediaGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlCancel.Location = new System.Drawing.Point(276, 232);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 22);
            this.m_ctrlCancel.TabIndex = 1;
            this.m_ctrlCancel.Text = "&Cancel";
            // 
            // m_ctrlOk
            // 
            this.m_ctrlOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlOk.Location = new System.Drawing.Point(195, 232);
            this.m_ctrlOk.Name = "m_ctrlOk";
            this.m_ctrlOk.Size = new System.Drawing.Size(75, 22);
            this.m_ctrlOk.TabIndex = 0;
            this.m_ctrlOk.Text = "&OK";
            this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
            // 
            // m_ctrlOutputFolderLabel
            // 
            this.m_ctrlOutputFolderLabel.Location = new System.Drawing.Point(8, 70);
            this.m_ctrlOutputFolderLabel.Name = "m_ctrlOutputFolderLabel";
            this.m_ctrlOutputFolderLabel.Size = new System.Drawing.Size(177, 16);
            this.m_ctrlOutputFolderLabel.TabIndex = 6;
            this.m_ctrlOutputFolderLabel.Text = "Output Folder";
            this.m_ctrlOutputFolderLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_ctrlOutputFolder
            // 
            this.m_ctrlOutputFolder.Location = new System.Drawing.Point(11, 93);
            this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
            this.m_ctrlOutputFolder.Size = new System.Drawing.Size(291, 20);
            this.m_ctrlOutputFolder.TabIndex = 2;
            // 
            // m_ctrlBrowseOutputFolder
            // 
            this.m_ctrlBrowseOutputFolder.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_ctrlBrowseOutputFolder.ImageIndex = 0;
            this.m_ctrlBrowseOutputFolder.ImageList = this.m_ctrlImages;
            this.m_ctrlBrowseOutputFolder.Location = new System.Drawing.Point(307, 91);
            this.m_ctrlBrowseOutputFolder.Name = "m_ctrlBrowseOutputFolder";
            this.m_ctrlBrowseOutputFolder.Size = new System.Drawing.Size(24, 24);
            this.m_ctrlBrowseOutputFolder.TabIndex = 3;
            this.m_ctrlBrowseOutputFolder.Click += new System.EventHandler(this.OnClickBrowseOutput);
            // 
            // m_ctrlImages
            // 
            this.m_ctrlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
            this.m_ctrlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ctrlImages.Images.SetKeyName(0, "folder_closed_grey.png");
            // 
            // m_ctrlOpenViewer
            // 
            this.m_ctrlOpenViewer.Location = new System.Drawing.Point(15, 44);
            this.m_ctrlOpenViewer.Name = "m_ctrlOpenViewer";
            this.m_ctrlOpenViewer.Size = new System.Drawing.Size(275, 16);
            this.m_ctrlOpenViewer.TabIndex = 1;
            this.m_ctrlOpenViewer.Text = "Open In Viewer";
            // 
            // m_ctrlStyleGroup
            // 
            this.m_ctrlStyleGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStyleGroup.Controls.Add(this.openOutputFolderCheck);
            this.m_ctrlStyleGroup.Controls.Add(this.m_ctrlPrintColorKey);
            this.m_ctrlStyleGroup.Controls.Add(this.m_ctrlOutputFolderLabel);
            this.m_ctrlStyleGroup.Controls.Add(this.m_ctrlOutputFolder);
            this.m_ctrlStyleGroup.Controls.Add(this.m_ctrlOpenViewer);
            this.m_ctrlStyleGroup.Controls.Add(this.m_ctrlBrowseOutputFolder);
            this.m_ctrlStyleGroup.Location = new System.Drawing.Point(12, 68);
            this.m_ctrlStyleGroup.Name = "m_ctrlStyleGroup";
            this.m_ctrlStyleGroup.Size = new System.Drawing.Size(339, 151);
            this.m_ctrlStyleGroup.TabIndex = 1;
            this.m_ctrlStyleGroup.TabStop = false;
            // 
            // openOutputFolderCheck
            // 
            this.openOutputFolderCheck.AutoSize = true;
            this.openOutputFolderCheck.Location = new System.Drawing.Point(11, 119);
            this.openOutputFolderCheck.Name = "openOutputFolderCheck";
            this.openOutputFolderCheck.Size = new System.Drawing.Size(190, 17);
            this.openOutputFolderCheck.TabIndex = 14;
            this.openOutputFolderCheck.Text = "Open Output Folder when Finished";
            this.openOutputFolderCheck.UseVisualStyleBackColor = true;
            // 
            // m_ctrlPrintColorKey
            // 
            this.m_ctrlPrintColorKey.Location = new System.Drawing.Point(15, 18);
            this.m_ctrlPrintColorKey.Name = "m_ctrlPrintColorKey";
            this.m_ctrlPrintColorKey.Size = new System.Drawing.Size(275, 19);
            this.m_ctrlPrintColorKey.TabIndex = 0;
            this.m_ctrlPrintColorKey.Text = "Include Highlighter Color Key";
            // 
            // m_ctrlStyleLabel
            // 
            this.m_ctrlStyleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStyleLabel.Enabled = false;
            this.m_ctrlStyleLabel.Location = new System.Drawing.Point(36, 232);
            this.m_ctrlStyleLabel.Name = "m_ctrlStyleLabel";
            this.m_ctrlStyleLabel.Size = new System.Drawing.Size(137, 16);
            this.m_ctrlStyleLabel.TabIndex = 12;
            this.m_ctrlStyleLabel.Text = "Style";
            this.m_ctrlStyleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_ctrlStyleLabel.Visible = false;
            // 
            // m_ctrlStyles
            // 
            this.m_ctrlStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrlStyles.Enabled = false;
            this.m_ctrlStyles.Location = new System.Drawing.Point(124, 232);
            this.m_ctrlStyles.Name = "m_ctrlStyles";
            this.m_ctrlStyles.Size = new System.Drawing.Size(137, 21);
            this.m_ctrlStyles.TabIndex = 0;
            this.m_ctrlStyles.Visible = false;
            // 
            // m_ctrlMediaGroup
            // 
            this.m_ctrlMediaGroup.Controls.Add(this.m_ctrlPresentations);
            this.m_ctrlMediaGroup.Controls.Add(this.m_ctrlPresentationsLabel);
            this.m_ctrlMediaGroup.Location = new System.Drawing.Point(12, 12);
            this.m_ctrlMediaGroup.Name = "m_ctrlMediaGroup";
            this.m_ctrlMediaGroup.Size = new System.Drawing.Size(339, 50);
            this.m_ctrlMediaGroup.TabIndex = 0;
            this.m_ctrlMediaGroup.TabStop = false;
            // 
            // m_ctrlPresentations
            // 
            this.m_ctrlPresentations.Location = new System.Drawing.Point(128, 18);
            this.m_ctrlPresentations.Name = "m_ctrlPresentations";
            this.m_ctrlPresentations.Size = new System.Drawing.Size(226, 16);
            this.m_ctrlPresentations.TabIndex = 1;
            // 
            // m_ctrlPresentationsLabel
            // 
            this.m_ctrlPresentationsLabel.Location = new System.Drawing.Point(8, 18);
            this.m_ctrlPresentationsLabel.Name = "m_ctrlPresentationsLabel";
            this.m_ctrlPresentationsLabel.Size = new System.Drawing.Size(114, 16);
            this.m_ctrlPresentationsLabel.TabIndex = 0;
            this.m_ctrlPresentationsLabel.Text = "Designation List(s):";
            // 
            // CFRGPresentationRun
            // 
            this.AcceptButton = this.m_ctrlOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_ctrlCancel;
            this.ClientSize = new System.Drawing.Size(365, 271);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlStyleGroup);
            this.Controls.Add(this.m_ctrlStyleLabel);
            this.Controls.Add(this.m_ctrlMediaGroup);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOk);
            this.Controls.Add(this.m_ctrlStyles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFRGPresentationRun";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Designation Run Report";
            this.m_ctrlStyleGroup.ResumeLayout(false);
            this.m_ctrlStyleGroup.PerformLayout();
            this.m_ctrlMediaGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private bool AddPresentation(CCxL1Record cxPresentation)
		{
			bool bSuccessful = false;

			try
			{
				// A presentation already in the list is skipped, yet the call still reports
				// success.
				if(!m_cxPresentations.Contains(cxPresentation))
					m_cxPresentations.AddList(cxPresentation);
				bSuccessful = true;
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "AddPresentation",
					m_errFormatter.Message(EF_ADD_PRESENTATION_EX, cxPresentation.MediaId), e);
			}

			return bSuccessful;
		}

		private bool AddNotebook(CCxNotebookRecord cxNotebook)
		{
			bool	bSuccessful = false;
			bool 	bFilled		= false;

			try
			{
				// Children are loaded only when none are loaded yet and the record says it has
				// some.
				if(cxNotebook.CxChildren.Count == 0 && cxNotebook.ChildCount > 0)
				{
					cxNotebook.Fill();
					bFilled = true;
				}

				// A child that is not media, or is media without a source, is walked as a nested
				// notebook; media children add only presentations.
				foreach(CCxNotebookRecord cxChild in cxNotebook.CxChildren)
				{
					if(cxChild.IsMedia() && cxChild.GetCxSource(true) != null)
					{
						if(cxChild.MediaType == EOCMediaTypes.Presentation)
							AddPresentation(cxChild.GetCxSource(true) as CCxL1Record);
					}
					else
						AddNotebook(cxChild);
				}
				bSuccessful = true;
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "AddNotebook",
					m_errFormatter.Message(EF_ADD_NOTEBOOK_EX, cxNotebook.Name), e);
			}
			finally
			{
				// Runs even after an exception, unloading the children this call loaded so the
				// notebook is left as it was found.
				if(bFilled)
					cxNotebook.CxChildren.Clear();
			}

			return bSuccessful;
		}

		private void OnClickOk(object sender, EventArgs e)
		{
			bool				bGenerate = false;
			CCxL1Records	cxBatch   = null;

			// Nothing happens if the exchange fails or no presentations were collected; the dialog
			// stays open.
			if(Exchange(true) && m_cxPresentations != null && m_cxPresentations.Count > 0)
			{
				if(m_cxPresentations.Count == 1 || m_bMerge)
				{
					bGenerate = Generate(m_cxPresentations);
				}
				else
				{
					// Separate reports: one reusable batch holds a single presentation at a time.
					// A failure does not stop the loop, e.g. with three presentations and the
					// second failing, the first and third are still written but the dialog stays
					// open.
					bGenerate = true;
					cxBatch   = new CCxL1Records();
					foreach(CCxL1Record cxPresentation in m_cxPresentations)
					{
						cxBatch.AddList(cxPresentation);
						if(!Generate(cxBatch))
							bGenerate = false;
						cxBatch.Clear();
					}
				}
			}

			if (bGenerate)
			{
                // The folder is opened with the shell; any failure is swallowed so it cannot keep
                // the dialog from closing.
                if (openOutputFolderCheck.Checked)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(m_ctrlOutputFolder.Text);
                    }
                    catch { }
                }
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
			}
		}

		private void FillStyles()
		{
			int	iStyle = 0;

			try
			{
				if(m_ctrlStyles != null && !m_ctrlStyles.IsDisposed)
				{
					m_ctrlStyles.Items.Clear();
					foreach(EOCPresentationRunReportStyles eStyle in Enum.GetValues(typeof(EOCPresentationRunReportStyles)))
					{
						m_ctrlStyles.Items.Add(ToString(eStyle));
					}

					// Selects the stored style, else Standard, else the first entry.
					if((iStyle = m_ctrlStyles.FindStringExact(ToString(m_reportOptions.Style))) < 0)
						iStyle = m_ctrlStyles.FindStringExact(ToString(EOCPresentationRunReportStyles.Standard));

					if(iStyle >= 0)
						m_ctrlStyles.SelectedIndex = iStyle;
					else
						m_ctrlStyles.SelectedIndex = 0;
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "FillStyles",
					m_errFormatter.Message(EF_FILL_STYLES_EX), e);
			}
		}

		private bool SetStyle()
		{
			bool bSuccessful = false;

			try
			{
				// The style is always Standard here, whatever the combo box shows.
				m_reportOptions.Style = EOCPresentationRunReportStyles.Standard;
				bSuccessful = true;
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetStyle",
					m_errFormatter.Message(EF_SET_STYLE_EX), e);
			}

			return bSuccessful;
		}
		private string ToString(EOCPresentationRunReportStyles eStyle)
		{
			// Summary and Standard get fixed display names; any other style shows its enum name.
			string sStyle = "";

			if(eStyle == EOCPresentationRunReportStyles.Summary)
				sStyle = "Summary";
			else if(eStyle == EOCPresentationRunReportStyles.Standard)
				sStyle = "Standard";
			else
				sStyle = eStyle.ToString();

			return sStyle;
		}

		private bool Generate(CCxL1Records cxPresentations)
		{
			CRGPresentationRun	prReport	= null;
			CREPresentation     rePresentation = null;
			string				sFileSpec	= "";
			bool				bSuccessful	= false;

			try
			{
				if(cxPresentations != null && cxPresentations.Count > 0)
				{
					// The output file name comes from the first presentation only; an empty name
					// means no report and a false result.
					sFileSpec = GetFileSpec(cxPresentations[0]);
					if(sFileSpec != null && sFileSpec.Length > 0)
					{
						// The wait cursor is reset in the finally block, so it is restored on
						// failure too.
						Cursor.Current = Cursors.WaitCursor;
						prReport = new CRGPresentationRun();
						prReport.Style = m_reportOptions.Style;
						prReport.ReportSettings = m_reportOptions;
						// One highlighter list serves the whole report; CreatePresentation resets
						// its durations for each presentation.
						prReport.Highlighters.Fill(m_caseDatabase.CxHighlighters);
						// The cover uses the first presentation's name, or its media id if the
						// name is empty.
						if(cxPresentations[0].GetName().Length > 0)
							prReport.CoverTitle = cxPresentations[0].GetName();
						else
							prReport.CoverTitle = cxPresentations[0].GetMediaId();
						prReport.CoverId = cxPresentations[0].GetMediaId();

						foreach(CCxL1Record cxPresentation in cxPresentations)
						{
							// Presentations for which CreatePresentation returns null are left
							// out.
							if((rePresentation = CreatePresentation(prReport, cxPresentation)) != null)
								prReport.Presentations.Add(rePresentation);
						}

						// Nothing is saved when no presentation survived; a PDF is made only after
						// the save succeeds.
						if(prReport != null && prReport.Presentations.Count > 0 && prReport.Save(sFileSpec))
						{
							bSuccessful = CreatePDFReport(sFileSpec, GetPDFType(m_reportOptions.Style));
						}
					}
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "Generate",
					m_errFormatter.Message(EF_GENERATE_EX), e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return bSuccessful;
		}

		private OCPDFReport.PDFType GetPDFType(EOCPresentationRunReportStyles eStyle)
		{
			// Only Summary maps to the summary PDF type; every other style maps to the standard
			// one.
			OCPDFReport.PDFType ePDFType = OCPDFReport.PDFType.PRESENTATION_RUN_STANDARD;

			if(eStyle == EOCPresentationRunReportStyles.Summary)
			{
				ePDFType = OCPDFReport.PDFType.PRESENTATION_RUN_SUMMARY;
			}
			else
			{
				ePDFType = OCPDFReport.PDFType.PRESENTATION_RUN_STANDARD;
			}

			return ePDFType;
		}
		private CREPresentation CreatePresentation(CRGPresentationRun prReport, CCxL1Record cxPresentation)
		{
			CREPresentation	rePresentation		= null;
			CREScene		reScene					= null;
			bool			bFilled					= false;

			try
			{
				// Highlighter durations are per presentation, so totals from an earlier
				// presentation in a merged report are cleared first.
				if(prReport.Highlighters != null)
					prReport.Highlighters.ClearDurations();

				rePresentation = new CREPresentation(cxPresentation);

				// Scenes are loaded only when none are; they are unloaded in finally if this call
				// loaded them.
				if(cxPresentation.CxL2Records.Count == 0)
				{
					cxPresentation.Fill();
					bFilled = true;
				}
				foreach(CCxL2Record cxCase in cxPresentation.CxL2Records)
				{
					if((reScene = CreateScene(prReport, rePresentation, cxCase)) != null)
						rePresentation.Scenes.Add(reScene);
				}

				// Load the Designation Duration Data
				if(rePresentation.Duration > 0)
				{
					// One time row per highlighter used in this presentation, e.g. scenes of 30
					// and 45 seconds with one highlighter give a 75 second row for it, then a
					// "Total Time" row of 75 with number -1.
					foreach(CREHighlighter reHighlighter in prReport.Highlighters)
					{
						if(reHighlighter.Duration > 0)
						{
							rePresentation.Times.Add(new CRETime(reHighlighter.Description, 
								COCHelper.SecondsToString(reHighlighter.Duration, 0), reHighlighter.Number));
						}
					}
					rePresentation.Times.Add(new CRETime("Total Time", COCHelper.SecondsToString(rePresentation.Duration, 0), -1));
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "CreatePresentation",
					m_errFormatter.Message(EF_CREATE_PRESENTATION_EX, cxPresentation.GetBarcode()), e);
			}
			finally
			{
				if(bFilled)
					cxPresentation.CxL2Records.Clear();
			}

			return rePresentation;
		}

		private CREScene CreateScene(CRGPresentationRun prReport, CREPresentation rePresentation, CCxL2Record cxScene)
		{
			CREScene						reScene				= null;
			CRELine							reLine				= null;
			COCObject						ocObject1				= null;
			COCObject						ocObject2				= null;
			COCXmlDesignation				xmDesignation		= null;
			CREHighlighter					reHighlighter		= null;
			CCxL3Record						cxDesignation		= null;
			double							dDesignation		= 0;						

			try
			{
				reScene = new CREScene(cxScene);

				ocObject1 = new COCObject(cxScene.CxSource);

				// Only designation scenes carry durations, highlighters, lines and links; any
				// other scene just adds its record as an exhibit.
				if(ocObject1.MediaType == EOCMediaTypes.Designation)
				{
					cxDesignation = ocObject1.IL3Record as CCxL3Record;
					// The XML designation may be null; duration still counts then, but Standard
					// lines cannot be built.
					xmDesignation = m_caseDatabase.GetXmlDesignation(cxDesignation, true, true);

					if(xmDesignation == null || xmDesignation.GetSynchronized(false))
					{
						// Sum the Scene Duration for the Presenation Duration
						dDesignation = Math.Round(cxScene.GetDuration());
						// The duration is rounded to whole seconds, e.g. 12.6 becomes 13; a scene
						// skipped above keeps 0 and adds nothing.
						if(dDesignation > 0)
							rePresentation.Duration += dDesignation;
					}

					// Sum the Highlighter Duration for the Designation
					reHighlighter = prReport.Highlighters.Find((long)-1, cxDesignation.CxLimit.HighlighterId);
					// The scene takes the highlighter's number even when no duration is credited
					// to it.
					if(reHighlighter != null)
					{
						reScene.Highlighter = reHighlighter.Number;
						if(dDesignation > 0)
							reHighlighter.Duration += dDesignation;
					}

					// The record owning the designation's parent is recorded once as a deponent.
					if(!rePresentation.CxDeponents.Contains(cxDesignation.CxL2.CxL1))
						rePresentation.CxDeponents.AddList(cxDesignation.CxL2.CxL1);

					if(m_reportOptions.Style == EOCPresentationRunReportStyles.Standard)
					{
						if(xmDesignation != null)
						{
							// Create a line for each designation
							reScene.AddLines(xmDesignation);
						}
						else
						{
							// A missing XML designation is reported without an exception, and the
							// scene is still returned without lines.
							m_sysEventTrigger.FireError(this, "CreateScene",
								m_errFormatter.Message(EF_NO_XML_DESIGNATION, cxScene.GetBarcode()));
						}
					}

					// Create links from each PGLN to each source association
					if(cxDesignation.ChildCount > 0)
					{
						// Associations are loaded if the record reports children but none are
						// loaded.
						if(cxDesignation.CxL4Records.Count == 0)
							cxDesignation.Fill();
						foreach(CCxL4Record cxAssociation in cxDesignation.CxL4Records)
						{
							if(cxAssociation.GetSource() != null)
							{
								ocObject2 = new COCObject(cxAssociation.GetSource());
								// Attach the link to the line it labels
								if(reScene.Lines != null && reScene.Lines.Count > 0)
								{
									// The link goes on the line whose PGLN matches the
									// association; unmatched associations add no link.
									reLine = reScene.Lines.Find(cxAssociation.PGLN);
									if(reLine != null)
										reLine.Links.Add(ocObject2);
								}

								// Sources with a record are also listed as exhibits of the
								// presentation.
								if(ocObject2.IL1Record != null)
									rePresentation.Exhibits.Add(ocObject2.IL1Record as CCxCaseRecord);
							}
							else if(cxAssociation.SourceId.Length == 0
								 && reScene.Lines != null && reScene.Lines.Count > 0)
							{
								// An association with no source and an empty source id adds an
								// empty object to its line; one with a source id but no source is
								// ignored.
								reLine = reScene.Lines.Find(cxAssociation.PGLN);
								if(reLine != null)
									reLine.Links.Add(new COCObject());
							}
						}
					}
				}
				else if(ocObject1.IL1Record != null && rePresentation.Exhibits != null)
				{
					rePresentation.Exhibits.Add(ocObject1.IL1Record as CCxCaseRecord);
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "CreateScene",
					m_errFormatter.Message(EF_CREATE_SCENE_EX, cxScene.GetBarcode()), e);
			}

			return reScene;
		}
		private void OnClickBrowseOutput(object sender, System.EventArgs e)
		{
			string sFolder = m_ctrlOutputFolder.Text;

			// The text box changes only when BrowseFolder returns true.
			if(BrowseFolder(ref sFolder, "Choose output folder"))
				m_ctrlOutputFolder.Text = sFolder;
		}

		#region Properties

		/// <summary>
		/// Must be set before the dialog exchanges values or generates, since those steps read the
		/// settings without a null check.
		/// </summary>
		public COCPresentationRunReportSettings Options
		{
			set
			{
				m_reportOptions = value;
			}
			get
			{
				return m_reportOptions;
			}
		}
		#endregion
	}
}
