/*
 * CFEditDepoLines: lets the user edit the text of a designation's transcript lines (page:line,
 * text). OK writes the edited texts back into the lines and marks them edited; IsModified tells
 * the video editor whether anything changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Boxes
{
	/// <summary>
	/// Holds the lines assigned through DepoLines before the form loads; when it is null the grid
	/// stays empty and OK only closes the form with DialogResult.OK.
	/// </summary>
	public class CFEditDepoLines : CFOCBase
	{
		private DataGridView	m_ctrlLines;
		private Button			m_ctrlOK;
		private Button			m_ctrlCancel;

		private COCXmlDepoLines	m_depoLines = null;
		private bool			m_bModified = false;

		public CFEditDepoLines()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			DataGridViewTextBoxColumn colPGLN = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn colText = new DataGridViewTextBoxColumn();
			m_ctrlLines = new DataGridView();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			colPGLN.HeaderText = "Page:Line";
			colPGLN.ReadOnly = true;
			colPGLN.Width = 80;
			colText.HeaderText = "Text";
			colText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			m_ctrlLines.Location = new Point(12, 12);
			m_ctrlLines.Size = new Size(520, 300);
			m_ctrlLines.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_ctrlLines.AllowUserToAddRows = false;
			m_ctrlLines.AllowUserToDeleteRows = false;
			m_ctrlLines.RowHeadersVisible = false;
			m_ctrlLines.Columns.Add(colPGLN);
			m_ctrlLines.Columns.Add(colText);
			m_ctrlLines.Name = "m_ctrlLines";

			m_ctrlOK.Location = new Point(376, 320);
			m_ctrlOK.Size = new Size(76, 24);
			m_ctrlOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_ctrlOK.Text = "OK";
			m_ctrlOK.Name = "m_ctrlOK";
			m_ctrlOK.Click += new EventHandler(OnOK);

			m_ctrlCancel.Location = new Point(456, 320);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;
			m_ctrlCancel.Name = "m_ctrlCancel";

			CancelButton = m_ctrlCancel;
			ClientSize = new Size(544, 356);
			Controls.Add(m_ctrlLines);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Edit Transcript Text";
			Name = "CFEditDepoLines";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Clearing first keeps a second load from adding the rows again, and rows are added in
			// the collection's order, so row N matches line N, which OnOK relies on.
			m_ctrlLines.Rows.Clear();
			if (m_depoLines != null)
			{
				foreach (COCXmlDepoLine depoLine in m_depoLines)
					m_ctrlLines.Rows.Add(COCHelper.PGLNToString(depoLine.PGLN), depoLine.Text);
			}
		}

		private void OnOK(object sender, EventArgs e)
		{
			int iRow = 0;
			string strText;

			// Commits a cell that is still being edited, so the last typed change is read below
			// rather than lost.
			m_ctrlLines.EndEdit();
			if (m_depoLines != null)
			{
				foreach (COCXmlDepoLine depoLine in m_depoLines)
				{
					// Stops when the collection holds more lines than the grid has rows.
					if (iRow >= m_ctrlLines.Rows.Count)
						break;
					// Column 1 is the Text column, and Convert.ToString turns a null cell into "",
					// so a line whose cell was cleared gets "" as its new text and is marked
					// edited.
					strText = Convert.ToString(m_ctrlLines.Rows[iRow].Cells[1].Value);
					// Unchanged lines keep their IsEdited flag, so IsModified stays false when no
					// text differs.
					if (strText != depoLine.Text)
					{
						depoLine.Text = strText;
						depoLine.IsEdited = true;
						m_bModified = true;
					}
					iRow++;
				}
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>The transcript lines to edit.</summary>
		public COCXmlDepoLines DepoLines
		{
			get { return m_depoLines; }
			set { m_depoLines = value; }
		}

		/// <summary>True when OK changed the text of at least one line.</summary>
		public bool IsModified
		{
			get { return m_bModified; }
		}
	}
}
