/*
 * The provider that CheckLicense asks first, so that an override licence would win over all the
 * others. No override licence is part of OblaRo, so it never answers active: validation and
 * activation answer Flag_IsNotFound and there is nothing to release.
 */
using System;

namespace RENLAREL.OblaRo.Admin
{
    public class OverrideLicenseProvider : LicenseProvider
    {
        public OverrideLicenseProvider(COCLicenseService licenseService)
            : base(licenseService)
        {
        }

        public override LicenseStatus ValidateLicense()
        {
            return LicenseStatus.Flag_IsNotFound;
        }

        public override LicenseStatus Activate(LicenseActivationParameters license)
        {
            return LicenseStatus.Flag_IsNotFound;
        }

        public override bool ReleaseLicense(out string error)
        {
            error = "No override license is installed.";
            return false;
        }
    }
}
