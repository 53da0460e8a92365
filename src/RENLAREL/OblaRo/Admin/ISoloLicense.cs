/*
 * What SoloLicenseProvider needs of both SOLO licence classes (online SoloReadOnlyLicense and
 * offline SoloWriteableLicense) beyond the library's License: the proxy settings for their web
 * service calls.
 */
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Admin
{
    public interface ISoloLicense
    {
        COCProxySettings ProxySettings { get; set; }
    }
}
