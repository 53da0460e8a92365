/*
 * Lets the user edit a COCImportSettings object in a fixed dialog. On load it fills the merge-mode
 * combo from EOCDesignationMergeModes, copies the settings into the controls with Exchange(false),
 * and enables or disables the backup checkbox to match the update checkbox. OK copies the controls
 * back into the same object with Exchange(true) and closes; Cancel closes without writing
 * anything. ImportSettings must be set before the form is shown: Exchange reads it without a null
 * check, and a failure there disables OK. Errors go to m_sysEventTrigger with the messages
 * FillFormatter registers.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFImportXml : CFOCBase
	{
		#region constants

		/// <summary>
		/// These pick messages by index in m_errFormatter and line up with the three strings
		/// FillFormatter appends, in that order, so reordering those Add calls changes which text
		/// each error shows.
		/// </summary>
		protected const int EF_EXCHANGE_EX = (int)8;
		protected const int EF_FILL_MERGE_DESIGNATIONS_EX = (int)9;
		protected const int EF_SET_MERGE_DESIGNATIONS_EX = (int)10;

		#endregion


		#region data

		private System.ComponentModel.IContainer components;	// Required designer variable.							
        private Button m_ctrlCancel;
        private Button m_ctrlOk;
        private ToolTip m_ctrlToolTip;
		private CheckBox m_ctrlUpdate;
		private CheckBox m_ctrlCreateBackup;
		private GroupBox m_ctrlOptionsGroup;
		private ComboBox m_ctrlMergeDesignations;
		private Label m_ctrlMergeDesignationsLabel;

		/// <summary>
		/// Supplied by the caller through ImportSettings; on OK the dialog writes into this same
		/// object.
		/// </summary>
		private COCImportSettings m_importSettings = null;
		
		#endregion


		#region constructor/destructor

		public CFImportXml()
		{
			InitializeComponent();
		}

		#endregion


		#region class methods

		/// <summary>
		/// Returns early when the formatter or its list is missing, so the indexed messages are
		/// only added when there is a list to add them to.
		/// </summary>
		protected override void FillFormatter ()
		{
			if (m_errFormatter == null) return;
			if (m_errFormatter.FormatStrings == null) return;

			base.FillFormatter ();

			m_errFormatter.FormatStrings.Add ("Exception raised while attempting to exchange the values: SetValues = %1");
			m_errFormatter.FormatStrings.Add ("Exception raised while attempting to fill the merge methods.");
			m_errFormatter.FormatStrings.Add ("Exception raised while attempting to set the merge method.");
		}

		#endregion


		#region implementation of CFOCBase

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form handlers

		protected override void OnLoad(System.EventArgs e)
		{
			bool bDone = false;
			// The single-pass loop acts as a block that any failing step leaves by break, with
			// bDone still false. The combo must be filled before Exchange, because
			// SetMergeDesignations selects by index and needs the items. OnClickUpdate is called
			// by hand because setting Checked in code does not raise Click.
			for (; ; )
			{
				// Fill the methods
				if (FillMergeDesignations () == false) break;

				// Exchange
				if (Exchange (false) == false) break;

				// Click 
				OnClickUpdate (m_ctrlUpdate, EventArgs.Empty);
				bDone = true;
				break;
			}

			// After a failure only Cancel can close the dialog, so no partly loaded values are
			// written back.
			if (!bDone)
			{
				// Disable the OK button
				m_ctrlOk.Enabled = false;

				// Disable the combo
				m_ctrlMergeDesignations.Enabled = false;
				m_ctrlMergeDesignationsLabel.Enabled = false;
			}
			else
			{
				// Set the enabled state
				OnMergeDesignationsIndexChanged (m_ctrlMergeDesignations, EventArgs.Empty);
			}

			// Call the base class
			base.OnLoad(e);
		}

		private void OnMergeDesignationsIndexChanged (object sender, System.EventArgs e)
		{
			try
			{
				// Get the merge designations
				EOCDesignationMergeModes eModes = GetMergeDesignations ();
			}
			catch
			{
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Adds one item per enum value, in the order Enum.GetValues returns them. Set and
		/// GetMergeDesignations treat the item index and the enum value as the same number.
		/// </summary>
		private bool FillMergeDesignations ()
		{
			bool bFilled = false;
			for (;;)
			{
				try
				{
					Array enValues = Enum.GetValues (typeof (EOCDesignationMergeModes));

					// Fill the items
					foreach (EOCDesignationMergeModes eMode in enValues)
					{
						m_ctrlMergeDesignations.Items.Add (COCImportSettings.GetDisplayText (eMode));
					}

					bFilled = true;
				}
				catch (Exception ex)
				{
					m_sysEventTrigger.FireError (this, "FillMergeDesignations", m_errFormatter.Message (EF_FILL_MERGE_DESIGNATIONS_EX), ex);
				}
				break;
			}

			return bFilled;
		}

        
		/// <summary>
		/// Selects the item whose index equals the enum's integer value. If the list is null or
		/// empty, it returns false and selects nothing.
		/// </summary>
		private bool SetMergeDesignations (EOCDesignationMergeModes eMethod)
		{
			bool bSet = false;
			for (;;)
			{

				if (m_ctrlMergeDesignations.Items == null) break;
				if ((int)m_ctrlMergeDesignations.Items.Count <= 0) break;

				try
				{
					// Make a check
					if ((int)eMethod >= (int)m_ctrlMergeDesignations.Items.Count) break;

					// Set the selection
					m_ctrlMergeDesignations.SelectedIndex = (int)eMethod;

					// All done
					bSet = true;
				}
				catch (Exception ex)
				{
					m_sysEventTrigger.FireError (this, "SetMergeDesignations", m_errFormatter.Message (EF_SET_MERGE_DESIGNATIONS_EX), ex);
				}
				break;
			}
			return bSet;
		}

		/// <summary>
		/// Falls back to OC_DESIGNATIONS_MERGE_SKIP_DUPLICATES when there are no items or no
		/// selection. Otherwise the selected index is cast straight to the enum, so index 1 gives
		/// the value 1.
		/// </summary>
		private EOCDesignationMergeModes GetMergeDesignations ()
		{
			EOCDesignationMergeModes eMethod = EOCDesignationMergeModes.None;
			for (;;)
			{
				if (m_ctrlMergeDesignations.Items == null) break;
				if ((int)m_ctrlMergeDesignations.Items.Count <= 0) break;

				// Set the selection
				try
				{
					if (m_ctrlMergeDesignations.SelectedIndex >= 0)
					{
						eMethod = (EOCDesignationMergeModes)m_ctrlMergeDesignations.SelectedIndex;
					}
				}
				catch
				{
				}
				break;
			}
			return eMethod;
		}

		/// <summary>
		/// True copies the controls into m_importSettings; false copies the settings into the
		/// controls. If m_importSettings is null, the exception is reported and the method returns
		/// false.
		/// </summary>
		private bool Exchange (bool bSetMembers)
		{
			bool bDone = false;
			try
			{
				if (bSetMembers)
				{
					m_importSettings.MergeDesignationMode = GetMergeDesignations ();
					m_importSettings.UpdatePresentations = m_ctrlUpdate.Checked;
					m_importSettings.CreateBackup = m_ctrlCreateBackup.Checked;
					
				}
				else
				{
					SetMergeDesignations (m_importSettings.MergeDesignationMode);
					m_ctrlUpdate.Checked = m_importSettings.UpdatePresentations;
					m_ctrlCreateBackup.Checked = m_importSettings.CreateBackup;

				}

				bDone = true;

			}
			catch (Exception ex)
			{
				m_sysEventTrigger.FireError (this, "Exchange", m_errFormatter.Message (EF_EXCHANGE_EX, bSetMembers), ex);

			}

			return bDone;
		}

		#endregion

		#region windows form generated code

		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlOk = new System.Windows.Forms.Button();
            this.m_ctrlToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ctrlUpdate = new System.Windows.Forms.CheckBox();
            this.m_ctrlCreateBackup = new System.Windows.Forms.CheckBox();
            this.m_ctrlOptionsGroup = new System.Windows.Forms.GroupBox();
            this.m_ctrlMergeDesignations = new System.Windows.Forms.ComboBox();
            this.m_ctrlMergeDesignationsLabel = new System.Windows.Forms.Label();
            this.m_ctrlOptionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ctrlCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlCancel.Location = new System.Drawing.Point(214, 103);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 1;
            this.m_ctrlCancel.Text = "  &Cancel";
            this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // m_ctrlOk
            // 
            this.m_ctrlOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_ctrlOk.Location = new System.Drawing.Point(133, 103);
            this.m_ctrlOk.Name = "m_ctrlOk";
            this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOk.TabIndex = 0;
            this.m_ctrlOk.Text = "&OK";
            this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
            // 
            // m_ctrlUpdate
            // 
            this.m_ctrlUpdate.Location = new System.Drawing.Point(10, 23);
            this.m_ctrlUpdate.Name = "m_ctrlUpdate";
            this.m_ctrlUpdate.Size = new System.Drawing.Size(265, 20);
            this.m_ctrlUpdate.TabIndex = 1;
            this.m_ctrlUpdate.Text = "Perform update if record already exists";
            this.m_ctrlUpdate.Click += new System.EventHandler(this.OnClickUpdate);
            // 
            // m_ctrlCreateBackup
            // 
            this.m_ctrlCreateBackup.Location = new System.Drawing.Point(10, 49);
            this.m_ctrlCreateBackup.Name = "m_ctrlCreateBackup";
            this.m_ctrlCreateBackup.Size = new System.Drawing.Size(265, 20);
            this.m_ctrlCreateBackup.TabIndex = 2;
            this.m_ctrlCreateBackup.Text = "Create backup before performing update";
            // 
            // m_ctrlOptionsGroup
            // 
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlUpdate);
            this.m_ctrlOptionsGroup.Controls.Add(this.m_ctrlCreateBackup);
            this.m_ctrlOptionsGroup.Location = new System.Drawing.Point(8, 12);
            this.m_ctrlOptionsGroup.Name = "m_ctrlOptionsGroup";
            this.m_ctrlOptionsGroup.Size = new System.Drawing.Size(281, 80);
            this.m_ctrlOptionsGroup.TabIndex = 1;
            this.m_ctrlOptionsGroup.TabStop = false;
            this.m_ctrlOptionsGroup.Text = "Options";
            // 
            // m_ctrlMergeDesignations
            // 
            this.m_ctrlMergeDesignations.Location = new System.Drawing.Point(72, 107);
            this.m_ctrlMergeDesignations.Name = "m_ctrlMergeDesignations";
            this.m_ctrlMergeDesignations.Size = new System.Drawing.Size(37, 21);
            this.m_ctrlMergeDesignations.TabIndex = 2;
            this.m_ctrlMergeDesignations.Visible = false;
            this.m_ctrlMergeDesignations.SelectedIndexChanged += new System.EventHandler(this.OnMergeDesignationsIndexChanged);
            // 
            // m_ctrlMergeDesignationsLabel
            // 
            this.m_ctrlMergeDesignationsLabel.Location = new System.Drawing.Point(50, 110);
            this.m_ctrlMergeDesignationsLabel.Name = "m_ctrlMergeDesignationsLabel";
            this.m_ctrlMergeDesignationsLabel.Size = new System.Drawing.Size(27, 16);
            this.m_ctrlMergeDesignationsLabel.TabIndex = 16;
            this.m_ctrlMergeDesignationsLabel.Text = "Designation Merge Method";
            this.m_ctrlMergeDesignationsLabel.Visible = false;
            // 
            // CFImportXml
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(301, 141);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlOptionsGroup);
            this.Controls.Add(this.m_ctrlMergeDesignationsLabel);
            this.Controls.Add(this.m_ctrlMergeDesignations);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFImportXml";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Import XML Options";
            this.m_ctrlOptionsGroup.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		#region event handlers (handles)

		/// <summary>
		/// The result of Exchange is not checked, so the dialog closes with OK even if copying
		/// failed.
		/// </summary>
		private void OnClickOk(object sender, System.EventArgs e)
		{
			Exchange (true);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnClickCancel(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		/// <summary>
		/// Enables the backup checkbox only while update is checked. The backup box keeps its
		/// checked state and is still saved on OK.
		/// </summary>
		private void OnClickUpdate (object sender, System.EventArgs e)
		{
			if (m_ctrlCreateBackup != null)
			{
				if (!m_ctrlCreateBackup.IsDisposed)
				{
					try
					{
						m_ctrlCreateBackup.Enabled = m_ctrlUpdate.Checked;
					}
					catch
					{
					}
				}
			}
		}

		#endregion


		#region data (extended)

		public COCImportSettings ImportSettings
		{
			get{return m_importSettings;}
			set{m_importSettings = value;}
		}

		#endregion

	}
}
