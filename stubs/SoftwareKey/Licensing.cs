// Stand-in for com.softwarekey.Client.Licensing, the licence classes of the SoftwareKey PLUSManaged
// library (no registry serves it). It always refuses: no licence file or content is ever loaded,
// written, activated, deactivated or refreshed, so every licence stays empty and fails validation,
// and each refusal leaves a LicenseError in LastError for the program to report. It makes no network
// call. Only the members that the program calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.softwarekey.Client.Licensing
{
    /// <summary>
    /// An error raised by a licence operation: a number, a text and, when an exception caused it,
    /// that exception.
    /// </summary>
    public class LicenseError
    {
        /// <summary>No licence file or content could be loaded.</summary>
        public const int ERROR_LICENSE_NOT_FOUND = 9001;
        /// <summary>The licence could not be written.</summary>
        public const int ERROR_LICENSE_NOT_SAVED = 9003;
        /// <summary>The licence is bound to other system identifiers than this machine's.</summary>
        public const int ERROR_INVALID_SYSTEM_IDENTIFIERS = 9004;
        /// <summary>The system clock reads earlier than it can.</summary>
        public const int ERROR_SYSTEM_CLOCK_INVALID = 9005;
        /// <summary>The licence is for another product.</summary>
        public const int ERROR_INVALID_PRODUCT = 9006;
        /// <summary>The licence's effective end date has passed.</summary>
        public const int ERROR_LICENSE_EXPIRED = 9007;
        /// <summary>The licence's effective start date has not come yet.</summary>
        public const int ERROR_LICENSE_NOT_YET_EFFECTIVE = 9008;
        /// <summary>The response codes do not answer the request codes.</summary>
        public const int ERR_LIC_INVALID_TRIGGER_CODE = 9010;
        /// <summary>The trigger code's event data is not valid for it.</summary>
        public const int ERR_ACT_INVALID_TRIGGER_CODE_EVENT_DATA = 9011;
        /// <summary>No licence service object could be had.</summary>
        public const int ERR_LIC_INVALID_DOWNLOAD_SERVER = 9100;
        /// <summary>The licence service could not be reached.</summary>
        public const int ERROR_WEBSERVICE_CALL_FAILED = 9101;
        /// <summary>The licence service refused the request.</summary>
        public const int ERROR_WEBSERVICE_REFUSED = 9102;
        /// <summary>The licence service reports the licence revoked or deactivated.</summary>
        public const int ERROR_LICENSE_REVOKED = 9103;

        private const string STAND_IN_REFUSAL = "No licensing service is available to this build; the request was refused.";

        public LicenseError(int errorNumber)
            : this(errorNumber, null, null)
        {
        }

        public LicenseError(int errorNumber, Exception exception)
            : this(errorNumber, null, exception)
        {
        }

        public LicenseError(int errorNumber, string errorString)
            : this(errorNumber, errorString, null)
        {
        }

        private LicenseError(int errorNumber, string errorString, Exception exception)
        {
            ErrorNumber = errorNumber;
            InnerException = exception;
            ErrorString = errorString ?? (exception != null ? exception.Message : GetDefaultText(errorNumber));
        }

        public int ErrorNumber { get; private set; }

        public string ErrorString { get; private set; }

        public Exception InnerException { get; private set; }

        public override string ToString()
        {
            return ErrorNumber + ": " + ErrorString;
        }

        internal static LicenseError Refused()
        {
            return new LicenseError(ERROR_WEBSERVICE_REFUSED, STAND_IN_REFUSAL);
        }

        private static string GetDefaultText(int errorNumber)
        {
            switch (errorNumber)
            {
                case ERROR_LICENSE_NOT_FOUND: return "No license was found.";
                case ERROR_LICENSE_NOT_SAVED: return "The license could not be saved.";
                case ERROR_INVALID_SYSTEM_IDENTIFIERS: return "The license does not match this system.";
                case ERROR_SYSTEM_CLOCK_INVALID: return "The system clock is invalid.";
                case ERROR_INVALID_PRODUCT: return "The license is for another product.";
                case ERROR_LICENSE_EXPIRED: return "The license has expired.";
                case ERROR_LICENSE_NOT_YET_EFFECTIVE: return "The license is not effective yet.";
                case ERR_LIC_INVALID_TRIGGER_CODE: return "Invalid activation codes.";
                case ERR_ACT_INVALID_TRIGGER_CODE_EVENT_DATA: return "Invalid activation code data.";
                case ERR_LIC_INVALID_DOWNLOAD_SERVER: return "No license service is available.";
                case ERROR_WEBSERVICE_CALL_FAILED: return "The license service could not be reached.";
                case ERROR_WEBSERVICE_REFUSED: return STAND_IN_REFUSAL;
                case ERROR_LICENSE_REVOKED: return "The license was revoked.";
                default: return "License error " + errorNumber + ".";
            }
        }
    }

    /// <summary>
    /// The product a licence is for.
    /// </summary>
    public class LicenseProduct
    {
        public int ProductID { get; set; }

        public string ProductName { get; set; } = "";
    }

    /// <summary>
    /// The product option a licence was issued under.
    /// </summary>
    public class LicenseProductOption
    {
        public enum ProductOptionType
        {
            Unknown = 0,
            VolumeLicense,
            CountedDownload,
            UncountedDownload
        }

        public string OptionName { get; set; } = "";

        public ProductOptionType OptionType { get; set; } = ProductOptionType.Unknown;
    }

    /// <summary>
    /// One identifier of this system (its type and a hash of its value).
    /// </summary>
    public class SystemIdentifier
    {
        public SystemIdentifier(string identifierType, string value)
        {
            IdentifierType = identifierType;
            Hash = HashValue(value);
        }

        public string IdentifierType { get; private set; }

        public string Hash { get; private set; }

        internal static string HashValue(string value)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes((value ?? "").ToUpperInvariant()));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
    }

    /// <summary>
    /// Works out identifiers of this system.
    /// </summary>
    public abstract class SystemIdentifierAlgorithm
    {
        public abstract List<SystemIdentifier> GetIdentifiers();
    }

    /// <summary>
    /// Identifies the system by its computer name.
    /// </summary>
    public class ComputerNameIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        public override List<SystemIdentifier> GetIdentifiers()
        {
            return new List<SystemIdentifier> { new SystemIdentifier("ComputerName", Environment.MachineName) };
        }
    }

    /// <summary>
    /// Identifies a volume licence by its licence ID.
    /// </summary>
    public class LicenseIDIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        private int m_iLicenseId = 0;

        public SystemIdentifier GetIdentifier(int licenseId)
        {
            m_iLicenseId = licenseId;
            return new SystemIdentifier("LicenseID", licenseId.ToString());
        }

        public override List<SystemIdentifier> GetIdentifiers()
        {
            return new List<SystemIdentifier> { GetIdentifier(m_iLicenseId) };
        }
    }

    /// <summary>
    /// A copy of the licence kept elsewhere on the system.
    /// </summary>
    public class LicenseAlias
    {
        public DateTime LastUpdated { get; set; } = DateTime.MinValue;

        public string Contents { get; set; } = "";

        /// <summary>
        /// The alias updated last; an empty alias (LastUpdated MinValue) when there is none.
        /// </summary>
        public static LicenseAlias GetMostCurrentAlias(List<LicenseAlias> aliases)
        {
            LicenseAlias mostCurrent = new LicenseAlias();

            if (aliases != null)
            {
                foreach (LicenseAlias alias in aliases)
                {
                    if (alias != null && alias.LastUpdated > mostCurrent.LastUpdated)
                        mostCurrent = alias;
                }
            }

            return mostCurrent;
        }
    }

    /// <summary>
    /// A licence read from a file or from content a licence service returned. This stand-in loads
    /// none: every load, activation, deactivation and refresh is refused with a LicenseError.
    /// </summary>
    public class License
    {
        private readonly List<SystemIdentifierAlgorithm> m_identifierAlgorithms;

        public License(string encryptionKey, bool verifySignature, bool encrypted, int thisProductId, string thisProductVersion, List<SystemIdentifierAlgorithm> identifierAlgorithms)
        {
            ThisProductID = thisProductId;
            ThisProductVersion = thisProductVersion;
            m_identifierAlgorithms = identifierAlgorithms ?? new List<SystemIdentifierAlgorithm>();
            Product = new LicenseProduct();
            ProductOption = new LicenseProductOption();
            AuthorizedIdentifiers = new List<SystemIdentifier>();
        }

        public int ThisProductID { get; private set; }

        public string ThisProductVersion { get; private set; }

        public LicenseError LastError { get; set; }

        public int LicenseID { get; protected set; }

        public string ActivationPassword { get; protected set; } = "";

        public string InstallationID { get; protected set; } = "";

        public string InstallationName { get; set; } = "";

        public LicenseProduct Product { get; private set; }

        public LicenseProductOption ProductOption { get; private set; }

        public DateTime EffectiveStartDate { get; protected set; } = DateTime.MinValue;

        public DateTime EffectiveEndDate { get; protected set; } = DateTime.MinValue;

        /// <summary>When the licence content was last issued by the service.</summary>
        public DateTime SignatureDate { get; protected set; } = DateTime.MinValue;

        /// <summary>Days after SignatureDate when a refresh should be tried (0: never).</summary>
        public int RefreshLicenseAttemptFrequency { get; protected set; }

        /// <summary>Days after SignatureDate by which a refresh is required (0: never).</summary>
        public int RefreshLicenseRequireFrequency { get; protected set; }

        /// <summary>The identifiers of the system the licence is bound to.</summary>
        public List<SystemIdentifier> AuthorizedIdentifiers { get; private set; }

        /// <summary>The identifiers of this system, from the configured algorithms.</summary>
        public List<SystemIdentifier> CurrentIdentifiers
        {
            get
            {
                List<SystemIdentifier> identifiers = new List<SystemIdentifier>();
                foreach (SystemIdentifierAlgorithm algorithm in m_identifierAlgorithms)
                    identifiers.AddRange(algorithm.GetIdentifiers());
                return identifiers;
            }
        }

        /// <summary>Refused: no licence file is ever loaded.</summary>
        public bool LoadFile(string path)
        {
            LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_FOUND);
            return false;
        }

        /// <summary>Refused: no licence content is ever loaded.</summary>
        public bool Load(string content)
        {
            LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_FOUND);
            return false;
        }

        /// <summary>Refused: no installation is ever activated and no content is returned.</summary>
        public bool ActivateInstallationLicenseFile(int licenseId, string password, WebService.XmlActivationService.XmlActivationService service, ref string licenseContent)
        {
            licenseContent = "";
            LastError = LicenseError.Refused();
            return false;
        }

        /// <summary>Refused: no installation is ever deactivated.</summary>
        public bool DeactivateInstallation(WebService.XmlActivationService.XmlActivationService service)
        {
            LastError = LicenseError.Refused();
            return false;
        }

        /// <summary>Refused: no licence is ever refreshed and no content is returned.</summary>
        public bool RefreshLicense(WebService.XmlLicenseFileService.XmlLicenseFileService service, ref string licenseContent)
        {
            licenseContent = "";
            LastError = LicenseError.Refused();
            return false;
        }
    }

    /// <summary>
    /// A licence the program writes itself (offline activation, evaluations), with aliases kept
    /// elsewhere on the system. This stand-in writes no licence file and no alias.
    /// </summary>
    public class WritableLicense : License
    {
        public WritableLicense(string encryptionKey, bool verifySignature, bool encrypted, int thisProductId, string thisProductVersion, List<SystemIdentifierAlgorithm> identifierAlgorithms)
            : base(encryptionKey, verifySignature, encrypted, thisProductId, thisProductVersion, identifierAlgorithms)
        {
        }

        public new int LicenseID
        {
            get { return base.LicenseID; }
            set { base.LicenseID = value; }
        }

        public new string InstallationID
        {
            get { return base.InstallationID; }
            set { base.InstallationID = value; }
        }

        public new DateTime EffectiveStartDate
        {
            get { return base.EffectiveStartDate; }
            set { base.EffectiveStartDate = value; }
        }

        public new DateTime EffectiveEndDate
        {
            get { return base.EffectiveEndDate; }
            set { base.EffectiveEndDate = value; }
        }

        public int TriggerCode { get; set; }

        public DateTime UserDefinedDate1 { get; set; } = DateTime.MinValue;

        /// <summary>The aliases read by CheckAliases: none, since none is ever written.</summary>
        public List<LicenseAlias> Aliases { get; } = new List<LicenseAlias>();

        public void CheckAliases(out int aliasesRead, out int currentAliases)
        {
            Aliases.Clear();
            aliasesRead = 0;
            currentAliases = 0;
        }

        /// <summary>Refused: no alias is written.</summary>
        public void WriteAliases(out int aliasesAvailable, out int aliasesWritten)
        {
            WriteAliases(out aliasesAvailable, out aliasesWritten, false);
        }

        /// <summary>Refused: no alias is written.</summary>
        public void WriteAliases(out int aliasesAvailable, out int aliasesWritten, bool forceUpdates)
        {
            aliasesAvailable = 0;
            aliasesWritten = 0;
            LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_SAVED);
        }

        /// <summary>Refused: no licence file is written.</summary>
        public bool WriteAliasToLicenseFile(LicenseAlias alias, string path)
        {
            LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_SAVED);
            return false;
        }

        /// <summary>Refused: no licence file is written.</summary>
        public bool WriteLicenseFile(string path)
        {
            LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_SAVED);
            return false;
        }
    }

    /// <summary>
    /// One check of a licence against this system; LastError tells why it failed.
    /// </summary>
    public abstract class SystemValidation
    {
        public LicenseError LastError { get; protected set; }

        public abstract bool Validate();
    }

    /// <summary>
    /// Fails when the system clock reads earlier than the time this library was built.
    /// </summary>
    public class SystemClockValidation : SystemValidation
    {
        public override bool Validate()
        {
            string location = typeof(SystemClockValidation).Assembly.Location;
            if (!string.IsNullOrEmpty(location) && File.Exists(location) && DateTime.UtcNow < File.GetLastWriteTimeUtc(location).AddDays(-1))
            {
                LastError = new LicenseError(LicenseError.ERROR_SYSTEM_CLOCK_INVALID);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fails when the licence is for another product.
    /// </summary>
    public class LicenseProductValidation : SystemValidation
    {
        private readonly License m_license;
        private readonly int m_iProductId;

        public LicenseProductValidation(License license, int productId)
        {
            m_license = license;
            m_iProductId = productId;
        }

        public override bool Validate()
        {
            if (m_license.Product.ProductID != m_iProductId)
            {
                LastError = new LicenseError(LicenseError.ERROR_INVALID_PRODUCT);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fails before the licence's effective start date and after its effective end date.
    /// </summary>
    public class LicenseEffectiveDateValidation : SystemValidation
    {
        private readonly License m_license;

        public LicenseEffectiveDateValidation(License license)
        {
            m_license = license;
        }

        public override bool Validate()
        {
            DateTime now = DateTime.UtcNow;
            if (now < m_license.EffectiveStartDate)
            {
                LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_YET_EFFECTIVE);
                return false;
            }
            if (m_license.EffectiveEndDate != DateTime.MinValue && now > m_license.EffectiveEndDate)
            {
                LastError = new LicenseError(LicenseError.ERROR_LICENSE_EXPIRED);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fails unless every identifier the licence is bound to matches one of this system's. A
    /// licence bound to no identifier has not been loaded, which fails as "not found".
    /// </summary>
    public class SystemIdentifierValidation : SystemValidation
    {
        private readonly List<SystemIdentifier> m_authorized;
        private readonly List<SystemIdentifier> m_current;

        public SystemIdentifierValidation(List<SystemIdentifier> authorizedIdentifiers, List<SystemIdentifier> currentIdentifiers)
        {
            m_authorized = authorizedIdentifiers ?? new List<SystemIdentifier>();
            m_current = currentIdentifiers ?? new List<SystemIdentifier>();
        }

        public override bool Validate()
        {
            if (m_authorized.Count == 0)
            {
                LastError = new LicenseError(LicenseError.ERROR_LICENSE_NOT_FOUND);
                return false;
            }

            foreach (SystemIdentifier authorized in m_authorized)
            {
                if (!m_current.Exists(c => c.IdentifierType == authorized.IdentifierType && c.Hash == authorized.Hash))
                {
                    LastError = new LicenseError(LicenseError.ERROR_INVALID_SYSTEM_IDENTIFIERS);
                    return false;
                }
            }
            return true;
        }
    }
}
