/*
 * Fills three labels with a license-expiry notice when the form loads, taking the expiration date,
 * grace and remaining days and purchase URL from LicenseService. LicenseService must therefore be
 * set before the form is shown, since OnLoad reads it without a null check. Close returns Cancel,
 * and Renew shows an informational message box.
 */
using System;
using OblaRo.Core;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace RENLAREL.OblaRo.Admin
{
	public class CFLicenseExpired : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_ctrlRenew;
        private System.Windows.Forms.Button m_ctrlClose;
        private System.Windows.Forms.Label m_ctrlExpirationDate;
        private System.Windows.Forms.Label m_ctrlRemaining;
        private System.Windows.Forms.Label m_ctrlSite;
        /// <summary>
        /// Stays null until the caller assigns it through LicenseService.
        /// </summary>
        private COCLicenseService _mLicenseService = null;

		public CFLicenseExpired()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
            
            // With no date, a generic sentence without a date is shown.
            Nullable<DateTime> date = LicenseService.ExpirationDate;

            if ( date.HasValue == true )
			{
				m_ctrlExpirationDate.Text = string.Format("Your license expired on {0}", date.Value.ToShortDateString());
			}
			else
			{
				m_ctrlExpirationDate.Text = string.Format("Your license has expired.");
			}

			// The figure shown is the grace period plus LicenseDaysRemaining. If
			// LicenseDaysRemaining is negative, for example -5 with a grace period of 30, the
			// label shows 25.
			m_ctrlRemaining.Text = string.Format("You have {0} days remaining in the grace period before OblaRo will no longer start.", LicenseService.GracePeriod + LicenseService.LicenseDaysRemaining);
			m_ctrlSite.Text = string.Format("Please visit {0} to renew your subscription or do it with a single click below:", LicenseService.OblaRoPurchaseUrl);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        private void InitializeComponent()
        {
            this.m_ctrlRenew = new System.Windows.Forms.Button();
            this.m_ctrlClose = new System.Windows.Forms.Button();
            this.m_ctrlExpirationDate = new System.Windows.Forms.Label();
            this.m_ctrlRemaining = new System.Windows.Forms.Label();
            this.m_ctrlSite = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_ctrlRenew
            // 
            this.m_ctrlRenew.Location = new System.Drawing.Point(122, 141);
            this.m_ctrlRenew.Name = "m_ctrlRenew";
            this.m_ctrlRenew.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlRenew.TabIndex = 0;
            this.m_ctrlRenew.Text = "Renew";
            this.m_ctrlRenew.UseVisualStyleBackColor = true;
            this.m_ctrlRenew.Click += new System.EventHandler(this.OnRenew);
            // 
            // m_ctrlClose
            // 
            this.m_ctrlClose.Location = new System.Drawing.Point(122, 170);
            this.m_ctrlClose.Name = "m_ctrlClose";
            this.m_ctrlClose.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlClose.TabIndex = 1;
            this.m_ctrlClose.Text = "Close";
            this.m_ctrlClose.UseVisualStyleBackColor = true;
            this.m_ctrlClose.Click += new System.EventHandler(this.OnClose);
            // 
            // m_ctrlExpirationDate
            // 
            this.m_ctrlExpirationDate.Location = new System.Drawing.Point(13, 24);
            this.m_ctrlExpirationDate.Name = "m_ctrlExpirationDate";
            this.m_ctrlExpirationDate.Size = new System.Drawing.Size(293, 13);
            this.m_ctrlExpirationDate.TabIndex = 2;
            this.m_ctrlExpirationDate.Text = "Your license expired on ...";
            // 
            // m_ctrlRemaining
            // 
            this.m_ctrlRemaining.Location = new System.Drawing.Point(13, 56);
            this.m_ctrlRemaining.Name = "m_ctrlRemaining";
            this.m_ctrlRemaining.Size = new System.Drawing.Size(283, 40);
            this.m_ctrlRemaining.TabIndex = 3;
            this.m_ctrlRemaining.Text = "You have ## number of days remaining";
            // 
            // m_ctrlSite
            // 
            this.m_ctrlSite.Location = new System.Drawing.Point(13, 96);
            this.m_ctrlSite.Name = "m_ctrlSite";
            this.m_ctrlSite.Size = new System.Drawing.Size(283, 40);
            this.m_ctrlSite.TabIndex = 4;
            this.m_ctrlSite.Text = "Please visit www.vendor.example ";
            // 
            // CFLicenseExpired
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 209);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlSite);
            this.Controls.Add(this.m_ctrlRemaining);
            this.Controls.Add(this.m_ctrlExpirationDate);
            this.Controls.Add(this.m_ctrlClose);
            this.Controls.Add(this.m_ctrlRenew);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CFLicenseExpired";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Expired!";
            this.ResumeLayout(false);

		}

		private void OnClose(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Any exception from showing the message is swallowed, so a click on Renew never raises an
		/// error.
		/// </summary>
		private void OnRenew(object sender, System.EventArgs e)
		{
			try
			{
				string strMsg = "Online renewal not yet implemented\n\n";
				strMsg += "Please visit us at http://www.vendor.example to renew your license";
				MessageBox.Show(this, strMsg, "Renew", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch
			{
			}
		}

        public COCLicenseService LicenseService
        {
            get
            {
                return _mLicenseService;
            }
            set
            {
                _mLicenseService = value;
            }
        }
    }
}
