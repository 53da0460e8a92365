/*
 * Loads the license-service settings from one XML settings group and fills any unset values with
 * defaults. Every value lives in a single validator object that the properties wrap, so the
 * provider holds no license state of its own. A machine ID is either read back from settings or
 * built by hashing hardware details queried through WMI, and Save writes it back. ValidateLicense
 * checks the locally stored license, maps its remaining days to active, grace-period or expired,
 * and then, if the network is up, replaces that status with the server's answer. Activation ends
 * with a full validation, and releasing all licenses also deletes the local keys.
 */
using System;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using System.Net;
using System.Management;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Net.Mime;
using System.Text;

namespace RENLAREL.OblaRo.Admin
{
    /// <summary>
    /// This class implements LicenseProvider specifically for QLM license codes.
    /// </summary>
    public class QLMLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Stores the grace period on the license in days.
        /// </summary>
        private const int OBLARO_LICENSE_GRACE_PERIOD = 7;
        private const int MINIMUM_QLM_KEY_LENGTH = 16;
        /// <summary>
        /// Initialize and Save both use these group and key names, so renaming one changes where
        /// existing saved values are looked up.
        /// </summary>
        private const string OCXML_GROUP_NAME = "OblaRoProvider";
        private const string OCXML_KEY_QLM_COMPUTER_ID = "ComputerID";
        private const string OCXML_KEY_QLM_SERVICE_ADDRESS = "QLMServiceAddress";
        private const string OCXML_KEY_QLM_PRODUCT_NAME = "QLMProductName";
        private const string OCXML_KEY_QLM_PRODUCT_ID = "QLMProductID";
        private const string OCXML_KEY_QLM_PRODUCT_GUID = "QLMProductGUID";
        private const string OCXML_KEY_QLM_PRODUCT_MAJOR_VER = "QLMProductMajorVer";
        private const string OCXML_KEY_QLM_PRODUCT_MINOR_VER = "QLMProductMinorVer";
        private const string OCXML_KEY_QLM_PRODUCT_PUBLIC_KEY = "QLMProductPublicKey";
        private const string OCXML_KEY_QLM_PRODUCT_ENCRYPTION_KEY = "QLMProductEncryptionKey";
        private const string OCXML_KEY_QLM_COMM_ENCRYPTION_KEY = "QLMCommEncryptionKey";

        /// <summary>
        /// ProxySettings comes from the base class, which has already been constructed by
        /// base(licenseService), so the validator gets the proxy configuration before any server
        /// call.
        /// </summary>
        public QLMLicenseProvider(COCLicenseService licenseService)
            : base(licenseService)
        {
            this.LicenseType = "OblaRo Subscription";
            m_qlmLicenseValidator.ProxySettings = ProxySettings;
        }

        /// <summary>
        /// Each Read passes the current property value as its fallback, so a missing key leaves
        /// that value unchanged. If SetGroup fails, nothing is read and the computer ID stays
        /// empty, which makes SetComputerID build one from hardware.
        /// </summary>
        public override void Initialize(COCXmlSettings xmlSettings)
        {
            base.Initialize(xmlSettings);

            // Read settings from SettingsFile
            string DefaultComputerID = "";
            if (xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                // An empty string here means no saved ID, and SetComputerID then generates one.
                DefaultComputerID = xmlSettings.Read(OCXML_KEY_QLM_COMPUTER_ID, "");

                // New QLM stuff
                this.QLMServiceAddress = xmlSettings.Read(OCXML_KEY_QLM_SERVICE_ADDRESS, this.QLMServiceAddress);
                this.QLMProductName = xmlSettings.Read(OCXML_KEY_QLM_PRODUCT_NAME, this.QLMProductName);
                this.QLMProductGUID = xmlSettings.Read(OCXML_KEY_QLM_PRODUCT_GUID, this.QLMProductGUID);
                this.QLMProductPublicKey = xmlSettings.Read(OCXML_KEY_QLM_PRODUCT_PUBLIC_KEY, this.QLMProductPublicKey);
                this.QLMProductEncryptionKey = xmlSettings.Read(OCXML_KEY_QLM_PRODUCT_ENCRYPTION_KEY, this.QLMProductEncryptionKey);
                this.QLMCommEncryptionKey = xmlSettings.Read(OCXML_KEY_QLM_COMM_ENCRYPTION_KEY, this.QLMCommEncryptionKey);
                this.QLMProductID = xmlSettings.ReadInteger(OCXML_KEY_QLM_PRODUCT_ID, this.QLMProductID);
                this.QLMProductMajorVer = xmlSettings.ReadInteger(OCXML_KEY_QLM_PRODUCT_MAJOR_VER, this.QLMProductMajorVer);
                this.QLMProductMinorVer = xmlSettings.ReadInteger(OCXML_KEY_QLM_PRODUCT_MINOR_VER, this.QLMProductMinorVer);
            }
            // This runs whether or not the group exists, so HardwareId is always set once
            // Initialize returns.
            this.SetComputerID(DefaultComputerID);

            // due to RC -> RTM -> PUBLIC upgrades, there may be cases where the newly compiled product will have the 
            // LicenseManagers key values set to defaults, so check to see if these are initialized, and if not, make
            // some sensible defaults.
            if (this.QLMServiceAddress.Length == 0)
            {
                // Defaults are applied only after reading, so a non-empty stored value always
                // takes precedence over these.
                this.QLMServiceAddress = "http://qlm.example/vendor/qlm/qlmservice.asmx";
            }
            if (this.QLMProductName.Length == 0)
            {
                this.QLMProductName = "OblaRo";
            }
            if (this.QLMProductGUID.Length == 0)
            {
                this.QLMProductGUID = "<QLM_PRODUCT_GUID>";
            }
            if (this.QLMProductPublicKey.Length == 0)
            {
                this.QLMProductPublicKey = "<QLM_PRODUCT_PUBLIC_KEY>";
            }
            if (this.QLMProductEncryptionKey.Length == 0)
            {
                this.QLMProductEncryptionKey = "";
            }
            if (this.QLMCommEncryptionKey.Length == 0)
            {
                this.QLMCommEncryptionKey = "<QLM_COMM_ENCRYPTION_KEY>";
            }

            // Integer settings count as unset when zero or negative. A stored 0 or -3 for the
            // product ID becomes 5.
            if (this.QLMProductID <= 0)
            {
                this.QLMProductID = 5;
            }
            if (this.QLMProductMajorVer <= 0)
            {
                this.QLMProductMajorVer = 3;
            }
            if (this.QLMProductMinorVer <= 0)
            {
                // Because the default minor version is itself 0, any non-positive minor version,
                // such as -1, ends up as 0.
                this.QLMProductMinorVer = 0;
            }

            // The validator is initialized last so that it sees the final product values, defaults
            // included.
            m_qlmLicenseValidator.Initialize();
        }

        public override void Save(COCXmlSettings xmlSettings)
        {
            base.Save(xmlSettings);

            // Nothing is written if the group cannot be selected, so the base class settings may
            // be saved while these are not.
            if (xmlSettings.SetGroup(OCXML_GROUP_NAME))
            {
                // New QLM stuff
                xmlSettings.Write(OCXML_KEY_QLM_SERVICE_ADDRESS, QLMServiceAddress);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_NAME, QLMProductName);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_GUID, QLMProductGUID);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_PUBLIC_KEY, QLMProductPublicKey);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_ENCRYPTION_KEY, QLMProductEncryptionKey);
                xmlSettings.Write(OCXML_KEY_QLM_COMM_ENCRYPTION_KEY, QLMCommEncryptionKey);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_ID, QLMProductID);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_MAJOR_VER, QLMProductMajorVer);
                xmlSettings.Write(OCXML_KEY_QLM_PRODUCT_MINOR_VER, QLMProductMinorVer);

                // This stores the current HardwareId, which may have been generated. The next
                // Initialize then reads it back and reuses it instead of querying WMI again.
                xmlSettings.Write(OCXML_KEY_QLM_COMPUTER_ID, HardwareId);
            }
        }

        public override LicenseStatus ValidateLicense()
        {
            bool requiresReactivation = false;
            string error = "";
            LicenseStatus result = LicenseStatus.Unknown;
            // Cleared at the start so that an update found on an earlier call does not survive
            // when this call skips or fails the server check.
            this.LicenseUpdate = null;

            // first, check local .NET and QLM license files
            result = m_qlmLicenseValidator.ValidateLicense(ref requiresReactivation, ref error);
            // if the local license check succeeds, then double check with the server
            // that the license is still valid...
            if (result.IsActive())
            {
                // Negative values mean the license has already passed its expiry date. Zero still
                // counts as activated.
                var days = m_qlmLicenseValidator.LicenseDaysRemaining;
                if (days < 0)
                {
                    // With GracePeriod 7, days = -3 gives -3 < -7 false, so the status is within
                    // the grace period. Days = -8 gives -8 < -7 true, so it is expired. The grace
                    // length comes from LicenseService, not from this class.
                    if (days < (LicenseService.GracePeriod * -1)) // grace period is presented as negative days here
                    {
                        SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License status is 'Expired' by " + Math.Abs(days) + " days.");
                        result = LicenseStatus.Flag_IsExpired;
                    }
                    else
                    {
                        SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License status is 'WithinGracePeriod' but expired " + Math.Abs(days) + " day(s) ago.");
                        result = LicenseStatus.Activated_ExpiredButWithinGracePeriod;
                    }
                }
                else
                {
                    SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License status is 'Activated' with " + Math.Abs(days) + " day(s) remaining.");
                    result = LicenseStatus.Flag_IsActivated;
                }

                // Only a status still active after the expiry mapping reaches the server, so an
                // expired license is never sent for server confirmation.
                if (result.IsActive() && COCHelper.IsNetworkConnected())
                {
                    try
                    {
                        LicenseStatus serverValidation = LicenseStatus.Unknown;
                        string errorValidationServer = "";

                        if (COCHelper.IsNetworkConnected())
                        {
                            serverValidation = m_qlmLicenseValidator.CheckServer(ref errorValidationServer);

							SysEventTrigger.FireDiagnostic(this, "CheckLicenseServer", "License status is '" + result + "' according to the server.");

                            // serverValidation value is mapping result value
                            result = serverValidation;
                            // Reached only after the server has replied. The server status has
                            // already replaced the local one entirely, including grace-period
                            // status, and the user data returned with it is then parsed for a
                            // replacement key.
                            CheckForLicenseUpdate(m_qlmLicenseValidator.UserData);
                        }
                        else
                        {
                            SysEventTrigger.FireDiagnostic(this, "CheckLicenseServer", "Skipping server check due to no network connection or license override. Presuming that license status is 'Activated'.");
                        }
                    }
                    catch (WebException)
                    {
                        // On a network failure, result keeps the locally derived status, so a
                        // machine that cannot reach the server stays usable within its local
                        // expiry rules.
                        SysEventTrigger.FireDiagnostic(this, "CheckLicenseServer", "Failed server check due to network error. Presuming that license status is 'Activated'.");
                    }
                    catch (Exception x)
                    {
                        // An exception whose message starts with this text also keeps the local
                        // status. Any other exception propagates to the caller.
                        string match = "Client found response content type of ";
                        if (!x.Message.StartsWith(match))
                        {
                            // The bare throw keeps the original stack trace.
                            throw;
                        }
                    }
                }
            }
            else
            {
                SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License status is 'NotActivated' because it failed validation.");
                // Any local result that is not active is reported as not found, whatever the
                // validator's specific reason was.
                result = LicenseStatus.Flag_IsNotFound;
            }

            SysEventTrigger.FireDiagnostic(this, "CheckLicense", "License valid? " + result.IsActive());
            return result;
        }

        /// <summary>
        /// Example: for userData "x [SOLO=2;KEY-1]", the text after the marker is "2;KEY-1]". It
        /// ends with "]", is stripped to "2;KEY-1", and splits into "2" and "KEY-1". LicenseUpdate
        /// then holds type "2" and key "KEY-1". Any mismatch leaves LicenseUpdate null.
        /// </summary>
        private void CheckForLicenseUpdate(string userData)
        {
            this.LicenseUpdate = null;
            if (string.IsNullOrWhiteSpace(userData))
            {
                return;
            }

            string licenseUpdateKey = "[SOLO=";
            // LastIndexOf means the last marker wins when several appear. Matching ignores case,
            // so "[solo=" also counts.
            int keyPos = userData.LastIndexOf(licenseUpdateKey, StringComparison.OrdinalIgnoreCase);
            if (keyPos < 0)
            {
                return;
            }

            // Everything after the marker must end with "]". Trim removes trailing whitespace
            // first, but any other text after the bracket rejects the update.
            string licenseUpdateString = userData.Substring(keyPos + licenseUpdateKey.Length).Trim();
            if (!licenseUpdateString.EndsWith("]"))
            {
                return;
            }

            licenseUpdateString = licenseUpdateString.Substring(0, licenseUpdateString.Length - 1);
            string[] parts = licenseUpdateString.Split(';');
            // Exactly two parts are required, so a key that itself contains ';' is rejected.
            if (parts.Length != 2)
            {
                return;
            }

            int solType = 0;
            string licenseKey = parts[1];
            if (!int.TryParse(parts[0], out solType) || string.IsNullOrWhiteSpace(licenseKey))
            {
                return;
            }

            // The type is passed as the parsed integer's text, so "02" becomes "2".
            LicenseUpdate =
                new LicenseActivationParameters(solType.ToString(), licenseKey, null, null);
        }

        public override bool ReleaseLicense(out string error)
        {
            bool result = false;
            error = string.Empty;

            // The returned flag and the error text both come straight from the validator.
            result = m_qlmLicenseValidator.ReleaseLicense(out error);
            if (result)
            {
                SysEventTrigger.FireDiagnostic(this, "ReleaseLicense", "License is now invalid.");
            }
            SysEventTrigger.FireDiagnostic(this, "ReleaseLicense", "License released? " + (!result).ToString());
            return result;
        }

        /// <summary>
        /// The local keys are deleted in finally, so they are removed even when the server release
        /// throws. After the deletion, that exception still propagates and result is not returned.
        /// </summary>
        public override bool ReleaseAllLicenses(LicenseActivationParameters license)
        {
            bool result = false;
            try
            {
                result = m_qlmLicenseValidator.ReleaseAllLicenses(license.LicenseKey);
            }
            finally
            {
                // A deletion failure is logged and swallowed, so it neither hides an exception
                // from the server release nor changes the returned result.
                try
                {
                    SysEventTrigger.FireDiagnostic(this, "ReleaseAllLicenses", "Deleting local license key...");
                    m_qlmLicenseValidator.QlmLicense.DeleteKeys();
                    SysEventTrigger.FireDiagnostic(this, "ReleaseAllLicenses", "Local license key deleted.");
                }
                catch
                {
                    SysEventTrigger.FireDiagnostic(this, "ReleaseAllLicenses", "Failed to delete local license key.");
                }
            }
            return result;
        }

        public override LicenseStatus Activate(LicenseActivationParameters license)
        {
            this.LicenseUpdate = null;
            // Offline activations are rejected before any validator call, so the validator's state
            // is untouched in that case.
            if (license.IsOfflineActivation)
            {
                throw new InvalidOperationException("Offline activations must use SOLO Server.");
            }

            string errorMessage = null;
            LicenseStatus result = m_qlmLicenseValidator.Activate(license.LicenseKey, ref errorMessage);
            SysEventTrigger.FireDiagnostic(this, "Activate", "Activation by activation key? " + result.IsActive());

            // A failed activation returns the validator's own status, without the not-found
            // mapping that ValidateLicense applies.
            if (!result.IsActive())
            {
                return result;
            }

            // On success, the full validation runs, so the returned status also reflects expiry,
            // the grace period and the server check. It may also set LicenseUpdate.
            return ValidateLicense();
        }

        public void SetComputerID(string computerID)
        {
            // Only null or empty triggers generation. A whitespace-only ID is kept as given.
            if ((computerID == null) || (computerID.Length == 0))
            {
                this.HardwareId = GenerateMachineIdentification();
            }
            else
            {
                this.HardwareId = computerID;
            }
            SysEventTrigger.FireDiagnostic(this, "SetComputerID", "This machine's computer ID: '" + this.HardwareId + "'");
        }

        /// <summary>
        /// Hashes the first value of each listed WMI class and property into a hyphen-grouped hex
        /// string. Properties that are absent or not strings are skipped, so the same hardware
        /// yields the same ID only while the same set of values is readable.
        /// </summary>
        private string GenerateMachineIdentification()
        {
            string[,] deviceDetails =
                {
                    {"Win32_Processor",         "UniqueId"  },
                    {"Win32_Processor",         "ProcessorId"  },

                    { "Win32_BIOS", "IdentificationCode" },
                    { "Win32_BIOS", "SerialNumber" },
                    { "Win32_BaseBoard", "Model" },
                    { "Win32_BaseBoard", "Product" },
                    { "Win32_BaseBoard", "Manufacturer" },
                    { "Win32_BaseBoard", "Name" },
                    { "Win32_BaseBoard", "SerialNumber" },

                };

            // {0} is the class and {1} the property, so the second row gives "SELECT ProcessorId
            // FROM Win32_Processor".
            string ComputerID = "SELECT {1} FROM {0}";
            string RetVal = null;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < deviceDetails.GetLength(0); i++)
            {
                ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(String.Format(ComputerID, deviceDetails[i, 0], deviceDetails[i, 1]));

                // Only the first returned instance is used. Both paths break after it, and a null
                // value adds nothing, so each row contributes at most one line.
                try
                {
                foreach (ManagementObject wmi_HD in moSearcher.Get())
                {
                    RetVal = wmi_HD[deviceDetails[i, 1]] as String;
                    if (RetVal == null)
                    {
                        break;
                    }
                    sb.AppendLine(RetVal);
                    break;
                }
                }
                catch (NotImplementedException)
                {
                    // Mono has no WMI: the row adds nothing, as an absent value does.
                }
            }

            {
                MD5 md5 = new MD5CryptoServiceProvider();

                ASCIIEncoding ae = new ASCIIEncoding();
                // ASCIIEncoding turns any non-ASCII character into '?', so hardware strings that
                // differ only in such characters hash the same.
                byte[] bytes = ae.GetBytes(sb.ToString());
                // MD5 always yields 16 bytes, which makes 32 hex digits.
                bytes = md5.ComputeHash(bytes);

                sb.Clear();
                for (int i = 0; i < bytes.Length; i++)
                {
                    // A hyphen goes before every even index after the first, giving eight groups
                    // of four digits. For bytes 0A 1B 2C the output starts "0A1B-2C".
                    if (i > 0 && i % 2 == 0)
                    {
                        sb.Append('-');
                    }
                    sb.AppendFormat("{0:X2}", bytes[i]);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// The date at which the currently-stored license will expire.
        /// </summary>
        public override DateTime? ExpirationDate
        {
            get { return m_qlmLicenseValidator.ExpirationDate; }
            protected set
            {
                // A null value is ignored, so this setter cannot clear a stored expiration date.
                if (value != null)
                {
                    m_qlmLicenseValidator.ExpirationDate = (DateTime)value;
                }
            }
        }

        /// <summary>
        /// The unique identifier for the hardware on which the currently-stored license is to be used.
        /// </summary>
        public override string HardwareId
        {
            // HardwareId is stored in the validator, so the value set by SetComputerID is the one
            // that Save writes and that server calls use.
            get { return m_qlmLicenseValidator.ComputerID; }
            protected set { m_qlmLicenseValidator.ComputerID = value; }
        }

        /// <summary>
        /// The user-provided key to identify and restrict feature sets for this product on this hardware.
        /// </summary>
        public override string LicenseKey
        {
            // LicenseKey and QLMActivationKey wrap the same validator field, so setting either one
            // changes both.
            get { return m_qlmLicenseValidator.ActivationKey; }
            protected set { m_qlmLicenseValidator.ActivationKey = value; }
        }

        /// <summary>
        /// The URL to the QLM license service.
        /// </summary>
        public string QLMServiceAddress
        {
            // Because Initialize uses the current value as its fallback, an address set before
            // Initialize survives when the settings file lacks the key.
            get { return m_qlmLicenseValidator.ServiceAddress; }
            set { m_qlmLicenseValidator.ServiceAddress = value; }
        }

        /// <summary>
        /// The encryption key used for communication with the license service.
        /// </summary>
        public string QLMCommEncryptionKey
        {
            get { return m_qlmLicenseValidator.CommEncryptionKey; }
            set { m_qlmLicenseValidator.CommEncryptionKey = value; }
        }

        /// <summary>
        /// An activation key.
        /// </summary>
        public string QLMActivationKey
        {
            get { return m_qlmLicenseValidator.ActivationKey; }
            set { m_qlmLicenseValidator.ActivationKey = value; }
        }

        /// <summary>
        /// The QLM computer key.
        /// </summary>
        public string QLMComputerKey
        {
            get { return m_qlmLicenseValidator.ComputerKey; }
            set { m_qlmLicenseValidator.ComputerKey = value; }
        }

        /// <summary>
        /// Human-readable name of the product.  Currently: "OblaRo"
        /// </summary>
        public string QLMProductName
        {
            get { return m_qlmLicenseValidator.ProductName; }
            set { m_qlmLicenseValidator.ProductName = value; }
        }

        /// <summary>
        /// A GUID is used to identify the product in the QLM implementation.  The GUID is generated when registering 
        /// the product in the QLM control panel.
        /// </summary>
        public string QLMProductGUID
        {
            get { return m_qlmLicenseValidator.ProductGUID; }
            set { m_qlmLicenseValidator.ProductGUID = value; }
        }

        /// <summary>
        /// Key used to encrypt and decrypt data passed with the product key.  This security key is generated in the product 
        /// portion of the QLM control panel.
        /// </summary>
        public string QLMProductEncryptionKey
        {
            get { return m_qlmLicenseValidator.ProductEncryptionKey; }
            set { m_qlmLicenseValidator.ProductEncryptionKey = value; }
        }

        /// <summary>
        /// Public key used to verify license keys produced for the product.  Public and private 
        /// keys are generated in the product portion of the QLM control panel.
        /// </summary>
        public string QLMProductPublicKey
        {
            get { return m_qlmLicenseValidator.ProductPublicKey; }
            set { m_qlmLicenseValidator.ProductPublicKey = value; }
        }

        /// <summary>
        /// Identifier of the product registered in QLM.  Currently: 5
        /// </summary>
        public int QLMProductID
        {
            get { return m_qlmLicenseValidator.ProductID; }
            set { m_qlmLicenseValidator.ProductID = value; }
        }

        /// <summary>
        /// Major version of the product registered in QLM.  Currently: 3
        /// </summary>
        public int QLMProductMajorVer
        {
            get { return m_qlmLicenseValidator.ProductMajorVer; }
            set { m_qlmLicenseValidator.ProductMajorVer = value; }
        }

        /// <summary>
        /// Minor version of the product registered in QLM.
        /// </summary>
        public int QLMProductMinorVer
        {
            get { return m_qlmLicenseValidator.ProductMinorVer; }
            set { m_qlmLicenseValidator.ProductMinorVer = value; }
        }

        /// <summary>
        /// The URL to the website showing OblaRo pricing.
        /// </summary>
        public string OblaRoPurchaseUrl
        {
            // The purchase URL and phone are neither loaded by Initialize nor written by Save.
            // They hold only what callers set on the validator.
            get { return m_qlmLicenseValidator.OblaRoPurchaseUrl; }
            set { m_qlmLicenseValidator.OblaRoPurchaseUrl = value; }
        }

        /// <summary>
        /// The phone number to be called to purchase OblaRo.
        /// </summary>
        public string OblaRoPurchasePhone
        {
            get { return m_qlmLicenseValidator.OblaRoPurchasePhone; }
            set { m_qlmLicenseValidator.OblaRoPurchasePhone = value; }
        }
        public override string LastResponse
        {
            get { return m_qlmLicenseValidator.LastResponse; }
            protected set { m_qlmLicenseValidator.LastResponse = value; }
        }
        public override string ServiceAddress
        {
            // This is a read-only view of QLMServiceAddress, so changes go through that property.
            get { return this.QLMServiceAddress; }
        }
        public override string LicenseKeyMasked
        {
            get
            {
                string key = this.LicenseKey;
                if (string.IsNullOrWhiteSpace(key))
                {
                    return string.Empty;
                }
                // Hyphens are removed and the key is upper-cased before counting. "ab12-cd34-ef56"
                // becomes "AB12CD34EF56", which is 12 characters.
                key = key.Replace("-", "").ToUpper();

                int showLast = 5;
                // The last five characters stay visible, so the example gives "*******4EF56". A
                // key of five characters or fewer is shown whole, with no stars.
                showLast = Math.Min(key.Length, showLast);
                string masked = new string('*', key.Length - showLast);
                string visible = key.Substring(key.Length - showLast, showLast);
                return masked + visible;
            }
        }

        /// <summary>
        /// Created once per provider, this validator holds every setting and all license state, and
        /// all properties and operations above share it.
        /// </summary>
        private readonly CQLMLicenseValidator m_qlmLicenseValidator = new CQLMLicenseValidator();
    }
}
