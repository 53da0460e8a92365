/*
 * Asks for the media ID and the name of a new top-level media record. The caller fills MediaType,
 * AutoId, MediaId and MediaName before showing the form and reads MediaId and MediaName back after
 * OK; whether the ID is unique is the caller's check. An empty ID is refused with a warning.
 * Cancel closes without changing the values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFAddL1Record : RENLAREL.OblaRo.Boxes.CFOCBase
	{
		private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.Button m_ctrlOk;
		private System.Windows.Forms.Label m_ctrlMediaIdLabel;
		private System.Windows.Forms.TextBox m_ctrlMediaId;
		private System.Windows.Forms.Label m_ctrlMediaNameLabel;
		private System.Windows.Forms.TextBox m_ctrlMediaName;

		/// <summary>
		/// Only OnLoad reads this, to build the window title.
		/// </summary>
		private EOCMediaTypes m_eMediaType = EOCMediaTypes.Unknown;
		private long m_lAutoId = 0;
		private string m_strMediaId = "";
		private string m_strMediaName = "";

		public CFAddL1Record()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs when the form first loads, so the caller must set MediaType, MediaId and MediaName
		/// before showing it; values set later never reach the text boxes. Selecting the ID text
		/// lets typing replace a prefilled ID.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// The title uses the enum member's name in place of the designer's " New Media"; the
			// default Unknown gives " New Unknown".
			this.Text = " New " + m_eMediaType.ToString();
			m_ctrlMediaId.Text = m_strMediaId;
			m_ctrlMediaName.Text = m_strMediaName;
			m_ctrlMediaId.SelectAll();
		}

		private void InitializeComponent()
		{
			this.m_ctrlCancel = new System.Windows.Forms.Button();
			this.m_ctrlOk = new System.Windows.Forms.Button();
			this.m_ctrlMediaIdLabel = new System.Windows.Forms.Label();
			this.m_ctrlMediaId = new System.Windows.Forms.TextBox();
			this.m_ctrlMediaNameLabel = new System.Windows.Forms.Label();
			this.m_ctrlMediaName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_ctrlCancel
			// 
			this.m_ctrlCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ctrlCancel.Location = new System.Drawing.Point(304, 80);
			this.m_ctrlCancel.Name = "m_ctrlCancel";
			this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlCancel.TabIndex = 3;
			this.m_ctrlCancel.Text = "&Cancel";
			// 
			// m_ctrlOk
			// 
			this.m_ctrlOk.Location = new System.Drawing.Point(223, 80);
			this.m_ctrlOk.Name = "m_ctrlOk";
			this.m_ctrlOk.Size = new System.Drawing.Size(75, 23);
			this.m_ctrlOk.TabIndex = 2;
			this.m_ctrlOk.Text = "&OK";
			this.m_ctrlOk.Click += new System.EventHandler(this.OnClickOk);
			// 
			// m_ctrlMediaIdLabel
			// 
			this.m_ctrlMediaIdLabel.Location = new System.Drawing.Point(9, 16);
			this.m_ctrlMediaIdLabel.Name = "m_ctrlMediaIdLabel";
			this.m_ctrlMediaIdLabel.Size = new System.Drawing.Size(70, 20);
			this.m_ctrlMediaIdLabel.Text = "ID : ";
			this.m_ctrlMediaIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_ctrlMediaId
			// 
			this.m_ctrlMediaId.Location = new System.Drawing.Point(84, 16);
			this.m_ctrlMediaId.Name = "m_ctrlMediaId";
			this.m_ctrlMediaId.Size = new System.Drawing.Size(295, 20);
			this.m_ctrlMediaId.TabIndex = 0;
			// 
			// m_ctrlMediaNameLabel
			// 
			this.m_ctrlMediaNameLabel.Location = new System.Drawing.Point(9, 46);
			this.m_ctrlMediaNameLabel.Name = "m_ctrlMediaNameLabel";
			this.m_ctrlMediaNameLabel.Size = new System.Drawing.Size(70, 20);
			this.m_ctrlMediaNameLabel.Text = "Name : ";
			this.m_ctrlMediaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_ctrlMediaName
			// 
			this.m_ctrlMediaName.Location = new System.Drawing.Point(84, 46);
			this.m_ctrlMediaName.Name = "m_ctrlMediaName";
			this.m_ctrlMediaName.Size = new System.Drawing.Size(295, 20);
			this.m_ctrlMediaName.TabIndex = 1;
			// 
			// CFAddL1Record
			// 
			this.AcceptButton = this.m_ctrlOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_ctrlCancel;
			this.ClientSize = new System.Drawing.Size(392, 116);
			this.ControlBox = false;
			this.Controls.Add(this.m_ctrlMediaIdLabel);
			this.Controls.Add(this.m_ctrlMediaId);
			this.Controls.Add(this.m_ctrlMediaNameLabel);
			this.Controls.Add(this.m_ctrlMediaName);
			this.Controls.Add(this.m_ctrlCancel);
			this.Controls.Add(this.m_ctrlOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFAddL1Record";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " New Media";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The OK button has no DialogResult of its own, so returning early keeps the dialog open
		/// for correction. A whitespace-only ID such as "   " counts as empty.
		/// </summary>
		private void OnClickOk(object sender, System.EventArgs e)
		{
			if (m_ctrlMediaId.Text.Trim().Length == 0)
			{
				Warn("You must provide an ID for the new media", m_ctrlMediaId);
				return;
			}

			m_strMediaId = m_ctrlMediaId.Text.Trim();
			// The ID is stored trimmed, but the name is stored as typed, untrimmed and possibly
			// empty.
			m_strMediaName = m_ctrlMediaName.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		public EOCMediaTypes MediaType
		{
			get { return m_eMediaType; }
			set { m_eMediaType = value; }
		}

		public long AutoId
		{
			get { return m_lAutoId; }
			set { m_lAutoId = value; }
		}

		public string MediaId
		{
			get { return m_strMediaId; }
			set { m_strMediaId = value; }
		}

		public string MediaName
		{
			get { return m_strMediaName; }
			set { m_strMediaName = value; }
		}
	}
}
