/*
 * Collects print options in a fixed dialog, turns the selected media and notebooks into a flat
 * list of case records, and sends each record to a hidden printer ActiveX control as a string of
 * KEY=value pairs joined by '~'. Initialize must run after the application settings and the case
 * data are assigned. It takes the saved printer settings, fills the substitution and font-size
 * lists, moves any saved text fields aside and starts the control, which lists the templates.
 * OnLoad then copies the settings into the controls and lists the printers through the control's
 * First/Next events. On OK, ExchangeOptions(false) writes the controls back into the shared
 * COCPrinterSettings, SetAxProps pushes them to the control, and PrintSelections queues the
 * records and prints them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Boxes;

namespace RENLAREL.OblaRo.Views
{
	/// <summary>
	/// User interface class for collecting all input needed to print a given set of media, notebooks, etc.
	/// </summary>
	/// <remarks>
	/// The class uses the printer ActiveX control to generate printed output.
	/// </remarks>
	public class CFPrinter : CFOCBase
	{
		#region ======================= Constants ============================

		/// <summary>
		/// The name of the template definition file.
		/// </summary>
        public const string OCPRINTER_SETTINGS_FILENAME = "oblaro_printer.xml";

        /// <summary>
		/// The zero based index of the name field within the printer control's priority.
		/// </summary>
		private const int OCPRINTER_DATA_INDEX_NAME				= 0;

		/// <summary>
		/// The zero based index of the barcode field within the printer control's priority.
		/// </summary>
		private const int OCPRINTER_DATA_INDEX_BARCODE			= 1;

		/// <summary>
		/// The zero based index of the graphic field within the printer control's priority.
		/// </summary>
		private const int OCPRINTER_DATA_INDEX_GRAPHIC			= 2;

		/// <summary>
		/// The zero based index of the page numbers field within the printer control's priority.
		/// </summary>
		private const int OCPRINTER_DATA_INDEX_PAGENUM			= 3;

		/// <summary>
		/// The zero based index of the source barcode (source ID) field within the printer control's priority.
		/// </summary>
		private const int OCPRINTER_DATA_INDEX_SOURCE_BARCODE	= 4;

		/// <summary>
		/// When applied to the printer job flags, allows copies to be output collated, if selected.
		/// </summary>
        private const int OCPRINTER_FLAG_COLLATE                = 0x0001;

		/// <summary>
		/// When applied to the printer job flags, causes the full file path to be included in the output.
		/// </summary>
		private const int OCPRINTER_FLAG_INCLUDE_PATH			= 0x0002;

		/// <summary>
		/// When applied to the printer job flags, causes the total page count to be included in the output.
		/// </summary>
        private const int OCPRINTER_FLAG_INCLUDE_PAGE_TOTAL     = 0x0004;

		/// <summary>
		/// When applied to the printer job flags, causes each cell that is output in a text-only template to be
		/// enclosed in a border.
		/// </summary>
        private const int OCPRINTER_FLAG_PRINT_CELL_BORDER      = 0x0008;

		/// <summary>
		/// When applied to the printer job flags, causes the output to be rotated to landscape orientation, if
		/// the source media is also in landscape orientation.
		/// </summary>
        private const int OCPRINTER_FLAG_ROTATE_LANDSCAPE		= 0x0010;

		/// <summary>
		/// When applied to the printer job flags, causes slip sheets to be printed after all media with the same
		/// job name (i.e., barcode).
		/// </summary>
        private const int OCPRINTER_FLAG_PRINT_SLIP_SHEETS		= 0x0020;

        /// <summary>
        /// When applied to the printer job flags, causes any annotation callouts to be printed in conjunction
        /// with the source media.
        /// </summary>
        private const int OCPRINTER_FLAG_PRINT_CALLOUTS         = 0x0040;

        /// <summary>
        /// When applied to the printer job flags, instructs the printer control to surround any annotation
        /// callouts with a thin gray border.
        /// </summary>
        private const int OCPRINTER_FLAG_PRINT_CALLOUT_BORDERS  = 0x0080;

		/// <summary>
		/// When applied to the data fields mask, indicates that the name field should be printed.
		/// </summary>
		private const int DATA_FIELDS_MASK_NAME					= 0x0001;

		/// <summary>
		/// When applied to the data fields mask, indicates that the barcode field should be printed.
		/// </summary>
		private const int DATA_FIELDS_MASK_BARCODE				= 0x0002;

		/// <summary>
		/// When applied to the data fields mask, indicates that the graphic field should be printed.
		/// </summary>
		private const int DATA_FIELDS_MASK_GRAPHIC				= 0x0004;

		/// <summary>
		/// When applied to the data fields mask, indicates that the source barcode (source ID) field should be
		/// printed.
		/// </summary>
		private const int DATA_FIELDS_MASK_SOURCE_BARCODE		= 0x0008;

		/// <summary>
		/// When applied to the column selection flags, indicates that the page numbers field should be printed.
		/// </summary>
		private const int DATA_FIELDS_MASK_PAGENUM				= 0x0010;

		/// <summary>
		/// When applied to the split screen flags value, indicates whether the "linked" media should be positioned to
		/// the right or left of the media which it is linked to.
		/// </summary>
		private const int SPLIT_SCREEN_FLAG_RIGHT				= 0x0001;

		/// <summary>
		/// When applied to the split screen flags value, indicates whether the "linked" media should be positioned in a
		/// horizontal or vertical orientation.
		/// </summary>
		private const int SPLIT_SCREEN_FLAG_HORIZONTAL			= 0x0002;

		/// <summary>
		/// Zero-based index into the list of font sizes, representing the size to be used to format a text label as "large".
		/// </summary>
		private const int FONT_SIZE_LARGE				= 0;

		/// <summary>
		/// Zero-based index into the list of font sizes, representing the size to be used to format a text label as "medium".
		/// </summary>
		private const int FONT_SIZE_MEDIUM				= 1;

		/// <summary>
		/// Zero-based index into the list of font sizes, representing the size to be used to format a text label as "small".
		/// </summary>
		private const int FONT_SIZE_SMALL				= 2;

		/// <summary>
		/// Zero-based index into the list of font sizes, representing the size to be used to format a text label as "tiny".
		/// </summary>
		private const int FONT_SIZE_TINY				= 3;

		/// <summary>
		/// The "place holder" text to be used to represent a substituted case name in a printing template.
		/// </summary>
		private const string TEXT_SUBSTITUTION_CASE_NAME				= "<caseName>";

		/// <summary>
		/// The "place holder" text to be used to represent a substituted print date in a printing template.
		/// </summary>
		private const string TEXT_SUBSTITUTION_DATE			= "<date>";

		/// <summary>
		/// The "place holder" text to be used to represent a substituted print time in a printing template.
		/// </summary>
		private const string TEXT_SUBSTITUTION_TIME			= "<time>";

		/// <summary>
		/// The "place holder" text to be used to represent a substituted print date/time stamp in a printing template.
		/// </summary>
		private const string TEXT_SUBSTITUTION_DATE_TIME		= "<dateTime>";

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_FILL_PRINTERS_EX						= 8;

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_FILL_TEXT_FIELDS_EX					= 9;

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_FILL_FONT_SIZES_EX						= 10;

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_FILL_TEXT_SUBSTITUTIONS_EX				= 11;

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_ADD_MEDIA_TO_QUEUE_EX					= 12;

		/// <summary>
		/// An error code passed to FormatErrorMessage() to obtain the corresponding error message
		/// </summary>
		private const int EF_ADD_NOTEBOOK_TO_QUEUE_EX				= 13;

		#endregion

		#region ======================= Data Objects =========================

		/// <summary>
		/// Container of the designer generated components
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// The printer ActiveX control
		/// </summary>
		private Axoc_printerLib.AxOCPrinter m_axOCPrinter;

		/// <summary>
		/// Group box encapsulating controls used to select the printing device for the operation
		/// </summary>
		private System.Windows.Forms.GroupBox m_ctrlPrinterGroup;

		/// <summary>
		/// Button which closes the dialog in a cancel state
		/// </summary>
		private System.Windows.Forms.Button m_ctrlDone;

		/// <summary>
		/// Button which closes the dialog and causes the print operation to take place
		/// </summary>
		private System.Windows.Forms.Button m_ctrlPrint;

		/// <summary>
		/// Selections made to determine which media and notebooks are to be printed
		/// </summary>
		private COCObjects m_userSelections;

		/// <summary>
		/// Object which provides access to the database which houses the current case information.
		/// </summary>
		private COCCaseDatabase m_caseDatabase;

		/// <summary>
		/// Group box encapsulating controls used to select optional printing preferences
		/// </summary>
		private System.Windows.Forms.GroupBox m_ctrlOptionsGroup;

		/// <summary>
		/// Group box encapsulating text fields which may be inserted into a template at run-time
		/// </summary>
		private System.Windows.Forms.GroupBox m_ctrlTemplateGroup;

		/// <summary>
		/// Group box encapsulating controls used to modify a "custom" text field for a template
		/// </summary>
		private System.Windows.Forms.GroupBox m_ctrlCustomTextGroup;

		/// <summary>
		/// Label which designates the copies input control
		/// </summary>
		private System.Windows.Forms.Label m_ctrlCopiesLabel;

		/// <summary>
		/// Text input control which allows selection of the number of copies to be printed
		/// </summary>
		private System.Windows.Forms.TextBox m_ctrlCopies;

		/// <summary>
		/// Check-box used to set or clear the printer "collate" capability
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlCollate;

		/// <summary>
		/// The print settings object to be used when printing
		/// </summary>
		private COCPrinterSettings m_printerSettings;

		/// <summary>
		/// Combo-box containing list of installed printers
		/// </summary>
		private System.Windows.Forms.ComboBox m_ctrlPrinters;

		/// <summary>
		/// Check-box to be used when printing double-sided paper
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlDoubleSided;

		/// <summary>
		/// Check box which allows slip sheets to be printed
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlSlipSheets;

		/// <summary>
		/// Check-box to cause sub-notebooks to be included in the output
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlIncludeSubNotebooks;

		/// <summary>
		/// Check-box used to enable or disable the print-landscape-properly option
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlRotateLandscape;
		
		/// <summary>
		/// Check Box to cause annotation callouts to also be printed
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlAlsoTreatments;

		/// <summary>
		/// Check-box to cause only the first page of multi-page documents to be printed
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlOnlyFirstPage;
		
		/// <summary>
		/// Check-box to cause only annotation callouts to be printed
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlOnlyTreatments;

		/// <summary>
		/// Check-box allowing the source ID field to be printed, if the current template provides for it
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlFieldSourceID;

		/// <summary>
		/// Check-box allowing the page ID field to be printed, if the current template provides for it
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlFieldPageID;

		/// <summary>
		/// Check-box allowing the page number field to be printed, if the current template provides for it
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlFieldPageNumbers;

		/// <summary>
		/// Check-box allowing the name field to be printed, if the current template provides for it
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlFieldName;

		/// <summary>
		/// Check-box allowing the barcode field to be printed, if the current template provides for it
		/// </summary>
		private System.Windows.Forms.CheckBox m_ctrlFieldBarcode;

		/// <summary>
		/// List of selectable printing templates
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.ListBox">ListBox</see> instance</value>
		private System.Windows.Forms.ListBox m_ctrlTemplates;

		/// <summary>
		/// List of predefined text substitutions
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.ComboBox">ComboBox</see> instance</value>
		private System.Windows.Forms.ComboBox m_ctrlTextSubstitutions;

		/// <summary>
		/// The text to use when formatting a "custom" text label to be applied to the current template
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.TextBox">TextBox</see> instance</value>
		private System.Windows.Forms.TextBox m_ctrlCustomText;

		/// <summary>
		/// Text label indicating the purpose of the text substitutions control
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.Label">Label</see> instance</value>
		private System.Windows.Forms.Label m_ctrlSubstitutionsLabel;

		/// <summary>
		/// Button used to invoke a dialog setting printer specific settings
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.Button">Button</see> instance</value>
		private System.Windows.Forms.Button m_ctrlPrinterProperties;

		/// <summary>
		/// User-interface control indicating the current font size to be applied to any printed text
		/// </summary>
		/// <value>A <see cref="System.Windows.Forms.ListBox">ListBox</see> instance</value>
		private System.Windows.Forms.ListBox m_ctrlFontSizes;

		/// <summary>
		/// Whether or not we have been initialized
		/// </summary>
		/// <value><i>true</i> if we have been initialized, <i>false</i> if not</value>
		private bool m_bInitialized = false;

        /// <summary>
        /// Set of case records, ordered sequentially by a running display order
        /// </summary>
        private CCxCaseRecords m_caseRecords = new CCxCaseRecords();

		/// <summary>
		/// A list of the installed text fields supported on the current template
		/// </summary>
		/// <value>A user-interface <see cref="System.Windows.Forms.CheckedListBox">CheckedListBox</see> instance</value>
		private System.Windows.Forms.CheckedListBox m_ctrlTextFieldsList;

		/// <summary>
		/// The text field which is current with respect to the template
		/// </summary>
		/// <value>A COCPrinterField instance</value>
		private COCPrinterField m_textField;

		/// <summary>
		/// The initial text fields from the template prior to our printing
		/// </summary>
		/// <value>A COCPrinterFields instance</value>
		private COCPrinterFields m_initialTextFields;

        /// <summary>
        /// The project name to be printed as the "JobName" for the request, if only one
        /// case record is being printed as a background.
        /// </summary>
        private string m_strJobName = "";

        #endregion

		#region ====================== Object Construction / Destruction ======

		/// <summary>
		/// Standard constructor for the CFPrinter class.
		/// </summary>
		/// <remarks>
		/// No special processing is performed, other than to call InitializeComponent().
		/// </remarks>
		public CFPrinter()
		{	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// This function is used to initialize the class after the components have been initially constructed.
		/// </summary>
		/// <remarks>
		/// Data passed in as a "references" (e.g., COCBoxes object) has not been set at the time of construction.
		/// Hence, Initialize() should be called after the data has been passed in to do any formatting which requires
		/// actual data.
		/// </remarks>
		public bool Initialize()
		{
			// The printer settings reference comes from the application settings held by the base
			// class. Without application settings m_printerSettings stays unset, Initialize
			// returns false and OnLoad later leaves the OK button disabled.
			if (m_appSettings != null)
				m_printerSettings = m_appSettings.PrinterSettings;

			// Every later step needs both the settings object and the ActiveX control. If either
			// is missing, m_bInitialized keeps its false value.
			if (m_printerSettings != null && m_axOCPrinter != null)
			{
				// Both lists are filled before InitAxPrinter runs. Its template listing selects a
				// template, and the change handler goes through FillTextFields and
				// OnTextFieldChanged into SetFontSizeSelection, which only selects a size when the
				// font list already has items.
				FillTextSubstitutions();
				FillFontSizes();

				//	Remember any initial fields for this template so that we may re-establish them on the screen, in
				//	the context of this case, when we are finished.
				if (m_printerSettings.TextFields.Count > 0)
				{
					// The saved fields are copied into a separate collection and the shared one is
					// emptied. As the control lists the template's fields, OnAxFirstTextField and
					// OnAxNextTextField look each one up here by id and name and reuse the saved
					// object, so the user's earlier text, print flag and font size carry over.
					m_initialTextFields = new COCPrinterFields();
					foreach(COCPrinterField textField in m_printerSettings.TextFields)
						m_initialTextFields.Add(textField);

					//	Now clear'em out so that any case specific fields will be adding in place
					m_printerSettings.TextFields.Clear();
				}

				//	Assume that most of the user interface has been established, so now it is time to
				//	initialize the Printer control
				m_bInitialized = InitAxPrinter();
			}

			// True only when InitAxPrinter assigned the settings file, initialized the control and
			// FillTemplates found and selected at least one template.
			return m_bInitialized;

		}

		/// <summary>
		/// Called by the framework to clean up any resources being used.
		/// </summary>
		/// <param name="disposing"><i>true</i> if managed code resources are to be destroyed, and <i>false</i> if
		/// only unmanaged resources (such as window handles) are to be destroyed.</param>
		protected override void Dispose( bool disposing )
		{
			// On the managed path only the components container is disposed here, and the base
			// Form's Dispose then runs in both cases.
			if(disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

        #region ====================== Message Handling ======================

		/// <summary>
		/// Called by the framework when the dialog is being loaded, and before it is being displayed.
		/// </summary>
		/// <remarks>
		/// Allows us to do any initialization of the user interface that may be required before it is
		/// actually displayed.
		/// </remarks>
		/// <param name="e">Arguments for the message, ignored by this implementation.</param>
		protected override void OnLoad( EventArgs e )
		{
			// bResult stays false unless the settings exist, Initialize succeeded and FillPrinters
			// found and selected a printer. The OK button is enabled only in that case.
			bool bResult = false;

			// Let any base classes process first of all, if they are so inclined.
			base.OnLoad(e);

			if ((m_printerSettings != null) && m_bInitialized)
			{
				// Copies the saved options into the check boxes and the copies box, and runs the
				// click handlers so that the dependent boxes get the matching enabled state before
				// the dialog is shown.
				ExchangeOptions(true);
				// FillPrinters picks the saved printer, else the system default, else the first
				// entry. It returns false when the control's listing fails, when no printers exist
				// or when an exception is raised.
				bResult = FillPrinters();
			}

			//	Since one important aspect to affecting the printing is the selection of a printer,
			//	make sure we have one, and disable printing if we don't.
			if (!bResult)
				m_ctrlPrint.Enabled = false;
			else
				m_ctrlPrint.Enabled = true;
		}

		#endregion

		#region ====================== Event Sink Handling ===================

		/// <summary>
		/// Fills the COCFormatter object with the strings necessary to format errors for this class.
		/// </summary>
		/// <remarks>
		/// This class overrides the implementation of the base class to create a fully formatted COCFormatter
		/// object.
		/// </remarks>
		protected override void FillFormatter()
		{
			// Don't do anything if base class hasn't created the formatter.
			if (m_errFormatter == null)
				return;

			// Don't do anything if the base class hasn't initialized the collection
			if (m_errFormatter.FormatStrings == null)
				return;

			// Allow the base class to set up its own error messages first.
			base.FillFormatter();

			// Add strings to construct error messages for this class.
			m_errFormatter.FormatStrings.Add("Exception raised while filling the list of printers");					
			// Each message pairs with one EF_ constant by the order it is added, running from
			// EF_FILL_PRINTERS_EX to EF_ADD_NOTEBOOK_TO_QUEUE_EX. Inserting or reordering a line
			// shifts every later message to the wrong code.
			m_errFormatter.FormatStrings.Add("Exception raised while filling the list of text fields");					
			m_errFormatter.FormatStrings.Add("Exception raised while filling the list of font sizes");					
			m_errFormatter.FormatStrings.Add("Exception raised while filling the list of text substitutions");
			// The caller fills %1: AddToQueue passes the record's barcode for this message and the
			// notebook's name for the next one.
			m_errFormatter.FormatStrings.Add("Exception raised while adding media to the print queue: barcode = %1");					
			m_errFormatter.FormatStrings.Add("Exception raised while adding a notebook to the print queue: name = %1");					
		}

		#endregion

		#region ====================== Printing methods ======================

		/// <summary>
		/// Called internally to perform the actual printing, given the current selections.
		/// </summary>
		private bool PrintSelections()
		{
			bool bOk = false;

			// Queueing must succeed and must leave at least one case record before anything is
			// sent. When every selection expands to nothing, for example a notebook with no media
			// or an association inside a presentation, the user sees the information message and
			// gets a false result, so the dialog stays open.
			if ((m_userSelections != null) && (m_userSelections.Count > 0) && QueueSelections())
			{
				if (m_caseRecords.Count > 0)
					bOk = PrintQueue();
				else
					MessageBox.Show("No print media found among the current selections", "",
									MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			return bOk;
		}

		/// <summary>
		/// Called internally to send the current print queue to the print driver
		/// </summary>
		private bool PrintQueue()
		{
			string surl = "";
			string strCurrentJobName = "";
			ArrayList printerJobs = null;
			CPrinterJob printerJob = null;
			bool bOk = true;

			//	Bail out if we weren't passed a collection
			if (m_caseRecords == null)
				return false;

			//	Bail out if no entries can be found in the collection.
			if (m_caseRecords.Count == 0)
				return false;

			//	See if we are supposed to print one "job" per case record.  If we are, put them into that
			//	form.  Otherwise, leave them as they are.
			if (m_printerSettings.DoubleSided)
			{
				// When the "New job per document" box is on (stored as DoubleSided), neighbouring
				// records that share a media id are grouped into one CPrinterJob named after that
				// id. Only adjacent records group: ids A, A, B, A give three jobs named A, B and
				// A, because each id is compared only with the previous record's id.
				printerJobs = new ArrayList();
				foreach(CCxCaseRecord caseRecord in m_caseRecords)
				{
					// The null check opens the first job. After that a new job starts whenever the
					// media id differs from the one before it.
					if (printerJob == null || string.Compare(caseRecord.GetMediaId(), strCurrentJobName) != 0)
					{
						printerJob = new CPrinterJob();
						printerJob.Name = caseRecord.GetMediaId();
						printerJobs.Add(printerJob);
						strCurrentJobName = caseRecord.GetMediaId();
					}

					// Records that GetAxString cannot describe come back as an empty string and
					// are left out of the job.
					surl = GetAxString(caseRecord);
					if (surl.Length > 0)
						printerJob.Add(surl);
				}

				//	Now iterate through the printer jobs and send each to the print driver, multiple times if
				//	multiple copies are desired.
				for (int iCopy = 1; iCopy <= m_printerSettings.Copies; iCopy++)
				{
					// Copies come from repeating the whole set of jobs in the outer loop: with 2
					// copies and jobs A and B, the control prints A, B, A, B. SetAxProps has
					// already set the control's own copy count to 1 in this mode. A non-zero Print
					// result makes the method return false, but the remaining jobs and copies are
					// still sent.
					foreach(CPrinterJob printJob in printerJobs)
					{
						//	Post the next job to the buffer and print it
						m_axOCPrinter.ClearQueue();
						// Each job clears the control's queue first so entries from the previous
						// job are not printed again. The job's media id becomes the control's job
						// name.
						m_axOCPrinter.JobName = printJob.Name;
						foreach(string strURL in printJob)
							m_axOCPrinter.AddQueue(strURL);

						//	We'll return true only if we were able to print all jobs
						if (m_axOCPrinter.Print() != 0)
							bOk = false;
					}
				}

			}
			else
			{
				//	A job is just everything
				m_axOCPrinter.ClearQueue();
				// Everything goes out as a single job. Its name is the barcode or notebook name
				// that QueueSelections stored when exactly one item was selected, and empty
				// otherwise.
				m_axOCPrinter.JobName = m_strJobName;
				foreach(CCxCaseRecord caseRecord in m_caseRecords)
				{
					surl = GetAxString(caseRecord);
					if (surl.Length > 0)
						m_axOCPrinter.AddQueue(surl);
				}

				// Print returns 0 when it succeeds. In this mode copies are left to the control,
				// whose count SetAxProps took from the settings.
				bOk = (m_axOCPrinter.Print() == 0);
			}

			return bOk;
		}

		/// <summary>
		/// QueueSelections
		/// </summary>
		/// <remarks>
		/// Queues the currently selected media and notebooks for printing.
		/// </remarks>
		private bool QueueSelections()
		{
			bool bOk = true;

			if (m_userSelections == null)
				return false;

			if (m_userSelections.Count == 0)
				return false;

			// Clear out what is already queued
			m_caseRecords.Clear();

            // If only one selection, remember this as the JobName
            m_strJobName = "";
            // A single selection names the job: the barcode of its media record if it has one,
            // else its notebook's name. With several selections the name stays empty.
            if (m_userSelections.Count == 1)
            {
                if (m_userSelections[0].GetMediaRecord() != null)
                    m_strJobName = m_userSelections[0].GetMediaRecord().GetBarcode();
                else if (m_userSelections[0].INotebook != null)
                    m_strJobName = m_userSelections[0].INotebook.GetName();
            }

			// The casts choose the CCxCaseRecord or CCxNotebookRecord overload at compile time.
			// The loop stops at the first false result. The records queued so far stay in
			// m_caseRecords, but PrintSelections prints nothing because QueueSelections then
			// returns false.
			foreach(COCObject obj in m_userSelections)
			{
				// A selection with neither a level-one record nor a notebook is passed over and
				// leaves bOk as it was.
				if (obj.IL1Record != null)
					bOk = AddToQueue((CCxCaseRecord) obj.GetMediaRecord());
				else if (obj.INotebook != null)
					bOk = AddToQueue((CCxNotebookRecord) obj.INotebook);

				//	If user cancels or any operation fails, then bail out early.
				if (!bOk)
					break;
			}

			return bOk;
		}

		/// <summary>
		/// AddToQueue
		/// </summary>
		/// <remarks>
		/// Recursively adds the specified media record, and, if it is a container record, its children to
		/// the print queue.
		/// </remarks>
		/// <param name="caseRecord">A single media record, or <i>null</i>.</param>
		private bool AddToQueue(CCxCaseRecord caseRecord)
		{
			CCxL1Record l1Record = null;
			CCxL2Record l2Record = null;
			bool bOk = true;

			//	Bail out early if the record passed was null
			if (caseRecord == null)
				return true;

            //  Bail if this is a notebook
            if (caseRecord.MediaType == EOCMediaTypes.Unknown)
                return true;
            
            //	Based on the media type, put it on the queue appropriately
			try
			{
				// Dispatches on media type. Container types expand into their children, page-like
				// types are appended to m_caseRecords, and other types add nothing. Null records
				// and notebooks have already returned true above, so they never stop
				// QueueSelections.
				switch(caseRecord.MediaType)
				{
					// Bitmap, HTML and image records are level-one containers. Their level-two
					// children are loaded with Fill only when none are cached yet, and then each
					// child is queued recursively.
					case EOCMediaTypes.AudioVisual:
					case EOCMediaTypes.Document:
					case EOCMediaTypes.Presentation:
						//	This is a "L1 Collection" type of record, so queue up it's children recursively.
						l1Record = (CCxL1Record) caseRecord;
						if (l1Record.CxL2Records == null || l1Record.CxL2Records.Count == 0)
							l1Record.Fill();
						// The count is checked again because Fill can still leave the list empty,
						// in which case the container adds nothing.
						if (l1Record.CxL2Records != null && l1Record.CxL2Records.Count > 0)
						{
							//	If we are not printing all pages for documents, then only print the first
							//	page.
							if (l1Record.MediaType == EOCMediaTypes.Document && m_printerSettings.OnlyFirstPage)
								AddToQueue(l1Record.CxL2Records[0]);
							else
							{
								// The first-page-only option applies to HTML containers alone;
								// bitmap and image containers always queue every child. The
								// recursive results are ignored here: a child that fails reports
								// through its own catch while this call still returns true.
								foreach(CCxL2Record l2TempRecord in l1Record.CxL2Records)
									AddToQueue(l2TempRecord);
							}
						}
						break;

					// A transparency is queued as it stands.
					case EOCMediaTypes.Treatment:
						//	This is a "L2" type of media, so we can just add it to the queue.
						m_caseRecords.AddList(caseRecord);
						break;

					// A treatment queues itself. GetAxString later swaps in its source media when
					// it builds the control string.
					case EOCMediaTypes.Scene:
						//	Add ourselves to the queue.
						m_caseRecords.AddList(caseRecord);
						l2Record = (CCxL2Record) caseRecord;
						if (l2Record.GetSource() != null)
						{
							switch (l2Record.GetSource().MediaType)
							{
								case EOCMediaTypes.Clip:
									break;

								case EOCMediaTypes.Presentation:
									break;

								case EOCMediaTypes.Designation:
									break;
							}
						}

						break;

					// An association is queued unless the level-one record it belongs to is a
					// presentation. If the cast or the CxL1 lookup throws, the catch reports the
					// barcode and returns false.
					case EOCMediaTypes.Segment:

                        // Add the case Record only when its source is not a presentation
                        if (((CCxL2Record)caseRecord).CxL1.MediaType != EOCMediaTypes.Presentation)
                            m_caseRecords.AddList(caseRecord);

						break;

					// A text substitution is replaced by its source record, which is appended
					// directly with no further expansion. With no source, nothing is added.
					case EOCMediaTypes.Link:
						//	Add the source of the case Record, which will then be treated appropriately
						//	when it is printed.
						if (((CCxL4Record) caseRecord).GetSource() != null)
							m_caseRecords.AddList(((CCxL4Record) caseRecord).GetSource());

						break;

					// For a dissection, the record itself is skipped when only annotations are
					// wanted. Its level-three children are filled if none are cached, and queued,
					// when either annotation option is on. With include-annotations on and
					// only-annotations off, the page comes first and then its annotations; with
					// both on, only the annotations are queued.
					case EOCMediaTypes.Page:
						//	Add ourselves unless only treatments are to be printed, and
						//	our treatments only if we've been told to.
						if (!m_printerSettings.OnlyTreatments)
							m_caseRecords.AddList(caseRecord);
						if (m_printerSettings.AlsoTreatments || m_printerSettings.OnlyTreatments)
						{
							l2Record = (CCxL2Record) caseRecord;
							if (l2Record.CxL3Records == null || l2Record.CxL3Records.Count == 0)
								l2Record.Fill();
							// If Fill leaves CxL3Records null, the foreach throws and the catch
							// reports this record's barcode.
							foreach(CCxL3Record l3Record in l2Record.CxL3Records)
								AddToQueue(l3Record);
						}
						break;

				}
			}
			catch (Exception ex)
			{
				// Any exception while expanding or casting is reported with this record's barcode.
				// The false result makes QueueSelections stop.
				m_sysEventTrigger.FireError(this, "AddToQueue",
					m_errFormatter.Message(EF_ADD_MEDIA_TO_QUEUE_EX, caseRecord.GetBarcode()), ex);
				bOk = false;
			}
			return bOk;
		}

		/// <summary>
		/// AddToQueue
		/// </summary>
		/// <remarks>
		/// Recursively adds the specified notebook record, and its children to the print queue.
		/// </remarks>
		/// <param name="notebookRecord">A single notebook, or <i>null</i>.</param>
		private bool AddToQueue(CCxNotebookRecord notebookRecord)
		{
			bool bOk = false;

			if (notebookRecord == null)
				return false;

			//	Iterate through the notebook's children and add it's children and/or the sub-notebooks
			//	which it contains, as the user has requested .
			try
			{
				// Children are loaded only when none are cached. A null notebook returns false
				// above and so stops QueueSelections, whereas a null media record does not.
				if (notebookRecord.CxChildren == null || notebookRecord.CxChildren.Count == 0)
					notebookRecord.Fill();

				// Every child is typed as a notebook record. Media entries wrap a case record in
				// CxSource, which goes to the media overload. Other entries are sub-notebooks and
				// are entered only when SubNotebooks is set. For a notebook holding two media and
				// one sub-notebook, the pages are queued in child order, and the sub-notebook's
				// contents are queued at its position when the option is on.
				foreach(CCxNotebookRecord childNotebook in notebookRecord.CxChildren)
				{
					//	Only queue medias, since asking to queue a notebook which does not match our
					//	sub-notebook preference will be a no-op.
					if (childNotebook.IsMedia())
					{
						if (childNotebook.CxSource != null)
							AddToQueue(childNotebook.CxSource);
					}

					//	Queue sub-notebooks, but only if we've been asked to do so.
					else
					{
						if (m_printerSettings.SubNotebooks)
							AddToQueue(childNotebook);
					}
				}

				// True means the walk finished without an exception; the results of the recursive
				// calls are not looked at.
				bOk = true;
			}
			catch (Exception ex)
			{
				// Reports the failure with the notebook's name and leaves bOk false, so
				// QueueSelections stops.
				m_sysEventTrigger.FireError(this, "AddToQueue", 
											m_errFormatter.Message(EF_ADD_NOTEBOOK_TO_QUEUE_EX, 
											notebookRecord.Name), ex);
			}

			return bOk;
		}

		/// <summary>
		/// GetAxString
		/// </summary>
		/// <remarks>
		/// This method builds the URL-like string which the printer control uses to print.
		/// </remarks>
		/// <param name="caseRecord">The case record representing the media to be printed.</param>
		/// <returns>
		/// A string representing the media formatted as per the printer control's requirements.
		/// </returns>
		private string	GetAxString(CCxCaseRecord caseRecord)
		{
			// Builds one queue entry from a case record. Substitutions and treatments are first
			// resolved to the media behind them. The method then collects ids, display order, file
			// name, folder and page name according to the media level and type, and joins the
			// values as KEY=value pairs. An empty result means the record cannot be described, and
			// both callers skip it.
			CCxL1Record l1Record = null;
			CCxL2Record l2Record = null;
			CCxL3Record l3Record = null;
			string sret = "";
			string strPageName = "";
			string strName = "";
			string strID = "";
			string strBarcode = "";
			string strMediaType = "";
			string strFilePath = "";
			string strDisplayOrder = "";
			string strChildCount = "";
			string strTransparencyID = "";
			string strSplitScreenID = "";
			string strSplitScreenPath = "";
			string strText = "";
			string strParentID = "";
			string strGroup = "";
			int iSplitScreenFlags = 0;

			//	We don't actually want the text substitution media, but the actual media
			//	to which it refers to be printed.
			if (caseRecord.MediaType == EOCMediaTypes.Link)
			{
				// A text substitution is replaced by its source before anything is read, so the
				// group, barcode and display order all come from the source.
				caseRecord = ((CCxL4Record) caseRecord).GetSource();
				if (caseRecord == null)
					return "";
			}

			//	Assume that header information will be contained in our parent records, which we will
			//	take advantage of...
			if (caseRecord.GetMediaLevel() == EOCMediaLevels.L3 && m_printerSettings.IgnoreL3Id &&
				caseRecord.GetParent() != null)
				strGroup = caseRecord.GetParent().GetBarcode();
			else
				strGroup = caseRecord.GetBarcode();
			// For a level-three record with IgnoreL3Id set and a parent, strGroup is the parent's
			// barcode, so all pages of one parent share a group value; otherwise it is the
			// record's own barcode. These values are read before a treatment is swapped for its
			// source below, so a treatment keeps its own barcode, id and display order.
			strID = caseRecord.GetMediaId();
			strBarcode = caseRecord.GetBarcode();
			long lDisplayOrder;
			lDisplayOrder = caseRecord.GetDisplayOrder();
			strDisplayOrder = lDisplayOrder.ToString();
			// The child count is the parent's number of children. It is written only when a parent
			// exists; otherwise PC is left out.
			if (caseRecord.GetParent() != null)
				strChildCount = caseRecord.GetParent().GetChildCount().ToString();

			//	For treatments, provide the data to the actual source media, not the
			//	treatment wrapper itself...
			if (caseRecord.MediaType == EOCMediaTypes.Scene)
			{
				// From here on a treatment is described by its source media. SB carries the
				// source's barcode for page-like source types, or the group value for derived and
				// document sources. A missing source makes the whole entry empty.
				caseRecord = ((CCxL2Record) caseRecord).GetSource();
				if (caseRecord != null)
				{
					switch (caseRecord.MediaType)
					{
						case EOCMediaTypes.Document:
						case EOCMediaTypes.AudioVisual:
						case EOCMediaTypes.Page:
						case EOCMediaTypes.Segment:
						case EOCMediaTypes.Treatment:
							strParentID = caseRecord.GetBarcode();
							break;

						case EOCMediaTypes.Clip:
						case EOCMediaTypes.Designation:
							strParentID = strGroup;
							break;

						default:
							break;
					}
				}
				else
					return "";
			}

			//	Based on the media level, get the record and its ancestors
			switch (caseRecord.GetMediaLevel())
			{
				// Only level-two and level-three records can be printed. The ancestors come from
				// the record's own links, so the cases below can read names and file specs from
				// every level. Any other level returns an empty string.
				case EOCMediaLevels.L2:
					l2Record = (CCxL2Record) caseRecord;
					l1Record = l2Record.CxL1;
					break;

				case EOCMediaLevels.L3:
					l3Record = (CCxL3Record) caseRecord;
					l2Record = l3Record.CxL2;
					l1Record = l2Record.CxL1;
					break;

				default:
					return "";
			}

			//	Based on media type, extract the necessary additional information
			switch(caseRecord.MediaType)
			{
				// A dissection uses its level-two record. The file name and folder are split from
				// its own file spec, and the type code depends on Scanned.
				case EOCMediaTypes.Page:
					if (l2Record.Scanned)
						strMediaType = "S";
					else
						strMediaType = "G";
					strName = Path.GetFileName(l2Record.GetFileSpec());
					strFilePath = Path.GetDirectoryName(l2Record.GetFileSpec());
					//	Provide the name of the page, but if the page doesn't
					//	have a name, fall back to the name of the source media.
					if (l2Record.Name.Length > 0)
						strPageName = l2Record.Name;
					else
						strPageName = l1Record.Name;
					break;

				// A transparency takes its file name and folder from the database file spec of its
				// level-three record. TI carries the file spec of its level-two parent.
				case EOCMediaTypes.Treatment:
					if (l2Record.Scanned)
						strMediaType = "S";
					else
						strMediaType = "G";
					strName = Path.GetFileName(m_caseDatabase.GetFileSpec(l3Record));
					strFilePath = Path.GetDirectoryName(m_caseDatabase.GetFileSpec(l3Record));
					strTransparencyID = m_caseDatabase.GetFileSpec(l2Record);

					//	If this transparency is part of a "split screen" presentation.  If so, fill
					//	in the image ID, the file path, and the position flags neccessary to get the control
					//	to print it properly.
					if (l3Record.SplitScreen && l3Record.CxSplitScreen != null && l3Record.CxSplitScreen.GetParent() != null)
					{
						// Split-screen data is added only when the flag is set and the linked
						// record has a parent. PF combines the position bits: right and horizontal
						// both set give 1 | 2 = 3, right only gives 1, and neither gives 0, in
						// which case PF is omitted.
						strSplitScreenID = m_caseDatabase.GetFileSpec(l3Record.CxSplitScreen);
						strSplitScreenPath = m_caseDatabase.GetFileSpec(l3Record.CxSplitScreen.GetParent());
						if (l3Record.SplitRight)
							iSplitScreenFlags |= SPLIT_SCREEN_FLAG_RIGHT;
						if (l3Record.SplitHorizontal)
							iSplitScreenFlags |= SPLIT_SCREEN_FLAG_HORIZONTAL;
					}

					//	Provide the name of the page, but if the page doesn't
					//	have a name, fall back to the name of its parent, and if
					//	it doesn't have a parent, fall back on the name of the source media.
					if (l3Record.Name.Length > 0)
						strPageName = l3Record.Name;
					else if (l2Record.Name.Length > 0)
						strPageName = l2Record.Name;
					else
						strPageName = l1Record.Name;
					break;

				// An association uses the level-two file spec, and its page name falls back from
				// its own name to the source media's name.
				case EOCMediaTypes.Segment:
					strMediaType = "V";
					strName = Path.GetFileName(m_caseDatabase.GetFileSpec(l2Record));
					strFilePath = Path.GetDirectoryName(m_caseDatabase.GetFileSpec(l2Record));
					//	Provide the name of the page, but if the page doesn't
					//	have a name, fall back to the name of the source media.
					if (l2Record.Name.Length > 0)
						strPageName = l2Record.Name;
					else
						strPageName = l1Record.Name;
					break;

				// Derived pages point at the level-two file. The level-three name is used both as
				// DP text and as the preferred page name, which falls back through level two to
				// level one when empty.
				case EOCMediaTypes.Clip:
					strMediaType = "V";
					strName = Path.GetFileName(m_caseDatabase.GetFileSpec(l2Record));
					strFilePath = Path.GetDirectoryName(m_caseDatabase.GetFileSpec(l2Record));
					strText = l3Record.Name;
					if (l3Record.Name.Length > 0)
						strPageName = l3Record.Name;
					else if (l2Record.Name.Length > 0)
						strPageName = l2Record.Name;
					else
						strPageName = l1Record.Name;
					break;

				// A document differs from a derived page only in its type code.
				case EOCMediaTypes.Designation:
					strMediaType = "D";
					strName = Path.GetFileName(m_caseDatabase.GetFileSpec(l2Record));
					strFilePath = Path.GetDirectoryName(m_caseDatabase.GetFileSpec(l2Record));
					strText = l3Record.Name;
					if (l3Record.Name.Length > 0)
						strPageName = l3Record.Name;
					else if (l2Record.Name.Length > 0)
						strPageName = l2Record.Name;
					else
						strPageName = l1Record.Name;
					break;

				// Any other media type returns an empty string, so the record is dropped from the
				// job.
				default:
					return "";
			}

			//	Now, let all of the above baked data flow into the output string...
			sret = "BC=" + strGroup;
			// BC, BG, MI and PN are always written, even when empty; every later key appears only
			// when its value is non-empty. A level-two dissection with barcode X and display order
			// 4 starts as BC=X~BG=X~MI=<id>~PN=4, then adds FN, FP, NM and MT.
			sret += "~BG=" + strBarcode;
			sret += "~MI=" + strID;
			sret += "~PN=" + strDisplayOrder;
			if (strParentID.Length > 0)
				sret += "~SB=" + strParentID;
			if (strChildCount.Length > 0)
				sret += "~PC=" + strChildCount;
			if (strName.Length > 0)
				sret += "~FN=" + strName;
			if (strFilePath.Length > 0)
				sret += "~FP=" + strFilePath;
			if (strPageName.Length > 0)
				sret += "~NM=" + strPageName;
			if (strText.Length > 0)
				sret += "~DP=" + strText;
			if (strMediaType.Length > 0)
				sret += "~MT=" + strMediaType;
			if (strTransparencyID.Length > 0)
				sret += "~TI=" + strTransparencyID;
			if (strSplitScreenID.Length > 0)
				sret += "~ST=" + strSplitScreenID;
			if (strSplitScreenPath.Length > 0)
				sret += "~SI=" + strSplitScreenPath;
			// PF is written only for a positive flag value.
			if (iSplitScreenFlags > 0)
				sret += "~PF=" + iSplitScreenFlags.ToString();

			// Each template text field with non-empty PrintText is appended as ~TF<id>=<text>;
			// field 2 with text "Case 1" adds ~TF2=Case 1. ExchangeOptions(false) fills PrintText
			// and leaves it empty for unchecked fields, so those are skipped. strFilePath only
			// serves as scratch here, after FP has been written.
			for (int iTextField = 0; iTextField < m_printerSettings.TextFields.Count; iTextField++)
			{
				if (m_printerSettings.TextFields[iTextField].PrintText.Length > 0)
				{
					strFilePath = String.Format("~TF{0}={1}", m_printerSettings.TextFields[iTextField].Id, 
												m_printerSettings.TextFields[iTextField].PrintText);
					sret += strFilePath;
				}
			}

			return sret;
		}

		/// <summary>
		/// SetAxProps
		/// </summary>
		/// <remarks>
		/// This method synthesizes the various property-sheet settings into the printer control.
		/// </remarks>
		private bool SetAxProps()
		{
			// Pushes the printer, template, job flags, copies, data-field visibility and
			// text-field properties into the control. Any exception is reported as a diagnostic
			// and returns false, which stops OnClickPrint before queueing.
			try
			{
				//	Make assignments of general print specific settings
				m_axOCPrinter.Printer = m_printerSettings.Printer;
				m_axOCPrinter.TemplateName = m_printerSettings.Template;

				m_axOCPrinter.PrintJobFlags = GetAxPrintJobFlags();

				//	If we are printing double sided paper, then force single copies on the
				//	printout with the print "collated" flag set (which disables copying in the
				//	driver)
				if (m_printerSettings.DoubleSided)
				{
					// In per-document mode, PrintQueue makes copies by repeating the jobs. The
					// control is told 1 copy and gets the collate flag on top of the user's
					// choice.
					m_axOCPrinter.Copies = 1;
					m_axOCPrinter.PrintJobFlags |= OCPRINTER_FLAG_COLLATE;
				}
				else
					m_axOCPrinter.Copies = (short) m_printerSettings.Copies;

				//	Make assignments of template/field specific settings
				if (m_ctrlFieldPageID.Checked)
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_BARCODE, 1);
				else
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_BARCODE, 0);

				// Check boxes map to control indices by role: the page ID box drives the BARCODE
				// index and the barcode box drives the GRAPHIC index. GetDataFieldSelections,
				// SetDataFieldsEnabled and SetDataFieldsChecked use the same pairing, so all four
				// must change together. Visibility here follows Checked whether or not the box is
				// enabled.
				if (m_ctrlFieldBarcode.Checked)
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_GRAPHIC, 1);
				else
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_GRAPHIC, 0);

				if (m_ctrlFieldName.Checked)
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_NAME, 1);
				else
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_NAME, 0);

				if (m_ctrlFieldPageNumbers.Checked)
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_PAGENUM, 1);
				else
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_PAGENUM, 0);

				if (m_ctrlFieldSourceID.Checked)
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_SOURCE_BARCODE, 1);
				else
					m_axOCPrinter.SetDataFieldVisible(m_printerSettings.Template, OCPRINTER_DATA_INDEX_SOURCE_BARCODE, 0);

				// Every text field is sent with its id, name and font size. It is visible (1) only
				// when marked for printing and its PrintText is non-empty, and hidden (0)
				// otherwise.
				for (int iTextField = 0; iTextField < m_printerSettings.TextFields.Count; iTextField++)
				{
					if (m_printerSettings.TextFields[iTextField].Print &&
						m_printerSettings.TextFields[iTextField].PrintText.Length > 0)
							m_axOCPrinter.SetTextFieldProps(m_printerSettings.TextFields[iTextField].Id,
													   m_printerSettings.TextFields[iTextField].Name,
													   1, m_printerSettings.TextFields[iTextField].FontSize);
					else
						m_axOCPrinter.SetTextFieldProps(m_printerSettings.TextFields[iTextField].Id,
												   m_printerSettings.TextFields[iTextField].Name,
												   0, m_printerSettings.TextFields[iTextField].FontSize);
				}

				return true;
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireDiagnostic(this, "SetAxProps", ex);
				return false;
			}
		}

		/// <summary>
		/// GetDataFieldSelections
		/// </summary>
		/// <remarks>
		/// This method synthesizes the user's control selections into the printer control's specific format.
		/// </remarks>
		/// <returns>An integer mask representing the user's ubiquitous data field selections').</returns>
		private int GetDataFieldSelections()
		{
			// Only boxes that are both enabled and checked count, so fields the template does not
			// support are dropped from the saved mask. With name and page numbers checked but page
			// numbers disabled, the result is 0x0001.
			int iNewFields = 0;
			//	Resynthesize the new value from the various field check boxes...
			if (m_ctrlFieldName.Enabled && m_ctrlFieldName.Checked)
				iNewFields |= DATA_FIELDS_MASK_NAME;
			if (m_ctrlFieldPageID.Enabled && m_ctrlFieldPageID.Checked)
				iNewFields |= DATA_FIELDS_MASK_BARCODE;
			if (m_ctrlFieldBarcode.Enabled && m_ctrlFieldBarcode.Checked)
				iNewFields |= DATA_FIELDS_MASK_GRAPHIC;
			if (m_ctrlFieldSourceID.Enabled && m_ctrlFieldSourceID.Checked)
				iNewFields |= DATA_FIELDS_MASK_SOURCE_BARCODE;
			if (m_ctrlFieldPageNumbers.Enabled && m_ctrlFieldPageNumbers.Checked)
				iNewFields |= DATA_FIELDS_MASK_PAGENUM;

			return iNewFields;
		}

		/// <summary>
		/// SetDataFieldsEnabled
		/// </summary>
		/// <remarks>
		/// This method enables or disables (to unavailble) the barcode and text field options within the template
		/// selection.
		/// </remarks>
		/// <remarks>
		/// Must be called after the selected printer or template have been modified.  This method assumes that
		/// the current printer driver screen information has been transferred to the AX control as a result of a
		/// call to SetAxProps().
		/// </remarks>
		/// <remarks>
		/// The method uses the printer control's templates information to set the data field states.
		/// </remarks>
		private void SetDataFieldsEnabled()
		{
			// With no template selected, all five boxes are disabled. Otherwise the control
			// reports for each field index whether the template provides it, and Convert.ToBoolean
			// turns a non-zero answer into true.
			string strTemplateName = "";

			if (m_ctrlTemplates != null && m_ctrlTemplates.SelectedIndex >= 0)
				strTemplateName = m_ctrlTemplates.Text;

			if (strTemplateName.Length > 0)
			{
				m_ctrlFieldName.Enabled = Convert.ToBoolean(m_axOCPrinter.GetDataFieldEnabled(strTemplateName, OCPRINTER_DATA_INDEX_NAME));
				m_ctrlFieldPageID.Enabled = Convert.ToBoolean(m_axOCPrinter.GetDataFieldEnabled(strTemplateName, OCPRINTER_DATA_INDEX_BARCODE));
				m_ctrlFieldBarcode.Enabled = Convert.ToBoolean(m_axOCPrinter.GetDataFieldEnabled(strTemplateName, OCPRINTER_DATA_INDEX_GRAPHIC));
				m_ctrlFieldSourceID.Enabled = Convert.ToBoolean(m_axOCPrinter.GetDataFieldEnabled(strTemplateName, OCPRINTER_DATA_INDEX_SOURCE_BARCODE));
				m_ctrlFieldPageNumbers.Enabled = Convert.ToBoolean(m_axOCPrinter.GetDataFieldEnabled(strTemplateName, OCPRINTER_DATA_INDEX_PAGENUM));
			}
			else
			{
				m_ctrlFieldName.Enabled = false;
				m_ctrlFieldPageID.Enabled = false;
				m_ctrlFieldBarcode.Enabled = false;
				m_ctrlFieldSourceID.Enabled = false;
				m_ctrlFieldPageNumbers.Enabled = false;
			}
		}

		/// <summary>
		/// SetDataFieldsChecked
		/// </summary>
		/// <remarks>
		/// This method chosen a given data fields check box based on whether or not the current template makes
		/// use of the data field.
		/// </remarks>
		/// <remarks>
		/// Must be called after the selected printer or template have been modified.  This method assumes that
		/// the current printer driver screen information has been transferred to the AX control as a result of a
		/// call to SetAxProps().
		/// </remarks>
		/// <remarks>
		/// The method uses the printer control's templates information to set the data field states.
		/// </remarks>
		private void SetDataFieldsChecked()
		{
			// Each box takes the template's own visibility setting from the control, replacing
			// what the user had. On startup, FillTemplates applies the saved mask after this when
			// the mask is non-zero.
			string strTemplateName = "";
			if (m_ctrlTemplates != null && m_ctrlTemplates.SelectedIndex >= 0)
				strTemplateName = m_ctrlTemplates.Text;

			if (strTemplateName.Length > 0)
			{
				m_ctrlFieldName.Checked = Convert.ToBoolean(m_axOCPrinter.GetDataFieldVisible(strTemplateName, OCPRINTER_DATA_INDEX_NAME));
				m_ctrlFieldPageID.Checked = Convert.ToBoolean(m_axOCPrinter.GetDataFieldVisible(strTemplateName, OCPRINTER_DATA_INDEX_BARCODE));
				m_ctrlFieldBarcode.Checked = Convert.ToBoolean(m_axOCPrinter.GetDataFieldVisible(strTemplateName, OCPRINTER_DATA_INDEX_GRAPHIC));
				m_ctrlFieldSourceID.Checked = Convert.ToBoolean(m_axOCPrinter.GetDataFieldVisible(strTemplateName, OCPRINTER_DATA_INDEX_SOURCE_BARCODE));
				m_ctrlFieldPageNumbers.Checked = Convert.ToBoolean(m_axOCPrinter.GetDataFieldVisible(strTemplateName, OCPRINTER_DATA_INDEX_PAGENUM));
			}
			else
			{
				m_ctrlFieldName.Checked = false;
				m_ctrlFieldPageID.Checked = false;
				m_ctrlFieldBarcode.Checked = false;
				m_ctrlFieldSourceID.Checked = false;
				m_ctrlFieldPageNumbers.Checked = false;
			}
		}

		/// <summary>
		/// SetDataFieldsChecked
		/// </summary>
		/// <remarks>
		/// This method chosen a given data fields check box based on whether or not the current template makes
		/// use of the data field.
		/// </remarks>
		/// <remarks>
		/// Must be called after the selected printer or template have been modified.  This method assumes that
		/// the current printer driver screen information has been transferred to the AX control as a result of a
		/// call to SetAxProps().
		/// </remarks>
		/// <param name="iSelections">
		/// An integer mask representing which of the data fields are selected.
		/// </param>
		private void SetDataFieldsChecked(int iSelections)
		{
			// Each box follows its mask bit; enabled states are not touched. A mask of 0x0012
			// checks page ID (0x0002) and page numbers (0x0010) and clears the other three boxes.
			if ((iSelections & DATA_FIELDS_MASK_NAME) == DATA_FIELDS_MASK_NAME)
				m_ctrlFieldName.Checked = true;
			else
				m_ctrlFieldName.Checked = false;

			if ((iSelections & DATA_FIELDS_MASK_BARCODE) == DATA_FIELDS_MASK_BARCODE)
				m_ctrlFieldPageID.Checked = true;
			else
				m_ctrlFieldPageID.Checked = false;

			if ((iSelections & DATA_FIELDS_MASK_GRAPHIC) == DATA_FIELDS_MASK_GRAPHIC)
				m_ctrlFieldBarcode.Checked = true;
			else
				m_ctrlFieldBarcode.Checked = false;

			if ((iSelections & DATA_FIELDS_MASK_SOURCE_BARCODE) == DATA_FIELDS_MASK_SOURCE_BARCODE)
				m_ctrlFieldSourceID.Checked = true;
			else
				m_ctrlFieldSourceID.Checked = false;

			if ((iSelections & DATA_FIELDS_MASK_PAGENUM) == DATA_FIELDS_MASK_PAGENUM)
				m_ctrlFieldPageNumbers.Checked = true;
			else
				m_ctrlFieldPageNumbers.Checked = false;
		}

		/// <summary>
		/// InitAxPrinter
		/// </summary>
		/// <remarks>
		/// Initializes the printer control by assigning the path to the XML configuration file, loading
		/// the file, and initializing the control, which is only done once.
		/// </remarks>
		private bool InitAxPrinter()
		{
			string strSettingsFileSpec = "";
			bool bDone = false;

			try
			{
				// The loop body runs at most once. Each break is an early exit that leaves bDone
				// false.
				while (!bDone)
				{
					if (m_axOCPrinter == null || m_axOCPrinter.IsDisposed)
						break;

					// An empty barcode font name leaves the control's current font in place.
					if (m_printerSettings.BarcodeFontName.Length > 0)
						m_axOCPrinter.BarcodeFont = m_printerSettings.BarcodeFontName;

					m_axOCPrinter.CalloutFrameColor = m_appSettings.CalloutFrameColor;

					// Check for a template settings file in the OblaRo folder in the user folder. If found,
					// give it the more prominent ranking.
					strSettingsFileSpec = COCHelper.GetOblaRoDataFolder();
					// A backslash is added only when missing, so a folder returned with or without
					// one gives the same path. The copy in the user data folder wins; if it does
					// not exist, the application folder's path is used whether or not the file is
					// there.
					if (!strSettingsFileSpec.EndsWith("\\"))
						strSettingsFileSpec += "\\";
					strSettingsFileSpec += OCPRINTER_SETTINGS_FILENAME;

					if (!File.Exists(strSettingsFileSpec))
					{
						// Do the same thing for the application folder.
						strSettingsFileSpec = COCHelper.GetApplicationFolder();
						if (!strSettingsFileSpec.EndsWith("\\"))
							strSettingsFileSpec += "\\";
						strSettingsFileSpec += OCPRINTER_SETTINGS_FILENAME;
					}

					// The control is given the settings file and initialized before FillTemplates
					// lists templates. When no templates come back, the warning names this file.
					m_axOCPrinter.SettingsFile = strSettingsFileSpec;
					m_axOCPrinter.Initialize();

					//	Get all the installed templates...
					if (!FillTemplates())
						break;

					bDone = true;
				}
			}
			catch (Exception ex)
			{
				// Any exception leaves bDone false, so Initialize reports failure and OnLoad keeps
				// printing disabled.
				m_sysEventTrigger.FireError(this, "InitAxPrinter",
											"Exception raised while initializing the TMPrint control",
											ex);
			}

			return bDone;
		}

		/// <summary>
		/// FillTextFields
		/// </summary>
		/// <remarks>
		/// Fills the text fields based upon the text fields installed with the current template.
		/// </remarks>
		/// <returns>TRUE if no problems are encountered, FALSE if there are problems.</returns>
		private bool	FillTextFields()
		{
			// Rebuilds the text-field list for the selected template. EnumFields makes the control
			// raise FirstTextField and NextTextField, whose handlers append one COCPrinterField
			// each to the emptied shared collection. The list box is then filled in that same
			// order, so list index i and TextFields[i] name the same field, which
			// OnTextFieldChanged, ExchangeOptions and GetItemChecked rely on.
			bool bRet = false;

			try
			{
				//	Clear the collection of fields maintained by our settings object, so that the user's
				//	initial template settings are out of the picture
				m_printerSettings.TextFields.Clear();
				// The current field is dropped so that the OnTextFieldChanged call below does not
				// save the edit box into a field object that has left the collection.
				m_textField = null;

				//	Clear the check list box of all items
				if (m_ctrlTextFieldsList.Items != null)
					m_ctrlTextFieldsList.Items.Clear();

				//	Clear the custom text to start, selecting from the list will initiate
				//	processing.
				m_ctrlCustomText.Text = "";

				//	Add a default set of fields to the text fields list for each of the
				//	fields in the template
				if (m_ctrlTemplates.Text.Length > 0)
					m_axOCPrinter.EnumFields(m_ctrlTemplates.Text, 0);

				//	Sync our user-interface with what we just got
				if (m_printerSettings.TextFields.Count > 0)
				{
					// Each item's check state is its Print flag. Selecting index 0 and then
					// calling the handler directly loads that field's text and font size into the
					// editors.
					foreach(COCPrinterField textField in m_printerSettings.TextFields)
						m_ctrlTextFieldsList.Items.Add(textField, textField.Print);
					if (m_ctrlTextFieldsList.Items.Count > 0)
					{
						//	This will force a reset of any necessary information on our screen
						m_ctrlTextFieldsList.SelectedIndex = 0;
						OnTextFieldChanged(m_ctrlTextFieldsList, EventArgs.Empty);
					}
				}

				//	If we didn't find anything, then enable/disable the appropriate controls
				m_ctrlTextFieldsList.Enabled = (m_ctrlTextFieldsList.Items.Count > 0);
				// With no fields, the edit box, the substitutions list, the font list and the
				// whole custom-text group are disabled.
				m_ctrlCustomText.Enabled = (m_ctrlTextFieldsList.Items.Count > 0);
				m_ctrlTextSubstitutions.Enabled = (m_ctrlTextFieldsList.Items.Count > 0);
				m_ctrlFontSizes.Enabled = (m_ctrlTextFieldsList.Items.Count > 0);
				m_ctrlCustomTextGroup.Enabled = (m_ctrlTextFieldsList.Items.Count > 0);
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "FillTextFields", m_errFormatter.Message(EF_FILL_TEXT_FIELDS_EX), ex);
			}
			return bRet;
		}

		#endregion

		#region ====================== Windows Designer generated code =======

        /// <summary>
		/// InitializeComponent
		/// </summary>
		/// <remarks>
		/// Standard Windows generated code.
		/// </remarks>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFPrinter));
            this.m_ctrlDone = new System.Windows.Forms.Button();
            this.m_ctrlPrint = new System.Windows.Forms.Button();
            this.m_ctrlCopiesLabel = new System.Windows.Forms.Label();
            this.m_ctrlCopies = new System.Windows.Forms.TextBox();
            this.m_ctrlCollate = new System.Windows.Forms.CheckBox();
            this.m_ctrlPrinters = new System.Windows.Forms.ComboBox();
            this.m_ctrlDoubleSided = new System.Windows.Forms.CheckBox();
            this.m_ctrlPrinterGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlPrinterProperties = new System.Windows.Forms.Button();
            this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlSlipSheets = new System.Windows.Forms.CheckBox();
            this.m_ctrlIncludeSubNotebooks = new System.Windows.Forms.CheckBox();
            this.m_ctrlRotateLandscape = new System.Windows.Forms.CheckBox();
            this.m_ctrlAlsoTreatments = new System.Windows.Forms.CheckBox();
            this.m_ctrlOnlyFirstPage = new System.Windows.Forms.CheckBox();
            this.m_ctrlOnlyTreatments = new System.Windows.Forms.CheckBox();
            this.m_ctrlFieldSourceID = new System.Windows.Forms.CheckBox();
            this.m_ctrlFieldPageID = new System.Windows.Forms.CheckBox();
            this.m_ctrlFieldPageNumbers = new System.Windows.Forms.CheckBox();
            this.m_ctrlFieldName = new System.Windows.Forms.CheckBox();
            this.m_ctrlFieldBarcode = new System.Windows.Forms.CheckBox();
            this.m_ctrlTemplateGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlTemplates = new System.Windows.Forms.ListBox();
            this.m_ctrlSubstitutionsLabel = new System.Windows.Forms.Label();
            this.m_ctrlCustomText = new System.Windows.Forms.TextBox();
            this.m_ctrlTextSubstitutions = new System.Windows.Forms.ComboBox();
            this.m_ctrlTextFieldsList = new System.Windows.Forms.CheckedListBox();
            this.m_axOCPrinter = new Axoc_printerLib.AxOCPrinter();
            this.m_ctrlCustomTextGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlFontSizes = new System.Windows.Forms.ListBox();
            this.m_ctrlPrinterGroup.SuspendLayout();
            this.m_ctrlOptionsGroup.SuspendLayout();
            this.m_ctrlTemplateGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_axOCPrinter)).BeginInit();
            this.m_ctrlCustomTextGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlDone
            // 
            this.m_ctrlDone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlDone.Location = new System.Drawing.Point(388, 456);
            this.m_ctrlDone.Name = "m_ctrlDone";
            this.m_ctrlDone.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlDone.TabIndex = 5;
            this.m_ctrlDone.Text = "&Cancel";
            // 
            // m_ctrlPrint
            // 
            this.m_ctrlPrint.Location = new System.Drawing.Point(307, 456);
            this.m_ctrlPrint.Name = "m_ctrlPrint";
            this.m_ctrlPrint.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlPrint.TabIndex = 4;
            this.m_ctrlPrint.Text = "&OK";
            this.m_ctrlPrint.Click += new System.EventHandler(this.OnClickPrint);
            // 
            // m_ctrlCopiesLabel
            // 
            this.m_ctrlCopiesLabel.Location = new System.Drawing.Point(8, 58);
            this.m_ctrlCopiesLabel.Name = "m_ctrlCopiesLabel";
            this.m_ctrlCopiesLabel.Size = new System.Drawing.Size(48, 20);
            this.m_ctrlCopiesLabel.TabIndex = 1;
            this.m_ctrlCopiesLabel.Text = "Copies :";
            this.m_ctrlCopiesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCopies
            // 
            this.m_ctrlCopies.Location = new System.Drawing.Point(62, 59);
            this.m_ctrlCopies.Name = "m_ctrlCopies";
            this.m_ctrlCopies.Size = new System.Drawing.Size(39, 20);
            this.m_ctrlCopies.TabIndex = 2;
            this.m_ctrlCopies.WordWrap = false;
            // 
            // m_ctrlCollate
            // 
            this.m_ctrlCollate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_ctrlCollate.Location = new System.Drawing.Point(135, 60);
            this.m_ctrlCollate.Name = "m_ctrlCollate";
            this.m_ctrlCollate.Size = new System.Drawing.Size(61, 20);
            this.m_ctrlCollate.TabIndex = 3;
            this.m_ctrlCollate.Text = "Collate";
            // 
            // m_ctrlPrinters
            // 
            this.m_ctrlPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrlPrinters.DropDownWidth = 300;
            this.m_ctrlPrinters.Location = new System.Drawing.Point(8, 22);
            this.m_ctrlPrinters.Name = "m_ctrlPrinters";
            this.m_ctrlPrinters.Size = new System.Drawing.Size(140, 21);
            this.m_ctrlPrinters.Sorted = true;
            this.m_ctrlPrinters.TabIndex = 0;
            // 
            // m_ctrlDoubleSided
            // 
            this.m_ctrlDoubleSided.Location = new System.Drawing.Point(11, 86);
            this.m_ctrlDoubleSided.Name = "m_ctrlDoubleSided";
            this.m_ctrlDoubleSided.Size = new System.Drawing.Size(211, 20);
            this.m_ctrlDoubleSided.TabIndex = 4;
            this.m_ctrlDoubleSided.Text = "New job per document ";
            this.m_ctrlDoubleSided.Click += new System.EventHandler(this.OnClickDoubleSided);
            // 
            // m_ctrlPrinterGroup
            // 
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlPrinterProperties);
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlPrinters);
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlCopiesLabel);
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlCopies);
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlCollate);
            this.m_ctrlPrinterGroup.Controls.Add(this.m_ctrlDoubleSided);
            this.m_ctrlPrinterGroup.Location = new System.Drawing.Point(12, 12);
            this.m_ctrlPrinterGroup.Name = "m_ctrlPrinterGroup";
            this.m_ctrlPrinterGroup.Size = new System.Drawing.Size(246, 122);
            this.m_ctrlPrinterGroup.TabIndex = 0;
            this.m_ctrlPrinterGroup.TabStop = false;
            this.m_ctrlPrinterGroup.Text = "Printer Setup";
            // 
            // m_ctrlPrinterProperties
            // 
            this.m_ctrlPrinterProperties.Location = new System.Drawing.Point(154, 21);
            this.m_ctrlPrinterProperties.Name = "m_ctrlPrinterProperties";
            this.m_ctrlPrinterProperties.Size = new System.Drawing.Size(80, 23);
            this.m_ctrlPrinterProperties.TabIndex = 1;
            this.m_ctrlPrinterProperties.Text = "Properties ...";
            this.m_ctrlPrinterProperties.Click += new System.EventHandler(this.OnClickPrinterProperties);
            // 
            // m_ctrlOptionsGroup
            // 
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlSlipSheets);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlIncludeSubNotebooks);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlRotateLandscape);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlAlsoTreatments);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOnlyFirstPage);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlOnlyTreatments);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlFieldSourceID);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlFieldPageID);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlFieldPageNumbers);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlFieldName);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlFieldBarcode);
            this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(13, 140);
            this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
            this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(456, 175);
            this.m_ctrlOptionsGroup.TabIndex = 2;
            this.m_ctrlOptionsGroup.TabStop = false;
            this.m_ctrlOptionsGroup.Text = "Options";
            // 
            // m_ctrlSlipSheets
            // 
            this.m_ctrlSlipSheets.Location = new System.Drawing.Point(11, 148);
            this.m_ctrlSlipSheets.Name = "m_ctrlSlipSheets";
            this.m_ctrlSlipSheets.Size = new System.Drawing.Size(128, 20);
            this.m_ctrlSlipSheets.TabIndex = 5;
            this.m_ctrlSlipSheets.Text = "Print slip sheets";
            // 
            // m_ctrlIncludeSubNotebooks
            // 
            this.m_ctrlIncludeSubNotebooks.Location = new System.Drawing.Point(11, 98);
            this.m_ctrlIncludeSubNotebooks.Name = "m_ctrlIncludeSubNotebooks";
            this.m_ctrlIncludeSubNotebooks.Size = new System.Drawing.Size(162, 20);
            this.m_ctrlIncludeSubNotebooks.TabIndex = 3;
            this.m_ctrlIncludeSubNotebooks.Text = "Include sub-notebooks";
            // 
            // m_ctrlRotateLandscape
            // 
            this.m_ctrlRotateLandscape.Location = new System.Drawing.Point(11, 123);
            this.m_ctrlRotateLandscape.Name = "m_ctrlRotateLandscape";
            this.m_ctrlRotateLandscape.Size = new System.Drawing.Size(151, 20);
            this.m_ctrlRotateLandscape.TabIndex = 4;
            this.m_ctrlRotateLandscape.Text = "Rotate landscape images";
            // 
            // m_ctrlAlsoTreatments
            // 
            this.m_ctrlAlsoTreatments.Location = new System.Drawing.Point(11, 48);
            this.m_ctrlAlsoTreatments.Name = "m_ctrlAlsoTreatments";
            this.m_ctrlAlsoTreatments.Size = new System.Drawing.Size(151, 20);
            this.m_ctrlAlsoTreatments.TabIndex = 1;
            this.m_ctrlAlsoTreatments.Text = "Include annotations";
            this.m_ctrlAlsoTreatments.Click += new System.EventHandler(this.OnClickAlsoTreatments);
            // 
            // m_ctrlOnlyFirstPage
            // 
            this.m_ctrlOnlyFirstPage.Location = new System.Drawing.Point(11, 23);
            this.m_ctrlOnlyFirstPage.Name = "m_ctrlOnlyFirstPage";
            this.m_ctrlOnlyFirstPage.Size = new System.Drawing.Size(162, 20);
            this.m_ctrlOnlyFirstPage.TabIndex = 0;
            this.m_ctrlOnlyFirstPage.Text = "Print first page only";
            // 
            // m_ctrlOnlyTreatments
            // 
            this.m_ctrlOnlyTreatments.Location = new System.Drawing.Point(11, 73);
            this.m_ctrlOnlyTreatments.Name = "m_ctrlOnlyTreatments";
            this.m_ctrlOnlyTreatments.Size = new System.Drawing.Size(162, 20);
            this.m_ctrlOnlyTreatments.TabIndex = 2;
            this.m_ctrlOnlyTreatments.Text = "Only print annotations";
            // 
            // m_ctrlFieldSourceID
            // 
            this.m_ctrlFieldSourceID.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_ctrlFieldSourceID.Location = new System.Drawing.Point(242, 126);
            this.m_ctrlFieldSourceID.Name = "m_ctrlFieldSourceID";
            this.m_ctrlFieldSourceID.Size = new System.Drawing.Size(208, 43);
            this.m_ctrlFieldSourceID.TabIndex = 10;
            this.m_ctrlFieldSourceID.Text = "Include source ID (presentations only)";
            this.m_ctrlFieldSourceID.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // m_ctrlFieldPageID
            // 
            this.m_ctrlFieldPageID.Location = new System.Drawing.Point(242, 23);
            this.m_ctrlFieldPageID.Name = "m_ctrlFieldPageID";
            this.m_ctrlFieldPageID.Size = new System.Drawing.Size(128, 20);
            this.m_ctrlFieldPageID.TabIndex = 6;
            this.m_ctrlFieldPageID.Text = "Include page ID";
            // 
            // m_ctrlFieldPageNumbers
            // 
            this.m_ctrlFieldPageNumbers.Location = new System.Drawing.Point(242, 99);
            this.m_ctrlFieldPageNumbers.Name = "m_ctrlFieldPageNumbers";
            this.m_ctrlFieldPageNumbers.Size = new System.Drawing.Size(186, 20);
            this.m_ctrlFieldPageNumbers.TabIndex = 9;
            this.m_ctrlFieldPageNumbers.Text = "Include page numbers";
            // 
            // m_ctrlFieldName
            // 
            this.m_ctrlFieldName.Location = new System.Drawing.Point(242, 73);
            this.m_ctrlFieldName.Name = "m_ctrlFieldName";
            this.m_ctrlFieldName.Size = new System.Drawing.Size(128, 20);
            this.m_ctrlFieldName.TabIndex = 8;
            this.m_ctrlFieldName.Text = "Include name";
            // 
            // m_ctrlFieldBarcode
            // 
            this.m_ctrlFieldBarcode.Location = new System.Drawing.Point(242, 48);
            this.m_ctrlFieldBarcode.Name = "m_ctrlFieldBarcode";
            this.m_ctrlFieldBarcode.Size = new System.Drawing.Size(128, 20);
            this.m_ctrlFieldBarcode.TabIndex = 7;
            this.m_ctrlFieldBarcode.Text = "Include barcodes";
            // 
            // m_ctrlTemplateGroup
            // 
            this.m_ctrlTemplateGroup.Controls.Add(this.m_ctrlTemplates);
            this.m_ctrlTemplateGroup.Location = new System.Drawing.Point(264, 12);
            this.m_ctrlTemplateGroup.Name = "m_ctrlTemplateGroup";
            this.m_ctrlTemplateGroup.Size = new System.Drawing.Size(204, 122);
            this.m_ctrlTemplateGroup.TabIndex = 1;
            this.m_ctrlTemplateGroup.TabStop = false;
            this.m_ctrlTemplateGroup.Text = "Page Setup";
            // 
            // m_ctrlTemplates
            // 
            this.m_ctrlTemplates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ctrlTemplates.FormattingEnabled = true;
            this.m_ctrlTemplates.Location = new System.Drawing.Point(8, 20);
            this.m_ctrlTemplates.Name = "m_ctrlTemplates";
            this.m_ctrlTemplates.Size = new System.Drawing.Size(188, 93);
            this.m_ctrlTemplates.TabIndex = 0;
            this.m_ctrlTemplates.SelectedIndexChanged += new System.EventHandler(this.OnTemplateChanged);
            // 
            // m_ctrlSubstitutionsLabel
            // 
            this.m_ctrlSubstitutionsLabel.Location = new System.Drawing.Point(10, 55);
            this.m_ctrlSubstitutionsLabel.Name = "m_ctrlSubstitutionsLabel";
            this.m_ctrlSubstitutionsLabel.Size = new System.Drawing.Size(76, 21);
            this.m_ctrlSubstitutionsLabel.TabIndex = 17;
            this.m_ctrlSubstitutionsLabel.Text = "Substitutions :";
            this.m_ctrlSubstitutionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlCustomText
            // 
            this.m_ctrlCustomText.Location = new System.Drawing.Point(13, 19);
            this.m_ctrlCustomText.Name = "m_ctrlCustomText";
            this.m_ctrlCustomText.Size = new System.Drawing.Size(224, 20);
            this.m_ctrlCustomText.TabIndex = 0;
            // 
            // m_ctrlTextSubstitutions
            // 
            this.m_ctrlTextSubstitutions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrlTextSubstitutions.Location = new System.Drawing.Point(92, 56);
            this.m_ctrlTextSubstitutions.Name = "m_ctrlTextSubstitutions";
            this.m_ctrlTextSubstitutions.Size = new System.Drawing.Size(145, 21);
            this.m_ctrlTextSubstitutions.TabIndex = 1;
            this.m_ctrlTextSubstitutions.SelectedIndexChanged += new System.EventHandler(this.OnTextSubstitutionChanged);
            // 
            // m_ctrlTextFieldsList
            // 
            this.m_ctrlTextFieldsList.Location = new System.Drawing.Point(243, 19);
            this.m_ctrlTextFieldsList.Name = "m_ctrlTextFieldsList";
            this.m_ctrlTextFieldsList.Size = new System.Drawing.Size(120, 94);
            this.m_ctrlTextFieldsList.TabIndex = 2;
            this.m_ctrlTextFieldsList.SelectedIndexChanged += new System.EventHandler(this.OnTextFieldChanged);
            // 
            // m_axOCPrinter
            // 
            this.m_axOCPrinter.Enabled = true;
            this.m_axOCPrinter.Location = new System.Drawing.Point(28, 450);
            this.m_axOCPrinter.Name = "m_axOCPrinter";
            this.m_axOCPrinter.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_axOCPrinter.OcxState")));
            this.m_axOCPrinter.Size = new System.Drawing.Size(132, 25);
            this.m_axOCPrinter.TabIndex = 7;
            this.m_axOCPrinter.Visible = false;
            this.m_axOCPrinter.FirstPrinter += new Axoc_printerLib._DOCPrinterEvents_FirstPrinterEventHandler(this.OnAxFirstPrinter);
            this.m_axOCPrinter.NextPrinter += new Axoc_printerLib._DOCPrinterEvents_NextPrinterEventHandler(this.OnAxNextPrinter);
            this.m_axOCPrinter.FirstTemplate += new Axoc_printerLib._DOCPrinterEvents_FirstTemplateEventHandler(this.OnAxFirstTemplate);
            this.m_axOCPrinter.NextTemplate += new Axoc_printerLib._DOCPrinterEvents_NextTemplateEventHandler(this.OnAxNextTemplate);
            this.m_axOCPrinter.FirstTextField += new Axoc_printerLib._DOCPrinterEvents_FirstTextFieldEventHandler(this.OnAxFirstTextField);
            this.m_axOCPrinter.NextTextField += new Axoc_printerLib._DOCPrinterEvents_NextTextFieldEventHandler(this.OnAxNextTextField);
            this.m_axOCPrinter.VelneTecError += new Axoc_printerLib._DOCPrinterEvents_VelneTecErrorEventHandler(this.OnAxError);
            this.m_axOCPrinter.VelneTecDiagnostic += new Axoc_printerLib._DOCPrinterEvents_VelneTecDiagnosticEventHandler(this.OnAxDiagnostic);
            // 
            // m_ctrlCustomTextGroup
            // 
            this.m_ctrlCustomTextGroup.Controls.Add(this.m_ctrlFontSizes);
            this.m_ctrlCustomTextGroup.Controls.Add(this.m_ctrlSubstitutionsLabel);
            this.m_ctrlCustomTextGroup.Controls.Add(this.m_ctrlCustomText);
            this.m_ctrlCustomTextGroup.Controls.Add(this.m_ctrlTextFieldsList);
            this.m_ctrlCustomTextGroup.Controls.Add(this.m_ctrlTextSubstitutions);
            this.m_ctrlCustomTextGroup.Location = new System.Drawing.Point(13, 321);
            this.m_ctrlCustomTextGroup.Name = "m_ctrlCustomTextGroup";
            this.m_ctrlCustomTextGroup.Size = new System.Drawing.Size(456, 123);
            this.m_ctrlCustomTextGroup.TabIndex = 3;
            this.m_ctrlCustomTextGroup.TabStop = false;
            this.m_ctrlCustomTextGroup.Text = "Custom Text";
            // 
            // m_ctrlFontSizes
            // 
            this.m_ctrlFontSizes.FormattingEnabled = true;
            this.m_ctrlFontSizes.Location = new System.Drawing.Point(369, 19);
            this.m_ctrlFontSizes.Name = "m_ctrlFontSizes";
            this.m_ctrlFontSizes.Size = new System.Drawing.Size(78, 69);
            this.m_ctrlFontSizes.TabIndex = 3;
            // 
            // CFPrinter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(482, 489);
            this.Controls.Add(this.m_ctrlCustomTextGroup);
            this.Controls.Add(this.m_axOCPrinter);
            this.Controls.Add(this.m_ctrlTemplateGroup);
            this.Controls.Add(this.m_ctrlOptionsGroup);
            this.Controls.Add(this.m_ctrlPrinterGroup);
            this.Controls.Add(this.m_ctrlDone);
            this.Controls.Add(this.m_ctrlPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFPrinter";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Print";
            this.m_ctrlPrinterGroup.ResumeLayout(false);
            this.m_ctrlPrinterGroup.PerformLayout();
            this.m_ctrlOptionsGroup.ResumeLayout(false);
            this.m_ctrlTemplateGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_axOCPrinter)).EndInit();
            this.m_ctrlCustomTextGroup.ResumeLayout(false);
            this.m_ctrlCustomTextGroup.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        #region ====================== Overridables ==========================

		/// <summary>
		/// ExchangeOptions
		/// </summary>
		/// <remarks>
		/// This method is used to initialize the dialog controls, if bSetControls is set to <i>true</i>, indicating
		/// that the initial values are to be transferred from the application to the controls.  Otherwise, the
		/// reverse is done, and the current status of the controls are copied back to our application settings
		/// object.
		/// </remarks>
		/// <param name="bSetControls">
		/// <i>true</i> to force the initial load of values to the dialog from the application, or
		/// <i>false</i> to copy the current status of the dialog to the application.
		/// </param>
		private void ExchangeOptions(bool bSetControls)
		{
			// The time is taken once, so the date, time and date/time substitutions in every field
			// share one instant.
			DateTime dtNow = System.DateTime.Now;
			string strTextField = "";

			//	If we don't have a settings object, then there is nothing to do
			if (m_printerSettings == null)
				return;

			// True copies the settings into the controls, on load and after the properties dialog.
			// False copies the controls back and also rebuilds each text field's PrintText.
			if (bSetControls)
			{
				//	exchange control states with the givensettings object
				m_ctrlCopies.Text = m_printerSettings.Copies.ToString();
				m_ctrlCollate.Checked = m_printerSettings.Collate;
				m_ctrlDoubleSided.Checked = m_printerSettings.DoubleSided;
				m_ctrlAlsoTreatments.Checked = m_printerSettings.AlsoTreatments;
				m_ctrlOnlyTreatments.Checked = m_printerSettings.OnlyTreatments;
				m_ctrlOnlyFirstPage.Checked = m_printerSettings.OnlyFirstPage;
				m_ctrlIncludeSubNotebooks.Checked = m_printerSettings.SubNotebooks;
				m_ctrlSlipSheets.Checked = m_printerSettings.SlipSheets;
				m_ctrlRotateLandscape.Checked = m_printerSettings.RotateLandscape;

				//	Resync... -- These should enable/disable easy checkboxes appropriately
				OnClickAlsoTreatments(m_ctrlAlsoTreatments, EventArgs.Empty);
				// The handlers are called directly so the dependent boxes get the right enabled
				// state. Only-annotations is enabled only together with include-annotations, and
				// slip sheets and collate are disabled in per-document mode.
				OnClickDoubleSided(m_ctrlDoubleSided, EventArgs.Empty);
			}
			else
			{
				//	Exchange controls states with the given settings object
				m_printerSettings.Collate = m_ctrlCollate.Checked;
				m_printerSettings.DoubleSided = m_ctrlDoubleSided.Checked;
				try
				{
					// Copies falls back to 1 for zero or negative numbers, which also resets the
					// box, and for text Convert.ToInt32 cannot parse, where the box keeps the
					// text. "3" gives 3, "0" gives 1 and shows "1", and "abc" gives 1.
					m_printerSettings.Copies = Convert.ToInt32(m_ctrlCopies.Text);
					if (m_printerSettings.Copies <= 0)
					{
						m_printerSettings.Copies = 1;
						m_ctrlCopies.Text = "1";
					}
				}
				catch
				{
					m_printerSettings.Copies = 1;
				}
				m_printerSettings.AlsoTreatments = m_ctrlAlsoTreatments.Checked;
				m_printerSettings.OnlyTreatments = m_ctrlOnlyTreatments.Checked;
				m_printerSettings.OnlyFirstPage = m_ctrlOnlyFirstPage.Checked;
				m_printerSettings.SubNotebooks = m_ctrlIncludeSubNotebooks.Checked;
				m_printerSettings.RotateLandscape = m_ctrlRotateLandscape.Checked;
				if (m_ctrlSlipSheets.Checked)
					m_printerSettings.SlipSheets = true;
				else
					m_printerSettings.SlipSheets = false;

				//	Synthesize the "data field selections"
				m_printerSettings.Fields = GetDataFieldSelections();

				//	Get the selected printer and template
				if (m_ctrlPrinters.Text != null && m_ctrlPrinters.Text.Length > 0)
					m_printerSettings.Printer = m_ctrlPrinters.Text;
				// An empty printer or template selection keeps the name saved before.
				if (m_ctrlTemplates.Text != null && m_ctrlTemplates.Text.Length > 0)
					m_printerSettings.Template = m_ctrlTemplates.Text;

				//	Make sure the selected text field (if any) reflects the data from the user-interface
				if (m_textField != null)
				{
					// The field being edited takes the edit box text and the font choice first.
					// Those edits reach the field object only here or when the list selection
					// changes.
					m_textField.Text = m_ctrlCustomText.Text;
					GetFontSizeSelection();
				}

				//	Resynthesize the print text...
				for (int iText = 0; iText < m_printerSettings.TextFields.Count; iText++)
				{
					// Relies on list item i matching TextFields[i]. Placeholders are expanded into
					// PrintText while Text keeps them for next time, so "<caseName> - <date>" with
					// brief name "Alpha" becomes "Alpha - " followed by the short date. The case
					// name uses BriefName when non-empty, else CaseName, and the placeholder stays
					// as typed when both are empty.
					m_printerSettings.TextFields[iText].Print = m_ctrlTextFieldsList.GetItemChecked(iText);
					if (m_printerSettings.TextFields[iText].Print)
					{
						strTextField = m_printerSettings.TextFields[iText].Text;
						if (strTextField.Length > 0)
						{
							strTextField = strTextField.Replace(TEXT_SUBSTITUTION_DATE, dtNow.ToShortDateString());
							strTextField = strTextField.Replace(TEXT_SUBSTITUTION_TIME, dtNow.ToLongTimeString());
							strTextField = strTextField.Replace(TEXT_SUBSTITUTION_DATE_TIME, dtNow.ToString());
							if (CaseDatabase.BriefName.Length > 0)
								strTextField = strTextField.Replace(TEXT_SUBSTITUTION_CASE_NAME, CaseDatabase.BriefName);
							else if (CaseDatabase.CaseName.Length > 0)
								strTextField = strTextField.Replace(TEXT_SUBSTITUTION_CASE_NAME, CaseDatabase.CaseName);
						}

						// Unchecked fields get an empty PrintText. This keeps them out of
						// GetAxString's TF entries and hidden in SetAxProps.
						m_printerSettings.TextFields[iText].PrintText = strTextField;
					}
					else
						m_printerSettings.TextFields[iText].PrintText = "";
				}
			}

		}

		#endregion

		#region ====================== Event Handling =========================

		/// <summary>
		/// OnClickPrint
		/// </summary>
		/// <remarks>
		/// Called when the user has pressed the Print" button.
		/// </remarks>
		private void OnClickPrint(object sender, System.EventArgs e)
		{
			// Steps run in order: ExchangeOptions(false) fills the settings and every PrintText,
			// SetAxProps copies them into the control, and only then are the selections queued and
			// printed.
			bool bPrinted = false;

			//	Bail out early if we don't have a settings object
			if (m_printerSettings == null)
				return;

			//	Get the user screen settings into the settings object
			ExchangeOptions(false);

			//	Set all property settings of the Ax control from the settings object
			if (!SetAxProps())
				return;

			//	If we were successful, then close the dialog.
			bPrinted = PrintSelections();
			// The dialog closes with OK only after printing succeeded. On any failure it stays
			// open so the user can change settings and try again; the called methods have already
			// reported their errors.
			if (bPrinted)
			{
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// OnAxFirstTextField
		/// </summary>
		/// <remarks>
		/// Handles the "FirstTextField" event sent by the printer control.  Fills a take field
		/// detail structure with the correct values and stores it in the printer settings object, so that
		/// it may be accessed or modified later.
		/// </remarks>
		/// <param name="e">Contains details about the printer control's event.</param>
		private void OnAxFirstTextField(object sender, Axoc_printerLib._DOCPrinterEvents_FirstTextFieldEvent e)
		{
			// Events arriving after the list box has been disposed are ignored.
			COCPrinterField textField = null;

			//	If our controls haven't been created, then simply ignore these events
			if (m_ctrlTextFieldsList != null && !m_ctrlTextFieldsList.IsDisposed)
			{
				//	Remember any initial settings for this text field on this template, so that we
				//	may recall the user selections from the case which had it previously
				if (m_initialTextFields != null)
				{
					// A saved field with the same id and name is taken over and removed from the
					// saved set, so it is used at most once and its text, print flag and font size
					// win over the template's values. Otherwise a new field is built from the
					// event, where a non-zero visible flag means print.
					if ((textField = m_initialTextFields.Find(e.lId, e.bszName)) != null)
						m_initialTextFields.Remove(textField);
				}
				if (textField == null)
				{
					textField = new COCPrinterField();
					textField.Id = e.lId;
					textField.Name = e.bszName;
					textField.Text = e.bszText;
					textField.Print = (e.bVisible != 0);
					textField.FontSize = e.sFontSize;
				}

				//	The printer control does NOT return collated information when an enumeration action is
				//	taking place (e.g., the order is strictly that of the FIELD entries, not a unique combination
				//	of template and/or [printer] section entries).  As such, we required that these data not be
				//	stored in a sorted collection.
				m_printerSettings.TextFields.Add(textField);
			}
		}

		/// <summary>
		/// OnAxNextTextField
		/// </summary>
		/// <remarks>
		/// Handles the "NextTextField" event sent by the printer control.  Fills a take field
		/// detail structure with the correct values and stores it in the printer settings object, so that
		/// it may be accessed or modified later.
		/// </remarks>
		/// <param name="e">Contains details about the printer control's event.</param>
		private void OnAxNextTextField(object sender, Axoc_printerLib._DOCPrinterEvents_NextTextFieldEvent e)
		{
			// Handles every field after the first in the same way. Neither handler clears
			// TextFields, so FillTextFields must empty it before the listing starts.
			COCPrinterField textField = null;

			//	If our controls haven't been created, then simply ignore these events
			if (m_ctrlTextFieldsList != null && !m_ctrlTextFieldsList.IsDisposed)
			{
				//	Remember any initial settings for this text field on this template, so that we
				//	may recall the user selections from the case which had it previously
				if (m_initialTextFields != null)
				{
					if ((textField = m_initialTextFields.Find(e.lId, e.bszName)) != null)
						m_initialTextFields.Remove(textField);
				}
				if (textField == null)
				{
					textField = new COCPrinterField();
					textField.Id = e.lId;
					textField.Name = e.bszName;
					textField.Text = e.bszText;
					textField.Print = (e.bVisible != 0);
					textField.FontSize = e.sFontSize;
				}

				//	The printer control does NOT return collated information when an enumeration action is
				//	taking place (e.g., the order is strictly that of the FIELD entries, not a unique combination
				//	of template and/or [printer] section entries).  As such, we required that these data not be
				//	stored in a sorted collection.
				m_printerSettings.TextFields.Add(textField);
			}
		}

		/// <summary>
		/// OnTemplateChanged
		/// </summary>
		/// <remarks>
		/// Handles the "SelectedIndexChanged" event sent by the templates list box control.
		/// </remarks>
		private void OnTemplateChanged(object sender, System.EventArgs e)
		{
			//	Reenumerate the template's current settings.
			SetDataFieldsEnabled();
			// Checked states are read again from the new template, so switching templates discards
			// the user's box choices; FillTextFields then rebuilds the text-field list and
			// editors.
			SetDataFieldsChecked();

			//	And now enumerate the template's available text fields for the text fields list
			FillTextFields();
		}

		/// <summary>
		/// OnClickAlsoTreatments
		/// </summary>
		/// <remarks>
		/// Handles the click event for the "also print annotations" checkbox.  Determines whether or not
		/// the "only print treatments" checkbox should be enabled or disabled.
		/// </remarks>
		private void OnClickAlsoTreatments(object sender, System.EventArgs e)
		{
			// Turning include-annotations off also clears only-annotations, so this dialog never
			// saves OnlyTreatments without AlsoTreatments.
			if (m_ctrlAlsoTreatments.Checked)
				m_ctrlOnlyTreatments.Enabled = true;
			else
			{
				m_ctrlOnlyTreatments.Enabled = false;
				m_ctrlOnlyTreatments.Checked = false;
			}
		}

		/// <summary>
		/// Per-document mode disables the slip sheet and collate boxes but keeps their checked
		/// states. ExchangeOptions(false) still saves both values, and SetAxProps adds the collate
		/// flag itself in this mode.
		/// </summary>
		private void OnClickDoubleSided(object sender, System.EventArgs e)
		{
			m_ctrlSlipSheets.Enabled = !m_ctrlDoubleSided.Checked;
			m_ctrlCollate.Enabled = !m_ctrlDoubleSided.Checked;
		}

		/// <summary>
		/// OnClickPrinterProperties
		/// </summary>
		/// <remarks>
		/// Handles the click event for the "Properties" button, which is used to invoke the printer control's
		/// "SetPrinterProperties()" method.
		/// </remarks>
		private void OnClickPrinterProperties(object sender, System.EventArgs e)
		{
			// A printer must be selected; otherwise the method only beeps.
			if (m_ctrlPrinters.Text != null && m_ctrlPrinters.Text.Length > 0)
			{
				//	Get the user screen settings into the settings object
				ExchangeOptions(false);
				// The current choices are pushed into the control so its properties dialog opens
				// with them.
				m_axOCPrinter.Printer = m_printerSettings.Printer;
				m_axOCPrinter.Copies = (short) m_printerSettings.Copies;
				m_axOCPrinter.TemplateName = m_printerSettings.Template;

				//	The control does most of the kind of stuff we are needing to do, so we will use
				//	its UI as much as possible...
				m_axOCPrinter.PrintJobFlags = GetAxPrintJobFlags();

				// A non-zero result from SetPrinterProperties counts as accepted. The printer,
				// copies and the collate bit are read back, and ExchangeOptions(true) shows them;
				// other flags the dialog may change are not read back.
				if (m_axOCPrinter.SetPrinterProperties((int) Handle) != 0)
				{
					//	Now sync the results back to the settings object
					m_printerSettings.Printer = m_axOCPrinter.Printer;
					m_printerSettings.Copies = (int) m_axOCPrinter.Copies;
					if ((m_axOCPrinter.PrintJobFlags & OCPRINTER_FLAG_COLLATE) != 0)
						m_printerSettings.Collate = true;
					else
						m_printerSettings.Collate = false;

					//	Force current values onto the user-interface
					ExchangeOptions(true);
				}
			}
			else
				RENLAREL.Win32.User.MessageBeep(48);
		}

		/// <summary>
		/// OnTextFieldChanged
		/// </summary>
		/// <remarks>
		/// Handles the "SelectedIndexChanged" event sent by the text fields check list box.
		/// </remarks>
		private void OnTextFieldChanged(object sender, System.EventArgs e)
		{
			int iNewField = -1;
			int iIndex;

			//	If we have a current text field, then save off whatever the user might have done
			//	to it before allowing a change.
			if (m_textField != null)
			{
				// The outgoing field's edits are saved before switching. The edit box and font
				// list show one field at a time, so without this the change would be lost.
				m_textField.Text = m_ctrlCustomText.Text;
				GetFontSizeSelection();
				m_textField = null;
			}

			//	Find the selected index and find the matching text field
			iIndex = m_ctrlTextFieldsList.SelectedIndex;
			iNewField = iIndex;
			// The list index and the TextFields index are the same. A negative index, or one past
			// the end of the collection, leaves no current field and disables the editors.
			if (iIndex >= 0 && iNewField < m_printerSettings.TextFields.Count)
				m_textField = m_printerSettings.TextFields[iNewField];

			//	Sync up screen details...
			if (m_textField != null)
			{
				m_ctrlCustomText.Text = m_textField.Text;
				m_ctrlCustomText.Enabled = true;
				m_ctrlTextSubstitutions.Enabled = true;
			}
			else
			{
				m_ctrlCustomText.Text = "";
				m_ctrlCustomText.Enabled = false;
				m_ctrlTextSubstitutions.Enabled = false;
			}

			//	Force a re-sync of font size as well...
			SetFontSizeSelection();
		}

		/// <summary>
		/// OnTextSubstitutionChanged
		/// </summary>
		/// <remarks>
		/// Handles the "SelectedIndexChanged" event sent by the text substitutions control.
		/// </remarks>
		private void OnTextSubstitutionChanged(object sender, System.EventArgs e)
		{
			int iIndex = -1;
			string strSubst = "";

			try
			{
				//	All we have to do, is set the text in the custom text field based
				//	on the currently selected index...
				if ((iIndex = m_ctrlTextSubstitutions.SelectedIndex) >= 0)
					strSubst = ((CTextSubstitution) m_ctrlTextSubstitutions.Items[iIndex]).PlaceHolder;
				// Choosing a substitution replaces the whole edit box with the placeholder rather
				// than inserting it, then selects the text so typing overwrites it. Without a
				// current field nothing changes, which covers any selection raised while
				// FillTextSubstitutions binds the list. Exceptions are swallowed.
				if (m_textField != null && strSubst.Length > 0)
				{
					m_ctrlCustomText.Text = strSubst;
					m_ctrlCustomText.Focus();
					m_ctrlCustomText.SelectAll();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// FillTextSubstitutions
		/// </summary>
		/// <remarks>
		/// Fills the list of predefined text substitutions
		/// </remarks>
		private void	FillTextSubstitutions()
		{
			ArrayList arSubst = null;

			try
			{
				// Items appear in the order added. DisplayMember shows DisplayAs, the description,
				// while OnTextSubstitutionChanged inserts the selected item's PlaceHolder.
				arSubst = new ArrayList();
				arSubst.Add(new CTextSubstitution(TEXT_SUBSTITUTION_CASE_NAME, "Case Name"));
				arSubst.Add(new CTextSubstitution(TEXT_SUBSTITUTION_DATE, "Current Date"));
				arSubst.Add(new CTextSubstitution(TEXT_SUBSTITUTION_TIME, "Current Time"));
				arSubst.Add(new CTextSubstitution(TEXT_SUBSTITUTION_DATE_TIME, "Date & Time"));
				m_ctrlTextSubstitutions.DataSource = arSubst;
				m_ctrlTextSubstitutions.DisplayMember = "DisplayAs";
				m_ctrlTextSubstitutions.ValueMember = "";

				//	Clear it out as a baseline...
				m_ctrlCustomText.Text = "";
			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "FillTextSubstitutions",
											m_errFormatter.Message(EF_FILL_TEXT_SUBSTITUTIONS_EX), ex);
			}
		}

		/// <summary>
		/// FillFontSizes
		/// </summary>
		/// <remarks>
		/// Fills the list of predefined font sizes
		/// </remarks>
		private void	FillFontSizes()
		{
			try
			{
				//	The order of the selections directly corrolates to our print settings values
				//	of FONT_SIZE_LARGE...FONT_SIZE_TINY
				m_ctrlFontSizes.Items.Clear();
				// The item positions must match FONT_SIZE_LARGE (0) through FONT_SIZE_TINY (3),
				// because SetFontSizeSelection and GetFontSizeSelection use SelectedIndex as those
				// constants. No field is current at this point, so the SetFontSizeSelection call
				// selects Medium.
				m_ctrlFontSizes.Items.Add("Large");
				m_ctrlFontSizes.Items.Add("Medium");
				m_ctrlFontSizes.Items.Add("Small");
				m_ctrlFontSizes.Items.Add("Tiny");

				//	Default to medium font in the absence of anything else
				SetFontSizeSelection();

			}
			catch(Exception ex)
			{
				m_sysEventTrigger.FireError(this, "FillFontSizes", m_errFormatter.Message(EF_FILL_FONT_SIZES_EX), ex);
			}
		}

		/// <summary>
		/// SetFontSizeSelection
		/// </summary>
		/// <remarks>
		/// Selects the font size based on the current text field.
		/// </remarks>
		private void	SetFontSizeSelection()
		{
			if (m_ctrlFontSizes != null && m_ctrlFontSizes.Items != null && m_ctrlFontSizes.Items.Count > 0)
			{
				//	The values returned by the printer control through FirstTextField/NextTextField
				//	events are negatively signed, versus our printer settings object which contains
				//	positively signed values, hence the weird comparison logic here...
				if (m_textField != null)
				{
					// Thresholds are tested from large down, so a field gets the first size its
					// value reaches. If FontSizeLarge were 14, FontSizeMedium 10 and FontSizeSmall
					// 8, a field at 12 would select Medium and one at 6 would select Tiny. With no
					// current field the list shows Medium.
					if (m_textField.FontSize >= m_printerSettings.FontSizeLarge)
						m_ctrlFontSizes.SelectedIndex = FONT_SIZE_LARGE;
					else if (m_textField.FontSize >= m_printerSettings.FontSizeMedium)
						m_ctrlFontSizes.SelectedIndex = FONT_SIZE_MEDIUM;
					else if (m_textField.FontSize >= m_printerSettings.FontSizeSmall)
						m_ctrlFontSizes.SelectedIndex = FONT_SIZE_SMALL;
					else
						m_ctrlFontSizes.SelectedIndex = FONT_SIZE_TINY;
				}
				else
					m_ctrlFontSizes.SelectedIndex = FONT_SIZE_MEDIUM;
			}
		}

		/// <summary>
		/// GetFontSizeSelection
		/// </summary>
		/// <remarks>
		/// Transfers the selected index from the user-interface to the application settings collection
		/// </remarks>
		private void	GetFontSizeSelection()
		{
			if (m_ctrlFontSizes != null && m_ctrlFontSizes.Items != null && m_ctrlFontSizes.Items.Count > 0 &&
				m_textField != null)
			{
				// Writes the configured size of the selected entry into the field. A size that
				// came from the template is therefore replaced by one of the four configured sizes
				// once the field is saved. No selection (-1) falls to the default and stores the
				// medium size.
				switch(m_ctrlFontSizes.SelectedIndex)
				{
					case FONT_SIZE_LARGE:
						m_textField.FontSize = (short) m_printerSettings.FontSizeLarge;
						break;

					case FONT_SIZE_SMALL:
						m_textField.FontSize = (short) m_printerSettings.FontSizeSmall;
						break;

					case FONT_SIZE_TINY:
						m_textField.FontSize = (short) m_printerSettings.FontSizeTiny;
						break;

					case FONT_SIZE_MEDIUM:
					default:
						m_textField.FontSize = (short) m_printerSettings.FontSizeMedium;
						break;

				}
			}
		}

		/// <summary>
		/// FillPrinters
		/// </summary>
		/// <remarks>
		/// Fills the list box with the installed printers.
		/// </remarks>
		/// <returns>TRUE if no exceptions occurr, FALSE if thee is a problem.</returns>
		private bool	FillPrinters()
		{
			bool bRet = false;
			int iIndex = 0;

			try
			{
				// The loop body runs at most once. Each break leaves bRet false.
				while (!bRet)
				{
					//	Clear out anything that's previously in the control
					if (m_ctrlPrinters.Items != null)
						m_ctrlPrinters.Items.Clear();

					//	This will fire the FirstPrinter/NextPrinter events which we'll use to
					//	fill in the list box
					if (m_axOCPrinter.EnumPrinters() != 0)
						break;

					//	Make sure we at least found 1 printer
					if (m_ctrlPrinters.Items.Count == 0)
					{
						// An empty list after the listing warns the user and fails, which keeps
						// the OK button disabled.
						Warn("No printers available on this machine");						
						break;
					}

					//	Get the default printer on the user's machine, and pick a good default
					//	for the currently selected printer
					if (m_printerSettings.Printer.Length == 0)
						m_printerSettings.Printer = m_axOCPrinter.GetDefaultPrinter();

					// The selection order is the saved printer (set to the system default when
					// none was saved), then the system default when the saved name is no longer
					// listed, then index 0. When the saved printer was removed, the default is
					// selected; when that is missing too, the first entry of the sorted list is.
					if ((iIndex = m_ctrlPrinters.FindStringExact(m_printerSettings.Printer)) < 0)
						iIndex = m_ctrlPrinters.FindStringExact(m_axOCPrinter.GetDefaultPrinter());

					//	Now set the default printer to the selection
					if (iIndex >= 0)
						m_ctrlPrinters.SelectedIndex = iIndex;
					else
						m_ctrlPrinters.SelectedIndex = 0;

					bRet = true;
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "FillPrinters", m_errFormatter.Message(EF_FILL_PRINTERS_EX), ex);
			}
			return bRet;
		}

		/// <summary>
		/// OnAxFirstPrinter
		/// </summary>
		/// <remarks>
		/// Fires when the Printer Control has encountered the first printer in a printer enumeration
		/// process.
		/// </remarks>
		/// <param name="e">Contains details about the Printer Control's event.</param>
		private void OnAxFirstPrinter(object sender, Axoc_printerLib._DOCPrinterEvents_FirstPrinterEvent e)
		{
			//	Start the ball rolling, so that items are not left over from a prior enumeration...
			m_ctrlPrinters.Items.Clear();
			// The First event clears the list and Next events append. The combo box is Sorted, so
			// entries appear in alphabetical order rather than the control's order.
			m_ctrlPrinters.Items.Add(e.bszPrinter);
		}

		/// <summary>
		/// OnAxNextPrinter
		/// </summary>
		/// <remarks>
		/// Fires when the Printer Control has encountered a subsequent printer in a printer enumeration
		/// process, and it is time to prepare for the inclusion of the next printer which was found.
		/// </remarks>
		/// <param name="e">Contains details about the Printer Control's event.</param>
		private void OnAxNextPrinter(object sender, Axoc_printerLib._DOCPrinterEvents_NextPrinterEvent e)
		{
			m_ctrlPrinters.Items.Add(e.bszPrinter);
		}

		/// <summary>
		/// FillTemplates
		/// </summary>
		/// <remarks>
		/// Fills the list box with the installed printer templates.
		/// </remarks>
		/// <returns>TRUE if no exceptions occurr, FALSE if thee is a problem.</returns>
		private bool	FillTemplates()
		{
			bool bRet = false;
			int iIndex = 0;

			try
			{
				// The loop body runs at most once. Each break leaves bRet false, which makes
				// InitAxPrinter and Initialize fail.
				while (!bRet)
				{
					//	Bail out if our control has been disposed of...
					if (m_ctrlTemplates == null || m_ctrlTemplates.IsDisposed)
						break;

					//	Clear out anything that's already in the control
					if (m_ctrlTemplates.Items != null)
						m_ctrlPrinters.Items.Clear();

					//	This will fire the FirstTemplate/NextTemplate events...
					if (m_axOCPrinter.EnumTemplates() != 0)
						break;

					//	Make sure we at least found 1 template
					if (m_ctrlTemplates.Items.Count == 0)
					{
						// No templates means failure; the warning names the settings file the
						// control was given.
						Warn("No template definitions could be found in: " + m_axOCPrinter.SettingsFile);
						break;
					}

					//	Now set the default template to the last used (if any)
					if (m_printerSettings.Template.Length > 0)
						iIndex = m_ctrlTemplates.FindStringExact(m_printerSettings.Template);
					// iIndex starts at 0, so with no saved template the first one is selected. A
					// saved name not in the list gives -1 and falls to index 0 in the else branch.
					// Selecting raises OnTemplateChanged while m_initialTextFields is still set,
					// so saved text fields are reused during that first listing.
					if (iIndex >= 0)
					{
						m_ctrlTemplates.SelectedIndex = iIndex;
						// A non-zero saved mask replaces the template's defaults that
						// OnTemplateChanged just applied; a mask of 0 keeps the defaults.
						if (m_printerSettings.Fields > 0)
							SetDataFieldsChecked(m_printerSettings.Fields);

						//	Clear this so that user-inteface changes do not result in a "re-enumeration" of
						//	what we've alrady got...
						m_initialTextFields = null;
					}
					else
					{
						// Dropping the saved set after the first selection means later template
						// changes build text fields from the template's own values.
						m_initialTextFields = null;
						m_ctrlTemplates.SelectedIndex = 0;
					}

					bRet = true;
				}
			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError(this, "FillTemplates", m_errFormatter.Message(EF_FILL_PRINTERS_EX), ex);
			}
			return bRet;
		}

		/// <summary>
		/// OnAxFirstTemplate
		/// </summary>
		/// <remarks>
		/// Fires when the Printer Control has encountered the first printer template in a template
		/// enumeration process.
		/// </remarks>
		/// <param name="e">Contains details about the Printer Control's event.</param>
		private void OnAxFirstTemplate(object sender, Axoc_printerLib._DOCPrinterEvents_FirstTemplateEvent e)
		{
			//	Start the ball rolling, so that items are not left over from a prior enumeration...
			m_ctrlTemplates.Items.Clear();
			// Clearing resets SelectedIndex to -1, so the selection that FillTemplates makes
			// afterwards always raises OnTemplateChanged.
			m_ctrlTemplates.Items.Add(e.bszTemplate);
		}

		/// <summary>
		/// OnAxNextTemplate
		/// </summary>
		/// <remarks>
		/// Fires when the Printer Control has encountered a subsequent printer template in a template
		/// enumeration process, and it is time to prepare for the inclusion of the next template which was found.
		/// </remarks>
		/// <param name="e">Contains details about the Printer Control's event.</param>
		private void OnAxNextTemplate(object sender, Axoc_printerLib._DOCPrinterEvents_NextTemplateEvent e)
		{
			m_ctrlTemplates.Items.Add(e.bszTemplate);
		}

		/// <summary>
		/// OnAxDiagnostic
		/// </summary>
		/// <remarks>
		/// Signals the diagnostic event sink to relay information back about user initiated events
		/// occurring on the printer control.
		/// </remarks>
		private void OnAxDiagnostic(object sender, Axoc_printerLib._DOCPrinterEvents_VelneTecDiagnosticEvent e)
		{
			// Forwards the method name and message that the control supplies.
			m_sysEventTrigger.FireDiagnostic(this, e.method, e.message);
		}

		/// <summary>
		/// OnAxError
		/// </summary>
		/// <remarks>
		/// Signals the error event sink to relay information back about user initiated events
		/// occurring on the printer control.
		/// </remarks>
		private void OnAxError(object sender, Axoc_printerLib._DOCPrinterEvents_VelneTecErrorEvent e)
		{
			// Forwards the control's error message under this handler's name.
			m_sysEventTrigger.FireError(this, "OnAxError", e.message);
		}

		/// <summary>
		/// GetAxPrintJobFlags
		/// </summary>
		/// <remarks>
		/// Returns a job flag combination synthesized from the user's preferences.
		/// </remarks>
		/// <returns>An integer mask representing the job flags.</returns>
		private int GetAxPrintJobFlags()
		{
			// Only collate, slip sheets and rotate landscape follow the settings. Page total,
			// callouts and callout borders are always set, and include-path and cell-border are
			// never set here. With collate and rotate on, the result is 0x0001 | 0x0010 | 0x0004 |
			// 0x0040 | 0x0080 = 0x00D5.
			int ilFlags = 0;

			if (m_printerSettings.Collate)
				ilFlags |= OCPRINTER_FLAG_COLLATE;

			if (m_printerSettings.SlipSheets)
				ilFlags |= OCPRINTER_FLAG_PRINT_SLIP_SHEETS;

			if (m_printerSettings.RotateLandscape)
				ilFlags |= OCPRINTER_FLAG_ROTATE_LANDSCAPE;

            ilFlags |= OCPRINTER_FLAG_INCLUDE_PAGE_TOTAL;

            ilFlags |= OCPRINTER_FLAG_PRINT_CALLOUTS;

            ilFlags |= OCPRINTER_FLAG_PRINT_CALLOUT_BORDERS;

			return ilFlags;
		}

		#endregion

		#region ====================== Properties ============================

		/// <summary>
		/// Case database access object
		/// </summary>
		/// <value>A COCCaseDatabase instance</value>
		public COCCaseDatabase	CaseDatabase
		{
			// Must be set before printing: ExchangeOptions reads BriefName and CaseName from it,
			// and GetAxString asks it for file specs.
			get { return m_caseDatabase; }
			set { m_caseDatabase = value; }
		}

		/// <summary>
		/// Collection of selected notebooks and media to be printed
		/// </summary>
		/// <value>A COCObjects instance</value>
		public COCObjects	UserSelections
		{
			// Set before the dialog is shown. PrintSelections prints nothing when it is null or
			// empty.
			get { return m_userSelections; }
			set { m_userSelections = value; }
		}

		#endregion
        
        #region ====================== Private Classes =======================

		/// <summary>
		/// CPrinterJob
		/// </summary>
		/// <remarks>
		/// An array list used to divide jobs into separate pieces at run-time so that we can imitate
		/// double sided printing, where we only print one job per original media. 
		/// </remarks>
		public class CPrinterJob : ArrayList
		{
			/// <summary>
			/// The display name for the job, which will be printed on the cover sheet
			/// </summary>
			/// <value>
			/// A string representing the display name
			/// </value>
			private string m_strName = "";

			/// <summary>
			/// Constructor
			/// </summary>
			public CPrinterJob()	{}

			/// <summary>
			/// Name
			/// </summary>
			public string Name
			{
				// PrintQueue sets this from the media id and passes it to the control as JobName.
				get { return m_strName; }
				set { m_strName = value; }
			}
		}

		/// <summary>
		/// CTextSubstitution
		/// </summary>
		/// <remarks>
		/// A simple class to hold both a place-holder for a text substitution as well as the user-friendly
		/// description of it.  Since ComboBox controls allow for one string member to be the "designated" data,
		/// our class implements a ToString() function which returns that string, which since we've overriden
		/// ToString() to return our placeholder, makes it the data of the list item
		/// </remarks>
		public class CTextSubstitution
		{
			/// <summary>
			/// The placeholder representing where a substitution is to go
			/// </summary>
			private string m_strPlaceHolder = "";

			/// <summary>
			/// The description of the substitution
			/// </summary>
			private string m_strDescription = "";

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="strPlaceHolder">The text to insert into the custom text control as a place holder</param>
			/// <param name="strDescription">Description of the substitution</param>
			public CTextSubstitution(string strPlaceHolder, string strDescription)
			{
				m_strPlaceHolder = strPlaceHolder;
				m_strDescription = strDescription;
			}

			/// <summary>
			/// Overriden to return the placeholder, which becomes the data for any ComboBox/ListBox controls
			/// </summary>
			public override string ToString()
			{
				// Returns the placeholder, while DisplayAs, bound as the combo box's
				// DisplayMember, supplies the shown text.
				return PlaceHolder;
			}

			/// <summary>
			/// Returns the place holder string
			/// </summary>
			public string PlaceHolder
			{
				get { return m_strPlaceHolder; }
			}

			/// <summary>
			/// Returns the substitution's description string
			/// </summary>
			public string Description
			{
				get { return m_strDescription; }
			}

			/// <summary>
			/// Displays as
			/// </summary>
			public string DisplayAs
			{
				// Bound as DisplayMember by FillTextSubstitutions, so the user sees the
				// description rather than the placeholder.
				get { return Description; }
			}
		}

		#endregion
    }
}
