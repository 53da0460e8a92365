/*
 * The base of the two SOLO providers. It holds one licence object of type T, made on first use
 * with the service's proxy settings and dropped by DiscardLicense (after a release) or Dispose, so
 * the next GetLicense starts from a new one. The diagnostic code is the number of the licence's
 * last error. Both SOLO providers activate with a licence ID and a password.
 */
using System;
using com.softwarekey.Client.Licensing;

namespace RENLAREL.OblaRo.Admin
{
    public abstract class SoloLicenseProvider<T> : LicenseProvider
        where T : License, ISoloLicense, new()
    {
        private T m_license = null;

        protected SoloLicenseProvider(COCLicenseService licenseService)
            : base(licenseService)
        {
        }

        public override bool IsPasswordRequired
        {
            get { return true; }
        }

        protected T GetLicense()
        {
            if (m_license == null)
            {
                T license = new T();
                license.ProxySettings = ProxySettings;
                m_license = license;
            }

            return m_license;
        }

        protected void DiscardLicense()
        {
            m_license = null;
        }

        /// <summary>
        /// A missing licence or one without an error leaves no diagnostic code.
        /// </summary>
        protected void UpdateDiagnosticCode(T license)
        {
            if (license == null || license.LastError == null)
                DiagnosticCode = null;
            else
                DiagnosticCode = license.LastError.ErrorNumber.ToString();
        }

        public override void Dispose()
        {
            DiscardLicense();
            base.Dispose();
        }
    }
}
