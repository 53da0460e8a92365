/*
 * CFSaveChanges: asks whether to save the changes the video editor lists before it moves on
 * (Yes saves, No discards, Cancel stays). ApplyAutomatic reports the "save without asking"
 * choice.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFSaveChanges : CFOCBase
	{
		private Label		m_ctrlMessage;
		private ListBox		m_ctrlChanges;
		private CheckBox	m_ctrlApplyAutomatic;
		/// <summary>
		/// Each button closes the dialog with its own DialogResult. Enter picks Yes and Escape
		/// picks Cancel.
		/// </summary>
		private Button		m_ctrlYes;
		private Button		m_ctrlNo;
		private Button		m_ctrlCancel;

		private ArrayList	m_aChanges = null;

		public CFSaveChanges()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_ctrlMessage = new Label();
			m_ctrlChanges = new ListBox();
			m_ctrlApplyAutomatic = new CheckBox();
			m_ctrlYes = new Button();
			m_ctrlNo = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlMessage.Location = new Point(12, 9);
			m_ctrlMessage.Size = new Size(360, 20);
			m_ctrlMessage.Text = "The following changes have been made. Do you want to save them?";
			m_ctrlMessage.Name = "m_ctrlMessage";

			m_ctrlChanges.Location = new Point(12, 32);
			m_ctrlChanges.Size = new Size(360, 121);
			m_ctrlChanges.Name = "m_ctrlChanges";

			m_ctrlApplyAutomatic.Location = new Point(12, 160);
			m_ctrlApplyAutomatic.Size = new Size(360, 20);
			m_ctrlApplyAutomatic.Text = "Save changes automatically from now on";
			m_ctrlApplyAutomatic.Name = "m_ctrlApplyAutomatic";

			m_ctrlYes.Location = new Point(136, 188);
			m_ctrlYes.Size = new Size(76, 24);
			m_ctrlYes.Text = "&Yes";
			m_ctrlYes.DialogResult = DialogResult.Yes;
			m_ctrlYes.Name = "m_ctrlYes";

			m_ctrlNo.Location = new Point(216, 188);
			m_ctrlNo.Size = new Size(76, 24);
			m_ctrlNo.Text = "&No";
			m_ctrlNo.DialogResult = DialogResult.No;
			m_ctrlNo.Name = "m_ctrlNo";

			m_ctrlCancel.Location = new Point(296, 188);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;
			m_ctrlCancel.Name = "m_ctrlCancel";

			AcceptButton = m_ctrlYes;
			CancelButton = m_ctrlCancel;
			ClientSize = new Size(384, 224);
			Controls.Add(m_ctrlMessage);
			Controls.Add(m_ctrlChanges);
			Controls.Add(m_ctrlApplyAutomatic);
			Controls.Add(m_ctrlYes);
			Controls.Add(m_ctrlNo);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Save Changes";
			Name = "CFSaveChanges";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The box is refilled from Changes on each load, and each entry shows its ToString. A
			// null Changes shows an empty list.
			m_ctrlChanges.Items.Clear();
			if (m_aChanges != null)
			{
				foreach (object O in m_aChanges)
					m_ctrlChanges.Items.Add(O);
			}
		}

		/// <summary>Descriptions of the changes to list.</summary>
		public ArrayList Changes
		{
			get { return m_aChanges; }
			set { m_aChanges = value; }
		}

		/// <summary>True when the user chose to save without being asked again.</summary>
		public bool ApplyAutomatic
		{
			// This reads the checkbox directly, so the caller reads it after ShowDialog returns.
			// The setter presets the box.
			get { return m_ctrlApplyAutomatic.Checked; }
			set { m_ctrlApplyAutomatic.Checked = value; }
		}
	}
}
