/*
 * Shows the details behind an activation result: the address of the licence service that was
 * asked and its raw last response, read-only so that they can be copied for support.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Admin
{
    /// <summary>
    /// Shows a service address and a response in read-only boxes that the caller fills through the
    /// two setters. Close answers both Enter and Escape, so ShowDialog returns OK either way.
    /// </summary>
    public class ResultDetailsWindow : Form
    {
        private Label m_ctrlServiceAddressLabel;
        private TextBox m_ctrlServiceAddress;
        private Label m_ctrlResponseLabel;
        private TextBox m_ctrlResponse;
        private Button m_ctrlClose;

        public ResultDetailsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The response box is anchored on all four sides, so it takes up any growth when the
        /// window is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ctrlServiceAddressLabel = new Label();
            this.m_ctrlServiceAddress = new TextBox();
            this.m_ctrlResponseLabel = new Label();
            this.m_ctrlResponse = new TextBox();
            this.m_ctrlClose = new Button();
            this.SuspendLayout();

            this.m_ctrlServiceAddressLabel.Location = new Point(12, 12);
            this.m_ctrlServiceAddressLabel.Size = new Size(200, 16);
            this.m_ctrlServiceAddressLabel.Text = "Service address:";

            this.m_ctrlServiceAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_ctrlServiceAddress.Location = new Point(12, 30);
            this.m_ctrlServiceAddress.Size = new Size(476, 20);
            this.m_ctrlServiceAddress.ReadOnly = true;

            this.m_ctrlResponseLabel.Location = new Point(12, 60);
            this.m_ctrlResponseLabel.Size = new Size(200, 16);
            this.m_ctrlResponseLabel.Text = "Response:";

            this.m_ctrlResponse.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_ctrlResponse.Location = new Point(12, 78);
            this.m_ctrlResponse.Size = new Size(476, 230);
            this.m_ctrlResponse.Multiline = true;
            this.m_ctrlResponse.ScrollBars = ScrollBars.Both;
            this.m_ctrlResponse.WordWrap = false;
            this.m_ctrlResponse.ReadOnly = true;

            this.m_ctrlClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_ctrlClose.Location = new Point(413, 318);
            this.m_ctrlClose.Size = new Size(75, 23);
            this.m_ctrlClose.Text = "Close";
            this.m_ctrlClose.DialogResult = DialogResult.OK;

            this.AcceptButton = this.m_ctrlClose;
            this.CancelButton = this.m_ctrlClose;
            this.ClientSize = new Size(500, 353);
            this.Controls.Add(this.m_ctrlServiceAddressLabel);
            this.Controls.Add(this.m_ctrlServiceAddress);
            this.Controls.Add(this.m_ctrlResponseLabel);
            this.Controls.Add(this.m_ctrlResponse);
            this.Controls.Add(this.m_ctrlClose);
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Result Details";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void SetServiceAddress(string address)
        {
            // Null shows as an empty box.
            m_ctrlServiceAddress.Text = address ?? "";
        }

        public void SetResponse(string response)
        {
            m_ctrlResponse.Text = response ?? "";
        }
    }
}
