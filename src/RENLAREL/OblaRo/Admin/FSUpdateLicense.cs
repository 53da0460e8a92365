/*
 * Offers the newer licence that the active QLM licence's server data points to. Update activates
 * it with its provider; only an active result closes the window with OK, so that the caller then
 * validates the new licence and releases the old one. A refusal is shown in the window, and Cancel
 * keeps the old licence.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Admin
{
    public class FSUpdateLicense : Form
    {
        private Label m_ctrlMessage;
        private Label m_ctrlResult;
        private Button m_ctrlUpdate;
        private Button m_ctrlCancel;

        public FSUpdateLicense()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_ctrlMessage = new Label();
            this.m_ctrlResult = new Label();
            this.m_ctrlUpdate = new Button();
            this.m_ctrlCancel = new Button();
            this.SuspendLayout();

            this.m_ctrlMessage.Location = new Point(12, 12);
            this.m_ctrlMessage.Size = new Size(376, 60);
            this.m_ctrlMessage.Text = "A new OblaRo license is available for this computer." + Environment.NewLine + Environment.NewLine +
                "Click Update to activate it in place of your current license.";

            this.m_ctrlResult.Location = new Point(12, 78);
            this.m_ctrlResult.Size = new Size(376, 50);
            this.m_ctrlResult.ForeColor = Color.DarkRed;

            this.m_ctrlUpdate.Location = new Point(232, 136);
            this.m_ctrlUpdate.Size = new Size(75, 23);
            this.m_ctrlUpdate.Text = "Update";
            this.m_ctrlUpdate.Click += new EventHandler(this.OnClickUpdate);

            this.m_ctrlCancel.Location = new Point(313, 136);
            this.m_ctrlCancel.Size = new Size(75, 23);
            this.m_ctrlCancel.Text = "Cancel";
            this.m_ctrlCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.m_ctrlUpdate;
            this.CancelButton = this.m_ctrlCancel;
            this.ClientSize = new Size(400, 171);
            this.Controls.Add(this.m_ctrlMessage);
            this.Controls.Add(this.m_ctrlResult);
            this.Controls.Add(this.m_ctrlUpdate);
            this.Controls.Add(this.m_ctrlCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License Update";
            this.ResumeLayout(false);
        }

        private void OnClickUpdate(object sender, EventArgs e)
        {
            if (UpdatedProvider == null || UpdatedLicense == null)
                return;

            Cursor.Current = Cursors.WaitCursor;
            LicenseStatus status = UpdatedProvider.Activate(UpdatedLicense.Value);
            Cursor.Current = Cursors.Default;

            if (status.IsActive())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                m_ctrlResult.Text = status.GetStatusMessage(UpdatedProvider);
            }
        }

        /// <summary>
        /// The provider that handles the new licence.
        /// </summary>
        public LicenseProvider UpdatedProvider { get; set; }

        /// <summary>
        /// The new licence's activation parameters.
        /// </summary>
        public LicenseActivationParameters? UpdatedLicense { get; set; }
    }
}
