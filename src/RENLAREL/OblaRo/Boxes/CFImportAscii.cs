/*
 * Shows a modal dialog of import options and copies them to and from the import settings object
 * held by ImportSettings. OnLoad fills the two combos first, then loads the settings into the
 * controls, then sets which controls are enabled. OK copies every control back into the same
 * settings object before closing, and Cancel closes without copying. Exchange is the single method
 * that moves values in either direction, so hidden controls still carry their values there and
 * back. Any failure while loading is reported through the error trigger, and OK is then disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// Description of CFImportAscii
	/// </summary>
	public class CFImportAscii : CFOCBase
	{
		/// <summary>
		/// Error message numbers passed to the formatter's Message call. The five strings that
		/// FillFormatter appends follow the order 8 to 12, so adding, removing or reordering a
		/// string changes which text each failure reports.
		/// </summary>
		protected const int EF_FILL_DELIMITERS_EX = 8;
		protected const int EF_SET_DELIMITER_EX = 9;
		protected const int EF_EXCHANGE_EX = 10;
		protected const int EF_FILL_MERGE_DESIGNATIONS_EX = 11;
		protected const int EF_SET_MERGE_DESIGNATIONS_EX = 12;

		private IContainer components;
		private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.Button m_ctrlOk;
		private System.Windows.Forms.ComboBox m_ctrlDelimiters;
		private System.Windows.Forms.Label m_ctrlDelimiterLabel;
		private System.Windows.Forms.TextBox m_ctrlCommentCharacters;
		private System.Windows.Forms.Label m_ctrlCommentCharactersLabel;

		private System.Windows.Forms.Label m_ctrlMergeDesignationsLabel;
		private System.Windows.Forms.ComboBox m_ctrlMergeDesignations;
		private System.Windows.Forms.CheckBox m_ctrlUpdate;
		private System.Windows.Forms.CheckBox m_ctrlCreateBackup;

		private System.Windows.Forms.GroupBox m_ctrlProcessingGroup;
		private System.Windows.Forms.GroupBox m_ctrlOptionsGroup;
		private System.Windows.Forms.CheckBox m_ctrlIgnoreFirstLine;
		private System.Windows.Forms.CheckBox m_ctrlOnlyDesignations;

		/// <summary>
		/// Must be assigned through ImportSettings before the form loads. If it is null, Exchange
		/// throws inside its try block, reports the error and returns false, and OnLoad then
		/// disables OK.
		/// </summary>
		private COCImportSettings m_importSettings;
		/// <summary>
		/// Stored and exposed only through ImportFormat. No other code in this form reads it.
		/// </summary>
		private EOCImportFormats m_importFormat = EOCImportFormats.AsciiPresentation;

		/// <summary>
		/// Default constructor
		/// </summary>
		public CFImportAscii ()
		{
			InitializeComponent ();
		}//CFImportAscii

		/// <summary>
		/// Fill the formatter
		/// </summary>
		protected override void FillFormatter ()
		{
			// Returns without calling the base method when there is no formatter or no string
			// list, so none of the messages get registered.
			if (m_errFormatter == null)
				return;
			if (m_errFormatter.FormatStrings == null)
				return;
			{
				base.FillFormatter ();
				m_errFormatter.FormatStrings.Add ("Exception raised while attempting to fill the delimiters.");
				m_errFormatter.FormatStrings.Add ("Exception raised while attempting to set the delimiter.");
				m_errFormatter.FormatStrings.Add ("Exception raised while attempting to exchange the values: SetValues = %1");
				m_errFormatter.FormatStrings.Add ("Exception raised while attempting to fill the merge methods.");
				m_errFormatter.FormatStrings.Add ("Exception raised while attempting to set the merge method.");
			}//fi
		}//FillFormatter

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}//fi
			base.Dispose (disposing);
		}//Dispose

		protected override void OnLoad (EventArgs e)
		{
			bool bSucceeded = false;
			// The loop body runs at most once and works as a block that can be left with break.
			// bSucceeded becomes true only through the increment step, which runs only when the
			// body finishes without a break. For example, if FillMergeDesignations returns false,
			// the break skips the increment and bSucceeded stays false.
			for (;!bSucceeded;bSucceeded = true) {
				if (!FillDelimiters ())
					break;
				if (!FillMergeDesignations ())
					break;
				// The combos must be filled before this call, because SetDelimiter and
				// SetMergeDesignations select nothing when their combo has no items.
				if (!Exchange (false))
					break;
				// Setting Checked in code does not raise Click, so the handler is called directly
				// to match the backup checkbox to the loaded update value.
				OnClickUpdate (m_ctrlUpdate, System.EventArgs.Empty);
			}//rof
			// After a failed load, OK and the settings controls are disabled while Cancel stays
			// usable, so the dialog can still be closed without writing anything back.
			if (!bSucceeded) {
				m_ctrlOk.Enabled = false;
				m_ctrlDelimiters.Enabled = false;
				m_ctrlDelimiterLabel.Enabled = false;
				m_ctrlCommentCharacters.Enabled = false;
				m_ctrlCommentCharactersLabel.Enabled = false;
				m_ctrlMergeDesignations.Enabled = false;
				m_ctrlMergeDesignationsLabel.Enabled = false;
			} else {
				// Applies the merge-mode rule directly, so the first-line checkbox is correct even
				// when loading raised no selection change.
				OnMergeDesignationsIndexChanged (m_ctrlMergeDesignations, System.EventArgs.Empty);
			}//fi
			base.OnLoad (e);
		}//OnLoad

		/// <summary>
		/// The first-line checkbox is enabled only when the selected mode is AdjoiningPages. Any
		/// exception leaves its enabled state as it was.
		/// </summary>
		private void OnMergeDesignationsIndexChanged (System.Object sender, EventArgs e)
		{
			EOCDesignationMergeModes eMode = new EOCDesignationMergeModes ();
			try {
				eMode = GetMergeDesignations ();
				m_ctrlIgnoreFirstLine.Enabled = eMode == EOCDesignationMergeModes.AdjoiningPages;
			} catch {
			}//yrt
		}//OnMergeDesignationsIndexChanged

		/// <summary>
		/// Fill the delimiters combo
		/// </summary>
		private bool FillDelimiters ()
		{
			// Adds the enum values themselves rather than strings, so GetDelimiter can cast
			// SelectedItem back to the enum and SetDelimiter can match items by their ToString
			// name. Expression is left out of the list. The method is called only from OnLoad, so
			// the items are added once.
			bool bFilled = false;

			try {
				Array arrDelimiters = System.Enum.GetValues (typeof (EOCImportDelimiters));
				foreach (EOCImportDelimiters eDelimiter in arrDelimiters)
					if (eDelimiter != EOCImportDelimiters.Expression)
						m_ctrlDelimiters.Items.Add (eDelimiter);
				bFilled = true;
			} catch (System.Exception err) {
				m_sysEventTrigger.FireError (this, "FillDelimiters", m_errFormatter.Message (EF_FILL_DELIMITERS_EX), err);
			}//yrt
			return bFilled;
		}//FillDelimiters

		/// <summary>
		/// Fill the merge designations combo
		/// </summary>
		private bool FillMergeDesignations ()
		{
			bool bSucceeded = false;

			try {
				// Items are added in the order GetValues returns them, so each item's index is
				// meant to match the enum's numeric value. GetMergeDesignations and
				// SetMergeDesignations convert between index and value by a plain cast, which
				// works only while the values run 0, 1, 2 and so on. For example, the value 2 sits
				// at index 2.
				Array arrMethods = System.Enum.GetValues (typeof (EOCDesignationMergeModes));
				foreach (EOCDesignationMergeModes eMethod in arrMethods) {
					m_ctrlMergeDesignations.Items.Add (COCImportSettings.GetDisplayText(eMethod));
				}//rof
				bSucceeded = true;
			} catch (System.Exception err) {
				m_sysEventTrigger.FireError (this, "FillMergeDesignations", m_errFormatter.Message (EF_FILL_MERGE_DESIGNATIONS_EX), err);
			}//yrt
			return bSucceeded;
		}//FillMergeDesignations

		/// <summary>
		/// Finds the item whose text equals the enum name. If no item matches, for example
		/// Expression, which is never listed, it selects the first delimiter in the list instead.
		/// </summary>
		private bool SetDelimiter (EOCImportDelimiters eDelimiter)
		{
			bool bSucceeded = false;
			int nIndex = 0;

			if (m_ctrlDelimiters.Items == null)
				return false;
			if (m_ctrlDelimiters.Items.Count == 0)
				return false;
			try {
				if ((nIndex = m_ctrlDelimiters.FindStringExact (eDelimiter.ToString())) < 0)
					nIndex = 0;
				m_ctrlDelimiters.SelectedIndex = nIndex;
				bSucceeded = true;
			} catch (System.Exception err) {
				m_sysEventTrigger.FireError (this, "SetDelimiter", m_errFormatter.Message (EF_SET_DELIMITER_EX), err);
			}//yrt
			return bSucceeded;
		}//SetDelimiter

		/// <summary>
		/// Selects the index equal to the mode's numeric value. When that value is not below the
		/// item count, the selection is left unchanged and the method returns false.
		/// </summary>
		private bool SetMergeDesignations (EOCDesignationMergeModes eMethod)
		{
			bool bSucceeded = false;

			if (m_ctrlMergeDesignations.Items == null)
				return false;
			if (m_ctrlMergeDesignations.Items.Count == 0)
				return false;
			try {
				if ((int) eMethod < m_ctrlMergeDesignations.Items.Count) {
					m_ctrlMergeDesignations.SelectedIndex = (int) eMethod;
					bSucceeded = true;
				}//fi
			} catch (System.Exception err) {
				m_sysEventTrigger.FireError (this, "SetMergeDesignations", m_errFormatter.Message (EF_SET_MERGE_DESIGNATIONS_EX), err);
			}//yrt
			return bSucceeded;
		}//SetMergeDesignations

		/// <summary>
		/// Returns Tab when the combo has no items or nothing is selected. Otherwise the cast
		/// works because the items are enum values.
		/// </summary>
		private EOCImportDelimiters GetDelimiter ()
		{
			EOCImportDelimiters eDelimiter = EOCImportDelimiters.Tab;
			if (m_ctrlDelimiters.Items == null)
				return eDelimiter;
			if (m_ctrlDelimiters.Items.Count == 0)
				return eDelimiter;
			try {
				if (m_ctrlDelimiters.SelectedItem != null)
					eDelimiter = (EOCImportDelimiters) m_ctrlDelimiters.SelectedItem;
			} catch {
			}//yrt
			return eDelimiter;
		}//GetDelimiter

		/// <summary>
		/// Returns None when nothing is selected, that is, when SelectedIndex is -1.
		/// Otherwise the index is cast straight to the mode.
		/// </summary>
		private EOCDesignationMergeModes GetMergeDesignations ()
		{
			EOCDesignationMergeModes eMethod = EOCDesignationMergeModes.None;
			if (m_ctrlMergeDesignations.Items == null)
				return eMethod;
			if (m_ctrlMergeDesignations.Items.Count == 0)
				return eMethod;
			try {
				if (m_ctrlMergeDesignations.SelectedIndex >= 0)
					eMethod = (EOCDesignationMergeModes) m_ctrlMergeDesignations.SelectedIndex;
			} catch {
			}//yrt
			return eMethod;
		}//GetMergeDesignations

		/// <summary>
		/// Perform the exchange
		/// </summary>
		private bool Exchange (bool bSetMembers)
		{
			// When bSetMembers is true, control values are copied into the settings. When it is
			// false, the settings are loaded into the controls. Hidden controls are included, so
			// their values go back to the settings on OK. A delimiter that SetDelimiter could not
			// find comes back as the first listed delimiter.
			bool bSucceeded = false;
			try {
				if (bSetMembers) {
					m_importSettings.CommentChars = m_ctrlCommentCharacters.Text;
					m_importSettings.Delimiter = GetDelimiter ();
					m_importSettings.MergeDesignationMode = GetMergeDesignations ();
					m_importSettings.UpdatePresentations = m_ctrlUpdate.Checked;
					m_importSettings.CreateBackup = m_ctrlCreateBackup.Checked;
					m_importSettings.SkipFirstLine = m_ctrlIgnoreFirstLine.Checked;
					m_importSettings.OnlyDesignations = m_ctrlOnlyDesignations.Checked;
				} else {
					m_ctrlCommentCharacters.Text = m_importSettings.CommentChars;
					// The first-line value is set before the merge mode is selected, because that
					// selection can change whether the first-line checkbox is enabled.
					m_ctrlIgnoreFirstLine.Checked = m_importSettings.SkipFirstLine;
					SetDelimiter (m_importSettings.Delimiter);
					SetMergeDesignations (m_importSettings.MergeDesignationMode);
					m_ctrlUpdate.Checked = m_importSettings.UpdatePresentations;
					m_ctrlCreateBackup.Checked = m_importSettings.CreateBackup;
					m_ctrlOnlyDesignations.Checked = m_importSettings.OnlyDesignations;
				}//fi
				bSucceeded = true;
			} catch (System.Exception err) {
				// The direction flag is passed as the %1 argument of the exchange message.
				m_sysEventTrigger.FireError (this, "Exchange", m_errFormatter.Message (EF_EXCHANGE_EX, bSetMembers), err);
			}//yrt
			return bSucceeded;
		}//Exchange

		/// <summary>
		/// Initialize the component
		/// </summary>
		private void InitializeComponent ()
		{
			// Layout is suspended while the controls are created and placed, then resumed at the
			// end. The delimiter, comment, merge, first-line and only-designations controls and
			// the processing group are all made invisible here, so only the Options group and the
			// two buttons show.
			this.m_ctrlCancel = new Button ();
			this.m_ctrlOk = new Button ();
			this.m_ctrlDelimiters = new ComboBox ();
			this.m_ctrlDelimiterLabel = new Label ();
			this.m_ctrlCommentCharacters = new TextBox ();
			this.m_ctrlCommentCharactersLabel = new Label ();
			this.m_ctrlMergeDesignationsLabel = new Label ();
			this.m_ctrlMergeDesignations = new ComboBox ();
			this.m_ctrlUpdate = new CheckBox ();
			this.m_ctrlCreateBackup = new CheckBox ();
			this.m_ctrlProcessingGroup = new GroupBox ();
			this.m_ctrlOnlyDesignations = new CheckBox ();
			this.m_ctrlIgnoreFirstLine = new CheckBox ();
			this.m_ctrlOptionsGroup = new GroupBox ();
			this.m_ctrlProcessingGroup.SuspendLayout ();
			this.m_ctrlOptionsGroup.SuspendLayout ();
			this.SuspendLayout ();
			//
			// m_ctrlCancel
			//
			this.m_ctrlCancel.DialogResult = DialogResult.Cancel;
			this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlCancel.Location = new System.Drawing.Point (362, 168);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size (120, 34);
			this.m_ctrlCancel.TabIndex = 1;
			this.m_ctrlCancel.Text = "  &Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler (OnClickCancel);
			//
			// m_ctrlOk
			//
			this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlOk.Location = new System.Drawing.Point (232, 168);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size (120, 34);
			this.m_ctrlOk.TabIndex = 0;
			this.m_ctrlOk.Text = "&OK";
			// OK has no DialogResult set in the designer. OnClickOk sets it only after writing the
			// settings back.
			this.m_ctrlOk.Click += new System.EventHandler (OnClickOk);
			//
			// m_ctrlDelimiters
			//
			this.m_ctrlDelimiters.Location = new Point (298, 190);
			this.m_ctrlDelimiters.Name = "m_ctrlDelimiters";
			this.m_ctrlDelimiters.Size = new System.Drawing.Size (142, 28);
			this.m_ctrlDelimiters.TabIndex = 0;
			this.m_ctrlDelimiters.Visible = false;
			//
			// m_ctrlDelimiterLabel
			//
			this.m_ctrlDelimiterLabel.Location = new Point (194, 194);
			this.m_ctrlDelimiterLabel.Name = "m_ctrlDelimiterLabel";
			this.m_ctrlDelimiterLabel.Size = new System.Drawing.Size (94, 24);
			this.m_ctrlDelimiterLabel.TabIndex = EF_SET_MERGE_DESIGNATIONS_EX;
			this.m_ctrlDelimiterLabel.Text = "Delimiter";
			this.m_ctrlDelimiterLabel.Visible = false;
			//
			// m_ctrlCommentCharacters
			//
			this.m_ctrlCommentCharacters.Location = new Point (69, 23);
			this.m_ctrlCommentCharacters.Name = "m_ctrlCommentCharacters";
			this.m_ctrlCommentCharacters.Size = new System.Drawing.Size (59, 26);
			this.m_ctrlCommentCharacters.TabIndex = 0;
			this.m_ctrlCommentCharacters.Visible = false;
			//
			// m_ctrlCommentCharactersLabel
			//
			this.m_ctrlCommentCharactersLabel.Location = new Point (43, 22);
			this.m_ctrlCommentCharactersLabel.Name = "m_ctrlCommentCharactersLabel";
			this.m_ctrlCommentCharactersLabel.Size = new System.Drawing.Size (43, 29);
			this.m_ctrlCommentCharactersLabel.TabIndex = 14;
			this.m_ctrlCommentCharactersLabel.Text = "Comment lines start with:";
			this.m_ctrlCommentCharactersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_ctrlCommentCharactersLabel.Visible = false;
			//
			// m_ctrlMergeDesignationsLabel
			//
			this.m_ctrlMergeDesignationsLabel.Location = new Point (123, 28);
			this.m_ctrlMergeDesignationsLabel.Name = "m_ctrlMergeDesignationsLabel";
			this.m_ctrlMergeDesignationsLabel.Size = new System.Drawing.Size (43, 23);
			this.m_ctrlMergeDesignationsLabel.TabIndex = 16;
			this.m_ctrlMergeDesignationsLabel.Text = "Designation Merge Method";
			this.m_ctrlMergeDesignationsLabel.Visible = false;
			//
			// m_ctrlMergeDesignations
			//
			this.m_ctrlMergeDesignations.Location = new Point (96, 41);
			this.m_ctrlMergeDesignations.Name = "m_ctrlMergeDesignations";
			this.m_ctrlMergeDesignations.Size = new System.Drawing.Size (59, 28);
			this.m_ctrlMergeDesignations.TabIndex = 2;
			// This handler also runs when Exchange selects the loaded mode in code, not only when
			// the user changes the selection.
			this.m_ctrlMergeDesignations.SelectedIndexChanged += new System.EventHandler (this.OnMergeDesignationsIndexChanged);
			this.m_ctrlMergeDesignations.Visible = false;
			//
			// m_ctrlUpdate
			//
			this.m_ctrlUpdate.Location = new Point (16, 39);
			this.m_ctrlUpdate.Name = "m_ctrlUpdate";
			this.m_ctrlUpdate.Size = new System.Drawing.Size (443, 30);
			this.m_ctrlUpdate.TabIndex = 2;
			this.m_ctrlUpdate.Text = "Perform update if record already exists";
			// Click is used rather than CheckedChanged, so only user clicks and the direct call in
			// OnLoad update the backup checkbox.
			this.m_ctrlUpdate.Click += new System.EventHandler (OnClickUpdate);
			//
			// m_ctrlCreateBackup
			//
			this.m_ctrlCreateBackup.Location = new Point (16, 76);
			this.m_ctrlCreateBackup.Name = "m_ctrlCreateBackup";
			this.m_ctrlCreateBackup.Size = new System.Drawing.Size (443, 29);
			this.m_ctrlCreateBackup.TabIndex = 3;
			this.m_ctrlCreateBackup.Text = "Create backup before performing update";
			//
			// m_ctrlProcessingGroup
			//
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlOnlyDesignations);
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlIgnoreFirstLine);
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlCommentCharactersLabel);
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlMergeDesignationsLabel);
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlCommentCharacters);
			this.m_ctrlProcessingGroup.Controls.Add (this.m_ctrlMergeDesignations);
			this.m_ctrlProcessingGroup.Location = new Point (29, 149);
			this.m_ctrlProcessingGroup.Name = "m_ctrlProcessingGroup";
			this.m_ctrlProcessingGroup.Size = new System.Drawing.Size (171, 78);
			this.m_ctrlProcessingGroup.TabIndex = 0;
			this.m_ctrlProcessingGroup.TabStop = false;
			this.m_ctrlProcessingGroup.Visible = false;
			//
			// m_ctrlOnlyDesignations
			//
			this.m_ctrlOnlyDesignations.Enabled = false;
			this.m_ctrlOnlyDesignations.Location = new Point (-16, 19);
			this.m_ctrlOnlyDesignations.Name = "m_ctrlOnlyDesignations";
			this.m_ctrlOnlyDesignations.Size = new System.Drawing.Size (75, 29);
			this.m_ctrlOnlyDesignations.TabIndex = 1;
			this.m_ctrlOnlyDesignations.Text = "File contains only designations";
			this.m_ctrlOnlyDesignations.Visible = false;
			//
			// m_ctrlIgnoreFirstLine
			//
			this.m_ctrlIgnoreFirstLine.Location = new Point (21, 41);
			this.m_ctrlIgnoreFirstLine.Name = "m_ctrlIgnoreFirstLine";
			this.m_ctrlIgnoreFirstLine.Size = new System.Drawing.Size (65, 35);
			this.m_ctrlIgnoreFirstLine.TabIndex = 3;
			this.m_ctrlIgnoreFirstLine.Text = "Ignore Line 1 (if missing)";
			this.m_ctrlIgnoreFirstLine.Visible = false;
			//
			// m_ctrlOptionsGroup
			//
			this.m_ctrlOptionsGroup.Controls.Add (this.m_ctrlUpdate);
			this.m_ctrlOptionsGroup.Controls.Add (this.m_ctrlCreateBackup);
			this.m_ctrlOptionsGroup.Location = new Point (13, 18);
			this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
			this.m_ctrlOptionsGroup.Size = new System.Drawing.Size (469, 122);
			this.m_ctrlOptionsGroup.TabIndex = 1;
			this.m_ctrlOptionsGroup.TabStop = false;
			this.m_ctrlOptionsGroup.Text = "Options";
			//
			// CFImportAscii
			//
			AutoScaleBaseSize = new System.Drawing.Size (8, 19);
			// With no control box there is no title-bar close button, so Cancel and OK are the
			// only ways the user can close the dialog.
			ControlBox = false;
			this.ClientSize = new System.Drawing.Size (494, 230);
			this.Controls.Add (this.m_ctrlOptionsGroup);
			this.Controls.Add (this.m_ctrlProcessingGroup);
			this.Controls.Add (this.m_ctrlCancel);
			this.Controls.Add (this.m_ctrlDelimiters);
			this.Controls.Add (this.m_ctrlDelimiterLabel);
			this.Controls.Add (this.m_ctrlOk);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "CFImportAscii";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " Import Ascii Options";
			this.m_ctrlProcessingGroup.ResumeLayout (false);
			this.m_ctrlProcessingGroup.PerformLayout ();
			this.m_ctrlOptionsGroup.ResumeLayout (false);
			this.ResumeLayout (false);
		}//InitializeComponent

		/// <summary>
		/// Copies the control values into the settings object held by ImportSettings, then closes
		/// with OK. The settings are only written on OK, never on Cancel.
		/// </summary>
		private void OnClickOk (System.Object sender, EventArgs e)
		{
			Exchange (true);
			DialogResult = DialogResult.OK;
			Close ();
		}//OnClickOk

		private void OnClickCancel (System.Object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close ();
		}//OnClickCancel

		/// <summary>
		/// The backup option can be changed only while updating existing records is checked. The
		/// guard and the try block keep this from failing if the backup checkbox is missing or
		/// disposed.
		/// </summary>
		private void OnClickUpdate (System.Object sender, EventArgs e)
		{
			if (m_ctrlCreateBackup != null)
				if (!m_ctrlCreateBackup.IsDisposed)
				{
					try {
						m_ctrlCreateBackup.Enabled = m_ctrlUpdate.Checked;
					} catch {
					}//yrt
				}//fi
		}//OnClickUpdate

		/// <summary>
		/// The value is stored and returned as given. Nothing in this form uses it to change its
		/// behaviour.
		/// </summary>
		public EOCImportFormats ImportFormat
		{
			get
			{
				return m_importFormat;
			}//get

			set
			{
				m_importFormat = value;
			}//set
		}//ImportFormat

		/// <summary>
		/// The settings object is read when the form loads and written when OK is clicked. It
		/// should be assigned before the dialog is shown and read back by the caller after an OK
		/// result.
		/// </summary>
		public COCImportSettings ImportSettings
		{
			get
			{
				return m_importSettings;
			}//get

			set
			{
				m_importSettings = value;
			}//set
		}//ImportSettings
	}//CFImportAscii
}//RENLAREL.OblaRo.Boxes
