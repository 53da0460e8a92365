/*
 * Wraps a licence whose content comes from the licensing service and is kept in a file on disk.
 * ActivateOnline, DeactivateOnline and RefreshLicense create a service object through WebHelper,
 * which is only assigned when ProxySettings is set. SaveLicenseFile writes the returned content to
 * disk and reloads it. Validate reloads the file, attempts a refresh when one is due, and then
 * runs the clock, product and system-identifier checks offline.
 */
using system = System;
using System.IO;
using System.Collections.Generic;
using com.softwarekey.Client.Licensing;
using RENLAREL.OblaRo.CSLib;
using com.softwarekey.Client.WebService.XmlActivationService;
using com.softwarekey.Client.WebService.XmlLicenseFileService;

namespace RENLAREL.OblaRo.Admin
{
    public class SoloReadOnlyLicense
        : License
        , ISoloLicense
    {
        private COCProxySettings _proxySettings;

        public SoloReadOnlyLicense()
            : base(
                SoloConfiguration.EncryptionKey,
                true,
                true,
                SoloConfiguration.ThisProductID,
                SoloConfiguration.ThisProductVersion,
                SoloConfiguration.SystemIdentifierAlgorithms)
        {
            this.InstallationName = system.Environment.MachineName;
        }

        #region Update Functions

        /// <summary>
        /// Requests the activated licence for the ID and password and saves the content the service
        /// returns. When no service object can be created, WebHelper's error is copied into
        /// LastError.
        /// </summary>
        public bool ActivateOnline(int licenseId, string password)
        {
            string licenseContent = "";

            XmlActivationService activateService = this.WebHelper.CreateXmlActivationServiceObject();

            if (activateService == null)
            {
                this.LastError = this.WebHelper.LastError;
                return false;
            }

            if (!this.ActivateInstallationLicenseFile(licenseId, password, activateService, ref licenseContent))
            {
                return false;
            }

            return this.SaveLicenseFile(licenseContent);
        }

        public bool DeactivateOnline()
        {
            // The stored licence must load before deactivation is attempted; otherwise nothing is
            // sent.
            bool success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(false));

            if (!success)
            {
                return false;
            }

            XmlActivationService activateService = this.WebHelper.CreateXmlActivationServiceObject();

            if (activateService == null)
            {
                this.LastError = this.WebHelper.LastError;
                return false;
            }

            // The local file is deleted when deactivation succeeds or when the service's error
            // says the licence should be revoked; any other failure keeps the file.
            if (this.DeactivateInstallation(activateService) ||
                this.LastError.ShouldLicenseBeRevoked())
            {
                File.Delete(SoloConfiguration.GetLicenseFilePath(false));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reloads the file, downloads refreshed content and saves it. A failure marked for
        /// revocation deletes the file, while other failures keep it.
        /// </summary>
        public bool RefreshLicense()
        {
            bool success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(false));

            if (!success)
            {
                return false;
            }

            XmlLicenseFileService fileService = this.WebHelper.CreateXmlLicenseFileServiceObject();

            if (fileService == null)
            {
                this.LastError = this.WebHelper.LastError;
                return false;
            }

            string licenseContent = "";

            if (base.RefreshLicense(fileService, ref licenseContent) == false)
            {
                if (this.LastError.ShouldLicenseBeRevoked())
                {
                    File.Delete(SoloConfiguration.GetLicenseFilePath(false));
                }

                return false;
            }

            return this.SaveLicenseFile(licenseContent);
        }

        /// <summary>
        /// Overwrites the licence file with the given content and then loads it. An exception from
        /// either step becomes a LicenseError wrapping that exception; a load that merely returns
        /// false gives false without setting that error.
        /// </summary>
        public bool SaveLicenseFile(string lfContent)
        {
            try
            {
                File.WriteAllText(SoloConfiguration.GetLicenseFilePath(false), lfContent);

                bool success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(false));

                if (!success)
                {
                    return false;
                }
            }
            catch (system.Exception ex)
            {
                this.LastError = new LicenseError(9201, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails when the licence file does not load. After any due refresh attempt, it runs the
        /// clock and product checks and then the system-identifier check.
        /// </summary>
        public bool Validate()
        {
            bool success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(false));

            if (!success)
            {
                return false;
            }

            // When a refresh attempt is due, a failed refresh stops validation in two cases: its
            // error is not a network error and the refresh deadline has passed, or its error says
            // the licence should be revoked. A failure with a network error continues to the
            // offline checks.
            if (this.IsRefreshLicenseAttemptDue())
            {
                //Attempt refresh.
                var licenseRefreshed = this.RefreshLicense();

                //Have dates passed.
                var licenseRequirementsMissed = this.IsRefreshLicenseRequired();

                //If no fatal error was encountered, then determine whether to proceed.
                var nonNetworkAttempt = !licenseRefreshed && this.LastError.IsNetworkError();

                // nonNetworkAttempt is true for a failed refresh with a network error, so this
                // branch covers failures with any other error.
                if (!nonNetworkAttempt && !licenseRefreshed)
                {
                    if (licenseRequirementsMissed)
                    {
                        return false;
                    }
                }
                
                //Does the server respond negatively?
                var wasLicenseRevoked = this.LastError.ShouldLicenseBeRevoked();

                if (wasLicenseRevoked)
                {
                    return false;
                }
            }

            //Validate offline.
            var systemValidations = new List<SystemValidation>()
            {
                new SystemClockValidation(),
                new LicenseProductValidation(this, base.ThisProductID)
            };

            var identifiers = this.CurrentIdentifiers;

            if (this.IsVolumeLicense())
            {
                var licenseIdentifier = new LicenseIDIdentifierAlgorithm();
                licenseIdentifier.GetIdentifier(this.LicenseID);
            }

            // The first failing validation's error becomes LastError.
            foreach (SystemValidation validation in systemValidations)
            {
                if (!validation.Validate())
                {
                    this.LastError = validation.LastError;
                    return false;
                }
            }

            // Identifiers are checked after the clock and product checks, the reverse of the
            // writable licence's order.
            if (!this.ValidateSystemIdentifiers())
            {
                return false;
            }

            return true;
        }
        #endregion

        internal List<LicenseAlias> Aliases { get { return new List<LicenseAlias>(); } }

        /// <summary>
        /// Assigned only by the ProxySettings setter; the three web methods above need it set
        /// first.
        /// </summary>
        internal SoloWebServiceHelper WebHelper { get; set; }

        public RENLAREL.OblaRo.CSLib.COCProxySettings ProxySettings
        {
            get
            {
                return _proxySettings;
            }
            set
            {
                _proxySettings = value;
                this.WebHelper = new SoloWebServiceHelper(value);
            }
        }
    }
}
