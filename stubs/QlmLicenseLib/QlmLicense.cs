// Stand-in for QlmLicenseLib, the QLM licence client library (no registry serves it).
// It always refuses: it stores and reads back no key, validates no key, and answers every activation
// with an error message that the program reports; the server checks answer "revoked"/"illegal" and the
// data queries return nothing. It makes no network call. Only the members the program calls are here.
using System;

namespace QlmLicenseLib
{
    /// <summary>Status bits of a validated key.</summary>
    [Flags]
    public enum ELicenseStatus
    {
        EKeyNone = 0,
        EKeyPermanent = 2,
        EKeyDemo = 4,
        EKeyInvalid = 8,
        EKeyExpired = 64
    }

    /// <summary>Kind of a validated key.</summary>
    public enum ELicenseType
    {
        None = 0
    }

    /// <summary>Where keys are stored.</summary>
    public enum EStoreKeysTo
    {
        ERegistry = 0,
        EFile = 1
    }

    /// <summary>The result of parsing a server response.</summary>
    public interface ILicenseInfo
    {
        string ComputerKey { get; }

        string ErrorMessage { get; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ComputerKey { get; internal set; } = "";

        public string ErrorMessage { get; internal set; } = "";
    }

    public class QlmLicense
    {
        private const string STAND_IN_REFUSAL = "No license server is available to this build; the activation was refused.";

        private ELicenseStatus m_status = ELicenseStatus.EKeyNone;

        // Product definition and connection settings, kept as given.
        public int ProductID { get; private set; }
        public string ProductName { get; private set; } = "";
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public string PublicKey { get; set; } = "";
        public string CommunicationEncryptionKey { get; set; } = "";
        public string AdminEncryptionKey { get; set; } = "";
        public EStoreKeysTo StoreKeysLocation { get; set; }
        public bool UseProxyServer { get; set; }
        public string ProxyHost { get; set; } = "";
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; } = "";
        public string ProxyPassword { get; set; } = "";
        public string ProxyDomain { get; set; } = "";

        // State of the last validated key: none is ever valid.
        public ELicenseType LicenseType { get; private set; } = ELicenseType.None;
        public int DaysLeft { get; private set; }
        public DateTime ExpiryDate { get; private set; } = DateTime.MinValue;

        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string productGuid)
        {
            ProductID = productId;
            ProductName = productName ?? "";
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
        }

        /// <summary>No key is stored, so both come back empty.</summary>
        public void ReadKeys(ref string activationKey, ref string computerKey)
        {
            activationKey = "";
            computerKey = "";
        }

        /// <summary>Refused: no key is stored.</summary>
        public void StoreKeys(string activationKey, string computerKey)
        {
        }

        public void DeleteKeys()
        {
        }

        /// <summary>Refused: every key is invalid.</summary>
        public string ValidateLicenseEx(string key, string computerId)
        {
            m_status = ELicenseStatus.EKeyInvalid;
            LicenseType = ELicenseType.None;
            DaysLeft = 0;
            ExpiryDate = DateTime.MinValue;
            return "The license key is invalid.";
        }

        public ELicenseStatus GetStatus()
        {
            return m_status;
        }

        /// <summary>Refused: the response is an error.</summary>
        public void ActivateLicense(string url, string activationKey, string computerId, string computerName, string version, string userData, ref string response)
        {
            response = STAND_IN_REFUSAL;
        }

        /// <summary>No response is a successful activation: the response text becomes the error.</summary>
        public bool ParseResults(string response, ref ILicenseInfo licenseInfo, ref string message)
        {
            LicenseInfo info = new LicenseInfo();
            info.ErrorMessage = string.IsNullOrWhiteSpace(response) ? STAND_IN_REFUSAL : response;
            licenseInfo = info;
            message = info.ErrorMessage;
            return false;
        }

        /// <summary>Refused: nothing is released.</summary>
        public void ReleaseLicense(string url, string activationKey, string computerId, string computerKey, ref string response)
        {
            response = STAND_IN_REFUSAL;
        }

        /// <summary>Refused: every key counts as revoked.</summary>
        public bool IsLicenseKeyRevoked(string url, string activationKey)
        {
            return true;
        }

        /// <summary>Refused: every computer counts as illegal.</summary>
        public bool IsIllegalComputer(string url, string activationKey, string computerKey, string computerId, string computerName, string version, ref string response)
        {
            response = STAND_IN_REFUSAL;
            return true;
        }

        public string GetUserData(string url, string activationKey, ref string response)
        {
            response = STAND_IN_REFUSAL;
            return "";
        }

        /// <summary>No data: the data set comes back empty.</summary>
        public void GetDataSetEx(string url, string table, string whereClause, ref string dataSet, ref string credentials)
        {
            dataSet = "";
        }
    }
}
