/*
 * Asks for the name of a new notebook. OK with a name closes with DialogResult.OK and leaves the
 * name in NotebookName; an empty name is refused with a warning. Cancel closes without a name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFAddNotebook : RENLAREL.OblaRo.Boxes.CFOCBase
	{
		private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.Button m_ctrlOk;
		private System.Windows.Forms.Label m_ctrlNameLabel;
		private System.Windows.Forms.TextBox m_ctrlName;

		/// <summary>
		/// Stays empty unless OK accepts a name.
		/// </summary>
		private string m_strNotebookName = "";

		public CFAddNotebook()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlNameLabel = new System.Windows.Forms.Label();
			this.m_ctrlName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.Location = new System.Drawing.Point(304, 50);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 2;
			this.m_ctrlCancel.Text = "&Cancel";
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.Location = new System.Drawing.Point(223, 50);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 1;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlNameLabel
			// 
			this.m_ctrlNameLabel.Location = new System.Drawing.Point(9, 16);
			this.m_ctrlNameLabel.Name = "m_ctrlNameLabel";
			this.m_ctrlNameLabel.Size = new System.Drawing.Size(70, 20);
			this.m_ctrlNameLabel.Text = "Name : ";
			this.m_ctrlNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_ctrlName
			// 
			this.m_ctrlName.Location = new System.Drawing.Point(84, 16);
			this.m_ctrlName.Name = "m_ctrlName";
			this.m_ctrlName.Size = new System.Drawing.Size(295, 20);
			this.m_ctrlName.TabIndex = 0;
			// 
			// CFAddNotebook
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(392, 86);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlNameLabel);
			this.Controls.Add(this.m_ctrlName);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFAddNotebook";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " New Notebook";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The OK button sets no DialogResult itself, so an early return leaves the dialog open. An
		/// entry of "  Travel " is accepted and stored as "Travel".
		/// </summary>
		private void OnClickOk(object sender, System.EventArgs e)
		{
			if (m_ctrlName.Text.Trim().Length == 0)
			{
				Warn("You must provide a name for the new notebook", m_ctrlName);
				return;
			}

			m_strNotebookName = m_ctrlName.Text.Trim();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Read-only, so nothing can be prefilled and the text box always opens empty.
		/// </summary>
		public string NotebookName
		{
			get { return m_strNotebookName; }
		}
	}
}
