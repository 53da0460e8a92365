/*
 * Copies proxy settings both ways between the text boxes and the ProxySettings of an assigned
 * license service, all through Exchange. On load the boxes are filled from the service, and OK
 * writes them back, closing only if that worked. LicenseService must be set before the form is
 * shown, because both directions read it. Any exception while copying is shown in a message box
 * rather than thrown.
 */
using System;
using OblaRo.Core;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Admin
{
	public class CFGetProxySetup : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_ctrlOK;
		private System.Windows.Forms.Button m_ctrlCancel;
		private System.Windows.Forms.Label m_ctrlHostLabel;
		private System.Windows.Forms.TextBox m_ctrlHost;
		private System.Windows.Forms.TextBox m_ctrlPort;
		private System.Windows.Forms.Label m_ctrlPortLabel;
		private System.Windows.Forms.TextBox m_ctrlUserName;
		private System.Windows.Forms.Label m_ctrlUserNameLabel;
		private System.Windows.Forms.TextBox m_ctrlPassword;
		private System.Windows.Forms.Label m_ctrlPasswordLabel;
        private System.Windows.Forms.TextBox m_ctrlDomain;
        private System.Windows.Forms.Label m_ctrlDomainLabel;
        private System.Windows.Forms.GroupBox m_ctrlGroupBox;
        /// <summary>
        /// Stays null until the caller assigns it through LicenseService.
        /// </summary>
        private COCLicenseService _mLicenseService = null;

		/// <summary>
		/// The constructor builds every text box, so the Exchange call in OnLoad always finds its
		/// target controls already created.
		/// </summary>
		public CFGetProxySetup()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// base.OnLoad raises the Load event first, so any Load handler runs before the boxes
			// are filled and sees them empty.
			base.OnLoad (e);
			// False means read from the service into the controls.
			Exchange(false);
		}

		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, not during finalization.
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
            this.m_ctrlOK = new System.Windows.Forms.Button();
            this.m_ctrlCancel = new System.Windows.Forms.Button();
            this.m_ctrlHostLabel = new System.Windows.Forms.Label();
            this.m_ctrlHost = new System.Windows.Forms.TextBox();
            this.m_ctrlPort = new System.Windows.Forms.TextBox();
            this.m_ctrlPortLabel = new System.Windows.Forms.Label();
            this.m_ctrlUserName = new System.Windows.Forms.TextBox();
            this.m_ctrlUserNameLabel = new System.Windows.Forms.Label();
            this.m_ctrlPassword = new System.Windows.Forms.TextBox();
            this.m_ctrlPasswordLabel = new System.Windows.Forms.Label();
            this.m_ctrlDomain = new System.Windows.Forms.TextBox();
            this.m_ctrlDomainLabel = new System.Windows.Forms.Label();
            this.m_ctrlGroupBox = new System.Windows.Forms.GroupBox();
            this.m_ctrlGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlOK
            // 
            this.m_ctrlOK.Location = new System.Drawing.Point(253, 217);
            this.m_ctrlOK.Name = "m_ctrlOK";
            this.m_ctrlOK.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlOK.TabIndex = 0;
            this.m_ctrlOK.Text = "OK";
            this.m_ctrlOK.UseVisualStyleBackColor = true;
            this.m_ctrlOK.Click += new System.EventHandler(this.OnClickOK);
            // 
            // m_ctrlCancel
            // 
            this.m_ctrlCancel.Location = new System.Drawing.Point(346, 217);
            this.m_ctrlCancel.Name = "m_ctrlCancel";
            this.m_ctrlCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ctrlCancel.TabIndex = 1;
            this.m_ctrlCancel.Text = "Cancel";
            this.m_ctrlCancel.UseVisualStyleBackColor = true;
            this.m_ctrlCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // m_ctrlHostLabel
            // 
            this.m_ctrlHostLabel.Location = new System.Drawing.Point(18, 29);
            this.m_ctrlHostLabel.Name = "m_ctrlHostLabel";
            this.m_ctrlHostLabel.Size = new System.Drawing.Size(85, 20);
            this.m_ctrlHostLabel.TabIndex = 2;
            this.m_ctrlHostLabel.Text = "Host Address:";
            this.m_ctrlHostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlHost
            // 
            this.m_ctrlHost.Location = new System.Drawing.Point(109, 30);
            this.m_ctrlHost.Name = "m_ctrlHost";
            this.m_ctrlHost.Size = new System.Drawing.Size(287, 20);
            this.m_ctrlHost.TabIndex = 0;
            // 
            // m_ctrlPort
            // 
            this.m_ctrlPort.Location = new System.Drawing.Point(109, 56);
            this.m_ctrlPort.Name = "m_ctrlPort";
            this.m_ctrlPort.Size = new System.Drawing.Size(56, 20);
            this.m_ctrlPort.TabIndex = 1;
            // 
            // m_ctrlPortLabel
            // 
            this.m_ctrlPortLabel.Location = new System.Drawing.Point(18, 56);
            this.m_ctrlPortLabel.Name = "m_ctrlPortLabel";
            this.m_ctrlPortLabel.Size = new System.Drawing.Size(85, 20);
            this.m_ctrlPortLabel.TabIndex = 4;
            this.m_ctrlPortLabel.Text = "Port:";
            this.m_ctrlPortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlUserName
            // 
            this.m_ctrlUserName.Location = new System.Drawing.Point(109, 95);
            this.m_ctrlUserName.Name = "m_ctrlUserName";
            this.m_ctrlUserName.Size = new System.Drawing.Size(287, 20);
            this.m_ctrlUserName.TabIndex = 2;
            // 
            // m_ctrlUserNameLabel
            // 
            this.m_ctrlUserNameLabel.Location = new System.Drawing.Point(18, 95);
            this.m_ctrlUserNameLabel.Name = "m_ctrlUserNameLabel";
            this.m_ctrlUserNameLabel.Size = new System.Drawing.Size(85, 20);
            this.m_ctrlUserNameLabel.TabIndex = 6;
            this.m_ctrlUserNameLabel.Text = "User Name:";
            this.m_ctrlUserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlPassword
            // 
            this.m_ctrlPassword.Location = new System.Drawing.Point(109, 124);
            this.m_ctrlPassword.Name = "m_ctrlPassword";
            this.m_ctrlPassword.Size = new System.Drawing.Size(287, 20);
            this.m_ctrlPassword.TabIndex = 3;
            // 
            // m_ctrlPasswordLabel
            // 
            this.m_ctrlPasswordLabel.Location = new System.Drawing.Point(18, 124);
            this.m_ctrlPasswordLabel.Name = "m_ctrlPasswordLabel";
            this.m_ctrlPasswordLabel.Size = new System.Drawing.Size(85, 20);
            this.m_ctrlPasswordLabel.TabIndex = 8;
            this.m_ctrlPasswordLabel.Text = "Password:";
            this.m_ctrlPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlDomain
            // 
            this.m_ctrlDomain.Location = new System.Drawing.Point(109, 153);
            this.m_ctrlDomain.Name = "m_ctrlDomain";
            this.m_ctrlDomain.Size = new System.Drawing.Size(287, 20);
            this.m_ctrlDomain.TabIndex = 4;
            // 
            // m_ctrlDomainLabel
            // 
            this.m_ctrlDomainLabel.Location = new System.Drawing.Point(18, 154);
            this.m_ctrlDomainLabel.Name = "m_ctrlDomainLabel";
            this.m_ctrlDomainLabel.Size = new System.Drawing.Size(85, 20);
            this.m_ctrlDomainLabel.TabIndex = 10;
            this.m_ctrlDomainLabel.Text = "Domain:";
            this.m_ctrlDomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ctrlGroupBox
            // 
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlPort);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlDomain);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlHostLabel);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlDomainLabel);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlHost);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlPassword);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlPortLabel);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlPasswordLabel);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlUserName);
            this.m_ctrlGroupBox.Controls.Add(this.m_ctrlUserNameLabel);
            this.m_ctrlGroupBox.Location = new System.Drawing.Point(13, 13);
            this.m_ctrlGroupBox.Name = "m_ctrlGroupBox";
            this.m_ctrlGroupBox.Size = new System.Drawing.Size(408, 187);
            this.m_ctrlGroupBox.TabIndex = 12;
            this.m_ctrlGroupBox.TabStop = false;
            this.m_ctrlGroupBox.Text = "Proxy Configuration";
            // 
            // CFGetProxySetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 256);
            this.ControlBox = false;
            this.Controls.Add(this.m_ctrlGroupBox);
            this.Controls.Add(this.m_ctrlCancel);
            this.Controls.Add(this.m_ctrlOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CFGetProxySetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  ";
            this.m_ctrlGroupBox.ResumeLayout(false);
            this.m_ctrlGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// True copies control text into LicenseService.ProxySettings, false the reverse. It
		/// returns true only if nothing threw in the outer try, for example from a null
		/// LicenseService; a failure is reported to the user here.
		/// </summary>
		private bool Exchange(bool bSetMembers)
		{
			// Stays false unless control reaches the end of the outer try, so any exception there
			// makes the method report failure.
			bool bRetVal = false;
			string strErr;

			try
			{
				if (bSetMembers)
				{
					// The fields are written one at a time, so if a later setter throws, the
					// values written before it stay stored even though the method returns false.
					LicenseService.ProxySettings.Host = m_ctrlHost.Text;
					LicenseService.ProxySettings.Username = m_ctrlUserName.Text;
					LicenseService.ProxySettings.Password = m_ctrlPassword.Text;
					LicenseService.ProxySettings.Domain = m_ctrlDomain.Text;
					
					// This inner try keeps port errors out of the outer catch, so a bad port shows
					// no message box and Exchange still returns true.
					try
					{
						// Empty port text keeps the stored port. For example, "8080" stores 8080,
						// "" leaves it as it was, and "abc" or "99999999999" makes Convert.ToInt32
						// throw, so the catch stores 80.
						if ( m_ctrlPort.Text.Length > 0 )
						{
							LicenseService.ProxySettings.Port = Convert.ToInt32(m_ctrlPort.Text);
						}
					}
					catch
					{
						LicenseService.ProxySettings.Port = 80;
					}
				}
				else
				{
					m_ctrlHost.Text = LicenseService.ProxySettings.Host;
					m_ctrlUserName.Text = LicenseService.ProxySettings.Username;
					m_ctrlPassword.Text = LicenseService.ProxySettings.Password;
					m_ctrlDomain.Text = LicenseService.ProxySettings.Domain;
					// The port is shown as decimal text, so after "abc" was stored as 80,
					// reopening the dialog shows "80".
					m_ctrlPort.Text = LicenseService.ProxySettings.Port.ToString();
				}

				bRetVal = true;
			}
			catch(Exception ee)
			{
				// ee.ToString() includes the exception type, message and stack trace, not only the
				// message.
				strErr = string.Format("An exception was raised while exchanging values:\n\n{0}", ee.ToString());
				MessageBox.Show(Owner, strErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return bRetVal;
		}

		private void OnClickCancel(object sender, System.EventArgs e)
		{
			// Cancel copies nothing back, but fields an earlier failed OK already stored stay
			// changed.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnClickOK(object sender, System.EventArgs e)
		{
			// The dialog stays open when Exchange reports a failure.
			if (Exchange(true))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

        /// <summary>
        /// Must be assigned before the form loads.
        /// </summary>
        public COCLicenseService LicenseService
        {
            get
            {
                return _mLicenseService;
            }
            // Any value, null included, is accepted here; a null only fails later, inside
            // Exchange, where it is caught and reported.
            set
            {
                _mLicenseService = value;
            }
        }
    }
}
