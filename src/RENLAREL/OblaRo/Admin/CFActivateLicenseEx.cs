/*
 * Runs licence activation against a license service that the caller must assign through
 * LicenseService before the form loads, because OnLoad reads it at once. OnLoad picks online or
 * phone mode from network state. UpdateLicenseOptions reruns whenever the mode, licence ID or
 * password changes: it shows the offline code panel, fills the user codes and picks which recovery
 * button is enabled. Activate, Release Licenses and Manage License all go through Validate, which
 * builds the activation parameters from the text boxes. Every outcome reaches the screen through
 * SetResult, and FormClosing turns the service's final status into OK or Cancel.
 */
using QlmLicenseLib;
using System;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Admin
{
    public partial class CFActivateLicenseEx : Form
    {
        /// <summary>
        /// These are ImageIndex values for m_ctrlResultImage. 0 and 1 are the check and cross
        /// entries of m_ctrlImages, and -1 shows no image.
        /// </summary>
        const int RESULT_IMAGE_CLEAR = -1;
        const int RESULT_IMAGE_SUCCESS = 0;
        const int RESULT_IMAGE_FAILED = 1;

        /// <summary>
        /// This field is set only through LicenseService. Most methods dereference it without a
        /// null check, so it must be assigned before the form is shown.
        /// </summary>
        private COCLicenseService m_licenseService;
        /// <summary>
        /// Matches any key that contains at least one letter or hyphen anywhere. For example,
        /// "AB12-CD" matches and "123456" does not.
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex m_regexQlmLicenseKey = new System.Text.RegularExpressions.Regex(@"[A-Za-z\-]");
        /// <summary>
        /// Matches only keys made wholly of digits, with at least one digit, since [^\D] is a
        /// digit. For example, "123456" matches, while "" and "12-34" do not.
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex m_regexSoloLicenseKey = new System.Text.RegularExpressions.Regex(@"^\d*[^\D]+$");

        public CFActivateLicenseEx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entry point for callers outside the form. A blank message clears the result area;
        /// otherwise the icon follows status.IsActive(). No password requirement is passed to the
        /// message builder.
        /// </summary>
        public void SetResult(LicenseStatus status, string diagnosticCode)
        {
            var resultString = GetStatusMessage(status, diagnosticCode, false);

            if (string.IsNullOrWhiteSpace(resultString))
            {
                SetResult("", RESULT_IMAGE_CLEAR);
                return;
            }

            if (status.IsActive())
                SetResult(resultString, RESULT_IMAGE_SUCCESS);
            else
                SetResult(resultString, RESULT_IMAGE_FAILED);

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_ctrlPhoneNumber.Text = m_licenseService.OblaRoPurchasePhone;
            SetResult("", RESULT_IMAGE_CLEAR);

            // Checking the phone button unchecks the online button, and the online button's
            // CheckedChanged runs UpdateLicenseOptions. The explicit call below covers the case
            // where no change event fires.
            if (RENLAREL.OblaRo.CSLib.COCHelper.IsNetworkConnected())
                m_ctrlOnLineActivation.Checked = true;
            else
                m_ctrlPhoneActivation.Checked = true;
            
            UpdateLicenseOptions();

            // Centres the form on the working area of its own screen, and Math.Max keeps the
            // top-left corner on screen. For example, an area at X=0 and 800 wide with a form 1000
            // wide gives (800-1000)/2 = -100, which is clamped to 0.
            var scr = Screen.FromControl(this);
            var rect = scr.WorkingArea;
            this.Location = new System.Drawing.Point
            {
                X = Math.Max(rect.X, rect.X + (rect.Width - this.Width) / 2),
                Y = Math.Max(rect.Y, rect.Y + (rect.Height - this.Height) / 2)
            };
        }
        
        #region Event Handlers

        private void OnClickClose(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnClickActivate(object sender, EventArgs e)
        {
            try
            {
                SetResult("", RESULT_IMAGE_CLEAR);
                // Lets the cleared result area repaint before the Activate call, which runs on the
                // UI thread.
                Application.DoEvents();

                LicenseActivationParameters activationParams;
                if (!Validate(out activationParams))
                    return;

                // Worked out once from the same parameters and passed to every later
                // GetStatusMessage call, so failure text can take the password requirement into
                // account.
                var isPasswordRequired = m_licenseService.IsPasswordRequired(activationParams);
				var status = m_licenseService.Activate(activationParams);
                var resultString = GetStatusMessage(status, null, isPasswordRequired);

                // we failed?
                if (!status.IsActive())
                {
                    SetResult(resultString, RESULT_IMAGE_FAILED);
                    return;
                }

                // we need to get a license agreement?
                if (status.HasFlag(LicenseStatus.Flag_IsEulaPending))
                {
                    // get user agreement
                    if (!GetUserAgreement())
                    {
                        // user declined agreement
                        status = m_licenseService.DeclineEula();
                        SetResult(GetStatusMessage(status, null, isPasswordRequired), RESULT_IMAGE_FAILED);
                        return;
                    }

                    // user accepted agreement
                    status = m_licenseService.AcceptEula();
                    resultString = GetStatusMessage(status, null, isPasswordRequired);
                }

                // After the agreement step the status must be active with nothing pending. Any
                // other state throws into the catch below and is shown as an exception dialog, not
                // in the result area.
                if (!status.IsActive() || status.HasFlag(LicenseStatus.Flag_IsEulaPending))
                    throw new InvalidOperationException("The license is in an unexpected state.");

                // we are good to go!!
                SetResult(resultString, RESULT_IMAGE_SUCCESS);
                // After success only Close stays usable, so this dialog cannot start a second
                // activation.
                m_ctrlActivate.Enabled = false;
                m_ctrlProxySettings.Enabled = false;
            }
            catch (Exception ex)
            {
                var strMessage = string.Format("An exception was raised during activation:\n\n{0}", ex.ToString());
                MessageBox.Show(this.Owner, strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// license is always assigned, even when false is returned. Online mode keeps the first
        /// version with null code arrays, and phone mode rebuilds it with both code pairs.
        /// </summary>
        private bool Validate(out LicenseActivationParameters license)
        {
            var licenseId = m_ctrlLicenseId.Text;
            var password = m_ctrlActivationPassword.Text;
            var hasLicenseId = !string.IsNullOrWhiteSpace(licenseId);

            license = new LicenseActivationParameters(licenseId, password, null, null);

            if (!hasLicenseId)
            {
                Warn("You must provide a valid license ID or activation code", m_ctrlLicenseId);
                return false;
            }

            // The service decides from the parameters whether a password is needed. A blank
            // password passes whenever it says no.
            if (m_licenseService.IsPasswordRequired(license))
            {
                var hasPassword = !string.IsNullOrWhiteSpace(password);

                if (!hasPassword)
                {
                    Warn("You must provide an activation password", m_ctrlLicenseId);
                    return false;
                }
            }

            var isPhoneActivation = m_ctrlPhoneActivation.Checked;
            
            if (!isPhoneActivation)
                return true;

            // The user codes are read-only and filled by UpdateLicenseOptions, so a blank one
            // means the service did not supply two codes.
            var hasUserCodes = !string.IsNullOrWhiteSpace(m_ctrlUserCode1.Text) && !string.IsNullOrWhiteSpace(m_ctrlUserCode2.Text);
            var hasActivationCodes = !string.IsNullOrWhiteSpace(m_ctrlActivationCode1.Text) && !string.IsNullOrWhiteSpace(m_ctrlActivationCode2.Text);

            if (!hasUserCodes || !hasActivationCodes)
            {
                Warn("You must provide valid activation codes for phone activation", m_ctrlActivationCode1);
                return false;
            }

            // Index 0 comes from the first box of each pair and index 1 from the second.
            string[] userCodes = { m_ctrlUserCode1.Text, m_ctrlUserCode2.Text };
            string[] activationCodes = { m_ctrlActivationCode1.Text, m_ctrlActivationCode2.Text };

            license = new LicenseActivationParameters(
                licenseId,
                password,
                userCodes,
                activationCodes            
            );

            return true;
        }

        /// <summary>
        /// Returns true only when the agreement dialog closes with OK. Cancel, closing the window
        /// or an exception all return false, which OnClickActivate treats as a decline.
        /// </summary>
        private bool GetUserAgreement()
        {
            CFLicenseAgreement _agreement = null;
            string strMessage = "";
            bool bResult = false;

            try
            {
                _agreement = new CFLicenseAgreement();
                bResult = _agreement.ShowDialog(this) == DialogResult.OK;
            }
            catch (Exception e)
            {
                strMessage = string.Format("An exception was raised while getting user agreement:\n\n{0}", e.ToString());
                MessageBox.Show(this.Owner, strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return bResult;
        }

        private string GetStatusMessage(LicenseStatus? status = null, string diagCode = null, bool isPasswordRequired = false)
        {
            // With no status given, the service's current Status is used. Formatting is left to
            // the status value's own GetStatusMessage.
            status = status ?? m_licenseService.Status;

            return status.Value.GetStatusMessage(m_licenseService, diagCode, isPasswordRequired);
        }

        private void OnClickProxySettings(object sender, EventArgs e)
        {
            CFGetProxySetup _proxySetup = null;

            try
            {
                _proxySetup = new CFGetProxySetup();
                // The proxy dialog gets the same service instance this form uses.
                _proxySetup.LicenseService = LicenseService;
                _proxySetup.ShowDialog(this);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("An exception was raised when setting the proxy configuration:\n\n{0}", ex.ToString());
                MessageBox.Show(this.Owner, strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void OnClickReleaseAll(object sender, EventArgs e)
        {
            string strMessage = "";
            try
            {
                // Validate can return early, but the finally block still restores the cursor.
                Cursor.Current = Cursors.WaitCursor;
                LicenseActivationParameters activationParams;
                // Validate the parameters
                if (!Validate(out activationParams))
                    return;

                SetResult("", RESULT_IMAGE_CLEAR);
                // A false return is shown in the result area, while exceptions go to a message box
                // instead.
                if (!m_licenseService.ReleaseAllLicenses(activationParams))
                {
                    strMessage = "The attempt to release one or more licenses failed";
                    SetResult(strMessage, RESULT_IMAGE_FAILED);
                }
                else
                {
                    // Only this button is disabled after success. UpdateLicenseOptions sets its
                    // Enabled state again on its next run.
                    m_ctrlReleaseAll.Enabled = false;

                    strMessage = "All licenses have been released!\n\nYou may now activate this computer";
                    SetResult(strMessage, RESULT_IMAGE_SUCCESS);
                }
            }
            catch (Exception ex)
            {
                strMessage = string.Format("An exception was raised while attempting to release your licenses:\n\n{0}", ex.ToString());
                MessageBox.Show(this.Owner, strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnActivationMethodChanged(object sender, EventArgs e)
        {
            UpdateLicenseOptions();
        }
        
        #endregion // Event Handlers

        #region Utility Methods

        /// <summary>
        /// Shows a message box with no owner and focuses ctrlSelect when it is given. Always
        /// returns false.
        /// </summary>
        private bool Warn(string strMsg, Control ctrlSelect)
        {
            MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            if (null != ctrlSelect)
                ctrlSelect.Focus();
            return false;
        }

        private bool Warn(string strWarning)
        {
            return Warn(strWarning, null);
        }

        /// <summary>
        /// The empty catch discards any exception, including one from Trim on a null message, and
        /// leaves whatever was already displayed.
        /// </summary>
        private void SetResult(string message, int image)
        {
            try
            {
                m_ctrlResultMessage.Text = message.Trim();
                m_ctrlResultImage.ImageIndex = image;
                // The More link is visible whenever the service holds a non-empty last response,
                // whatever the outcome was.
                resultMoreInfoLink.Visible = !string.IsNullOrEmpty(m_licenseService.LastResponse);
            }
            catch { }
        }

        /// <summary>
        /// Two labels share one position: phone mode shows "License ID:" and online mode shows the
        /// combined ID/activation-code label.
        /// </summary>
        private void UpdateLicenseOptions()
        {
            bool bPhoneActivation = m_ctrlPhoneActivation.Checked;

            m_ctrlOfflineOptions.Visible = bPhoneActivation;
            m_ctrlActivationCodeLabel.Visible = !bPhoneActivation;
            m_ctrlLicenseIdLabel.Visible = (bPhoneActivation);

            // Generate the offline request codes if they are missing
            if (bPhoneActivation)
            {
                // Codes are requested only while either box is blank, so codes already shown are
                // kept. If the service returns anything other than exactly two codes, the boxes
                // stay blank and Validate rejects phone activation.
                if (string.IsNullOrWhiteSpace(m_ctrlUserCode1.Text) || string.IsNullOrWhiteSpace(m_ctrlUserCode2.Text))
                {
                    int lcid;
                    var userCodes = LicenseService.GetOfflineRequestCodes(out lcid);

                    if (userCodes.Count == 2)
                    {
                        m_ctrlUserCode1.Text = userCodes[0];
                        m_ctrlUserCode2.Text = userCodes[1];
                    }
                }
            }
            
            // Update visibility of buttons
            var licenseKey = m_ctrlLicenseId.Text;
            // Classifies the key. For example, "123456" matches only the solo pattern and
            // "ABCD-12" only the other one.
            bool bPreQlmKey = m_regexSoloLicenseKey.IsMatch(licenseKey);
            bool bQLMKey = m_regexQlmLicenseKey.IsMatch(licenseKey);
            
            if (bPreQlmKey && bQLMKey)
                bQLMKey = false; // ITS OUR OLD STYLE

            // Text that matches neither pattern, such as an empty box or "12 34", is treated as
            // the old style, which gets the Manage License hint.
            if (!bPreQlmKey && !bQLMKey) // Unknown, assume the old style
                bPreQlmKey = true;

            // Setup the hints
            if (bPreQlmKey)
                m_ctrlManageLicenseMessage.Text = @"If you are unable to activate your license, click Manage License to open the license portal in a web browser. There you can view and deactivate licenses on other computers if necessary.";
            else
                m_ctrlManageLicenseMessage.Text = @"If you are unable to activate your license, click Release Licenses to release your license key and deactivate OblaRo on all computers you have it on. This allows you to activate on this computer and another one using your existing subscription.";

            // Setup enabling/disable
            m_ctrlManageLicenses.Enabled = bPreQlmKey && !bPhoneActivation;
            // Phone mode disables both recovery buttons. In online mode, Manage License is for
            // digit-only or unclassified keys, and Release Licenses is for keys with letters or
            // hyphens.
            m_ctrlReleaseAll.Enabled = bQLMKey && !bPhoneActivation;
            m_ctrlManageLicenseMessage.Enabled = !bPhoneActivation;
        }
        #endregion // Utility Methods

        /// <summary>
        /// Must be set before the form is shown, because OnLoad reads the purchase phone number
        /// from it.
        /// </summary>
        public COCLicenseService LicenseService
        {
            get { return m_licenseService; }
            set  { m_licenseService = value; }
        }

        private void resultMoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var details = new ResultDetailsWindow();

            // Shows the service address and the raw last response. The link leading here is
            // visible only when that response is non-empty.
            details.SetServiceAddress(m_licenseService.ServiceAddress);
            details.SetResponse(m_licenseService.LastResponse);
            details.ShowDialog(this);
        }

        private void CFActivateLicenseEx_FormClosing(object sender, FormClosingEventArgs e)
        {
            // unless we are all activated, set the result to cancel
            if (m_licenseService != null && m_licenseService.Status.IsActive())
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void m_ctrlPhoneNumber_Click(object sender, EventArgs e)
        {
            // Clicking the number switches to phone mode, and UpdateLicenseOptions then runs
            // through the online button's change event.
            m_ctrlPhoneActivation.Checked = true;
        }

        /// <summary>
        /// Wired to the licence ID box, so every keystroke reclassifies the key and resets the
        /// buttons and hint.
        /// </summary>
        private void m_ctrlActivationCode_TextChanged(object sender, EventArgs e)
        {
            UpdateLicenseOptions();
        }

        private void m_ctrlActivationPassword_TextChanged(object sender, EventArgs e)
        {
            UpdateLicenseOptions();
        }

        private void m_ctrlActivationPasswordNotice_Click(object sender, EventArgs e)
        {
            // The notice label sits over the password box as a placeholder. Moving focus to the
            // box triggers its Enter handler, which hides the label.
            m_ctrlActivationPassword.Focus();
        }

        private void m_ctrlActivationPassword_Enter(object sender, EventArgs e)
        {
            m_ctrlActivationPasswordNotice.Visible = false;
        }

        private void m_ctrlActivationPassword_Leave(object sender, EventArgs e)
        {
            // Whitespace-only input is cleared to empty so the placeholder reappears.
            if (string.IsNullOrWhiteSpace(m_ctrlActivationPassword.Text))
            {
                m_ctrlActivationPassword.Text = "";
                m_ctrlActivationPasswordNotice.Visible = true;
            }
            else
            {
                m_ctrlActivationPasswordNotice.Visible = false;
            }
        }

        private void m_ctrlManageLicenses_Click(object sender, EventArgs e)
        {
            // Nothing happens when validation fails or the URL is blank. The URL is opened through
            // the shell's default handler, and the empty catch means a failed launch gives no
            // feedback.
            try
            {
                LicenseActivationParameters activationParams;
                if (Validate(out activationParams))
                {
                    var portalPath = m_licenseService.GetManageLicensesUrl(activationParams);

                    if (!string.IsNullOrWhiteSpace(portalPath))
                    {
                        System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(portalPath);
                        System.Diagnostics.Process.Start(sInfo);
                    }
                }
            }
            catch { }
        }
    }
}
