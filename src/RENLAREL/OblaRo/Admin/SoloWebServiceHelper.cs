/*
 * Makes the SOLO web service objects that the licences activate, deactivate and refresh through,
 * set to go through the proxy in the given settings when a proxy host is set. When an object
 * can't be made, null is returned and LastError tells why.
 */
using System;
using System.Net;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.WebService.XmlActivationService;
using com.softwarekey.Client.WebService.XmlLicenseFileService;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Admin
{
    internal class SoloWebServiceHelper
    {
        private readonly COCProxySettings m_proxySettings;

        public SoloWebServiceHelper(COCProxySettings proxySettings)
        {
            m_proxySettings = proxySettings;
        }

        public LicenseError LastError { get; private set; }

        public XmlActivationService CreateXmlActivationServiceObject()
        {
            try
            {
                XmlActivationService service = new XmlActivationService();
                IWebProxy proxy = GetProxy();
                if (proxy != null)
                    service.Proxy = proxy;
                return service;
            }
            catch (Exception ex)
            {
                LastError = new LicenseError(LicenseError.ERROR_WEBSERVICE_CALL_FAILED, ex);
                return null;
            }
        }

        public XmlLicenseFileService CreateXmlLicenseFileServiceObject()
        {
            try
            {
                XmlLicenseFileService service = new XmlLicenseFileService();
                IWebProxy proxy = GetProxy();
                if (proxy != null)
                    service.Proxy = proxy;
                return service;
            }
            catch (Exception ex)
            {
                LastError = new LicenseError(LicenseError.ERROR_WEBSERVICE_CALL_FAILED, ex);
                return null;
            }
        }

        /// <summary>
        /// Null (the system's default) without a proxy host; credentials only with a user name.
        /// </summary>
        private IWebProxy GetProxy()
        {
            if (m_proxySettings == null || String.IsNullOrWhiteSpace(m_proxySettings.Host))
                return null;

            WebProxy proxy = new WebProxy(m_proxySettings.Host, m_proxySettings.Port);
            if (!String.IsNullOrWhiteSpace(m_proxySettings.Username))
                proxy.Credentials = new NetworkCredential(m_proxySettings.Username, m_proxySettings.Password, m_proxySettings.Domain);
            return proxy;
        }
    }
}
