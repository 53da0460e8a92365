/*
 * A small modal alert: a warning icon, the message and an OK button, owned by the given window.
 * AlertWindow.Show(owner, message, title) shows one and returns when it is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OblaRo.UI.Forms
{
	public class AlertWindow : Form
	{
		private PictureBox m_ctrlIcon;
		private Label m_ctrlMessage;
		private Button m_ctrlOK;

		public AlertWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.m_ctrlIcon = new PictureBox();
			this.m_ctrlMessage = new Label();
			this.m_ctrlOK = new Button();
			this.SuspendLayout();

			this.m_ctrlIcon.Location = new Point(16, 16);
			this.m_ctrlIcon.Size = new Size(32, 32);
			this.m_ctrlIcon.Image = SystemIcons.Warning.ToBitmap();

			this.m_ctrlMessage.Location = new Point(60, 16);
			this.m_ctrlMessage.MaximumSize = new Size(360, 0);
			this.m_ctrlMessage.AutoSize = true;

			this.m_ctrlOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_ctrlOK.Size = new Size(75, 23);
			this.m_ctrlOK.Text = "OK";
			this.m_ctrlOK.DialogResult = DialogResult.OK;

			this.AcceptButton = this.m_ctrlOK;
			this.CancelButton = this.m_ctrlOK;
			this.Controls.Add(this.m_ctrlIcon);
			this.Controls.Add(this.m_ctrlMessage);
			this.Controls.Add(this.m_ctrlOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sizes the window to the message and shows it modally.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string message, string title)
		{
			using (AlertWindow wnd = new AlertWindow())
			{
				wnd.Text = title ?? "";
				wnd.m_ctrlMessage.Text = message ?? "";

				Size size = wnd.m_ctrlMessage.GetPreferredSize(new Size(360, 0));
				int iHeight = Math.Max(size.Height, 32);
				wnd.ClientSize = new Size(Math.Max(60 + size.Width + 16, 240), 16 + iHeight + 16 + 23 + 12);
				wnd.m_ctrlOK.Location = new Point(wnd.ClientSize.Width - 75 - 12, wnd.ClientSize.Height - 23 - 12);

				return wnd.ShowDialog(owner);
			}
		}
	}
}
