/*
 * What the status messages and the service read from a licence provider: the licence's expiry,
 * key, type and the diagnostic code of the last operation. COCLicenseService implements it by
 * forwarding to its active provider.
 */
using System;

namespace RENLAREL.OblaRo.Admin
{
    public interface ILicenseProvider : IDisposable
    {
        string DiagnosticCode { get; }

        bool IsPasswordRequired { get; }

        DateTime? ExpirationDate { get; }

        bool HasExpiration { get; }

        bool IsExpired { get; }

        int LicenseDaysRemaining { get; }

        string HardwareId { get; }

        string LicenseKeyMasked { get; }

        string LicenseType { get; }
    }
}
