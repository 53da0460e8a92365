/*
 * The base of every licence provider behind COCLicenseService (not to be confused with
 * System.ComponentModel.LicenseProvider). A provider validates, activates and releases one kind of
 * licence and keeps what it learnt about it (expiry, key, type, installation, diagnostic code) in
 * the properties below, which the service forwards while the provider is active. The proxy settings
 * and the event trigger are the service's own.
 */
using System;
using System.Collections.Generic;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.Admin
{
    public abstract class LicenseProvider : ILicenseProvider
    {
        protected LicenseProvider(COCLicenseService licenseService)
        {
            LicenseService = licenseService;
        }

        #region Operations

        /// <summary>
        /// Loads the provider's own settings; the base keeps none.
        /// </summary>
        public virtual void Initialize(COCXmlSettings xmlSettings)
        {
        }

        /// <summary>
        /// Saves the provider's own settings; the base keeps none.
        /// </summary>
        public virtual void Save(COCXmlSettings xmlSettings)
        {
        }

        public abstract LicenseStatus ValidateLicense();

        public abstract LicenseStatus Activate(LicenseActivationParameters license);

        public abstract bool ReleaseLicense(out string error);

        /// <summary>
        /// Releases the licence on every computer that holds it. Only a provider whose licences can
        /// be released that way overrides this; the base releases nothing.
        /// </summary>
        public virtual bool ReleaseAllLicenses(LicenseActivationParameters license)
        {
            return false;
        }

        /// <summary>
        /// The address of the page where the customer manages the licence, or null when the
        /// provider has none (HasManageLicensesUrl false).
        /// </summary>
        public virtual string GetManageLicensesUrl(LicenseActivationParameters? license)
        {
            return null;
        }

        /// <summary>
        /// The request codes of an offline activation. Only a provider that can activate offline
        /// (CanActivateOffline) has any.
        /// </summary>
        public virtual IList<string> GetOfflineRequestCodes(out int responseCodeCount)
        {
            responseCodeCount = 0;
            return new string[0];
        }

        public virtual void Dispose()
        {
        }

        #endregion

        #region Properties

        protected COCLicenseService LicenseService { get; private set; }

        protected COCProxySettings ProxySettings
        {
            get { return LicenseService.ProxySettings; }
        }

        protected COCSysEventTrigger SysEventTrigger
        {
            get { return LicenseService.SysEventTrigger; }
        }

        public bool HasManageLicensesUrl { get; protected set; }

        public bool CanActivateOffline { get; protected set; }

        public virtual bool IsPasswordRequired
        {
            get { return false; }
        }

        /// <summary>
        /// A newer licence that the last validation learnt of, to be activated in place of this
        /// one; null when there is none.
        /// </summary>
        public LicenseActivationParameters? LicenseUpdate { get; protected set; }

        public string DiagnosticCode { get; protected set; }

        public virtual DateTime? ExpirationDate { get; protected set; }

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue both count as no expiration, as does null.
        /// </summary>
        public bool HasExpiration
        {
            get
            {
                var dt = ExpirationDate;
                return (dt.HasValue && (dt.Value > DateTime.MinValue) && (dt.Value < DateTime.MaxValue));
            }
        }

        public bool IsExpired
        {
            get { return HasExpiration && (ExpirationDate.Value < DateTime.Now); }
        }

        /// <summary>
        /// Whole days left, rounded up and floored at zero; Int32.MaxValue without an expiration.
        /// </summary>
        public int LicenseDaysRemaining
        {
            get
            {
                if (!HasExpiration)
                    return Int32.MaxValue;

                return Math.Max(0, (int)Math.Ceiling((ExpirationDate.Value - DateTime.Now).TotalDays));
            }
        }

        public virtual string HardwareId { get; protected set; }

        public virtual string LicenseKey { get; protected set; }

        /// <summary>
        /// The key as it may be shown; the base shows it whole.
        /// </summary>
        public virtual string LicenseKeyMasked
        {
            get { return LicenseKey; }
        }

        public virtual string LicenseKeyCaption
        {
            get { return "License ID"; }
        }

        public string LicenseType { get; protected set; }

        public string InstallationId { get; protected set; }

        public DateTime? OnlineValidationRequiredBefore { get; protected set; }

        public virtual string LastResponse { get; protected set; }

        public virtual string ServiceAddress
        {
            get { return String.Empty; }
        }

        #endregion
    }
}
