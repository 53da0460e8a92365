/*
 * Shows the progress of an import run while the importer's worker thread reads the files: the
 * status text, the file and the line being read, and a list of the errors (and, when ShowResults
 * is set, the records added or updated) reported on the way. The importer shows it with
 * ShowDialog and calls the setters from its worker thread; AddError, AddResult and
 * OnThreadFinished marshal themselves onto the form's thread. When the run ends with nothing in
 * the list the form closes itself with OK; otherwise it stays open and Cancel becomes OK. Cancel
 * during the run sets Cancelled, which the worker polls, and closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;

namespace RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// Collects error rows and, with ShowResults, result rows through the single AddRow path, so
	/// one list counts both kinds. OnThreadFinished sets m_bFinished, and OnClickCancel reads it to
	/// close with OK once the run is done. The button closes with Cancel before that.
	/// </summary>
	public class CFImportStatus : CFOCBase
	{
		private System.Windows.Forms.Label m_ctrlStatus;
		private System.Windows.Forms.Label m_ctrlFilename;
		private System.Windows.Forms.Label m_ctrlLine;
		private System.Windows.Forms.ListView m_ctrlMessages;
		private System.Windows.Forms.ColumnHeader m_colFilename;
		private System.Windows.Forms.ColumnHeader m_colLine;
		private System.Windows.Forms.ColumnHeader m_colLevel;
		private System.Windows.Forms.ColumnHeader m_colMessage;
		private System.Windows.Forms.Button m_ctrlCancel;

		private EOCImportFormats m_importFormat = EOCImportFormats.Unknown;
		private bool m_bShowResults = false;
		/// <summary>
		/// Set only by OnClickCancel before the run has finished, and never reset, so the worker
		/// sees it through Cancelled until the form is discarded.
		/// </summary>
		private bool m_bCancelled = false;
		private bool m_bFinished = false;
		private int m_iLine = 0;

		public CFImportStatus()
		{
			InitializeComponent();
		}

		public void AddError(string strFilename, int iLine, string strMessage, EOCAlertLevels eLevel)
		{
			AddRow(strFilename, iLine, eLevel.ToString(), strMessage);
		}

		public void AddResult(string strFilename, int iLine, EOCImportResults eResult, string strID, CCxCaseRecord caseRecord)
		{
			// Result rows are dropped unless ShowResults is set. When it is set they land in the
			// same list as errors, so a run with no errors but three updated records still leaves
			// the form open at the end.
			if (m_bShowResults)
				AddRow(strFilename, iLine, eResult.ToString(), strID);
		}

		public void OnThreadFinished(string strMessage)
		{
			MethodInvoker Invoke = delegate ()
			{
				m_bFinished = true;
				// A null or empty message falls back to the fixed completion text.
				Status = (strMessage != null && strMessage.Length > 0) ? strMessage : "Import complete";

				// Counts error and result rows alike, so any row at all keeps the dialog open.
				if (m_ctrlMessages.Items.Count == 0)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					m_ctrlCancel.Text = "&OK";
				}
			};
			// Invoke waits until the delegate has run, so the worker thread does not go on until
			// the form has handled the finish.
			if (InvokeRequired)
				this.Invoke(Invoke);
			else
				Invoke();
		}

		private void AddRow(string strFilename, int iLine, string strLevel, string strText)
		{
			MethodInvoker Invoke = delegate ()
			{
				// Sub-items follow the column order set in InitializeComponent: file, line, level,
				// then message or ID.
				ListViewItem item = new ListViewItem(strFilename);
				item.SubItems.Add(iLine.ToString());
				item.SubItems.Add(strLevel);
				item.SubItems.Add(strText);
				m_ctrlMessages.Items.Add(item);
			};
			if (InvokeRequired)
				this.Invoke(Invoke);
			else
				Invoke();
		}

		private void OnClickCancel(object sender, System.EventArgs e)
		{
			// After OnThreadFinished the same button means OK, so closing then never sets
			// Cancelled.
			if (m_bFinished)
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				m_bCancelled = true;
				DialogResult = DialogResult.Cancel;
			}
			Close();
		}

		private void InitializeComponent()
		{
			this.m_ctrlStatus = new System.Windows.Forms.Label();
			this.m_ctrlFilename = new System.Windows.Forms.Label();
			this.m_ctrlLine = new System.Windows.Forms.Label();
			this.m_ctrlMessages = new System.Windows.Forms.ListView();
			this.m_colFilename = new System.Windows.Forms.ColumnHeader();
			this.m_colLine = new System.Windows.Forms.ColumnHeader();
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
			this.m_ctrlFilename.Size = new System.Drawing.Size(400, 20);
			this.m_ctrlFilename.UseMnemonic = false;
			// 
			// m_ctrlLine
			// 
			this.m_ctrlLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlLine.Location = new System.Drawing.Point(408, 30);
			this.m_ctrlLine.Name = "m_ctrlLine";
			this.m_ctrlLine.Size = new System.Drawing.Size(100, 20);
			this.m_ctrlLine.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_ctrlMessages
			// 
			this.m_ctrlMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.m_colFilename, this.m_colLine, this.m_colLevel, this.m_colMessage });
			this.m_ctrlMessages.FullRowSelect = true;
			this.m_ctrlMessages.Location = new System.Drawing.Point(8, 54);
			this.m_ctrlMessages.Name = "m_ctrlMessages";
			this.m_ctrlMessages.Size = new System.Drawing.Size(500, 220);
			this.m_ctrlMessages.TabIndex = 1;
			this.m_ctrlMessages.View = System.Windows.Forms.View.Details;
			this.m_colFilename.Text = "File";
			this.m_colFilename.Width = 110;
			this.m_colLine.Text = "Line";
			this.m_colLine.Width = 45;
			this.m_colLevel.Text = "Level";
			this.m_colLevel.Width = 70;
			this.m_colMessage.Text = "Message";
			this.m_colMessage.Width = 270;
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctrlCancel.Location = new System.Drawing.Point(433, 282);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 0;
			this.m_ctrlCancel.Text = "&Cancel";
			this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// CFImportStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(516, 314);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlStatus);
			this.Controls.Add(this.m_ctrlFilename);
			this.Controls.Add(this.m_ctrlLine);
			this.Controls.Add(this.m_ctrlMessages);
			this.Controls.Add(this.m_ctrlCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "CFImportStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import";
			this.ResumeLayout(false);
		}

		public EOCImportFormats ImportFormat
		{
			get { return m_importFormat; }
			set { m_importFormat = value; }
		}

		public bool ShowResults
		{
			get { return m_bShowResults; }
			set { m_bShowResults = value; }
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

		public int Line
		{
			get { return m_iLine; }
			set { m_iLine = value; m_ctrlLine.Text = (value > 0) ? ("line " + value.ToString()) : ""; }
		}

		public bool Cancelled
		{
			get { return m_bCancelled; }
		}
	}
}
