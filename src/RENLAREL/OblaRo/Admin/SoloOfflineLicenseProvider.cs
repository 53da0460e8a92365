/*
 * Activates and checks a licence on this machine without contacting the licensing service. It
 * shows the user a pair of request codes and takes back a pair of response codes.
 * GetOfflineRequestCodes produces the request pair. Activate parses both pairs, passes them to
 * SoloWriteableLicense.Activate, and then reruns ValidateLicense to build the status flags.
 * ValidateLicense copies expiry, licence key and licence type into the provider's shared
 * properties, and ReleaseLicense deletes the local licence file and discards the cached licence.
 * Activate calls ValidateLicense and ReleaseLicense before activating, so an active licence with
 * the same key is kept and any other licence is released.
 */
namespace RENLAREL.OblaRo.Admin
{
    using System;
    using System.Collections.Generic;
    using system = System;
    using com.softwarekey.Client.Compatibility.ProtectionPLUS4;
    using RENLAREL.OblaRo.CSLib;

    public class SoloOfflineLicenseProvider
        : SoloLicenseProvider<SoloWriteableLicense>
    {
        public SoloOfflineLicenseProvider(COCLicenseService licenseService)
            : base(licenseService)
        {
            // Marks the provider as able to take the offline route; Activate below rejects any
            // request that is not offline.
            this.CanActivateOffline = true;
        }

        /// <summary>
        /// Reads the local writable licence and turns its validation result into status flags,
        /// filling ExpirationDate, LicenseType and LicenseKey for display. Any exception, including
        /// one from GetLicense, yields Flag_IsNotFound.
        /// </summary>
        public override LicenseStatus ValidateLicense()
        {
            LicenseStatus statusFlags = LicenseStatus.Unknown;

            try
            {
                SoloWriteableLicense license = this.GetLicense();

                if (license.Validate())
                {
                    this.ExpirationDate = license.EffectiveEndDate;
                    this.LicenseType = "Temporary Activation";
                    this.InstallationId = string.Empty;
                    this.OnlineValidationRequiredBefore = null;
                    // A LicenseID of 0 means no licence number is recorded (ClearActivationDetails
                    // sets it when an evaluation is created), so the key shows as N/A.
                    this.LicenseKey = license.LicenseID == 0 ? "N/A" : license.LicenseID.ToString();

                    // MinValue means no end date. Otherwise the licence counts as expired only
                    // once its end date is more than a day behind now. Example: with an end date
                    // of 1 March at midnight, it is still activated at 23:00 on 1 March and
                    // expired from just after midnight on 2 March.
                    if (license.EffectiveEndDate != system.DateTime.MinValue &&
                        license.EffectiveEndDate < DateTime.Now.AddDays(-1))
                    {
                        // This is an assignment, not an OR, so an expired licence reports only
                        // Flag_IsExpired.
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
                    // A failed validation whose error maps to no status, or to one that still
                    // counts as active, is reported as Flag_IsNotFound, so a failed check never
                    // reads as active.
                    if (!license.TryGetErrorStatus(out statusFlags) ||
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
        /// Removes the local licence and drops the cached copy. On a false result the diagnostic
        /// code records why, and an exception's message goes to error instead.
        /// </summary>
        public override bool ReleaseLicense(out string error)
        {
            try
            {
                error = null;
                SoloWriteableLicense license = this.GetLicense();

                if (license.RemoveLicense())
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
            SoloWriteableLicense license = null;

            try
            {
                int licenseId = 0;
                string password = param.Password;

                // The key must parse as an integer and the password must not be blank. These
                // ArgumentExceptions reach the catch below while license is still null, so they
                // return Flag_IsNotFound.
                if (!int.TryParse(param.LicenseKey, out licenseId) ||
                    string.IsNullOrWhiteSpace(password))
                {
                    throw new ArgumentException("Invalid license ID or password.");
                }

                if (param.IsOfflineActivation == false)
                {
                    throw new ArgumentException("This provider is unable to process online activation.");
                }

                license = this.GetLicense();

                //check current status of client.
                statusFlags = this.ValidateLicense();

                // Entering the licence that is already active returns its current status without
                // releasing or rewriting anything.
                if (statusFlags.IsActive() &&
                    license.LicenseID.ToString() == param.LicenseKey)
                {
                    return statusFlags; // Control must exit here.
                }

                //if new status is not already active, then release existing license.
                string errorIgnored;
                // A failed release is ignored, so activation still proceeds over a missing or
                // unreadable licence.
                this.ReleaseLicense(out errorIgnored);

                // Fetched again because a successful release calls DiscardLicense.
                license = this.GetLicense();
                bool success = false;

                IList<string> offlineRequestCodes = param.OfflineRequestCodes ?? new string[0];
                IList<string> offlineResponseCodes = param.OfflineResponseCodes ?? new string[0];
                // Exactly two codes are required on each side, and a null list becomes empty and
                // fails this check. Example: request codes "1234" and "5678" with response codes
                // "11" and "22" all parse and reach license.Activate, while a non-numeric code
                // leaves success false.
                bool isRequestValid = offlineRequestCodes.Count == 2;
                bool isResponseValid = offlineResponseCodes.Count == 2;

                if (isRequestValid && isResponseValid)
                {
                    int requestCode1, requestCode2 = 0, responseCode1, responseCode2 = 0;

                    isRequestValid = int.TryParse(offlineRequestCodes[0], out requestCode1) &&
                                     int.TryParse(offlineRequestCodes[1], out requestCode2);
                    isResponseValid = int.TryParse(offlineResponseCodes[0], out responseCode1) &&
                                      int.TryParse(offlineResponseCodes[1], out responseCode2);

                    if (isRequestValid && isResponseValid)
                    {
                        // Both request and response codes are valid, now activate the license
                        success = license.Activate(licenseId, password,
                            requestCode1, requestCode2,
                            responseCode1, responseCode2);
                    }
                }

                this.UpdateDiagnosticCode(license);

                // When activation did not succeed, the status comes from the licence's last error,
                // or is Flag_IsNotFound when it holds none.
                if (success == false)
                {
                    if (!license.TryGetErrorStatus(out statusFlags))
                    {
                        statusFlags = LicenseStatus.Flag_IsNotFound;
                    }

                    return statusFlags;
                }

                // The status is rebuilt from the newly written licence rather than assumed.
                statusFlags = this.ValidateLicense();

                if (statusFlags.IsActive()) //Note: Status can also be "revoked".
                {
                    // Only a new activation gets Flag_IsEulaPending; the early return for an
                    // already active key never adds it.
                    statusFlags |= LicenseStatus.Flag_IsEulaPending;
                }

                // Cleared so a successful activation leaves no diagnostic text behind from the
                // UpdateDiagnosticCode call above.
                this.DiagnosticCode = null;
            }
            catch(Exception ex)
            {
                this.UpdateDiagnosticCode(license);

                if (license == null || !license.TryGetErrorStatus(out statusFlags))
                {
                    statusFlags = LicenseStatus.Flag_IsNotFound;
                }

                // The full exception text, stack trace included, is kept in LastResponse.
                this.LastResponse = ex.ToString();
            }

            return statusFlags;
        }

        /// <summary>
        /// Builds the two request codes for the offline exchange. The first is generated without
        /// input and the second from this machine's current identifiers. responseCodeCount is 2,
        /// matching the two response codes that Activate requires.
        /// </summary>
        public override IList<string> GetOfflineRequestCodes(out int responseCodeCount)
        {
            SoloWriteableLicense license = this.GetLicense();

            int requestCode1 = PLUS4Methods.GenerateUserCode1Value();
            int requestCode2 = PLUS4Methods.GenerateUserCode2Value(license.CurrentIdentifiers);
            responseCodeCount = 2;

            return new[] { requestCode1.ToString(), requestCode2.ToString() };
        }
    }
}
