/*
 * Puts several licence providers behind one service that the application asks about its licence.
 * At startup, Initialize loads the saved settings. CheckLicense then validates each provider in a
 * fixed order, and the first one with an activated licence becomes the active provider. If none is
 * active, it opens the activation window and passes it the most telling failure. Most read-only
 * properties forward to the active provider, while Status is the service's own record of the last
 * outcome and is updated by the activation, EULA and release methods. The extension methods read
 * and change status flags, and GetStatusMessage turns a status and a provider into text for the
 * user.
 */
namespace RENLAREL.OblaRo.Admin
{
	#region Using references...

	using System;
	using System.Xml;
	using System.Windows.Forms;
	using QlmLicenseLib;
	using System.Threading;
	using System.Xml.XPath;
	using System.Net.NetworkInformation;
	using RENLAREL.OblaRo.CSLib;
	using RENLAREL.OblaRo.CSLib.Xml;
    using System.ServiceProcess;
    using System.Collections.Generic;

	#endregion

    public static class LicenseStatusExtensions
    {
        /// <summary>
        /// A null status counts as not active, so a status that was never set can be passed in.
        /// </summary>
        public static bool IsActive(this LicenseStatus? s)
        {
            return (s.HasValue && s.Value.IsActive());
        }

        /// <summary>
        /// Only the activated flag decides this, so a status that is also flagged expired or EULA
        /// pending still counts as active.
        /// </summary>
        public static bool IsActive(this LicenseStatus s)
        {
            return s.HasFlag(LicenseStatus.Flag_IsActivated);
        }

        public static bool IsEulaPending(this LicenseStatus? s)
        {
            return (s.HasValue && s.Value.IsEulaPending());
        }

        public static bool IsEulaPending(this LicenseStatus s)
        {
            return s.HasFlag(LicenseStatus.Flag_IsEulaPending);
        }

        /// <summary>
        /// Both branches clear the pending flag. Declining also clears accepted and sets declined,
        /// while accepting only clears declined. For example, Flag_IsActivated | Flag_IsEulaPending
        /// becomes Flag_IsActivated when accepted and Flag_IsActivated | Flag_IsEulaDeclined when
        /// declined.
        /// </summary>
        public static LicenseStatus SetEulaAccepted(this LicenseStatus s, bool accepted)
        {
            if (!accepted)
                return ((s & ~LicenseStatus.Flag_IsEulaPending) & ~LicenseStatus.Flag_IsEulaAccepted) | LicenseStatus.Flag_IsEulaDeclined;
            else
                return (s & ~LicenseStatus.Flag_IsEulaPending) & ~LicenseStatus.Flag_IsEulaDeclined;
        }

        /// <summary>
        /// A null status matches no flag, so callers can test nullable statuses without unwrapping
        /// them.
        /// </summary>
        public static bool HasFlag(this LicenseStatus? status, Enum flag)
        {
            return status.HasValue && status.Value.HasFlag(flag);
        }

        /// <summary>
        /// The overrides replace the provider's diagnostic code and password requirement when
        /// supplied; otherwise both are read from the provider passed in.
        /// </summary>
        public static string GetStatusMessage(this LicenseStatus status,
                                              ILicenseProvider provider,
                                              string diagCodeOverride = null,
                                              bool? isPasswordRequiredOverride = null)
        {
            var diagCode = diagCodeOverride ?? provider.DiagnosticCode;
            bool isPasswordRequired = isPasswordRequiredOverride ?? provider.IsPasswordRequired;

            // Handle inactive
            if (!status.IsActive())
            {
                // Every inactive message gets the diagnostic code in parentheses; for example,
                // code "E12" appends " (E12)", and a blank code appends nothing.
                string diagMessage = diagCode;

                if (!String.IsNullOrWhiteSpace(diagMessage))
                    diagMessage = " (" + diagMessage + ")";
                else
                    diagMessage = "";

                // The checks run in priority order and only the first matching flag is reported; a
                // status with both server-inaccessible and expired set gives the server message.
                // None returns empty text with no diagnostic code.
                if (status == LicenseStatus.None)
                    return String.Empty;
                else if (status.HasFlag(LicenseStatus.Flag_IsServerInaccessible))
                    return "Unable to reach the licensing server." + Environment.NewLine + Environment.NewLine + "Please check your internet connection and try again." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsEulaDeclined))
                    return "The End-User License Agreement was declined." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsExpired))
                {
                    var expirationDate = provider.ExpirationDate;
                    // The date is shown only when the provider has a real expiration that has
                    // already passed; otherwise the message has no date.
                    if (provider.HasExpiration && expirationDate.HasValue && (expirationDate.Value < DateTime.Now))
                        return String.Format("The subscription for this license expired on {0}.", expirationDate.Value.ToShortDateString()) + diagMessage;
                    else
                        return "The subscription for this license has expired." + diagMessage;
                }
                else if (status.HasFlag(LicenseStatus.Flag_IsSubscriptionSuspended))
                    return "The subscription for this license is not active." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsOfflineTooLong))
                    return "Unable to validate with license server." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsRevoked))
                    return "This license is no longer active. It may have been revoked or the " +
                        " subscription may have expired." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsNoSeatsRemaining))
                    return "This license has no activations remaining." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsPremature))
                    return "This license period has not yet begun." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsKeyOrPasswordInvalid))
                {
                    // The wording follows whether the provider needs a password, unless the caller
                    // overrode that.
                    if (isPasswordRequired)
                        return "The license ID or activation password is invalid." + diagMessage;
                    else
                        return "The license ID or activation code is invalid." + diagMessage;
                }
                else if (status.HasFlag(LicenseStatus.Flag_IsOfflineCodeInvalid))
                    return "Invalid activation codes." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsNotPermittedIpAddress))
                    return "License activation is not permitted from the IP Address of this computer." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsSystemTimeInvalid))
                    return "The system time could not be verified." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsTooManyFailedAttempts))
                    return "Too many failed license activation attempts have been made." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsHardwareMismatch))
                    return "This license was deactivated due to a configuration change on this machine." + diagMessage;
                else if (status.HasFlag(LicenseStatus.Flag_IsOtherReason))
                    return "This license could not be activated." + diagMessage;
                else if (!String.IsNullOrWhiteSpace(provider.LicenseKeyMasked))
                    return "The license is not activated." + diagMessage;
                else
                    return "No license was found." + diagMessage;
            }

            // Only active statuses reach this point. A pending EULA takes precedence, so the
            // licence type is not shown until the agreement is accepted.
            if (status.IsEulaPending())
                return "Waiting for license agreement.";

            // Handle activated
            string licenseType = provider.LicenseType;
            string activatedMessage = "Your license has been activated. Thank you for using OblaRo!";

            var licenseExpirationDate = provider.ExpirationDate;
            // Example: a licence type "Annual" becomes "Annual (expired on <date>)" when both
            // expired and grace flags are set, and "Annual (valid until <date>)" in every other
            // case, even when only the expired flag is set.
            if (provider.HasExpiration && licenseExpirationDate.HasValue)
            {
                if (status.HasFlag(LicenseStatus.Flag_IsExpired) && status.HasFlag(LicenseStatus.Flag_IsWithinExpiredGracePeriod))
                {
                    licenseType += String.Format(" (expired on {0})", licenseExpirationDate.Value.ToShortDateString());
                }
                else
                {
                    licenseType += String.Format(" (valid until {0})", licenseExpirationDate.Value.ToShortDateString());
                }
            }

            // The licence type line and the thank-you text are separated by one blank line.
            return licenseType + Environment.NewLine + Environment.NewLine + activatedMessage;
        }
    }

    /// <summary>
    /// Describes one activation attempt: online by key and an optional password, or offline by
    /// exchanged codes.
    /// </summary>
    public struct LicenseActivationParameters
    {
        public readonly string LicenseKey;
        public readonly string Password;
        public readonly IList<string> OfflineRequestCodes;
        public readonly IList<string> OfflineResponseCodes;

        /// <summary>
        /// Null code arrays become empty arrays, so lists built through this constructor are never
        /// null; a default struct still has null lists, which IsOfflineActivation allows for.
        /// </summary>
        public LicenseActivationParameters(string key, string password = null, string[] offlineRequestCodes = null, string[] offlineResponseCodes = null)
        {
            LicenseKey = key;
            Password = password;
            if (offlineRequestCodes == null)
                offlineRequestCodes = new string[] { };
            if (offlineResponseCodes == null)
                offlineResponseCodes = new string[] { };
            OfflineRequestCodes = offlineRequestCodes;
            OfflineResponseCodes = offlineResponseCodes;
        }

        public bool IsOfflineActivation
        {
            get
            {
                // Offline mode is chosen only by the presence of request codes; response codes are
                // not checked here.
                return (OfflineRequestCodes != null) && (OfflineRequestCodes.Count > 0);
            }
        }
    }

	/// <summary>
	/// The COCLicenseService class provides the interface between OblaRo and its
	/// license providers. It validates, activates and releases licenses through
	/// the provider that handles a given license.
	/// </summary>
	public class COCLicenseService : ILicenseProvider
	{
        /// <summary>
        /// Number of days of use allowed after expiry. It is exposed through GracePeriod and added
        /// to the remaining days in the expiry warning.
        /// </summary>
        private const int OBLARO_LICENSE_GRACE_PERIOD = 7;

		// Static member data.
		private const string OCXML_GROUP_NAME					= "OblaRoProvider";
		/// <summary>
		/// Keys under OCXML_GROUP_NAME in the settings file; Initialize reads them and Save writes
		/// the same set back.
		/// </summary>
		private const string OCXML_KEY_OBLARO_PURCHASE_URL		= "OblaRoPurchaseUrl";
		private const string OCXML_KEY_OBLARO_PURCHASE_PHONE		= "OblaRoPurchasePhone";
		private const string OCXML_KEY_PROXY_HOST				= "QLMProxyHost";
		private const string OCXML_KEY_PROXY_PORT				= "QLMProxyPort";
		private const string OCXML_KEY_PROXY_USER_NAME			= "QLMProxyUserName";
		private const string OCXML_KEY_PROXY_PASSWORD			= "QLMProxyPassword";
		private const string OCXML_KEY_PROXY_DOMAIN				= "QLMProxyDomain";
		/// <summary>
		/// Fallback values used by Initialize when the stored purchase values are empty.
		/// </summary>
		public const  string OBLARO_PURCHASE_URL					= "http://www.vendor.example";
		public const  string OBLARO_PURCHASE_PHONE				= "(555) 010-0100 option 2";

        /// <summary>
        /// Owner window for every dialog and message box; it is null until Initialize or MsgBoxWnd
        /// sets it.
        /// </summary>
        private IWin32Window m_wndParent = null;

		private COCSysEventTrigger			m_sysEventTrigger		= new COCSysEventTrigger();
		private int							m_iGracePeriod			= OBLARO_LICENSE_GRACE_PERIOD;

        /// <summary>
        /// Backing field for ActiveProvider. Its accessors reject null, so the constructor sets it
        /// before anything reads it.
        /// </summary>
        private LicenseProvider _activeProvider;

        /// <summary>
        /// Set by Dispose; it ends the message-pumping wait in the private Activate.
        /// </summary>
        private bool isDisposed = false;
        /// <summary>
        /// Set once the user confirms closing without a licence, so the question is not asked again
        /// while Application.Exit closes the activation window.
        /// </summary>
        private bool _isClosing = false;


		/// <summary>
		/// Initializes a new instance of the COCLicenseService class.
		/// </summary>
		public COCLicenseService()
		{
			ProxySettings = new COCProxySettings();

            QlmProvider = new QLMLicenseProvider(this);
            SoloOnlineProvider = new SoloOnlineLicenseProvider(this);
            SoloOfflineProvider = new SoloOfflineLicenseProvider(this);
            OverrideProvider = new OverrideLicenseProvider(this);

            // Order matters: CheckLicense validates in this sequence and the first active provider
            // wins, so the override provider takes precedence and QLM is tried last.
            Providers = new LicenseProvider[] { OverrideProvider, SoloOnlineProvider, SoloOfflineProvider, QlmProvider };

            // Gives ActiveProvider a value from the start, because its getter throws when it is
            // unset.
            ActiveProvider = SoloOnlineProvider;
        }

        /// <summary>
        /// Disposes the license providers held by this service.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before the providers are disposed, so a running activation wait loop
            // exits on its next pass.
            isDisposed = true;
            foreach (var provider in Providers)
            {
                provider.Dispose();
            }
        }

        private SoloOnlineLicenseProvider SoloOnlineProvider { get; set; }
        private SoloOfflineLicenseProvider SoloOfflineProvider { get; set; }
        private QLMLicenseProvider QlmProvider { get; set; }
        private OverrideLicenseProvider OverrideProvider { get; set; }

        private LicenseProvider[] Providers { get; set; }

        public void Initialize(IWin32Window wndParent, COCXmlSettings xmlSettings)
        {
            // Each provider loads its own settings first; the service then reads its own group.
            foreach (var provider in Providers)
            {
                provider.Initialize(xmlSettings);
            }

            m_wndParent = wndParent;

            // Initialize OblaRo Xml Settings values
            if (xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                // Load OblaRo Settings
                OblaRoPurchaseUrl = xmlSettings.Read(OCXML_KEY_OBLARO_PURCHASE_URL, (object)OblaRoPurchaseUrl);

                // Initialize QLM Proxy Settings
                ProxySettings.Host = xmlSettings.Read(OCXML_KEY_PROXY_HOST, (object)ProxySettings.Host);
                // The port is read as an integer, with the current value passed as the default.
                ProxySettings.Port = xmlSettings.ReadInteger(OCXML_KEY_PROXY_PORT, ProxySettings.Port);
                ProxySettings.Username = xmlSettings.Read(OCXML_KEY_PROXY_USER_NAME, (object)ProxySettings.Username);
                ProxySettings.Password = xmlSettings.Read(OCXML_KEY_PROXY_PASSWORD, (object)ProxySettings.Password);
                ProxySettings.Domain = xmlSettings.Read(OCXML_KEY_PROXY_DOMAIN, (object)ProxySettings.Domain);
            }

            // NO LONGER USED
            OblaRoPurchasePhone = "";

            // Empty values fall back to the built-in constants. Because the phone was just
            // blanked, it always ends up as OBLARO_PURCHASE_PHONE.
            if (OblaRoPurchaseUrl.Length == 0)
                OblaRoPurchaseUrl = OBLARO_PURCHASE_URL;
            if (OblaRoPurchasePhone.Length == 0)
                OblaRoPurchasePhone = OBLARO_PURCHASE_PHONE;
        }

        public void Save(COCXmlSettings xmlSettings)
        {
            // Nothing is written if the group can't be selected.
            if (xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                // Write out Admin Settings
                xmlSettings.Write(OCXML_KEY_OBLARO_PURCHASE_URL, (object)OblaRoPurchaseUrl);
                // NO LONGER USED
                xmlSettings.Write(OCXML_KEY_OBLARO_PURCHASE_PHONE, (object)OblaRoPurchasePhone);

                // Write out QLM Proxy Settings
                xmlSettings.Write(OCXML_KEY_PROXY_HOST, (object)ProxySettings.Host);
                xmlSettings.Write(OCXML_KEY_PROXY_PORT, (object)ProxySettings.Port);
                xmlSettings.Write(OCXML_KEY_PROXY_USER_NAME, (object)ProxySettings.Username);
                xmlSettings.Write(OCXML_KEY_PROXY_PASSWORD, (object)ProxySettings.Password);
                xmlSettings.Write(OCXML_KEY_PROXY_DOMAIN, (object)ProxySettings.Domain);
            }
        }

        /// <summary>
        /// Only the in-memory Status flags change; no provider is contacted.
        /// </summary>
        public LicenseStatus AcceptEula()
        {
            LicenseStatus newStatus = Status = Status.SetEulaAccepted(true);
            return newStatus;
        }

        /// <summary>
        /// The active licence is released first, without a prompt, and the result is not checked.
        /// The declined flag is then applied to whatever Status the release left, which is
        /// Flag_IsNotFound after a successful release.
        /// </summary>
        public LicenseStatus DeclineEula()
        {
            string error;
            ReleaseLicense(false, out error);

            LicenseStatus newStatus = Status = Status.SetEulaAccepted(false);
            return newStatus;
        }

		/// <summary>
		/// Uses the same routing as activation, so the form can ask the provider that would handle
		/// this key.
		/// </summary>
		public bool IsPasswordRequired(LicenseActivationParameters license)
		{
            return GetProvider(license).IsPasswordRequired;
        }

        public bool HasManagedLicensesUrl(LicenseActivationParameters license)
        {
            return GetProvider(license).HasManageLicensesUrl;
        }

		/// <summary>
		/// On success the licence is revalidated, replacing the activation result, and EULA pending
		/// is added so the agreement must still be accepted. Exceptions are logged and swallowed,
		/// and the last status reached is returned; this is Flag_IsNotFound if the provider threw
		/// before returning. The finally block sets Status and fires the diagnostic, so both always
		/// match the returned value.
		/// </summary>
		public LicenseStatus Activate(LicenseActivationParameters license)
        {
            LicenseStatus status = LicenseStatus.Flag_IsNotFound;
            // This default only gives the log messages a provider name if GetProvider throws.
            LicenseProvider provider = SoloOnlineProvider;

            try
            {
                provider = GetProvider(license);
                // The chosen provider becomes active before activating, so DiagnosticCode and
                // similar properties describe it even when activation fails.
                ActiveProvider = provider;

                status = provider.Activate(license);
                if (status.IsActive())
                {
                    // Clear some previous results
                    status = provider.ValidateLicense();
                    // The pending flag is added after validation, so the replaced status still
                    // carries it.
                    status |= LicenseStatus.Flag_IsEulaPending;
                }
            }
            catch (Exception exc)
            {
                // {1:x} writes the status flags in hexadecimal.
                SysEventTrigger.FireError(this, "Activate", String.Format("Activation by {0}: {1:x}", provider.GetType().Name, status), exc);
            }
            finally
            {
                SysEventTrigger.FireDiagnostic(this, "Activate", String.Format("Activation by {0}: {1:x}", provider.GetType().Name, status));
                Status = status;
            }

            return status;
        }

		//
		//	CheckLicense()
		//
		public LicenseStatus CheckLicense(bool doNotPromptForActivation)
		{
            // Validates every provider in Providers order. On the first activated licence it
            // handles migration, a pending update and grace warnings, then returns. If no licence
            // is active and prompting is allowed, the activation window's result is returned. With
            // doNotPromptForActivation true, the last provider's status is returned as is. The
            // finally block updates Status to the returned value.
            LicenseStatus newStatus = LicenseStatus.Unknown;
            ActiveProvider = SoloOnlineProvider;

            // Keeps the first informative failure, skipping not-found results and the override
            // provider, for display in the activation window. If none qualifies, it stays Unknown
            // with SoloOnlineProvider.
            LicenseStatus inactiveStatus = LicenseStatus.Unknown;
            LicenseProvider inactiveProvider = ActiveProvider;

            try
            {
                // Try all providers
                foreach (var provider in Providers)
                {
                    newStatus = provider.ValidateLicense();
                    if (newStatus.IsActive())
                    {
                        SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License is activated by " + provider.GetType().Name);

                        ActiveProvider = provider;

                        // Runs before the update check, so an older QLM licence is released as
                        // soon as a Solo licence is found active.
                        CheckForMigratedLicense(provider);

                        // When an update is carried out, its own nested CheckLicense pass has
                        // already handled warnings for the new licence.
                        if (!CheckForLicenseUpdate())
                            ShowStatusWarnings(newStatus);
                        return newStatus;
	                }
                    else if (inactiveStatus == LicenseStatus.Unknown
                        && newStatus != LicenseStatus.Flag_IsNotFound 
                        && provider != (LicenseProvider)this.OverrideProvider
                        )
                    {
                        inactiveStatus = newStatus;
                        inactiveProvider = provider;
                    }
                }

                // Could not find an active license, so show activate
                Status = newStatus;

                // The activation window's result replaces the validation status; a newly activated
                // licence is then checked for a pending update.
                if (!doNotPromptForActivation)
                {
                    newStatus = Activate(inactiveStatus, inactiveProvider);

                    if (newStatus.IsActive())
                        CheckForLicenseUpdate();
                }
            }
            finally
            {
                Status = newStatus;
            }

			return newStatus;
		}

        /// <summary>
        /// Applies only when a Solo provider is active. Any still-active QLM licence is released,
        /// and the user is told only if the release succeeded; a failed release is silent and
        /// leaves the QLM licence in place.
        /// </summary>
        private void CheckForMigratedLicense(LicenseProvider provider)
        {
            if ((provider as SoloOfflineLicenseProvider) != null
                || (provider as SoloOnlineLicenseProvider) != null)
            {
                var qlmStatus = QlmProvider.ValidateLicense();

                if (qlmStatus.IsActive())
                {
                    string error = String.Empty;
                    if (QlmProvider.ReleaseLicense(out error))
                    {
                        var msg = "A newer OblaRo license was found on your computer:" + Environment.NewLine + Environment.NewLine +
                            "Subscription: " + provider.LicenseType + Environment.NewLine +
                            "License ID: " + provider.LicenseKeyMasked + Environment.NewLine + Environment.NewLine +
                            "This OblaRo installation has been updated to use this new license.";

                        MessageBox.Show(m_wndParent, msg, "License Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a pending update was accepted and the new licence is active
        /// afterwards. It applies only when the active provider is QLM, the update routes to
        /// SoloOnlineProvider and the current key is not blank. The steps run in order: confirm in
        /// FSUpdateLicense, validate the new licence, release the old one, then rerun CheckLicense.
        /// </summary>
        private bool CheckForLicenseUpdate()
        {
            LicenseProvider licenseProvider = ActiveProvider;
            LicenseActivationParameters? updatedLicense = licenseProvider.LicenseUpdate;

            if (updatedLicense == null)
                return false;

            // The update is routed with GetProvider like a typed key, so an integer key without
            // offline codes maps to SoloOnlineProvider.
            LicenseProvider updatedProvider = GetProvider(updatedLicense.Value);

            bool isNewLicenseQlm = licenseProvider == (LicenseProvider)QlmProvider;
            bool isOldLicenseOnline = updatedProvider == (LicenseProvider)SoloOnlineProvider;

            if (!isNewLicenseQlm || !isOldLicenseOnline)
                return false;

            string licenseId = licenseProvider.LicenseKey;
            if (String.IsNullOrWhiteSpace(licenseId))
                return false;

            var updateForm = new FSUpdateLicense() { UpdatedProvider = updatedProvider, UpdatedLicense = updatedLicense };
            var dlgResult = updateForm.ShowDialog(m_wndParent);
            if (dlgResult != DialogResult.OK)
                return false;

            // Validation happens before the release, so a failing new licence leaves the old one
            // untouched.
            var status = updatedProvider.ValidateLicense();
            if (!status.IsActive())
            {
                var msg = "Failed to validate the updated license:" + Environment.NewLine + Environment.NewLine + 
                        status.GetStatusMessage(updatedProvider);

                MessageBox.Show(m_wndParent, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            // Continue even if release failed

            string error = String.Empty;
            // The release result is not used; the recheck below decides success.
            bool released = licenseProvider.ReleaseLicense(out error);

            // Prompting is off, so this nested check can't open the activation window. It makes
            // the updated provider active if that provider is the first to validate.
            status = CheckLicense(true);

            if (!status.IsActive())
            {
                var msg = "Failed to validate the updated license. Please restart OblaRo and try again." + Environment.NewLine + Environment.NewLine +
                        status.GetStatusMessage(updatedProvider);

                MessageBox.Show(m_wndParent, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            return true;
        }

		// ShowStatusWarnings()
		//
		// Display an alert when the license has expired but is within the grace period.
        private void ShowStatusWarnings(LicenseStatus status)
		{
            // Warns only when the licence is still active but flagged as expired within the grace
            // period.
            var showGraceMessage = (status.HasFlag(LicenseStatus.Flag_IsExpired) && status.HasFlag(LicenseStatus.Flag_IsWithinExpiredGracePeriod));
            if (showGraceMessage)
            {
                var expirationDate = ExpirationDate;
                if (HasExpiration && expirationDate.HasValue)
                {
                    string msg = String.Format("Your license expired on {0}.", expirationDate.Value.ToShortDateString());
                    msg += Environment.NewLine + Environment.NewLine;
                    // Days shown = GracePeriod + LicenseDaysRemaining. LicenseDaysRemaining is
                    // floored at zero, so a date already passed shows 7 with the default period.
                    msg += String.Format("You have {0} days remaining in the grace period before OblaRo will no longer start.", GracePeriod + LicenseDaysRemaining);
                    msg += Environment.NewLine + Environment.NewLine;
                    msg += String.Format("Please visit {0} to renew your subscription.", OblaRoPurchaseUrl);

                    global::OblaRo.UI.Forms.AlertWindow.Show(m_wndParent, msg, "License Expiring");
                }
            }
        }

        /// <summary>
        /// The user is asked only when showPrompt is true, and No skips the release and returns
        /// false. Status becomes Flag_IsNotFound only after a successful release; on failure it is
        /// unchanged and error holds the provider's reason.
        /// </summary>
        public bool ReleaseLicense(bool showPrompt, out string error)
        {
            bool released = false;
            bool releaseLicense = true;
            error = String.Empty;

            if (showPrompt)
            {
                string msg = "Do you want to release your existing license?." + "\n\n" + 
                    "You will need to reactivate the license the next time you start OblaRo.";

                if (MessageBox.Show(m_wndParent, msg, "Release License", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    releaseLicense = false;
            }

            if (releaseLicense)
            {
                released = ActiveProvider.ReleaseLicense(out error);

                if (released)
                {
                    Status = LicenseStatus.Flag_IsNotFound;
                    SysEventTrigger.FireDiagnostic(this, "ReleaseLicense", "License is now invalid.");
                }
            }

            SysEventTrigger.FireDiagnostic(this, "ReleaseLicense", "License released? " + released);

            return released;
        }

        /// <summary>
        /// Routes by the given licence, not the active provider, and on success refreshes Status by
        /// revalidating that provider. Exceptions are shown in a message box and returned as false.
        /// </summary>
        public bool ReleaseAllLicenses(LicenseActivationParameters license)
        {
            try
            {
                var provider = GetProvider(license);
                var released = provider.ReleaseAllLicenses(license);
                if (released)
                {
                    Status = provider.ValidateLicense();
                }
                return released;
            }
            catch (Exception exc)
            {
                MessageBox.Show(m_wndParent, exc.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Shows the activation form without blocking, then pumps messages every 200 ms until the
        /// form closes or the service is disposed, so the caller gets a result in line.
        /// DialogResult.OK maps to Flag_IsActivated, and anything else returns Unknown.
        /// </summary>
        private LicenseStatus Activate(LicenseStatus priorStatus, LicenseProvider priorProvider)
        {
            string showMessage = null;

            CFActivateLicenseEx wndActivate = null;
            LicenseStatus status = LicenseStatus.Unknown;
            bool closed = false;

            try
            {
                wndActivate = new CFActivateLicenseEx();
                wndActivate.LicenseService = this;
                wndActivate.Resize += new EventHandler(wndActivate_Resize);

                // Runs on the UI thread during DoEvents. Without activation the user may choose to
                // exit, and closed is set either way so the wait loop ends.
                wndActivate.FormClosed += delegate(object o, FormClosedEventArgs e)
                {
                    if (wndActivate.DialogResult == DialogResult.OK)
                    {
                        SysEventTrigger.FireDiagnostic(this, "Activate", "Activation successful.");
                        status = LicenseStatus.Flag_IsActivated;
                    }

                    if (!status.IsActive() && !_isClosing)
                    {
                        var msg = "Would you like to close OblaRo without activating a license?" + Environment.NewLine + Environment.NewLine +
                            "The next time you launch OblaRo you will be prompted again to activate a license.";
                        var dlgResult = MessageBox.Show(m_wndParent, msg, "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                        if (dlgResult == DialogResult.OK)
                        {
                            _isClosing = true;
                            Application.Exit();
                        }
                    }

                    closed = true;
                };

                wndActivate.Show(m_wndParent);
                // Passes the failure chosen by CheckLicense, and that provider's diagnostic code,
                // to the form.
                wndActivate.SetResult(priorStatus, priorProvider.DiagnosticCode);

                // The isDisposed check lets Dispose break this wait.
                while (!closed && !isDisposed)
                {
                    Application.DoEvents();
                    Thread.Sleep(200);
                }
            }
            catch (Exception exc)
            {
                showMessage = String.Format("Exception raised while attempting to activate the license for this machine:\n\n{0}", exc);
                MessageBox.Show(m_wndParent, showMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return status;
        }

        public string GetManageLicensesUrl(LicenseActivationParameters license)
        {
            // One fixed License ID gets an information message and null instead of a URL, so
            // callers must handle null.
            if (license.LicenseKey == "64869298")
            {
                MessageBox.Show(m_wndParent, "Manage license is unavailable for this License ID.", "Manage License", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            return GetProvider(license).GetManageLicensesUrl(license);
        }

        /// <summary>
        /// Always asks the offline provider, whatever the active provider is.
        /// </summary>
        public IList<string> GetOfflineRequestCodes(out int responseCodeCount)
        {
            return GetOfflineProvider().GetOfflineRequestCodes(out responseCodeCount);
        }

        #region EVENT HANDLERS

        /// <summary>
        /// Copies minimizing and restoring of the activation window onto the owner, if the owner is
        /// a Form; the maximized state is not copied.
        /// </summary>
        private void wndActivate_Resize(object sender, EventArgs e)
        {
            Form childForm = sender as Form;
            Form mainForm = m_wndParent as Form;

            if (childForm.IsDisposed || mainForm == null)
                return;

            if (childForm.WindowState == FormWindowState.Minimized)
                mainForm.WindowState = FormWindowState.Minimized;
            else if (childForm.WindowState == FormWindowState.Normal)
                mainForm.WindowState = FormWindowState.Normal;
        }

        #endregion

        /// <summary>
        /// Routing: any offline request codes go to SoloOfflineProvider. A non-blank key that
        /// doesn't parse as Int32 and has no password goes to QlmProvider. Everything else goes to
        /// SoloOnlineProvider. Examples: "12345" without a password goes online; "AB-12" without a
        /// password goes to QLM; "AB-12" with a password goes online; a blank key goes online.
        /// "9999999999" overflows Int32, so without a password it goes to QLM.
        /// </summary>
        private LicenseProvider GetProvider(LicenseActivationParameters license)
        {
            if (license.IsOfflineActivation)
                return GetOfflineProvider();
            
            int iLicenseId = 0;
            string strPassword = license.Password;
            bool bLicenseIdIsInteger = Int32.TryParse(license.LicenseKey, out iLicenseId);
            bool bPasswordSpecified = !String.IsNullOrWhiteSpace(strPassword);
            bool bLicenseIdSpecifiedWithoutPassword = (!String.IsNullOrWhiteSpace(license.LicenseKey) && !bLicenseIdIsInteger && !bPasswordSpecified);

            if (bLicenseIdSpecifiedWithoutPassword)
                return QlmProvider;

            return SoloOnlineProvider;
        }

        private LicenseProvider GetOfflineProvider()
        {
            return SoloOfflineProvider;
        }

        /// <summary>
        /// Last outcome recorded by this service; HasValidated treats Unknown as never checked.
        /// </summary>
        public LicenseStatus Status { get; private set; }

        /// <summary>
        /// Never null: the getter throws when unset and the setter rejects null.
        /// </summary>
        public LicenseProvider ActiveProvider
        {
            get
            {
                var provider = _activeProvider;
                if (provider == null)
                {
                    throw new InvalidOperationException("No active license provider is set.");
                }
                return provider;
            }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _activeProvider = value;
            }
        }

        #region ILicenseProvider

        /// <summary>
        /// Whole days left, rounded up and floored at zero: 1.2 days gives 2, and an hour past
        /// expiry gives 0. Returns Int32.MaxValue when there is no usable expiration.
        /// </summary>
        public int LicenseDaysRemaining
        {
            get
            {
                var expirationDate = ExpirationDate;
                if (!HasExpiration || !expirationDate.HasValue)
                    return Int32.MaxValue;

                DateTime now = DateTime.Now;
                double totalDays = (expirationDate.Value - now).TotalDays;
                return Math.Max(0, (int)Math.Ceiling(totalDays));
            }
        }

        public bool IsExpired
        {
            get { return Status.HasFlag(LicenseStatus.Flag_IsExpired); }
        }

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue both count as no expiration, as does null.
        /// </summary>
        public bool HasExpiration
        {
            get
            {
                var dt = ExpirationDate;
                return ((dt.HasValue) && (dt.Value > DateTime.MinValue) && (ExpirationDate.Value < DateTime.MaxValue));
            }
        }

        /// <summary>
        /// Through the interface the service never requires a password; per-licence answers come
        /// from IsPasswordRequired(license).
        /// </summary>
        bool ILicenseProvider.IsPasswordRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Reads from the active provider, so the value changes when CheckLicense or Activate
        /// switches providers.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return ActiveProvider.ExpirationDate; }
        }

        public string HardwareId
        {
            get { return ActiveProvider.HardwareId; }
        }

        #endregion

        #region OblaRo Properties

		/// <summary>
		/// OblaRo Purchase URL
		/// </summary>
		public string OblaRoPurchaseUrl
		{
			get;
            set;
		} // End of OblaRoPurchaseUrl

		/// <summary>
		/// OblaRo Purchase Phone
		/// </summary>
		public string OblaRoPurchasePhone
		{
			get;
            set;
		} // End of OblaRoPurchasePhone

		/// <summary>
		/// OblaRo Grace Period
		/// </summary>
		public int GracePeriod
		{
			// Fixed at OBLARO_LICENSE_GRACE_PERIOD; nothing in this class changes
			// m_iGracePeriod.
			get { return m_iGracePeriod; }
		} // End of OblaRoGracePeriod

		/// <summary>
		/// System Events Trigger
		/// </summary>
		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger; }
		} // End of SysEventTrigger

		#endregion // End of OblaRo Properties

		#region QLM Properties

        public COCProxySettings ProxySettings { get; private set; }

        public string LastResponse
        {
            get
            {
                return ActiveProvider.LastResponse;
            }
        }

        public IWin32Window MsgBoxWnd
        {
            get { return m_wndParent; }
            set { m_wndParent = value; }
        }

        /// <summary>
        /// True once any check, activation, EULA answer or release has recorded a status other than
        /// Unknown.
        /// </summary>
        public bool HasValidated
        {
            get { return Status != LicenseStatus.Unknown; }
        }

        public bool IsActivated
        {
            get
            {
                return Status.IsActive();
            }
        }


        public DateTime? OnlineValidationRequiredBefore
        {
            get
            {
                return ActiveProvider.OnlineValidationRequiredBefore;
            }
        }

        public string ErrorCode
        {
            get;
            protected set;
        }

        public string ErrorDetails
        {
            get;
            protected set;
        }

        public string InstallationId
        {
            get
            {
                return ActiveProvider.InstallationId;
            }
        }

        public bool HasInstallationId
        {
            get
            {
                return (!String.IsNullOrWhiteSpace(InstallationId));
            }
        }

        public string LicenseKeyMasked
        {
            get
            {
                return ActiveProvider.LicenseKeyMasked;
            }
        }

        public string ActivateByPhoneNumber
        {
            get
            {
                // Initialize always sets this to OBLARO_PURCHASE_PHONE.
                return OblaRoPurchasePhone;
            }
        }

        public string PurchaseUrl
        {
            get
            {
                return OblaRoPurchaseUrl;
            }
        }

        public string LicenseType
        {
            get
            {
                return ActiveProvider.LicenseType;
            }
        }

        public string ServiceAddress
        {
            get
            {
                return ActiveProvider.ServiceAddress;
            }
        }

        public string DiagnosticCode
        {
            get
            {
                return ActiveProvider.DiagnosticCode;
            }
        }

        public string LicenseKeyCaption
        {
            get
            {
                return ActiveProvider.LicenseKeyCaption;
            }
        }
        #endregion QLM Properties

    } // End of COCLicenseService
} // End of namespace RENLAREL.OblaRo.Admin
