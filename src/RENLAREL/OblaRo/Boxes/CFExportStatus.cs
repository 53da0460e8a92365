/*
 * Shows the progress of an export run, which the exporter drives on the UI thread: the status
 * text, the file being written, a summary, the messages reported on the way and, once the run is
 * finished, the output folder. The exporter shows and hides it (modeless), polls Cancelled between
 * records, and sets Finished at the end of a run it was not cancelled in; after either Cancel
 * becomes Close, and the messages stay readable until the form is closed. EnableCancel turns the
 * Cancel button off while the video studio runs its own cancellable dialog, and ClickCancel passes
 * a cancel made there on to this form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// Two flags decide what the single button does: while neither is set, a click only records a
	/// cancel and relabels the button, and once either is set, a click closes the form. ClickCancel
	/// calls the same handler as a real click, so both routes behave alike. The labels have
	/// mnemonics turned off, so an ampersand in a path or message shows as written.
	/// </summary>
	public class CFExportStatus : CFOCBase
	{
		private System.Windows.Forms.Label m_ctrlStatus;
		private System.Windows.Forms.Label m_ctrlFilename;
		private System.Windows.Forms.Label m_ctrlSummary;
		private System.Windows.Forms.Label m_ctrlOutputFolder;
		private System.Windows.Forms.ListView m_ctrlMessages;
		private System.Windows.Forms.ColumnHeader m_colFilename;
		private System.Windows.Forms.ColumnHeader m_colLevel;
		private System.Windows.Forms.ColumnHeader m_colMessage;
		private System.Windows.Forms.Button m_ctrlCancel;

		/// <summary>
		/// Set by the first Cancel click and never cleared, so Cancelled stays true for the rest of
		/// the form's life.
		/// </summary>
		private bool m_bCancelled = false;
		private bool m_bFinished = false;

		public CFExportStatus()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each call appends one row, with the file in the first column, the level's enum name in
		/// the second and the text in the third. Rows are never removed.
		/// </summary>
		public void AddMessage(string strMessage, string strFilename, EOCAlertLevels eLevel)
		{
			ListViewItem item = new ListViewItem(strFilename);
			item.SubItems.Add(eLevel.ToString());
			item.SubItems.Add(strMessage);
			m_ctrlMessages.Items.Add(item);
		}

		public void SetOutputFolder(string strFolder)
		{
			// Null or empty clears the label instead of showing the prefix alone.
			m_ctrlOutputFolder.Text = (strFolder != null && strFolder.Length > 0) ? ("Output folder: " + strFolder) : "";
		}

		public void EnableCancel(bool bEnabled)
		{
			m_ctrlCancel.Enabled = bEnabled;
		}

		public void ClickCancel()
		{
			OnClickCancel(m_ctrlCancel, EventArgs.Empty);
		}

		private void OnClickCancel(object sender, System.EventArgs e)
		{
			// The first click during a run only records the request, which the exporter sees at
			// its next poll of Cancelled. A later click closes the form.
			if (m_bFinished || m_bCancelled)
			{
				Close();
			}
			else
			{
				m_bCancelled = true;
				Status = "Export Cancelled";
				m_ctrlCancel.Text = "&Close";
			}
		}

		private void InitializeComponent()
		{
			this.m_ctrlStatus = new System.Windows.Forms.Label();
			this.m_ctrlFilename = new System.Windows.Forms.Label();
			this.m_ctrlSummary = new System.Windows.Forms.Label();
			this.m_ctrlOutputFolder = new System.Windows.Forms.Label();
			this.m_ctrlMessages = new System.Windows.Forms.ListView();
			this.m_colFilename = new System.Windows.Forms.ColumnHeader();
			this.m_colLevel = new System.Windows.Forms.ColumnHeader();
			this.m_colMessage = new System.Windows.Forms.ColumnHeader();
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_ctrlStatus
			// 
			this.m_ctrlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlStatus.Location = new System.Drawing.Point(8, 8);
			this.m_ctrlStatus.Name = "m_ctrlStatus";
			this.m_ctrlStatus.Size = new System.Drawing.Size(500, 20);
			this.m_ctrlStatus.UseMnemonic = false;
			// 
			// m_ctrlFilename
			// 
			this.m_ctrlFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlFilename.Location = new System.Drawing.Point(8, 30);
			this.m_ctrlFilename.Name = "m_ctrlFilename";
			this.m_ctrlFilename.Size = new System.Drawing.Size(500, 20);
			this.m_ctrlFilename.UseMnemonic = false;
			// 
			// m_ctrlSummary
			// 
			this.m_ctrlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlSummary.Location = new System.Drawing.Point(8, 52);
			this.m_ctrlSummary.Name = "m_ctrlSummary";
			this.m_ctrlSummary.Size = new System.Drawing.Size(500, 20);
			this.m_ctrlSummary.UseMnemonic = false;
			// 
			// m_ctrlMessages
			// 
			this.m_ctrlMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.m_colFilename, this.m_colLevel, this.m_colMessage });
			this.m_ctrlMessages.FullRowSelect = true;
			this.m_ctrlMessages.Location = new System.Drawing.Point(8, 76);
			this.m_ctrlMessages.Name = "m_ctrlMessages";
			this.m_ctrlMessages.Size = new System.Drawing.Size(500, 180);
			this.m_ctrlMessages.TabIndex = 1;
			this.m_ctrlMessages.View = System.Windows.Forms.View.Details;
			this.m_colFilename.Text = "File";
			this.m_colFilename.Width = 130;
			this.m_colLevel.Text = "Level";
			this.m_colLevel.Width = 80;
			this.m_colMessage.Text = "Message";
			this.m_colMessage.Width = 285;
			// 
			// m_ctrlOutputFolder
			// 
			this.m_ctrlOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlOutputFolder.Location = new System.Drawing.Point(8, 264);
			this.m_ctrlOutputFolder.Name = "m_ctrlOutputFolder";
			this.m_ctrlOutputFolder.Size = new System.Drawing.Size(415, 20);
			this.m_ctrlOutputFolder.UseMnemonic = false;
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlCancel.Location = new System.Drawing.Point(433, 262);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 0;
			this.m_ctrlCancel.Text = "&Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// CFExportStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(516, 294);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlStatus);
			this.Controls.Add(this.m_ctrlFilename);
			this.Controls.Add(this.m_ctrlSummary);
			this.Controls.Add(this.m_ctrlMessages);
			this.Controls.Add(this.m_ctrlOutputFolder);
			this.Controls.Add(this.m_ctrlCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "CFExportStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export";
			this.ResumeLayout(false);
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Status
		{
			get { return m_ctrlStatus.Text; }
			set { m_ctrlStatus.Text = value; }
		}

		public string Filename
		{
			get { return m_ctrlFilename.Text; }
			set { m_ctrlFilename.Text = value; }
		}

		public string Summary
		{
			get { return m_ctrlSummary.Text; }
			set { m_ctrlSummary.Text = value; }
		}

		public bool Finished
		{
			get { return m_bFinished; }
			set
			{
				// Setting false restores the Cancel label but leaves m_bCancelled as it is, so a
				// cancelled form still closes on the next click.
				m_bFinished = value;
				m_ctrlCancel.Text = m_bFinished ? "&Close" : "&Cancel";
				// This re-enables the button even after EnableCancel(false), so a finished run can
				// always be closed.
				m_ctrlCancel.Enabled = true;
			}
		}

		public bool Cancelled
		{
			get { return m_bCancelled; }
		}
	}
}
