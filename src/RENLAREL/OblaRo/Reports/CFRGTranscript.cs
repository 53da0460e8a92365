/*
 * Collects transcript-report options in a dialog and turns the user's selected presentations,
 * depositions and notebooks into one report per group. Prepare walks the selections into
 * presentation–deposition source pairs and a distinct deposition list. Exchange(false) then loads
 * the controls from the shared settings object, so Prepare has to run first or the transcript list
 * comes up empty. On OK, Exchange(true) writes the controls back, CreateReportGroups filters and
 * groups the pairs, and Generate builds, saves and converts each group to PDF. Generate and
 * CreateTranscript share m_dTotalDuration for the group being built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Reports
{
	/// <summary>
	/// Summary description for CFRGTranscript.
	/// </summary>
	public class CFRGTranscript : RENLAREL.OblaRo.Reports.CFRGBase
	{
		#region Private Constants

			/// <summary>
			/// Each value indexes the format string that FillFormatter appends in the same order
			/// after the base class's strings, so 16 to 28 line up with its 13 entries; reordering
			/// either list attaches the wrong message to an error.
			/// </summary>
			private const int EF_EXCHANGE_EX						= 16;
			private const int EF_SET_CONTROL_STATES_EX				= 17;
			private const int EF_ADD_PRESENTATION_EX				= 18;
			private const int EF_ADD_DEPOSITION_EX					= 19;
			private const int EF_ADD_NOTEBOOK_EX					= 20;
			private const int EF_PREPARE_EX							= 21;
			private const int EF_FILL_DEPOSITIONS_EX				= 22;
			private const int EF_FILL_STYLES_EX						= 23;
			private const int EF_GET_DEPOSITION_EX					= 24;
			private const int EF_GET_REPORT_PAIRS_EX				= 25;
			private const int EF_SET_STYLE_EX						= 26;
			private const int EF_GENERATE_EX						= 27;
			private const int EF_CREATE_TRANSCRIPT_EX				= 28;

		#endregion Private Constants
		#region Private Members

			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Button m_ctrlCancel;
			private System.Windows.Forms.Button m_ctrlOk;
			private System.Windows.Forms.GroupBox m_ctrlOptionsGroup;
			private System.Windows.Forms.GroupBox m_ctrlMediaGroup;
			private System.Windows.Forms.CheckedListBox m_ctrlDepositions;
			private System.Windows.Forms.Label m_ctrlDepositionsLabel;
			private System.Windows.Forms.Label m_ctrlPresentations;
			private System.Windows.Forms.Label m_ctrlPresentationsLabel;
			private System.Windows.Forms.Label m_ctrlOutputFolderLabel;
			private System.Windows.Forms.TextBox m_ctrlOutputFolder;
			private System.Windows.Forms.Button m_ctrlBrowseOutputFolder;
			private System.Windows.Forms.CheckBox m_ctrlOpenViewer;
			private System.Windows.Forms.CheckBox m_ctrlPrintColorKey;
			private System.Windows.Forms.Label m_ctrlStyleLabel;
			private System.Windows.Forms.ComboBox m_ctrlStyles;
			private System.Windows.Forms.ImageList m_ctrlImages;
			/// <summary>
			/// No code in this class creates this object, and Exchange dereferences it without a
			/// check, so Options must be assigned before the dialog exchanges values.
			/// </summary>
			private COCTranscriptReportSettings m_reportOptions;
			/// <summary>
			/// Holds only presentations that contributed at least one scene traced to a deposition;
			/// Exchange joins their media ids for display.
			/// </summary>
			private CCxL1Records m_cxPresentations						= new CCxL1Records();
			/// <summary>
			/// Distinct depositions reached by any selection; it feeds the transcript check list
			/// and decides whether Prepare succeeds.
			/// </summary>
			private CCxL1Records m_cxDepositions						= new CCxL1Records();
			private CCxL2Records m_cxScenes								= new CCxL2Records();
			/// <summary>
			/// Each entry pairs a presentation (IL1Record, null when the deposition was selected
			/// directly) with a deposition in Owner1, and its SourceObjects hold that
			/// presentation's scenes from that deposition.
			/// </summary>
			private COCObjects m_sourcePairs							= new COCObjects();
			/// <summary>
			/// Rebuilt by CreateReportGroups on every OK click; each entry becomes one generated
			/// report.
			/// </summary>
			private COCObjects m_reportGroups							= new COCObjects();
			/// <summary>
			/// Sum of rounded scene durations for the group being generated; Generate resets it and
			/// CreateTranscript adds to it.
			/// </summary>
			private double m_dTotalDuration;
			private UltraFontNameEditor m_ctrlStandardFontName;
			private System.Windows.Forms.Label m_ctrlStandardFontNameLabel;
			private UltraNumericEditor m_ctrlStandardFontSize;
			private System.Windows.Forms.Label m_ctrlStandardFontSizeLabel;
			private System.Windows.Forms.Label m_ctrlCondensedFontSizeLabel;
			private UltraNumericEditor m_ctrlCondensedFontSize;
			private System.Windows.Forms.Label m_ctrlCondensedFontNameLabel;
			private UltraFontNameEditor m_ctrlCondensedFontName;
			private CheckBox m_ctrlWordWrapEnabled;
			private GroupBox m_ctrlTextGroup;
			private CheckBox openOutputFolderCheck;
			private CheckBox m_ctrlHighlightTranscriptText;
			#endregion Private Members
		#region Construction

			public CFRGTranscript() : base()
			{
				m_sysEventTrigger.Name = "RGTranscript Form";
				InitializeComponent();
			}

		#endregion Construction
		#region Inherited

			/// <summary>
			/// Rebuilds all selection state from m_userSelections and returns true only when at
			/// least one deposition was found; warnings explain an empty selection or media with no
			/// transcript.
			/// </summary>
			public override bool Prepare()
			{
				bool bPrepared = false;

				if (!base.Prepare())
					return false;
				try
				{
					// Clearing first lets Prepare run again without duplicating pairs from an
					// earlier call.
					m_cxDepositions.Clear();
					m_cxPresentations.Clear();
					m_sourcePairs.Clear();
					m_reportGroups.Clear();

					if(m_userSelections != null && (m_userSelections.Count) > 0)
					{
						foreach(COCObject cxObject in m_userSelections)
						{
							// Entries with neither a record nor a notebook are skipped, as are
							// records whose media type is neither presentation nor deposition.
							if(cxObject.IL1Record != null)
							{
								if(cxObject.MediaType == EOCMediaTypes.Presentation)
									AddPresentation((CCxL1Record)(cxObject.IL1Record));
								else if(cxObject.MediaType == EOCMediaTypes.Deposition)
									AddDeposition((CCxL1Record)(cxObject.IL1Record));
							}
							else if(cxObject.INotebook != null)
								AddNotebook((CCxNotebookRecord)(cxObject.INotebook));
						}
						// Success depends on depositions, not presentations: selecting only
						// presentations passes as long as some scene traces back to a transcript.
						if(m_cxDepositions.Count > 0)
							bPrepared = true;
						else
							Warn("The media you selected for this report does not reference a transcript");
					}
					else
						Warn("You must select the records to be included in the report(s)");
				}
				catch(Exception Exc)
				{
					// An exception leaves bPrepared false, so the caller treats the report as not
					// ready.
					m_sysEventTrigger.FireError(this, "Prepare", m_errFormatter.Message(EF_PREPARE_EX), Exc);
				}
				return bPrepared;
			}

			/// <summary>
			/// With bSetMembers true, copies the controls into m_reportOptions, checks the output
			/// folder and then resolves the style; with false, fills the lists and loads the
			/// controls from m_reportOptions.
			/// </summary>
			protected override bool Exchange(bool bSetMembers)
			{
				bool bExchange = false;

				try
				{
					if(bSetMembers)
					{
						m_reportOptions.OpenViewer				= m_ctrlOpenViewer.Checked;
						m_reportOptions.PrintColorKey			= m_ctrlPrintColorKey.Checked;
						m_reportOptions.HighlightTranscriptText = m_ctrlHighlightTranscriptText.Checked;
						m_reportOptions.WordWrapEnabled			= m_ctrlWordWrapEnabled.Checked;
						m_reportOptions.OpenFolder				= this.openOutputFolderCheck.Checked;
						if( this.m_ctrlStandardFontName.Text.Length > 0)
							m_reportOptions.FontName = m_ctrlStandardFontName.Text;
						else m_reportOptions.FontName = "Arial";
						if(m_ctrlStandardFontSize.Value != null)
						{
							// A value that cannot be converted is ignored, leaving the previous
							// FontSize; the check below still replaces a size of zero or less with
							// 12.
							try{m_reportOptions.FontSize = System.Convert.ToInt32(m_ctrlStandardFontSize.Value);}catch{}
						}
						// Sizes fall back to 12 for standard text and 10 for condensed text when
						// the setting is missing or invalid.
						if(m_reportOptions.FontSize <= 0)
							m_reportOptions.FontSize = 12;
						if(this.m_ctrlCondensedFontName.Text.Length > 0)
							m_reportOptions.CondensedFontName = m_ctrlCondensedFontName.Text;
						else m_reportOptions.CondensedFontName = "Arial";
						if(m_ctrlCondensedFontSize.Value != null)
						{
							try{m_reportOptions.CondensedFontSize = System.Convert.ToInt32(m_ctrlCondensedFontSize.Value);}catch{}
						}
						if(m_reportOptions.CondensedFontSize <= 0)
							m_reportOptions.CondensedFontSize = 10;
						//select report type
						if(SetOutputFolder(m_ctrlOutputFolder.Text, true))
							bExchange = SetStyle();
					}
					else
					{
						// Both list fills come first; FillDepositions reads the depositions
						// gathered by Prepare, and FillStyles reads the saved style.
						FillDepositions();
						FillStyles();
						m_ctrlOpenViewer.Checked				= m_reportOptions.OpenViewer;
						m_ctrlPrintColorKey.Checked				= m_reportOptions.PrintColorKey;
						m_ctrlHighlightTranscriptText.Checked	= m_reportOptions.HighlightTranscriptText;
						m_ctrlWordWrapEnabled.Checked			= m_reportOptions.WordWrapEnabled;
						this.openOutputFolderCheck.Checked		= m_reportOptions.OpenFolder;
						// The defaults are written into m_reportOptions itself, not only the
						// controls, so the settings object is repaired as it loads.
						if(m_reportOptions.FontName.Length == 0)
							m_reportOptions.FontName = "Arial";
						this.m_ctrlStandardFontName.Text = m_reportOptions.FontName;
						if(m_reportOptions.FontSize <= 0)
							m_reportOptions.FontSize = 12;
						this.m_ctrlStandardFontSize.Value = m_reportOptions.FontSize;
						if(m_reportOptions.CondensedFontName.Length == 0)
							m_reportOptions.CondensedFontName = "Arial";
						this.m_ctrlCondensedFontName.Text = m_reportOptions.CondensedFontName;
						if(m_reportOptions.CondensedFontSize <= 0)
							m_reportOptions.CondensedFontSize = 10;
						this.m_ctrlCondensedFontSize.Value = m_reportOptions.CondensedFontSize;
						// An empty saved folder is replaced by the base class's default before it
						// is shown.
						if(m_reportOptions.OutputFolder.Length == 0)
							m_reportOptions.OutputFolder = GetDefaultOutputFolder();
						m_ctrlOutputFolder.Text					= m_reportOptions.OutputFolder;

						// Media ids are joined with commas in list order, for example two
						// presentations with ids P1 and P2 show as "P1,P2".
						if(m_cxPresentations != null && m_cxPresentations.Count > 0)
						{
							// Resetting the label before appending keeps a repeated load from
							// doubling the text.
							m_ctrlPresentations.Text = "";
							foreach(CCxL1Record cxPresentation in m_cxPresentations)
							{
								if(m_ctrlPresentations.Text.Length > 0)
									m_ctrlPresentations.Text += ",";
								m_ctrlPresentations.Text += cxPresentation.MediaId;
							}
						}
						else
						{
							m_ctrlPresentations.Text = "";
							// With no presentations the label is disabled rather than hidden.
							m_ctrlPresentationsLabel.Enabled = false;
						}
						bExchange = true;
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "Exchange", m_errFormatter.Message(EF_EXCHANGE_EX, bSetMembers), Exc);
				}
				return bExchange;
			}

			/// <summary>
			/// The base class receives the same settings instance this form edits, not a copy.
			/// </summary>
			protected override RENLAREL.OblaRo.CSLib.COCBaseReportSettings GetOptions()
			{
				return m_reportOptions;
			}			

			protected override void SetControlStates(bool bLoading)
			{
				try
				{
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "SetControlStates", m_errFormatter.Message(EF_SET_CONTROL_STATES_EX), Exc);
				}
			}

			/// <summary>
			/// Both condensed styles give "condensed" and Standard gives "transcript"; with Options
			/// unset or any other style the suffix is empty.
			/// </summary>
			protected override string GetFileSuffix(CCxL1Record cxOwner)
			{
				string strSuffix = "";

				if(Options != null)
				{
					if(Options.Style == EOCTranscriptReportStyles.Condensed)
						strSuffix = "condensed";
					if(Options.Style == EOCTranscriptReportStyles.CondensedVertical)
						strSuffix = "condensed";
					else if(Options.Style == EOCTranscriptReportStyles.Standard)
						strSuffix = "transcript";
				}
				return strSuffix;
			}

			/// <summary>
			/// Base strings are added first, so these land at the indexes named by the EF_
			/// constants.
			/// </summary>
			protected override void FillFormatter()
			{
				base.FillFormatter();

				if(m_errFormatter != null && m_errFormatter.FormatStrings != null)
				{
					// %1 is filled from the extra argument passed to Message, such as bSetMembers
					// or a media id.
					m_errFormatter.FormatStrings.Add("Exception raised while exchanging the control values: bSetMembers = %1");
					m_errFormatter.FormatStrings.Add("Exception raised while setting the control states");
					m_errFormatter.FormatStrings.Add("Exception raised while adding the presentation: %1");
					m_errFormatter.FormatStrings.Add("Exception raised while adding the deposition: %1");
					m_errFormatter.FormatStrings.Add("Exception raised while adding the notebook: %1");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to prepare the transcript report.");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to fill the list of available transcripts.");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to fill the list of available report styles.");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to get the deposition at the specified index: index=%1");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to assemble the report pairings");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the report style");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to generate the transcript report");
					m_errFormatter.FormatStrings.Add("Exception raised while attempting to create the presentation descriptor: name = %1");
				}
			}

		#endregion Inherited

		#region Dispose

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				// Only the designer container is released here; the base class disposes the rest.
				if (disposing)
				{
					if(components != null)
						components.Dispose();
				}
				base.Dispose(disposing);
			}

		#endregion Dispose
		#region Windows Form Designer generated code

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.components						= new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFRGTranscript));
				this.m_ctrlCancel					= new System.Windows.Forms.Button();
				this.m_ctrlOk						= new System.Windows.Forms.Button();
				this.m_ctrlOutputFolderLabel		= new System.Windows.Forms.Label();
				this.m_ctrlOutputFolder				= new System.Windows.Forms.TextBox();
				this.m_ctrlBrowseOutputFolder		= new System.Windows.Forms.Button();
				this.m_ctrlImages					= new System.Windows.Forms.ImageList(this.components);
				this.m_ctrlOpenViewer				= new System.Windows.Forms.CheckBox();
				this.m_ctrlOptionsGroup				= new System.Windows.Forms.GroupBox();
				this.openOutputFolderCheck			= new System.Windows.Forms.CheckBox();
				this.m_ctrlPrintColorKey			= new System.Windows.Forms.CheckBox();
				this.m_ctrlStyleLabel				= new System.Windows.Forms.Label();
				this.m_ctrlStyles					= new System.Windows.Forms.ComboBox();
				this.m_ctrlMediaGroup				= new System.Windows.Forms.GroupBox();
				this.m_ctrlPresentations			= new System.Windows.Forms.Label();
				this.m_ctrlPresentationsLabel		= new System.Windows.Forms.Label();
				this.m_ctrlDepositions				= new System.Windows.Forms.CheckedListBox();
				this.m_ctrlDepositionsLabel			= new System.Windows.Forms.Label();
				this.m_ctrlStandardFontName			= new UltraFontNameEditor();
				this.m_ctrlStandardFontNameLabel	= new System.Windows.Forms.Label();
				this.m_ctrlStandardFontSize			= new UltraNumericEditor();
				this.m_ctrlStandardFontSizeLabel	= new System.Windows.Forms.Label();
				this.m_ctrlCondensedFontSizeLabel	= new System.Windows.Forms.Label();
				this.m_ctrlCondensedFontSize		= new UltraNumericEditor();
				this.m_ctrlCondensedFontNameLabel	= new System.Windows.Forms.Label();
				this.m_ctrlCondensedFontName		= new UltraFontNameEditor();
				this.m_ctrlWordWrapEnabled			= new System.Windows.Forms.CheckBox();
				this.m_ctrlTextGroup				= new System.Windows.Forms.GroupBox();
				this.m_ctrlHighlightTranscriptText	= new System.Windows.Forms.CheckBox();
				this.m_ctrlOptionsGroup.SuspendLayout();
				this.m_ctrlMediaGroup.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlStandardFontName)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlStandardFontSize)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlCondensedFontSize)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlCondensedFontName)).BeginInit();
				this.m_ctrlTextGroup.SuspendLayout();
				this.SuspendLayout();
				// 
				// m_ctrlCancel
				// 
				this.m_ctrlCancel.Anchor						= ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) );
				this.m_ctrlCancel.DialogResult					= System.Windows.Forms.DialogResult.Cancel;
				this.m_ctrlCancel.ImageAlign					= System.Drawing.ContentAlignment.MiddleLeft;
				this.m_ctrlCancel.Location						= new System.Drawing.Point(276, 414);
				this.m_ctrlCancel.Name							= "m_ctrlCancel";
				this.m_ctrlCancel.Size							= new System.Drawing.Size(75, 23);
				this.m_ctrlCancel.TabIndex						= 4;
				this.m_ctrlCancel.Text							= "&Cancel";
				// 
				// m_ctrlOk
				// 
				this.m_ctrlOk.Anchor							= ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) );
				this.m_ctrlOk.ImageAlign						= System.Drawing.ContentAlignment.MiddleLeft;
				this.m_ctrlOk.Location							= new System.Drawing.Point(195, 414);
				this.m_ctrlOk.Name								= "m_ctrlOk";
				this.m_ctrlOk.Size								= new System.Drawing.Size(75, 23);
				this.m_ctrlOk.TabIndex							= 3;
				this.m_ctrlOk.Text								= "&OK";
				this.m_ctrlOk.Click								+= new System.EventHandler(this.OnClickOk);
				// 
				// m_ctrlOutputFolderLabel
				// 
				this.m_ctrlOutputFolderLabel.Location			= new System.Drawing.Point(11, 120);
				this.m_ctrlOutputFolderLabel.Name				= "m_ctrlOutputFolderLabel";
				this.m_ctrlOutputFolderLabel.Size				= new System.Drawing.Size(177, 16);
				this.m_ctrlOutputFolderLabel.TabIndex			= 6;
				this.m_ctrlOutputFolderLabel.Text				= "Output Folder";
				this.m_ctrlOutputFolderLabel.TextAlign			= System.Drawing.ContentAlignment.BottomLeft;
				// 
				// m_ctrlOutputFolder
				// 
				this.m_ctrlOutputFolder.Location				= new System.Drawing.Point(11, 143);
				this.m_ctrlOutputFolder.Name					= "m_ctrlOutputFolder";
				this.m_ctrlOutputFolder.Size					= new System.Drawing.Size(291, 20);
				this.m_ctrlOutputFolder.TabIndex				= 3;
				// 
				// m_ctrlBrowseOutputFolder
				// 
				this.m_ctrlBrowseOutputFolder.AutoSizeMode		= System.Windows.Forms.AutoSizeMode.GrowAndShrink;
				this.m_ctrlBrowseOutputFolder.ImageAlign		= System.Drawing.ContentAlignment.BottomCenter;
				this.m_ctrlBrowseOutputFolder.ImageIndex		= 0;
				this.m_ctrlBrowseOutputFolder.ImageList			= this.m_ctrlImages;
				this.m_ctrlBrowseOutputFolder.Location			= new System.Drawing.Point(308, 141);
				this.m_ctrlBrowseOutputFolder.Name				= "m_ctrlBrowseOutputFolder";
				this.m_ctrlBrowseOutputFolder.Size				= new System.Drawing.Size(24, 24);
				this.m_ctrlBrowseOutputFolder.TabIndex			= 4;
				this.m_ctrlBrowseOutputFolder.Click				+= new System.EventHandler(this.OnClickBrowseOutput);
				// 
				// m_ctrlImages
				// 
				this.m_ctrlImages.ImageStream					= ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ctrlImages.ImageStream")));
				this.m_ctrlImages.TransparentColor				= System.Drawing.Color.Transparent;
				this.m_ctrlImages.Images.SetKeyName(0,			"folder_closed_grey.png");
				// 
				// m_ctrlOpenViewer
				// 
				this.m_ctrlOpenViewer.Location					= new System.Drawing.Point(218, 94);
				this.m_ctrlOpenViewer.Name						= "m_ctrlOpenViewer";
				this.m_ctrlOpenViewer.Size						= new System.Drawing.Size(106, 16);
				this.m_ctrlOpenViewer.TabIndex					= 2;
				this.m_ctrlOpenViewer.Text						= "Open In Viewer";
				// 
				// m_ctrlOptionsGroup
				// 
				this.m_ctrlOptionsGroup.Anchor					= ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right;
				this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlHighlightTranscriptText);
				this.m_ctrlOptionsGroup.Controls.Add(this.openOutputFolderCheck);
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlPrintColorKey );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlOutputFolderLabel );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlStyleLabel );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlOutputFolder );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlOpenViewer );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlStyles );
				this.m_ctrlOptionsGroup.Controls.Add( this.m_ctrlBrowseOutputFolder );
				this.m_ctrlOptionsGroup.Location				= new System.Drawing.Point(12, 64);
				this.m_ctrlOptionsGroup.Name					= "m_ctrlOptionsGroup";
				this.m_ctrlOptionsGroup.Size					= new System.Drawing.Size(339, 203);
				this.m_ctrlOptionsGroup.TabIndex				= 1;
				this.m_ctrlOptionsGroup.TabStop					= false;
				this.m_ctrlOptionsGroup.Text					= "Options";
				// 
				// openOutputFolderCheck
				// 
				this.openOutputFolderCheck.AutoSize				= true;
				this.openOutputFolderCheck.Location				= new System.Drawing.Point( 11, 170 );
				this.openOutputFolderCheck.Name					= "openOutputFolderCheck";
				this.openOutputFolderCheck.Size					= new System.Drawing.Size( 190, 17 );
				this.openOutputFolderCheck.TabIndex				= 13;
				this.openOutputFolderCheck.Text					= "Open Output Folder when Finished";
				this.openOutputFolderCheck.UseVisualStyleBackColor = true;
				// 
				// m_ctrlPrintColorKey
				// 
				this.m_ctrlPrintColorKey.Location				= new System.Drawing.Point(14, 22);
				this.m_ctrlPrintColorKey.Name					= "m_ctrlPrintColorKey";
				this.m_ctrlPrintColorKey.Size					= new System.Drawing.Size(275, 19);
				this.m_ctrlPrintColorKey.TabIndex				= 0;
				this.m_ctrlPrintColorKey.Text					= "Include Highlighter Color Key";
				// 
				// m_ctrlStyleLabel
				// 
				this.m_ctrlStyleLabel.Location					= new System.Drawing.Point(10, 70);
				this.m_ctrlStyleLabel.Name						= "m_ctrlStyleLabel";
				this.m_ctrlStyleLabel.Size						= new System.Drawing.Size(177, 16);
				this.m_ctrlStyleLabel.TabIndex					= 12;
				this.m_ctrlStyleLabel.Text						= "Style";
				this.m_ctrlStyleLabel.TextAlign					= System.Drawing.ContentAlignment.BottomLeft;
				// 
				// m_ctrlStyles
				// 
				this.m_ctrlStyles.DropDownStyle					= System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.m_ctrlStyles.Location						= new System.Drawing.Point(11, 92);
				this.m_ctrlStyles.Name							= "m_ctrlStyles";
				this.m_ctrlStyles.Size							= new System.Drawing.Size(189, 21);
				this.m_ctrlStyles.TabIndex						= 1;
				// 
				// m_ctrlMediaGroup
				// 
				this.m_ctrlMediaGroup.Controls.Add(this.m_ctrlPresentations);
				this.m_ctrlMediaGroup.Controls.Add(this.m_ctrlPresentationsLabel);
				this.m_ctrlMediaGroup.Location					= new System.Drawing.Point(12, 12);
				this.m_ctrlMediaGroup.Name						= "m_ctrlMediaGroup";
				this.m_ctrlMediaGroup.Size						= new System.Drawing.Size(339, 47);
				this.m_ctrlMediaGroup.TabIndex					= 0;
				this.m_ctrlMediaGroup.TabStop					= false;
				// 
				// m_ctrlPresentations
				// 
				this.m_ctrlPresentations.Location				= new System.Drawing.Point(107, 18);
				this.m_ctrlPresentations.Name					= "m_ctrlPresentations";
				this.m_ctrlPresentations.Size					= new System.Drawing.Size(226, 16);
				this.m_ctrlPresentations.TabIndex				= 1;
				// 
				// m_ctrlPresentationsLabel
				// 
				this.m_ctrlPresentationsLabel.Location			= new System.Drawing.Point(8, 18);
				this.m_ctrlPresentationsLabel.Name				= "m_ctrlPresentationsLabel";
				this.m_ctrlPresentationsLabel.Size				= new System.Drawing.Size(108, 16);
				this.m_ctrlPresentationsLabel.TabIndex			= 0;
				this.m_ctrlPresentationsLabel.Text				= "Designation List(s):";
				// 
				// m_ctrlDepositions
				// 
				this.m_ctrlDepositions.Anchor					= ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) );
				this.m_ctrlDepositions.Enabled					= false;
				this.m_ctrlDepositions.IntegralHeight			= false;
				this.m_ctrlDepositions.Location					= new System.Drawing.Point(81, 413);
				this.m_ctrlDepositions.Name						= "m_ctrlDepositions";
				this.m_ctrlDepositions.Size						= new System.Drawing.Size(99, 23);
				this.m_ctrlDepositions.TabIndex					= 0;
				this.m_ctrlDepositions.Visible					= false;
				// 
				// m_ctrlDepositionsLabel
				// 
				this.m_ctrlDepositionsLabel.Anchor				= ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) );
				this.m_ctrlDepositionsLabel.Enabled				= false;
				this.m_ctrlDepositionsLabel.Location			= new System.Drawing.Point(12, 416);
				this.m_ctrlDepositionsLabel.Name				= "m_ctrlDepositionsLabel";
				this.m_ctrlDepositionsLabel.Size				= new System.Drawing.Size(66, 16);
				this.m_ctrlDepositionsLabel.TabIndex			= 2;
				this.m_ctrlDepositionsLabel.Text				= "Transcript(s):";
				this.m_ctrlDepositionsLabel.Visible				= false;
				// 
				// m_ctrlStandardFontName
				// 
				this.m_ctrlStandardFontName.DropDownStyle		= Infragistics.Win.DropDownStyle.DropDown;
				this.m_ctrlStandardFontName.Location			= new System.Drawing.Point(97, 30);
				this.m_ctrlStandardFontName.Name				= "m_ctrlStandardFontName";
				this.m_ctrlStandardFontName.Size				= new System.Drawing.Size(155, 21);
				this.m_ctrlStandardFontName.TabIndex			= 0;
				// 
				// m_ctrlStandardFontNameLabel
				// 
				this.m_ctrlStandardFontNameLabel.AutoSize		= true;
				this.m_ctrlStandardFontNameLabel.Location		= new System.Drawing.Point(8, 34);
				this.m_ctrlStandardFontNameLabel.Name			= "m_ctrlStandardFontNameLabel";
				this.m_ctrlStandardFontNameLabel.Size			= new System.Drawing.Size(74, 13);
				this.m_ctrlStandardFontNameLabel.TabIndex		= 4;
				this.m_ctrlStandardFontNameLabel.Text			= "Standard Font";
				// 
				// m_ctrlStandardFontSize
				// 
				this.m_ctrlStandardFontSize.DisplayStyle		= Infragistics.Win.EmbeddableElementDisplayStyle.VisualStudio2005;
				this.m_ctrlStandardFontSize.Location			= new System.Drawing.Point(289, 30);
				this.m_ctrlStandardFontSize.MaskDisplayMode		= Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
				this.m_ctrlStandardFontSize.MaskInput			= "nnnnnnnnn";
				this.m_ctrlStandardFontSize.MaxValue			= ((object)(50));
				this.m_ctrlStandardFontSize.MinValue			= ((object)(2));
				this.m_ctrlStandardFontSize.Name				= "m_ctrlStandardFontSize";
				this.m_ctrlStandardFontSize.PromptChar			= ' ';
				this.m_ctrlStandardFontSize.Size				= new System.Drawing.Size(43, 21);
				this.m_ctrlStandardFontSize.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
				this.m_ctrlStandardFontSize.SpinWrap			= true;
				this.m_ctrlStandardFontSize.TabIndex			= 1;
				this.m_ctrlStandardFontSize.UseAppStyling		= false;
				this.m_ctrlStandardFontSize.Value				= ((object)(12));
				// 
				// m_ctrlStandardFontSizeLabel
				// 
				this.m_ctrlStandardFontSizeLabel.AutoSize		= true;
				this.m_ctrlStandardFontSizeLabel.Location		= new System.Drawing.Point(258, 34);
				this.m_ctrlStandardFontSizeLabel.Name			= "m_ctrlStandardFontSizeLabel";
				this.m_ctrlStandardFontSizeLabel.Size			= new System.Drawing.Size(27, 13);
				this.m_ctrlStandardFontSizeLabel.TabIndex		= 1;
				this.m_ctrlStandardFontSizeLabel.Text			= "Size";
				// 
				// m_ctrlCondensedFontSizeLabel
				// 
				this.m_ctrlCondensedFontSizeLabel.AutoSize		= true;
				this.m_ctrlCondensedFontSizeLabel.Location		= new System.Drawing.Point(258, 63);
				this.m_ctrlCondensedFontSizeLabel.Name			= "m_ctrlCondensedFontSizeLabel";
				this.m_ctrlCondensedFontSizeLabel.Size			= new System.Drawing.Size(27, 13);
				this.m_ctrlCondensedFontSizeLabel.TabIndex		= 3;
				this.m_ctrlCondensedFontSizeLabel.Text			= "Size";
				// 
				// m_ctrlCondensedFontSize
				// 
				this.m_ctrlCondensedFontSize.Location			= new System.Drawing.Point(289, 59);
				this.m_ctrlCondensedFontSize.MaskDisplayMode	= Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
				this.m_ctrlCondensedFontSize.MaskInput			= "nnnnnnnnn";
				this.m_ctrlCondensedFontSize.MaxValue			= ((object)(50));
				this.m_ctrlCondensedFontSize.MinValue			= ((object)(2));
				this.m_ctrlCondensedFontSize.Name				= "m_ctrlCondensedFontSize";
				this.m_ctrlCondensedFontSize.PromptChar			= ' ';
				this.m_ctrlCondensedFontSize.Size				= new System.Drawing.Size(43, 21);
				this.m_ctrlCondensedFontSize.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
				this.m_ctrlCondensedFontSize.SpinWrap			= true;
				this.m_ctrlCondensedFontSize.TabIndex			= 3;
				this.m_ctrlCondensedFontSize.Value				= ((object)(6));
				// 
				// m_ctrlCondensedFontNameLabel
				// 
				this.m_ctrlCondensedFontNameLabel.AutoSize		= true;
				this.m_ctrlCondensedFontNameLabel.Location		= new System.Drawing.Point(8, 63);
				this.m_ctrlCondensedFontNameLabel.Name			= "m_ctrlCondensedFontNameLabel";
				this.m_ctrlCondensedFontNameLabel.Size			= new System.Drawing.Size(85, 13);
				this.m_ctrlCondensedFontNameLabel.TabIndex		= 8;
				this.m_ctrlCondensedFontNameLabel.Text			= "Condensed Font";
				// 
				// m_ctrlCondensedFontName
				// 
				this.m_ctrlCondensedFontName.DropDownStyle		= Infragistics.Win.DropDownStyle.DropDown;
				this.m_ctrlCondensedFontName.Location			= new System.Drawing.Point(97, 59);
				this.m_ctrlCondensedFontName.Name				= "m_ctrlCondensedFontName";
				this.m_ctrlCondensedFontName.Size				= new System.Drawing.Size(155, 21);
				this.m_ctrlCondensedFontName.TabIndex			= 2;
				// 
				// m_ctrlWordWrapEnabled
				// 
				this.m_ctrlWordWrapEnabled.Anchor				= ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) );
				this.m_ctrlWordWrapEnabled.Location				= new System.Drawing.Point(11, 94);
				this.m_ctrlWordWrapEnabled.Name					= "m_ctrlWordWrapEnabled";
				this.m_ctrlWordWrapEnabled.Size					= new System.Drawing.Size(275, 19);
				this.m_ctrlWordWrapEnabled.TabIndex				= 4;
				this.m_ctrlWordWrapEnabled.Text					= "Enable Word Wrapping";
				// 
				// m_ctrlTextGroup
				// 
				this.m_ctrlTextGroup.Anchor						= ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right) );
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlStandardFontNameLabel);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlWordWrapEnabled);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlStandardFontName);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlCondensedFontSize);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlCondensedFontSizeLabel);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlStandardFontSizeLabel);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlStandardFontSize);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlCondensedFontName);
				this.m_ctrlTextGroup.Controls.Add(this.m_ctrlCondensedFontNameLabel);
				this.m_ctrlTextGroup.Location					= new System.Drawing.Point(12, 273);
				this.m_ctrlTextGroup.Name						= "m_ctrlTextGroup";
				this.m_ctrlTextGroup.Size						= new System.Drawing.Size(339, 122);
				this.m_ctrlTextGroup.TabIndex					= 2;
				this.m_ctrlTextGroup.TabStop					= false;
				this.m_ctrlTextGroup.Text						= "Transcript Text";
				// 
				// m_ctrlHighlightTranscriptText
				// 
				this.m_ctrlHighlightTranscriptText.Location		= new System.Drawing.Point(14, 46);
				this.m_ctrlHighlightTranscriptText.Name			= "m_ctrlHighlightTranscriptText";
				this.m_ctrlHighlightTranscriptText.Size			= new System.Drawing.Size(275, 19);
				this.m_ctrlHighlightTranscriptText.TabIndex		= 14;
				this.m_ctrlHighlightTranscriptText.Text			= "Highlight Transcript Text";
				// 
				// CFRGTranscript
				// 
				this.AcceptButton								= m_ctrlOk;
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.CancelButton								= m_ctrlCancel;
				this.ClientSize									= new System.Drawing.Size(364, 449);
				this.ControlBox									= false;
				this.Controls.Add(this.m_ctrlTextGroup);
				this.Controls.Add(this.m_ctrlDepositionsLabel);
				this.Controls.Add(this.m_ctrlDepositions);
				this.Controls.Add(this.m_ctrlOptionsGroup);
				this.Controls.Add(this.m_ctrlMediaGroup);
				this.Controls.Add(this.m_ctrlCancel);
				this.Controls.Add(this.m_ctrlOk);
				this.FormBorderStyle							= System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox								= false;
				this.MinimizeBox								= false;
				this.Name										= "CFRGTranscript";
				this.StartPosition								= System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text										= "Create Transcript Report";
				this.m_ctrlOptionsGroup.ResumeLayout( false );
				this.m_ctrlOptionsGroup.PerformLayout();
				this.m_ctrlMediaGroup.ResumeLayout( false );
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlStandardFontName)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlStandardFontSize)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlCondensedFontSize)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.m_ctrlCondensedFontName)).EndInit();
				this.m_ctrlTextGroup.ResumeLayout(false);
				this.m_ctrlTextGroup.PerformLayout();
				this.ResumeLayout( false );
			}
		#endregion Windows Form Designer generated code

		#region Members

			/// <summary>
			/// Replacing this object also changes what GetOptions hands to the base class.
			/// </summary>
			public COCTranscriptReportSettings Options
			{
				get { return m_reportOptions; }
				set { m_reportOptions = value; }
			}

		#endregion Members
		#region Private Methods

			/// <summary>
			/// Reads the presentation's designation scenes, traces each scene to its deposition and
			/// files it under the pair for that presentation and deposition. The pair from the
			/// previous scene is reused while consecutive scenes share a deposition; otherwise a
			/// lookup or a new pair follows. For scenes from D1, D1, D2, D1 this gives two pairs:
			/// D1 with three scenes and D2 with one, the last scene finding the D1 pair again
			/// through GetSourcePair.
			/// </summary>
			private bool AddPresentation(CCxL1Record cxPresentation)
			{
				COCObject objSource						= null;
				CCxL1Record cxDeposition				= null;
				CCxL2Records cxScenes					= null;
				bool bPresentation						= false;
				bool bAdded								= false;

				try
				{
					if((cxScenes = cxPresentation.GetDesignationScenes(true)) != null)
					{
						foreach(CCxL2Record cxScene in cxScenes)
						{
							// The cast requires every scene source to be a CCxL3Record; otherwise
							// the exception ends the loop, the error is reported, and scenes
							// already filed stay filed.
							cxDeposition = ((CCxL3Record)(cxScene.CxSource)).GetCxDeposition();
							if(cxDeposition != null)
							{
								if(objSource == null || !object.ReferenceEquals(objSource.Owner1, cxDeposition))
									objSource = GetSourcePair(cxPresentation, cxDeposition);
								if(objSource == null)
								{
									objSource				= new COCObject(cxPresentation);
									objSource.Owner1		= cxDeposition;
									m_sourcePairs.Add(objSource);
								}
								objSource.SourceObjects.Add(new COCObject(cxScene));
								bPresentation				= true;
								if(!m_cxDepositions.Contains(cxDeposition))
									m_cxDepositions.AddList(cxDeposition);
							}
						}
					}
					// A presentation is listed only when at least one of its scenes mapped to a
					// deposition.
					if(bPresentation && !m_cxPresentations.Contains(cxPresentation))
						m_cxPresentations.AddList(cxPresentation);
					// True means no exception occurred, even when the presentation had no usable
					// scenes.
					bAdded = true;
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "AddPresentation", m_errFormatter.Message(EF_ADD_PRESENTATION_EX, cxPresentation.MediaId), Exc);
				}
				return bAdded;
			}

			/// <summary>
			/// Records a directly selected deposition as a pair with no presentation. Selecting the
			/// same deposition again finds that pair and adds nothing, and pairs owned by
			/// presentations do not count as a match.
			/// </summary>
			private bool AddDeposition(CCxL1Record cxDeposition)
			{
				COCObject objSource			= null;
				bool bAdded					= false;
			
				try
				{
					if((objSource = GetSourcePair(null, cxDeposition)) == null)
					{
						objSource = new COCObject();
						objSource.Owner1 = cxDeposition;
						m_sourcePairs.Add(objSource);
						if(!m_cxDepositions.Contains(cxDeposition))
							m_cxDepositions.AddList(cxDeposition);
					}
					bAdded = true;
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "AddDeposition", m_errFormatter.Message(EF_ADD_DEPOSITION_EX, cxDeposition.MediaId), Exc);
				}
				return bAdded;
			}

			/// <summary>
			/// Walks a notebook tree, sending media children with a resolvable source to
			/// AddPresentation or AddDeposition and recursing into every other child, including
			/// media whose source is null.
			/// </summary>
			private bool AddNotebook(CCxNotebookRecord cxNotebook)
			{
				bool bFilled		= false;
				bool bAdded			= false;
			
				try
				{
					// The inner catch reports failures, while the outer finally always runs so a
					// notebook loaded here is unloaded again.
					try
					{
						// Children are loaded only when the notebook reports children but none are
						// in memory; bFilled records that this call loaded them.
						if(cxNotebook.CxChildren.Count == 0 && cxNotebook.ChildCount > 0)
						{
							cxNotebook.Fill();
							bFilled = true;
						}

						foreach(CCxNotebookRecord cxChild in cxNotebook.CxChildren)
						{
							if(cxChild.IsMedia() && cxChild.GetCxSource(true) != null)
							{
								if(cxChild.MediaType == EOCMediaTypes.Presentation)
									AddPresentation((CCxL1Record)(cxChild.GetCxSource(true)));
								else if(cxChild.MediaType== EOCMediaTypes.Deposition)
									AddDeposition((CCxL1Record)(cxChild.GetCxSource(true)));
							}
							else AddNotebook(cxChild);
						}
						bAdded = true;
					}
					catch(Exception Exc)
					{
						m_sysEventTrigger.FireError(this, "AddNotebook", m_errFormatter.Message(EF_ADD_NOTEBOOK_EX, cxNotebook.Name), Exc);
					}
				}
				finally
				{
					// Clearing the children returns a lazily filled notebook to its unloaded
					// state.
					if(bFilled) cxNotebook.CxChildren.Clear();
				}
				return bAdded;
			}

			/// <summary>
			/// Finds the first pair by reference identity: with a presentation, both records must
			/// match; with null, only presentation-less pairs for that deposition match. Returns
			/// null when none matches.
			/// </summary>
			private COCObject GetSourcePair(CCxL1Record cxPresentation, CCxL1Record cxDeposition)
			{
				COCObject objResult = null;

				foreach( COCObject objSource in m_sourcePairs )
				{
					if(cxPresentation != null)
					{
						if(object.ReferenceEquals(cxPresentation, objSource.IL1Record) && object.ReferenceEquals(cxDeposition, objSource.Owner1))
							objResult = objSource;
					}
					else if(objSource.IL1Record == null && object.ReferenceEquals(cxDeposition, objSource.Owner1))
						objResult = objSource;
					if(objResult != null)
						break;
				}
				return objResult;
			}

			/// <summary>
			/// Turns the checked transcripts into report groups and returns how many there are.
			/// Pairs with a presentation are grouped by that presentation, so one report covers all
			/// its checked depositions; each presentation-less pair gets its own group. With P1
			/// paired to D1 and D2, plus D3 selected alone, all checked, this gives two groups: P1
			/// with two pairs and D3 with one.
			/// </summary>
			private int CreateReportGroups()
			{
				CCxL1Records cxDepositions								= null;
				COCObject objGroup										= null;

				try
				{
					m_reportGroups.Clear();
					cxDepositions										= new CCxL1Records();
					// get user's deposition selections
					for(int i = 0; i < m_ctrlDepositions.Items.Count; i++)
					{
						// The list is disabled and hidden by the designer and FillDepositions
						// checks every item, so as the form stands every deposition counts as
						// selected.
						if(m_ctrlDepositions.GetItemChecked(i))
							cxDepositions.AddList(GetDeposition(i));
					}
					if(cxDepositions.Count > 0)
					{
						// filter source object pairs to selected depositions
						foreach(COCObject objSource in m_sourcePairs)
						{
							if(cxDepositions.Contains((CCxL1Record)(objSource.Owner1)))
							{
								if(objSource.IL1Record != null)
								{
									// An existing group for this presentation collects the pair,
									// keeping all of a presentation's depositions in one report.
									if((objGroup = m_reportGroups.Find(objSource.IL1Record)) != null)
									{
										objGroup.SourceObjects.Add(objSource);
									}
									else
									{
										objGroup = new COCObject((CCxL1Record)(objSource.IL1Record));
										m_reportGroups.Add(objGroup);
										objGroup.SourceObjects.Add(objSource);
									}
								}
								else
								{
									// Presentation-less pairs are already unique per deposition
									// because AddDeposition reuses them, so no lookup is needed
									// here.
									objGroup = new COCObject((CCxL1Record)(objSource.Owner1));
									m_reportGroups.Add(objGroup);
									objGroup.SourceObjects.Add(objSource);
								}
							}
						}
						if(m_reportGroups.Count == 0 )
							Warn("No data available for the report");
					}
					else Warn("You must select at least one transcript for this report");
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "CreateReportGroups", m_errFormatter.Message(EF_GET_REPORT_PAIRS_EX), Exc);
				}
				finally
				{
					// The temporary selection list is emptied even when grouping fails.
					if(cxDepositions != null) cxDepositions.Clear();
				}
				// After an exception this returns whatever groups were built before it.
				return m_reportGroups.Count;
			}

			private void OnClickBrowseOutput(object sender, EventArgs e)
			{
				string strFolder			= m_ctrlOutputFolder.Text;

				// The text box changes only when the folder dialog is confirmed.
				if(this.BrowseFolder(ref strFolder, "Choose output folder"))
					m_ctrlOutputFolder.Text = strFolder;
			}

			/// <summary>
			/// Runs the whole OK sequence and closes with DialogResult.OK only if every group is
			/// generated. A failure in Exchange or an empty grouping leaves the dialog open. A
			/// failing Generate returns at once, skipping later groups, while files from earlier
			/// groups remain.
			/// </summary>
			private void OnClickOk(object sender, EventArgs e)
			{
				bool bFinished			= false;

				// NOTE: do in single pass loop so we can break out
				while(!bFinished)
				{
					// Exchange(true) also validates the output folder and style, so the order here
					// means grouping never runs on invalid settings.
					if(!Exchange(true) || CreateReportGroups() <= 0)
						break;
					foreach(COCObject objSource in m_reportGroups)
					{
						if(!Generate(objSource))
							return;
					}
					bFinished = true;
				}
				if( bFinished )
				{
					if( this.openOutputFolderCheck.Checked )
					{
						// Opening the folder is a convenience; any failure to start it is ignored
						// and the dialog still closes.
						try { System.Diagnostics.Process.Start( this.m_ctrlOutputFolder.Text ); }
							catch {}
					}
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}

			/// <summary>
			/// Adds each deposition by display name and checks it. Because items are plain names,
			/// GetDeposition can only map them back by name.
			/// </summary>
			private void FillDepositions()
			{
				int				iID				= 0;
			
				try
				{
					if(m_ctrlDepositions != null && ! m_ctrlDepositions.IsDisposed)
					{
						m_ctrlDepositions.Items.Clear();
						if(m_cxDepositions != null && m_cxDepositions.Count > 0)
						{
							foreach(CCxL1Record cxDeposition in m_cxDepositions)
							{
								// Add returns the new index; only a valid index is checked.
								if((iID = m_ctrlDepositions.Items.Add(cxDeposition.GetName())) >= 0)
									m_ctrlDepositions.SetItemCheckState(iID, CheckState.Checked);
							}
						}
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "FillDepositions", m_errFormatter.Message(EF_FILL_DEPOSITIONS_EX), Exc);
				}
			}

			/// <summary>
			/// Maps a list index back to its record by comparing names, so two depositions with the
			/// same name both resolve to the first one. An index outside the list returns null.
			/// </summary>
			private CCxL1Record GetDeposition(int iListBoxIndex)
			{
				CCxL1Record cxDesignation			= null;
				string strSelection					= "";
			
				try
				{
					if(m_ctrlDepositions != null && ! m_ctrlDepositions.IsDisposed)
					{
						if(iListBoxIndex >= 0 && iListBoxIndex < m_ctrlDepositions.Items.Count)
						{
							strSelection = m_ctrlDepositions.Items[iListBoxIndex].ToString();
							foreach(CCxL1Record cxLooper in m_cxDepositions)
							{
								if(cxLooper.GetName() == strSelection)
								{
									cxDesignation = cxLooper;
									break;
								}
							}
						}
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "GetDeposition", m_errFormatter.Message(EF_GET_DEPOSITION_EX, iListBoxIndex), Exc);
				}
				return cxDesignation;
			}

			/// <summary>
			/// Lists every style by display name, then selects the saved style, else Standard, else
			/// the first entry.
			/// </summary>
			private void FillStyles()
			{
				int				iIndex		= 0;

				try
				{
					if(m_ctrlStyles != null && !m_ctrlStyles.IsDisposed)
					{
						m_ctrlStyles.Items.Clear();
						foreach(EOCTranscriptReportStyles eStyle in Enum.GetValues(typeof(EOCTranscriptReportStyles)))
							m_ctrlStyles.Items.Add(ToString(eStyle));

						// FindStringExact returns -1 when the text is absent, which triggers the
						// fallback to Standard.
						if((iIndex = m_ctrlStyles.FindStringExact(ToString(m_reportOptions.Style))) < 0 )
							iIndex = m_ctrlStyles.FindStringExact(ToString(EOCTranscriptReportStyles.Standard));
						if(iIndex >= 0)
							m_ctrlStyles.SelectedIndex = iIndex;
						else m_ctrlStyles.SelectedIndex = 0;
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "FillStyles", m_errFormatter.Message(EF_FILL_STYLES_EX), Exc);
				}
			}

			/// <summary>
			/// Reverses the display-name mapping to store the selected style; with no selection or
			/// no matching name it warns and returns false, which stops Exchange.
			/// </summary>
			private bool SetStyle()
			{
				bool bSet		= false;

				try
				{
					if(m_ctrlStyles != null && m_ctrlStyles.SelectedItem != null)
					{
						foreach(EOCTranscriptReportStyles eStyle in Enum.GetValues(typeof(EOCTranscriptReportStyles)))
						{
							if(ToString(eStyle) == m_ctrlStyles.SelectedItem.ToString())
							{
								m_reportOptions.Style = eStyle;
								bSet = true;
								break;
							}
						}
					}
					if(!bSet)
						Warn("Unable to determine the style to be used for the report.");
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "SetStyle", m_errFormatter.Message(EF_SET_STYLE_EX), Exc);
				}
				return bSet;
			}

			/// <summary>
			/// SetStyle matches on these strings, so every style needs a distinct display name;
			/// styles without an entry fall back to the enum name.
			/// </summary>
			private string ToString(EOCTranscriptReportStyles eStyle)
			{
				string strResult	= "";

				if(eStyle == EOCTranscriptReportStyles.Condensed)
					strResult = "Condensed - Horizontal";
				else if(eStyle == EOCTranscriptReportStyles.CondensedVertical)
					strResult = "Condensed - Vertical";
				else if(eStyle == EOCTranscriptReportStyles.Standard)
					strResult = "Standard";
				else strResult = eStyle.ToString();
				return strResult;
			}

			/// <summary>
			/// Builds a report for one group and saves it, then converts the saved file to PDF. It
			/// returns false for a group with no owner record or sources, or when no transcript
			/// could be built.
			/// </summary>
			private bool Generate(COCObject reportGroup)
			{
				CRGTranscript transcriptReport	= null;
				CRETranscript transcript		= null;
				string strFileSpec				= "";
				bool bGenerated					= false;

				try
				{
					if(reportGroup != null && reportGroup.IL1Record != null && reportGroup.SourceObjects.Count > 0)
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						// Reset per group so one report's total time does not carry into the next.
						m_dTotalDuration = 0;

						// initialize cover page
						transcriptReport = new CRGTranscript();
						transcriptReport.Style			= m_reportOptions.Style;
						transcriptReport.ReportSettings = m_reportOptions;
						// Presentation groups use the name as the cover title, or the media id
						// when the name is empty; deposition-only groups get an empty title and
						// just the id.
						if(reportGroup.IL1Record.GetMediaType() == EOCMediaTypes.Presentation)
						{
							if(reportGroup.IL1Record.GetName().Length > 0)
								transcriptReport.CoverTitle			= reportGroup.IL1Record.GetName();
							else transcriptReport.CoverTitle		= reportGroup.IL1Record.GetMediaId();
							transcriptReport.CoverId				= reportGroup.IL1Record.GetMediaId();
						}
						else
						{
							transcriptReport.CoverTitle = "";
							transcriptReport.CoverId = reportGroup.IL1Record.GetMediaId();
						}

						// Highlighters are loaded before the transcripts so CreateTranscript can
						// find them by id and add scene durations to them.
						transcriptReport.Highlighters.Fill(m_caseDatabase.CxHighlighters);

						foreach(COCObject sourcePair in reportGroup.SourceObjects)
						{
							if((transcript = CreateTranscript(transcriptReport, sourcePair)) != null)
								transcriptReport.Transcripts.Add(transcript);
						}
						if(transcriptReport != null && transcriptReport.Transcripts.Count > 0)
						{
							// Times appear only when some designated scene had a positive rounded
							// duration; deposition-only groups never add any.
							if(m_dTotalDuration > 0)
							{
								// add color key highlighter referencing
									foreach(CREHighlighter highlighter in transcriptReport.Highlighters)
								{
									if(highlighter.Duration > 0)
										transcriptReport.Times.Add(new CRETime(highlighter.Description, COCHelper.SecondsToString(highlighter.Duration,0), highlighter.Number));
								}
								transcriptReport.Times.Add(new CRETime( "Total Time",
																		COCHelper.SecondsToString(m_dTotalDuration, 0),
																		-1));
							}
							strFileSpec = GetFileSpec((CCxL1Record)(reportGroup.IL1Record));
							if(transcriptReport.Save( strFileSpec))
							{
								// The PDF layout comes from the style through GetPDFType; a failed
								// save skips conversion and leaves bGenerated false.
								bGenerated = CreatePDFReport(strFileSpec, GetPDFType(m_reportOptions.Style));
							}
						}
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "Generate", m_errFormatter.Message(EF_GENERATE_EX), Exc);
				}
				finally
				{
					// The wait cursor is restored even when generation throws.
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
				return bGenerated;
			}
		
			/// <summary>
			/// Loads the deposition's XML transcript and, for pairs owned by a presentation, marks
			/// each designated scene's page-line range with its highlighter. A null result means
			/// the transcript could not be loaded or an error was reported.
			/// </summary>
			private CRETranscript CreateTranscript(CRGTranscript transcriptReport, COCObject sourcePair)
			{
				CRETranscript result							= null;
				RENLAREL.OblaRo.CSLib.Xml.COCXmlDeposition transcript	= null;
				CCxL2Record cxScene								= null;
				CCxL3Record cxSceneSource						= null;
				CREHighlighter highlighter						= null;
				double dDuration								= 0;

				try
				{
					transcript = m_caseDatabase.GetXmlDeposition((CCxL1Record)sourcePair.Owner1, false, true);
					if(transcript != null)
					{
						// The transcript's ID is set from the deposition's media id, and the
						// deponent name is replaced only when the record has a non-empty name.
						transcript.ID = ((CCxL1Record)sourcePair.Owner1).MediaId;
						if(((CCxL1Record)sourcePair.Owner1).Name.Length > 0)
							transcript.SetDeponentName(((CCxL1Record)sourcePair.Owner1).Name);
						result = new CRETranscript(transcript);
					}
					if(result != null && sourcePair.MediaType == EOCMediaTypes.Presentation)
					{
						foreach(COCObject objScene in sourcePair.SourceObjects)
						{
							cxScene	= (CCxL2Record)(objScene.GetMediaRecord());
							if(cxScene != null && cxScene.CxSource != null && cxScene.CxSource.MediaType == EOCMediaTypes.Designation)
							{
								cxSceneSource = (CCxL3Record)(cxScene.CxSource);
								// Durations are rounded to whole seconds before summing, so scenes
								// of 12.6 s and 7.4 s add 13 + 7 = 20.
								dDuration = Math.Round(cxScene.GetDuration());
								if(dDuration > 0)
									m_dTotalDuration += dDuration;
								highlighter	= transcriptReport.Highlighters.Find(-1, cxSceneSource.CxLimit.HighlighterId);
								if(highlighter != null)
								{
									// Lines FirstPGLN through LastPGLN take the highlighter's
									// number, and a highlighter used by several scenes accumulates
									// all their durations.
									result.Lines.SetHighlighter(cxSceneSource.CxLimit.FirstPGLN, cxSceneSource.CxLimit.LastPGLN, highlighter.Number);
									highlighter.Duration += dDuration;
								}
							}
						}
					}
				}
				catch(Exception Exc)
				{
					m_sysEventTrigger.FireError(this, "CreateTranscript", m_errFormatter.Message(EF_CREATE_TRANSCRIPT_EX), Exc);
				}
				return result;
			}

			/// <summary>
			/// Standard maps to the standard PDF, CondensedVertical to the condensed type, and
			/// Condensed or any other style to the proper-layout condensed type.
			/// </summary>
			private OCPDFReport.PDFType GetPDFType(EOCTranscriptReportStyles eStyle)
			{
				OCPDFReport.PDFType ePDFType = OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT;

				if(eStyle == EOCTranscriptReportStyles.Standard)
					ePDFType = OCPDFReport.PDFType.TRANSCRIPT_STANDARD;
				else if(eStyle == EOCTranscriptReportStyles.CondensedVertical)
					ePDFType = OCPDFReport.PDFType.TRANSCRIPT_CONDENSED;
				else ePDFType = OCPDFReport.PDFType.TRANSCRIPT_CONDENSED_PROPER_LAYOUT;
				return ePDFType;
			}

		#endregion Private Methods
	}
}
