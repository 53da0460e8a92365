/*
 * Manages a licence that is activated, released and refreshed over the licensing web service, with
 * the licence content supplied by the service. Activate validates the current licence, releases
 * any different licence online, calls ActivateOnline and then reruns ValidateLicense.
 * ValidateLicense may itself trigger an online refresh through SoloReadOnlyLicense.Validate.
 * Results are copied into shared provider properties such as ExpirationDate, LicenseType,
 * InstallationId and OnlineValidationRequiredBefore. GetManageLicensesUrl builds the address of
 * the customer licence page from a stored or supplied licence ID and password.
 */
using System;
using com.softwarekey.Client.Licensing;
using RENLAREL.OblaRo.CSLib;
using system = System;
using com.softwarekey.Client.WebService.XmlActivationService;
using com.softwarekey.Client.WebService.XmlLicenseFileService;

namespace RENLAREL.OblaRo.Admin
{
    public class SoloOnlineLicenseProvider
        : SoloLicenseProvider<SoloReadOnlyLicense>
    {
        public SoloOnlineLicenseProvider(COCLicenseService licenseService)
            : base(licenseService)
        {
            // Tells callers that GetManageLicensesUrl is available from this provider.
            this.HasManageLicensesUrl = true;
        }

        /// <summary>
        /// With null parameters, the licence ID and activation password come from the stored
        /// licence. Either value being blank throws ArgumentException.
        /// </summary>
        public override string GetManageLicensesUrl(LicenseActivationParameters? license)
        {
            string licenseKey = string.Empty;
            string password = string.Empty;

            if (license == null)
            {
                SoloReadOnlyLicense solo_lic = this.GetLicense();

                // A null licence leaves both values empty, which then throws below.
                if (solo_lic != null)
                {
                    licenseKey = solo_lic.LicenseID.ToString();
                    password = solo_lic.ActivationPassword;
                }
            }
            else
            {
                licenseKey = license.Value.LicenseKey;
                password = license.Value.Password;
            }

            if (string.IsNullOrWhiteSpace(licenseKey) || string.IsNullOrWhiteSpace(password))
            {
                throw new ArgumentException("Invalid license ID or password.");
            }

            string urlFormat = "https://secure.softwarekey.com/solo/customers/License.aspx"
                + "?LicenseID={0}&ActivationPassword={1}";

            return string.Format(urlFormat, licenseKey, password);
        }

        /// <summary>
        /// Works like the offline provider's check, with three differences: the licence type comes
        /// from the product and option names, the installation ID is exposed, and a due
        /// online-refresh warning adds Flag_IsWithinOfflineWarningPeriod.
        /// </summary>
        public override LicenseStatus ValidateLicense()
        {
            LicenseStatus statusFlags = LicenseStatus.Unknown;

            try
            {
                SoloReadOnlyLicense license = this.GetLicense();

                if (license.Validate())
                {
                    this.ExpirationDate = license.EffectiveEndDate;
                    this.LicenseType = license.Product.ProductName + " " + license.ProductOption.OptionName;
                    this.InstallationId = license.InstallationID;
                    system.DateTime? offlineDate = null;

                    // offlineDate receives the deadline for the next online validation and is
                    // stored in OnlineValidationRequiredBefore whether or not the warning is due.
                    if (license.IsRefreshLicenseRequireWarningDue(out offlineDate))
                    {
                        statusFlags |= LicenseStatus.Flag_IsWithinOfflineWarningPeriod;
                    }

                    this.OnlineValidationRequiredBefore = offlineDate;
                    this.LicenseKey = license.LicenseID == 0 ? "N/A" : license.LicenseID.ToString();

                    // The licence expires only once its end date is more than a day behind now.
                    // The plain assignment below also drops the offline-warning flag set above.
                    if (license.EffectiveEndDate != system.DateTime.MinValue &&
                        license.EffectiveEndDate < DateTime.Now.AddDays(-1))
                    {
                        statusFlags = LicenseStatus.Flag_IsExpired;
                    }
                    else
                    {
                        statusFlags |= LicenseStatus.Flag_IsActivated;

                        if (license.IsTimeLimitedWarningRequired())
                        {
                            statusFlags |= LicenseStatus.Flag_IsWithinExpiredWarningPeriod;
                        }
                    }
                }
                else
                {
                    // A failure whose error maps to no status, or to one that still counts as
                    // active, becomes Flag_IsNotFound.
                    if(!license.TryGetErrorStatus(out statusFlags) ||
                        statusFlags.IsActive())
                    {
                        statusFlags = LicenseStatus.Flag_IsNotFound;
                    }

                    this.LicenseKey = license.LicenseID == 0 ? string.Empty : license.LicenseID.ToString();
                    this.OnlineValidationRequiredBefore = null;
                }

                this.UpdateDiagnosticCode(license);
                SysEventTrigger.FireDiagnostic(this, "ValidateLicense",
                    "License validation result: " + this.DiagnosticCode + " (" + this.GetType().Name + ")");
            }
            catch(Exception)
            {
                statusFlags = LicenseStatus.Flag_IsNotFound;
            }

            return statusFlags;
        }

        /// <summary>
        /// Deactivates online. DeactivateOnline also returns true, after deleting the file, when
        /// the service's error says the licence should be revoked, and either way the cached
        /// licence is discarded.
        /// </summary>
        public override bool ReleaseLicense(out string error)
        {
            try
            {
                error = null;
                SoloReadOnlyLicense license = this.GetLicense();

                if (license.DeactivateOnline())
                {
                    this.DiscardLicense();
                    return true;
                }
                else
                {
                    this.UpdateDiagnosticCode(license);
                }
            }
            catch(Exception ex)
            {
                error = ex.Message;
            }

            return false;
        }

        public override LicenseStatus Activate(LicenseActivationParameters param)
        {
            LicenseStatus statusFlags = LicenseStatus.Unknown;
            SoloReadOnlyLicense license = null;

            try
            {
                int licenseId = 0;
                string password = param.Password;

                // The key must parse as an integer and the password must not be blank; offline
                // requests are refused. Both checks throw while license is null, so they end as
                // Flag_IsNotFound.
                if (!int.TryParse(param.LicenseKey, out licenseId) ||
                    string.IsNullOrWhiteSpace(password))
                {
                    throw new ArgumentException("Invalid license ID or password.");
                }

                if (param.IsOfflineActivation)
                {
                    throw new ArgumentException("This provider is unable to process offline activation.");
                }

                license = this.GetLicense();

                //check current status of client.
                statusFlags = this.ValidateLicense();

                // When the same key is already active, the current status is returned without
                // contacting the service.
                if (statusFlags.IsActive() &&
                    license.LicenseID.ToString() == param.LicenseKey)
                {
                    return statusFlags; // Control must exit here.
                }

                //if new status is not already active, then release existing license.
                string errorIgnored;
                // The old licence is released online and a failure is ignored, so a new activation
                // still proceeds when the old licence cannot be deactivated.
                this.ReleaseLicense(out errorIgnored);

                // Fetched again because a successful release calls DiscardLicense.
                license = this.GetLicense();
                // ActivateOnline writes the returned licence file and reloads it before reporting
                // success.
                bool success = license.ActivateOnline(licenseId, password);
                this.UpdateDiagnosticCode(license);

                if (success == false)
                {
                    // When activation failed, the status comes from the licence's last error, or
                    // is Flag_IsNotFound when it holds none.
                    if(!license.TryGetErrorStatus(out statusFlags))
                    {
                        statusFlags = LicenseStatus.Flag_IsNotFound;
                    }

                    return statusFlags;
                }

                statusFlags = this.ValidateLicense();

                if (statusFlags.IsActive()) //Note: Status can also be "revoked".
                {
                    // Only a new activation gets Flag_IsEulaPending; the early return above never
                    // adds it.
                    statusFlags |= LicenseStatus.Flag_IsEulaPending;
                }

                // Cleared so a successful activation leaves no diagnostic text behind.
                this.DiagnosticCode = null;
            }
            catch(Exception ex)
            {
                this.UpdateDiagnosticCode(license);

                if(license == null ||
                    !license.TryGetErrorStatus(out statusFlags))
                {
                    statusFlags = LicenseStatus.Flag_IsNotFound;
                }

                // The full exception text, stack trace included, is kept in LastResponse.
                this.LastResponse = ex.ToString();
            }

            return statusFlags;
        }
    }
}
