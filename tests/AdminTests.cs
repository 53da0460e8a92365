// Tests of RENLAREL.OblaRo.Admin (licence check): each activation path through COCLicenseService ends in the licensing
// stand-ins' refusal with the status the program reports, and the proxy dialog's OK keeps the settings.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENLAREL.OblaRo.Admin;
using RENLAREL.OblaRo.CSLib.Xml;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own temporary folder,
    /// settings file and never-activated service, and Dispose removes them afterwards.
    /// </summary>
    public class AdminTests : IDisposable
    {
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "oblaro_admin_" + Guid.NewGuid().ToString("N"));
        private readonly COCLicenseService m_service = new COCLicenseService();

        public AdminTests()
        {
            Directory.CreateDirectory(m_strFolder);
            COCXmlSettings xmlSettings = new COCXmlSettings();
            // The settings file does not exist yet in the new folder, so Open must succeed on a
            // missing file. Null is passed as the service's first argument.
            Assert.True(xmlSettings.Open(Path.Combine(m_strFolder, "oblaro.xml")));
            m_service.Initialize(null, xmlSettings);
        }

        public void Dispose()
        {
            m_service.Dispose();
            // Any error while deleting the folder is swallowed, so a file still held open cannot
            // turn a passing test into a failure.
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        [Fact]
        public void CheckLicense_WithoutPrompt_FindsNoLicense()
        {
            // The settings are fresh, so the check must report Flag_IsNotFound and leave
            // IsActivated false.
            LicenseStatus status = m_service.CheckLicense(true);

            Assert.False(status.IsActive());
            Assert.Equal(LicenseStatus.Flag_IsNotFound, status);
            Assert.False(m_service.IsActivated);
        }

        [Fact]
        public void Activate_OnlineIdAndPassword_IsRefused()
        {
            LicenseStatus status = m_service.Activate(new LicenseActivationParameters("12345", "secret"));

            Assert.Equal(LicenseStatus.Flag_IsOtherReason, status);
            // Activate stores its result in Status as well as returning it.
            Assert.Equal(status, m_service.Status);
            Assert.StartsWith("This license could not be activated.", status.GetStatusMessage(m_service));
        }

        [Fact]
        public void Activate_PhoneCodes_IsRefusedAsInvalidCodes()
        {
            int iResponseCodes;
            // The offline path first hands out request codes. The test expects two request codes
            // and two response codes, then returns the request codes with two made-up response
            // codes.
            string[] requestCodes = m_service.GetOfflineRequestCodes(out iResponseCodes).ToArray();
            Assert.Equal(2, requestCodes.Length);
            Assert.Equal(2, iResponseCodes);

            LicenseStatus status = m_service.Activate(new LicenseActivationParameters("12345", "secret", requestCodes, new[] { "1111", "2222" }));

            Assert.Equal(LicenseStatus.Flag_IsOfflineCodeInvalid, status);
            Assert.StartsWith("Invalid activation codes.", status.GetStatusMessage(m_service));
        }

        [Fact]
        public void Activate_QlmKey_IsRefusedWithServerResponse()
        {
            LicenseStatus status = m_service.Activate(new LicenseActivationParameters("ABCD-EFGH-IJKL-MNOP"));

            Assert.False(status.IsActive());
            Assert.Equal(LicenseStatus.Flag_IsOtherReason, status);
            // Even a refused key leaves the server's reply in LastResponse.
            Assert.False(string.IsNullOrEmpty(m_service.LastResponse));
        }

        [Fact]
        public void Activate_EmptyId_IsNotFound()
        {
            // An empty id and password count as no licence found, not as a refusal like the other
            // paths.
            LicenseStatus status = m_service.Activate(new LicenseActivationParameters("", ""));

            Assert.Equal(LicenseStatus.Flag_IsNotFound, status);
            Assert.Equal("No license was found.", status.GetStatusMessage(m_service));
        }

        [Fact]
        public void ProxySetup_OK_KeepsSettings()
        {
            // ShowDialog blocks until the dialog closes, so the fields are filled and OK is
            // clicked from the Shown handler.
            CFGetProxySetup dlg = new CFGetProxySetup();
            dlg.LicenseService = m_service;
            dlg.Shown += delegate
            {
                Field<TextBox>(dlg, "m_ctrlHost").Text = "proxy.example";
                Field<TextBox>(dlg, "m_ctrlPort").Text = "8080";
                Field<Button>(dlg, "m_ctrlOK").PerformClick();
                // If OK left the dialog open, Close ends ShowDialog so the test cannot hang. The
                // result is then not OK, and the first assertion fails.
                if (dlg.Visible) dlg.Close();
            };

            DialogResult result = dlg.ShowDialog();

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("proxy.example", m_service.ProxySettings.Host);
            Assert.Equal(8080, m_service.ProxySettings.Port);
        }

        /// <summary>
        /// Only fields declared on the object's own type are searched. For an unknown name GetField
        /// gives null, and GetValue then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object obj, string strName)
        {
            return (T)obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }
    }
}
