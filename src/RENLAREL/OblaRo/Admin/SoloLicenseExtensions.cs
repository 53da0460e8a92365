/*
 * Checks that both SOLO licence classes (SoloReadOnlyLicense, SoloWriteableLicense) make on the
 * library's License: its kind, its warnings and refresh dates, its binding to this computer, and
 * the licence status that its last error stands for. The LicenseError checks tell network failures
 * (which the online licence tolerates until a refresh is required) from a revocation (which
 * removes the licence file).
 */
using System;
using com.softwarekey.Client.Licensing;

namespace RENLAREL.OblaRo.Admin
{
    /// <summary>
    /// The kind of a SOLO licence.
    /// </summary>
    public enum LicenseTypes
    {
        /// <summary>No dates: nothing was loaded.</summary>
        Unknown = 0,
        /// <summary>No end date.</summary>
        FullNonExpiring,
        /// <summary>Has an end date.</summary>
        TimeLimited
    }

    public static class SoloLicenseExtensions
    {
        public static LicenseTypes GetLicenseType(this License license)
        {
            if (license.EffectiveStartDate == DateTime.MinValue && license.EffectiveEndDate == DateTime.MinValue)
                return LicenseTypes.Unknown;

            if (license.EffectiveEndDate == DateTime.MinValue || license.EffectiveEndDate == DateTime.MaxValue)
                return LicenseTypes.FullNonExpiring;

            return LicenseTypes.TimeLimited;
        }

        public static bool IsVolumeLicense(this License license)
        {
            return license.ProductOption.OptionType == LicenseProductOption.ProductOptionType.VolumeLicense;
        }

        /// <summary>
        /// A time-limited licence warns from SoloConfiguration.ExpirationWarningDays before its end.
        /// </summary>
        public static bool IsTimeLimitedWarningRequired(this License license)
        {
            return license.GetLicenseType() == LicenseTypes.TimeLimited
                && DateTime.UtcNow >= license.EffectiveEndDate.AddDays(-SoloConfiguration.ExpirationWarningDays);
        }

        /// <summary>
        /// A refresh is tried once the attempt frequency has passed since the licence was issued.
        /// </summary>
        public static bool IsRefreshLicenseAttemptDue(this License license)
        {
            return license.RefreshLicenseAttemptFrequency > 0
                && DateTime.UtcNow >= license.SignatureDate.AddDays(license.RefreshLicenseAttemptFrequency);
        }

        /// <summary>
        /// A refresh is required once the require frequency has passed since the licence was issued.
        /// </summary>
        public static bool IsRefreshLicenseRequired(this License license)
        {
            return license.RefreshLicenseRequireFrequency > 0
                && DateTime.UtcNow >= license.SignatureDate.AddDays(license.RefreshLicenseRequireFrequency);
        }

        /// <summary>
        /// requiredBefore is the date by which a refresh is required (null when none is); the
        /// warning is due from SoloConfiguration.RefreshLicenseWarningDays before it.
        /// </summary>
        public static bool IsRefreshLicenseRequireWarningDue(this License license, out DateTime? requiredBefore)
        {
            requiredBefore = null;
            if (license.RefreshLicenseRequireFrequency <= 0)
                return false;

            DateTime deadline = license.SignatureDate.AddDays(license.RefreshLicenseRequireFrequency);
            requiredBefore = deadline.ToLocalTime();
            return DateTime.UtcNow >= deadline.AddDays(-SoloConfiguration.RefreshLicenseWarningDays);
        }

        /// <summary>
        /// The licence must be bound to this computer's identifiers; otherwise LastError tells why.
        /// </summary>
        public static bool ValidateSystemIdentifiers(this License license)
        {
            SystemIdentifierValidation validation = new SystemIdentifierValidation(license.AuthorizedIdentifiers, license.CurrentIdentifiers);

            if (!validation.Validate())
            {
                license.LastError = validation.LastError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The status that the licence's last error stands for. False when there is no error or
        /// when the error only says that no licence was found.
        /// </summary>
        public static bool TryGetErrorStatus(this License license, out LicenseStatus status)
        {
            status = LicenseStatus.Unknown;
            LicenseError error = license.LastError;

            if (error == null || error.ErrorNumber == LicenseError.ERROR_LICENSE_NOT_FOUND)
                return false;

            switch (error.ErrorNumber)
            {
                case LicenseError.ERR_LIC_INVALID_TRIGGER_CODE:
                case LicenseError.ERR_ACT_INVALID_TRIGGER_CODE_EVENT_DATA:
                    status = LicenseStatus.Flag_IsOfflineCodeInvalid;
                    break;
                case LicenseError.ERROR_INVALID_SYSTEM_IDENTIFIERS:
                    status = LicenseStatus.Flag_IsHardwareMismatch;
                    break;
                case LicenseError.ERROR_SYSTEM_CLOCK_INVALID:
                    status = LicenseStatus.Flag_IsSystemTimeInvalid;
                    break;
                case LicenseError.ERROR_LICENSE_EXPIRED:
                    status = LicenseStatus.Flag_IsExpired;
                    break;
                case LicenseError.ERROR_LICENSE_NOT_YET_EFFECTIVE:
                    status = LicenseStatus.Flag_IsPremature;
                    break;
                default:
                    if (error.ShouldLicenseBeRevoked())
                        status = LicenseStatus.Flag_IsRevoked;
                    else if (error.IsNetworkError())
                        status = LicenseStatus.Flag_IsServerInaccessible;
                    else
                        status = LicenseStatus.Flag_IsOtherReason;
                    break;
            }

            return true;
        }

        /// <summary>
        /// The service could not be reached (as opposed to answering with a refusal).
        /// </summary>
        public static bool IsNetworkError(this LicenseError error)
        {
            return error != null
                && (error.ErrorNumber == LicenseError.ERROR_WEBSERVICE_CALL_FAILED
                    || error.ErrorNumber == LicenseError.ERR_LIC_INVALID_DOWNLOAD_SERVER);
        }

        /// <summary>
        /// The service reports that the licence was revoked, so its local file must go.
        /// </summary>
        public static bool ShouldLicenseBeRevoked(this LicenseError error)
        {
            return error != null && error.ErrorNumber == LicenseError.ERROR_LICENSE_REVOKED;
        }
    }
}
