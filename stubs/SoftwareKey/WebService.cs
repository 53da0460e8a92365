// Stand-in for the SoftwareKey PLUSManaged web service proxies (com.softwarekey.Client.WebService.*),
// which talk to the SOLO licence server. No registry serves the library. These hold only the proxy
// setting the program gives them and make no network call: the licence calls that would use them
// (com.softwarekey.Client.Licensing.License) refuse.
using System.Net;

namespace com.softwarekey.Client.WebService.XmlActivationService
{
    /// <summary>The licence activation service (activate and deactivate installations).</summary>
    public class XmlActivationService
    {
        public IWebProxy Proxy { get; set; }
    }
}

namespace com.softwarekey.Client.WebService.XmlLicenseFileService
{
    /// <summary>The licence file service (refresh licence files).</summary>
    public class XmlLicenseFileService
    {
        public IWebProxy Proxy { get; set; }
    }
}
