/*
 * Checks, activates and releases product licenses through the QlmLicenseLib library. Initialize
 * configures the shared QlmLicense instance with the product settings and the proxy, and it must
 * run before ValidateLicense. ValidateLicense reads the stored keys, has the library validate them
 * against ComputerID, and turns the library's status bits into a LicenseStatus. The two Activate
 * overloads and CheckForRenewal store new keys and then validate again. The results are kept in
 * fields that the properties expose: the keys, the days remaining, the expiry date, and the
 * expired and permanent flags. The release and server-check methods use the same service address
 * and keys.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RENLAREL.OblaRo.CSLib;
using OblaRo.Core.Extensions;

namespace RENLAREL.OblaRo.Admin
{
    public class CQLMLicenseValidator
    {
        #region Constants

        /// <summary>
        /// Version string sent with each ActivateLicense and IsIllegalComputer call.
        /// </summary>
        public const string QLM_VERSION = "5.0.00";
        public const string QLM_SERVICE_ADDRESS = "http://licensing.example/qlm/qlmservice.asmx";
        public const string QLM_COMM_ENCRYPTION_KEY = "<COMM_ENCRYPTION_KEY>";

        public const string QLM_PRODUCT_GUID = "<PRODUCT_GUID>";
        public const string QLM_PRODUCT_NAME = "OblaRo";
        public const string QLM_PRODUCT_ENCRYPTION_KEY = "";
        public const string QLM_PRODUCT_PUBLIC_KEY = "<PRODUCT_PUBLIC_KEY>";
        public const int QLM_PRODUCT_ID = 5;
        public const int QLM_PRODUCT_MAJOR_VER = 3;
        public const int QLM_PRODUCT_MINOR_VER = 0;

        public const string OBLARO_PURCHASE_URL = "http://www.vendor.example";
        public const string OBLARO_PURCHASE_PHONE = "(555) 010-0100 option 2";

        /// <summary>
        /// Only GetActivatedComputers uses this key, for its admin dataset queries.
        /// </summary>
        private const string QLM_ADMIN_ENCRYPTION_KEY = "<ADMIN_ENCRYPTION_KEY>";

        #endregion

        #region Data Members

        /// <summary>
        /// Not given an initializer, so it starts at 0 unless ProductMinorVer is set.
        /// </summary>
        private int m_iProductMinorVer;
        /// <summary>
        /// Set only in ValidateLicense, and only when the renewal path finds a negative day count.
        /// </summary>
        private bool m_bLicenseExpired;
        private bool m_bLicenseIsPermanent;

        /// <summary>
        /// Every diagnostic message goes through this trigger, and callers reach it through
        /// SysEventTrigger.
        /// </summary>
        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        /// <summary>
        /// Empty until a caller sets ComputerID, and every validate, activate and release call
        /// passes this value to the library.
        /// </summary>
        private string m_strComputerID = "";

        private string m_strServiceAddress = QLM_SERVICE_ADDRESS;
        private string m_strCommEncryptionKey = QLM_COMM_ENCRYPTION_KEY;

        private string m_strProductGUID = QLM_PRODUCT_GUID;
        private string m_strProductName = QLM_PRODUCT_NAME;
        private string m_strProductEncryptionKey = QLM_PRODUCT_ENCRYPTION_KEY;
        private string m_strProductPublicKey = QLM_PRODUCT_PUBLIC_KEY;
        private int m_iProductID = QLM_PRODUCT_ID;
        private int m_iProductMajorVer = QLM_PRODUCT_MAJOR_VER;

        /// <summary>
        /// Shared library instance. Initialize() and CheckForRenewal can replace it, so code that
        /// reads it after either call sees the new object.
        /// </summary>
        private QlmLicenseLib.QlmLicense m_qlmLicense = new QlmLicenseLib.QlmLicense();
        /// <summary>
        /// ValidateLicense and the Activate overloads fill this and the computer key below, and the
        /// release and server-check calls reuse them.
        /// </summary>
        private string m_strActivationKey = "";
        private string m_strComputerKey = "";

        /// <summary>
        /// Stays -1 until the first validation. After that, ValidateLicense sets it to 0, to the
        /// library's DaysLeft, or to Int32.MaxValue for a permanent license.
        /// </summary>
        private int m_iLicenseDaysRemaining = -1;
        private DateTime m_expirationDate = DateTime.MinValue;

        private string m_strOblaRoPurchaseUrl = OBLARO_PURCHASE_URL;
        private string m_strOblaRoPurchasePhone = OBLARO_PURCHASE_PHONE;

        #endregion

        #region Construction

        public CQLMLicenseValidator()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces m_qlmLicense with a new instance, so any state loaded into the old one is
        /// dropped. Returns false when configuration fails, including when an exception is thrown.
        /// </summary>
        public bool Initialize()
        {
            var b = false;
            try
            {
                m_qlmLicense = new QlmLicenseLib.QlmLicense();
                b = Initialize(m_qlmLicense);
            }
            catch
            {
            }
            return b;
        }

        /// <summary>
        /// Loads the keys saved by the library and validates them. Both key fields are cleared
        /// first, so keys from an earlier call cannot carry over when the store is empty.
        /// </summary>
        public LicenseStatus ValidateLicense(ref bool needsActivation, ref string returnMsg)
        {
            returnMsg = string.Empty;
            needsActivation = false;

            var activationKey = string.Empty;
            var computerKey = string.Empty;

            m_strActivationKey = "";
            m_strComputerKey = "";
            m_qlmLicense.ReadKeys(ref activationKey, ref computerKey);

            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "Found stored activation key: '" + activationKey + "'");
            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "Found stored computer key: '" + computerKey + "'");

            if (!string.IsNullOrEmpty(activationKey))
                m_strActivationKey = activationKey;

            if (!string.IsNullOrEmpty(computerKey))
                m_strComputerKey = computerKey;

            // When neither key is stored, the method returns without asking the library, and the
            // caller is told to activate.
            if ((m_strActivationKey.Length == 0) && (m_strComputerKey.Length == 0))
            {
                needsActivation = true;
                return LicenseStatus.Flag_IsNotFound;
            }

            return ValidateLicense(m_strActivationKey, m_strComputerKey, ref needsActivation, ref returnMsg);
        }

        /// <summary>
        /// This overload and the three below it only fill in ComputerID and throw away whichever
        /// out values their callers do not need.
        /// </summary>
        private LicenseStatus ValidateLicense(string activationKey, string computerKey, ref bool needsActivation, ref string returnMsg)
        {
            return ValidateLicense(activationKey, computerKey, ComputerID, ref needsActivation, ref returnMsg);
        }

        private LicenseStatus ValidateLicense(string activationKey, string computerKey, ref bool needsActivation)
        {
            var returnMsg = "";
            return ValidateLicense(activationKey, computerKey, ComputerID, ref needsActivation, ref returnMsg);
        }

        private LicenseStatus ValidateLicense(string activationKey, string computerKey, ref string returnMsg)
        {
            var needsActivation = false;
            return ValidateLicense(activationKey, computerKey, ComputerID, ref needsActivation, ref returnMsg);
        }

        private LicenseStatus ValidateLicense(string activationKey, string computerKey)
        {
            var needsActivation = false;
            var returnMsg = "";
            return ValidateLicense(activationKey, computerKey, ComputerID, ref needsActivation, ref returnMsg);
        }

        /// <summary>
        /// Core validation. The computer key is preferred and the activation key is the fallback.
        /// All result fields are reset first, so a failed check never leaves the expiry data from a
        /// previous success.
        /// </summary>
        private LicenseStatus ValidateLicense(string activationKey, string computerKey, string computerID, ref bool needsActivation, ref string returnMsg)
        {
            var status = LicenseStatus.Unknown;
            needsActivation = false;

            m_bLicenseExpired = false;
            m_bLicenseIsPermanent = false;
            m_iLicenseDaysRemaining = 0;
            m_expirationDate = DateTime.MinValue;

            var keyToUse = computerKey;
            if (string.IsNullOrEmpty(keyToUse))
            {
                keyToUse = activationKey;

                if (string.IsNullOrEmpty(keyToUse))
                {
                    returnMsg = "Unable to obtain the activation and/or computer key";
                    return LicenseStatus.Flag_IsKeyOrPasswordInvalid;
                }
            }

            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "Validating with license key: '" + keyToUse + "'");
            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "Validating with computer ID: '" + computerID + "'");

            // The message text comes from the library. The first and last branches below may
            // overwrite it.
            returnMsg = m_qlmLicense.ValidateLicenseEx(keyToUse, computerID);

            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "QlmLicense.ValidateLicenseEx() returned value: '" + returnMsg + "'");

            // The status is a bit set that IsTrue tests. For example, res = 68 (64 + 4): none of
            // 8, 16, 32, 256, 1024 or 128 overlaps 68, so the first test fails. 68 & 4 = 4 matches
            // the next branch, and 68 & 64 = 64 then triggers the renewal check.
            var res = (int)m_qlmLicense.GetStatus();

            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "QlmLicense.GetStatus() returned value: '" + (QlmLicenseLib.ELicenseStatus)res + "'");
            m_sysEventTrigger.FireDiagnostic(this, "ValidateLicense", "QlmLicense.LicenseType returned value: '" + m_qlmLicense.LicenseType + "'");

            // This group is checked first, so any of these bits overrides the activated bits
            // tested below. A res of 0 also lands here, because 0 & n == 0 equals nVal1 in IsTrue.
            if (IsTrue(res, 8) ||
                IsTrue(res, 16) ||
                IsTrue(res, 32) ||
                IsTrue(res, 256) ||
                IsTrue(res, 1024) ||
                IsTrue(res, 128))
            {
                returnMsg = ((QlmLicenseLib.ELicenseStatus)res).ToString();
                status = LicenseStatus.Flag_IsOtherReason;
            }
            else if (IsTrue(res, 4))
            {
                m_iLicenseDaysRemaining = m_qlmLicense.DaysLeft;
                m_expirationDate = m_qlmLicense.ExpiryDate;

                if (IsTrue(res, 64))
                {
                    // CheckForRenewal may replace m_qlmLicense, so the days and expiry date are
                    // read again afterwards from whichever instance is current.
                    CheckForRenewal();

                    m_iLicenseDaysRemaining = m_qlmLicense.DaysLeft;
                    m_expirationDate = m_qlmLicense.ExpiryDate;

                    m_bLicenseExpired = (m_iLicenseDaysRemaining < 0);
                }

                status = LicenseStatus.Flag_IsActivated;
            }
            else if (IsTrue(res, 2))
            {
                // The maximum values mark a license with no end date, so callers that compare
                // dates or day counts never see it run out.
                m_iLicenseDaysRemaining = Int32.MaxValue;
                m_expirationDate = DateTime.MaxValue;
                m_bLicenseIsPermanent = true;

                status = LicenseStatus.Flag_IsActivated;
            }
            else
            {
                returnMsg = "Unhandled status - " + ((QlmLicenseLib.ELicenseStatus)res).ToString();
            }

            // When the library reports the license type with numeric value 65, an otherwise active
            // result is turned into Unknown and the caller is asked to activate.
            if (status.IsActive() && (m_qlmLicense.LicenseType == (QlmLicenseLib.ELicenseType)65))
            {
                needsActivation = true;
                status = LicenseStatus.Unknown;
            }

            return status;
        }

        /// <summary>
        /// Online activation. The server call runs on a fresh, newly configured instance, so the
        /// shared instance is left alone until the response parses. On success, the stored keys are
        /// deleted and replaced, and then validated again.
        /// </summary>
        public LicenseStatus Activate(string activationKey, ref string message)
        {
            var response = "";
            var activationInfo = new QlmLicenseLib.QlmLicense();
            QlmLicenseLib.ILicenseInfo getLicenseInfo = new QlmLicenseLib.LicenseInfo();
            var status = LicenseStatus.Unknown;

            Initialize(activationInfo);

            m_sysEventTrigger.FireDiagnostic(this, "Activate", "Activating activation key: '" + activationKey + "'");

            activationInfo.ActivateLicense(ServiceAddress, activationKey, ComputerID, ComputerName, QLM_VERSION, string.Empty, ref response);
            if (activationInfo.ParseResults(response, ref getLicenseInfo, ref message))
            {
                m_strActivationKey = activationKey;
                m_strComputerKey = getLicenseInfo.ComputerKey;

                // The old keys are deleted before the new pair is stored, so only the new pair
                // stays in the library's key store.
                m_qlmLicense.DeleteKeys();
                m_qlmLicense.StoreKeys(ActivationKey, m_strComputerKey);

                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Deleted all keys.");
                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Stored Activation Key: '" + m_strActivationKey + "'");
                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Stored Computer Key: '" + m_strComputerKey + "'");

                status = ValidateLicense(m_strActivationKey, m_strComputerKey);

                m_sysEventTrigger.FireDiagnostic(this, "Activate", "License validated? " + status.IsActive());

                // LastResponse is cleared on success and holds the raw server response on failure,
                // for callers that want to show or log it.
                LastResponse = null;
            }
            else
            {
                // When parsing fails, the status is taken from the error text in the license info.
                status = GetStatus(getLicenseInfo);

                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Failed to parse license activation results.");

                LastResponse = response;
            }

            return status;
        }

        /// <summary>
        /// Sorts a failed activation by its error text. The order matters because the tests are
        /// tried in turn: server contact, then seat limits, then expiry. A null info gives Unknown,
        /// and an empty or whitespace message gives Flag_IsOtherReason.
        /// </summary>
        private LicenseStatus GetStatus(QlmLicenseLib.ILicenseInfo info)
        {
            if (info == null)
                return LicenseStatus.Unknown;

            var error = info.ErrorMessage;
            if (string.IsNullOrWhiteSpace(error))
                return LicenseStatus.Flag_IsOtherReason;

            // For example, a message beginning "Error contacting the license server" gives
            // Flag_IsServerInaccessible before any other test runs.
            var isServerInaccessible = error.StartsWith("Error contacting the license server");
            if (isServerInaccessible)
                return LicenseStatus.Flag_IsServerInaccessible;

            var maxed1 = error.Contains("has already been activated");
            var maxed2 = error.StartsWith("You are in violation of your license agreement. Your license entitles you to install");
            if (maxed1 || maxed2)
                return LicenseStatus.Flag_IsNoSeatsRemaining;

            var expired = error.Contains("has expired on");
            if (expired)
                return LicenseStatus.Flag_IsExpired;

            return LicenseStatus.Flag_IsOtherReason;
        }

        /// <summary>
        /// Manual activation with a computer key that the caller supplies. The key is checked
        /// against ComputerID on the shared instance, and it is stored only when none of the
        /// rejecting bits are set.
        /// </summary>
        public LicenseStatus Activate(string activationKey, string computerKey, ref string message)
        {
            var m_qlmLicenseLib = new QlmLicenseLib.QlmLicense();
            var status = LicenseStatus.Unknown;

            Initialize(m_qlmLicenseLib);

            m_sysEventTrigger.FireDiagnostic(this, "Activate", "Validating license key: '" + computerKey + "'");
            m_sysEventTrigger.FireDiagnostic(this, "Activate", "Validating computer id: '" + ComputerID + "'");

            m_qlmLicense.ValidateLicenseEx(computerKey, ComputerID);

            var res = (int)m_qlmLicense.GetStatus();
            m_sysEventTrigger.FireDiagnostic(this, "Activate", "License status after validation: '" + (QlmLicenseLib.ELicenseStatus)res + "'");

            // This rejection set also includes 64 and 512. A status carrying 64, which
            // ValidateLicense treats as a renewal case, is refused here.
            if (IsTrue(res, 8) ||
                IsTrue(res, 16) ||
                IsTrue(res, 32) ||
                IsTrue(res, 256) ||
                IsTrue(res, 64) ||
                IsTrue(res, 512) ||
                IsTrue(res, 1024) ||
                IsTrue(res, 128))
            {
                message = "Invalid activation code - computerKey pair for manual activation";
                status = LicenseStatus.Flag_IsKeyOrPasswordInvalid;
            }
            else
            {
                m_strActivationKey = activationKey;
                m_strComputerKey = computerKey;

                m_qlmLicense.DeleteKeys();
                m_qlmLicense.StoreKeys(m_strActivationKey, m_strComputerKey);

                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Deleted all keys.");
                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Stored Activation Key: '" + m_strActivationKey + "'");
                m_sysEventTrigger.FireDiagnostic(this, "Activate", "Stored Computer Key: '" + m_strComputerKey + "'");

                // Validating again fills the expiry fields and sets the final status and message.
                status = ValidateLicense(m_strActivationKey, m_strComputerKey, ref message);
            }

            m_sysEventTrigger.FireDiagnostic(this, "Activate", "License activated? " + status.IsActive());

            return status;
        }

        /// <summary>
        /// Releases this computer's activation on the server and then deletes the stored keys. Both
        /// steps are attempted even if the first one throws. Each failure adds its text to error
        /// and makes the result false.
        /// </summary>
        public bool ReleaseLicense(out string error)
        {
            var success = true;
            var response = "";
            error = string.Empty;

            try
            {
                m_qlmLicense.ReleaseLicense(ServiceAddress, ActivationKey, ComputerID, ComputerKey, ref response);
            }
            catch (Exception e)
            {
                error += "An error occured while releasing the license key:" + Environment.NewLine + Environment.NewLine + e.Message + Environment.NewLine + Environment.NewLine;
                success = false;
            }

            try
            {
                m_qlmLicense.DeleteKeys();
            }
            catch (Exception e)
            {
                error += "An error occured while removing the license key:" + Environment.NewLine + Environment.NewLine + e.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Looks up every computer activated with the key and releases each one. The result is true
        /// whenever no exception is thrown, even when no activations were found. A throw part way
        /// through stops the remaining releases and returns false.
        /// </summary>
        public bool ReleaseAllLicenses(string activationKey)
        {
            var success = false;
            var qlmActivations = new List<CQLMActivation>();
            QlmLicenseLib.QlmLicense qlmLicense = null;
            var response = "";

            try
            {
                if (GetActivatedComputers(activationKey, qlmActivations))
                {
                    qlmLicense = new QlmLicenseLib.QlmLicense();
                    Initialize(qlmLicense);

                    foreach (var qlmActivation in qlmActivations)
                    {
                        qlmLicense.ReleaseLicense(ServiceAddress, qlmActivation.ActivationKey, qlmActivation.ComputerID, qlmActivation.ComputerKey, ref response);
                    }
                }

                success = true;
            }
            catch
            {
            }

            return success;
        }

        /// <summary>
        /// Does nothing and returns false until ActivationKey has been filled, by validation or
        /// activation.
        /// </summary>
        public bool ReleaseAllLicenses()
        {
            var success = false;
            if (ActivationKey.Length > 0)
                success = ReleaseAllLicenses(ActivationKey);

            return success;
        }

        /// <summary>
        /// Asks the server about the key. A revoked key gives Flag_IsRevoked. A key reported as
        /// illegal on this computer triggers a new online activation, which can overwrite the
        /// stored keys. Otherwise the server's user data is saved and the result is activated.
        /// </summary>
        public LicenseStatus CheckServer(string activationKey, string computerKey, string computerID, string computerName, ref string returnMsg)
        {
            var response = "";
            var status = LicenseStatus.Unknown;

            m_sysEventTrigger.FireDiagnostic(this, "CheckServer", "Checking activation key: '" + activationKey + "'");

            // UserData is cleared first, so the revoked and illegal paths do not keep the data
            // from an earlier check.
            UserData = "";
            if (m_qlmLicense.IsLicenseKeyRevoked(ServiceAddress, activationKey))
            {
                status = LicenseStatus.Flag_IsRevoked;
            }
            else if (m_qlmLicense.IsIllegalComputer(ServiceAddress, activationKey, computerKey, computerID, computerName, QLM_VERSION, ref response))
            {
                m_sysEventTrigger.FireDiagnostic(this, "CheckServer", "Server says we're illegal. Trying to activate to redeem ourself.");

                status = Activate(activationKey, ref response);
            }
            else
            {
                var userData = m_qlmLicense.GetUserData(ServiceAddress, activationKey, ref response);
                UserData = userData;

                status = LicenseStatus.Flag_IsActivated;
            }

            m_sysEventTrigger.FireDiagnostic(this, "CheckServer", "License status according to server: '" + status + "'.");

            return status;
        }

        public LicenseStatus CheckServer(ref string returnMsg)
        {
            return CheckServer(ActivationKey, ComputerKey, ComputerID, ComputerName, ref returnMsg);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// True when either value's bits are all contained in the other, judged by whether their
        /// AND equals one of them. For example, IsTrue(6, 4): 6 &amp; 4 = 4 equals nVal2, so the
        /// result is true. IsTrue(68, 8): 68 &amp; 8 = 0 equals neither value, so the result is
        /// false.
        /// </summary>
        private bool IsTrue(int nVal1, int nVal2)
        {
            if (((nVal1 & nVal2) == nVal1) || ((nVal1 & nVal2) == nVal2))
                return true;

            return false;
        }

        /// <summary>
        /// Applies the product definition, public key, key-store location and communication key to
        /// the given instance. ProxySettings must be assigned before this runs. Otherwise reading
        /// Host throws, the catch returns false, and the instance is only partly configured.
        /// </summary>
        public bool Initialize(QlmLicenseLib.QlmLicense qlmLicense)
        {
            var success = false;

            try
            {
                qlmLicense.DefineProduct(m_iProductID, ProductName, ProductMajorVer, ProductMinorVer, ProductEncryptionKey, ProductGUID);
                qlmLicense.PublicKey = ProductPublicKey;
                qlmLicense.StoreKeysLocation = (QlmLicenseLib.EStoreKeysTo)1;
                qlmLicense.CommunicationEncryptionKey = CommEncryptionKey;

                // An empty proxy host turns proxy use off, so an instance that is configured again
                // does not keep an earlier proxy setting.
                if (ProxySettings.Host.Length > 0)
                {
                    qlmLicense.ProxyHost = ProxySettings.Host;
                    qlmLicense.ProxyPort = ProxySettings.Port;
                    qlmLicense.ProxyUser = ProxySettings.Username;
                    qlmLicense.ProxyPassword = ProxySettings.Password;
                    qlmLicense.ProxyDomain = ProxySettings.Domain;
                    
                    qlmLicense.UseProxyServer = true;
                }
                else
                {
                    qlmLicense.UseProxyServer = false;
                }

                success = true;
            }
            catch
            {
            }

            return success;
        }

        /// <summary>
        /// Activates again online to pick up a renewed license. It acts only when the server
        /// returns a computer key that differs from the stored one, and returns true only in that
        /// case.
        /// </summary>
        private bool CheckForRenewal()
        {
            var response = "";

            var checkRenewal = false;
            var activationInfo = new QlmLicenseLib.QlmLicense();
            QlmLicenseLib.ILicenseInfo getLicenseInfo = new QlmLicenseLib.LicenseInfo();
            var message = string.Empty;

            Initialize(activationInfo);

            m_sysEventTrigger.FireDiagnostic(this, "CheckForRenewal", "Checking for renewal for activation key: '" + ActivationKey + "'.");

            activationInfo.ActivateLicense(ServiceAddress, ActivationKey, ComputerID, ComputerName, QLM_VERSION, string.Empty, ref response);

            if (activationInfo.ParseResults(response, ref getLicenseInfo, ref message))
            {
                // Note: When you renew, you get a new computer key. So you have to sync that new key with your system.
                if (m_strComputerKey != getLicenseInfo.ComputerKey)
                {
                    m_strComputerKey = getLicenseInfo.ComputerKey;

                    m_qlmLicense.DeleteKeys();

                    // This way it will retain the same credentials and won't 'lose' the information it needs
                    // to communicate with the activation server.
                    m_qlmLicense = activationInfo;
                    m_qlmLicense.ValidateLicenseEx(m_strComputerKey, ComputerID);
                    m_qlmLicense.GetStatus();
                    m_qlmLicense.StoreKeys(ActivationKey, m_strComputerKey);

                    checkRenewal = true;
                }
            }

            m_sysEventTrigger.FireDiagnostic(this, "CheckForRenewal", "License renewed? " + checkRenewal);

            return checkRenewal;
        }

        /// <summary>
        /// Queries two server tables for rows matching the key and adds both sets of parsed rows to
        /// the same list. The result reflects the last parse that ran, and it is false if neither
        /// table returned data.
        /// </summary>
        public bool GetActivatedComputers(string activationKey, List<CQLMActivation> qlmActivations)
        {
            var success = false;
            var dataSet = "";
            var qlmCredentials = "";
            var sqlWhereClause = "";

            var qlmLicense = new QlmLicenseLib.QlmLicense();
            Initialize(qlmLicense);

            qlmLicense.AdminEncryptionKey = QLM_ADMIN_ENCRYPTION_KEY;
            // Dashes are removed and single quotes doubled before the key is placed in the filter.
            // For example, AB-C'D becomes ActivationKey='ABC''D'.
            sqlWhereClause = string.Format("ActivationKey='{0}'", activationKey.Replace("-", "").Replace("'", "''"));
            qlmLicense.GetDataSetEx(ServiceAddress, "ActivationLog", sqlWhereClause, ref dataSet, ref qlmCredentials);

            if (dataSet.Length > 0)
                success = ParseActivatedComputers(dataSet, qlmActivations);

            // The same dataSet variable is passed by reference again, so the emptiness check below
            // looks at this second query's result.
            qlmLicense.GetDataSetEx(ServiceAddress, "LicenseKeys", sqlWhereClause, ref dataSet, ref qlmCredentials);

            if (dataSet.Length > 0)
                success = ParseActivatedComputers(dataSet, qlmActivations);

            return success;
        }

        /// <summary>
        /// Parses an XML dataset for all activated computers
        /// </summary>
        /// <param name="qlmActivations">List of activated computers</param>
        private bool ParseActivatedComputers(string dataSet, List<CQLMActivation> qlmActivations)
        {
            var success = false;
            XmlDocument xmlDocument = null;
            XmlNode xmlNodeParent = null;
            XmlNodeList xmlNodeList = null;
            CQLMActivation qlmActivation = null;

            try
            {
                xmlDocument = new XmlDocument();
                // A null resolver stops XmlDocument from fetching external resources named in the
                // dataset.
                xmlDocument.XmlResolver = null;

                // The loop body runs at most once, and break serves as an early exit when the root
                // element is missing or is not NewDataSet.
                while (!success)
                {
                    xmlDocument.LoadXml(dataSet);

                    if ((xmlNodeParent = xmlDocument.DocumentElement) == null)
                        break;

                    if (xmlNodeParent.Name != "NewDataSet")
                        break;

                    // Each Table row is parsed into its own new object, and only rows that pass
                    // ParseActivatedComputer are added to the list.
                    if ((xmlNodeList = xmlNodeParent.SelectNodes("Table")) != null)
                    {
                        foreach (XmlNode xmlNode in xmlNodeList)
                        {
                            qlmActivation = new CQLMActivation();
                            if (ParseActivatedComputer(xmlNode, qlmActivation))
                                qlmActivations.Add(qlmActivation);
                        }
                    }

                    success = true;
                    break;
                }
            }
            catch
            {
            }

            return success;
        }

        /// <summary>
        /// Parses a single XML node for activated computer credentials
        /// </summary>
        private bool ParseActivatedComputer(XmlNode xmlActivation, CQLMActivation qlmActivation)
        {
            XmlNode xmlNode = null;

            // Resets the target object before filling it, so a child element that is missing stays
            // at the reset value.
            qlmActivation.Clear();

            if ((xmlNode = xmlActivation.SelectSingleNode("ComputerKey")) != null)
                qlmActivation.ComputerKey = xmlNode.InnerText;

            if ((xmlNode = xmlActivation.SelectSingleNode("ComputerName")) != null)
                qlmActivation.ComputerName = xmlNode.InnerText;

            if ((xmlNode = xmlActivation.SelectSingleNode("ComputerID")) != null)
                qlmActivation.ComputerID = xmlNode.InnerText;

            if ((xmlNode = xmlActivation.SelectSingleNode("ActivationKey")) != null)
                qlmActivation.ActivationKey = xmlNode.InnerText;

            // A row counts as an activation only when it has both a computer key and a computer
            // ID, since ReleaseAllLicenses needs both to release it.
            return ((qlmActivation.ComputerKey.Length > 0) && (qlmActivation.ComputerID.Length > 0));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns whichever instance is current, which changes after Initialize() or a renewal.
        /// </summary>
        public QlmLicenseLib.QlmLicense QlmLicense
        {
            get { return this.m_qlmLicense; }
        }

        public string ComputerID
        {
            get { return this.m_strComputerID; }
            set { this.m_strComputerID = value; }
        }

        #region : QLM Definitions :

        /// <summary>
        /// Read from the machine on every access, never cached.
        /// </summary>
        public string ComputerName
        {
            get { return Environment.MachineName; }
        }

        public string ServiceAddress
        {
            get { return this.m_strServiceAddress; }
            set { this.m_strServiceAddress = value; }
        }

        public string CommEncryptionKey
        {
            get { return this.m_strCommEncryptionKey; }
            set { this.m_strCommEncryptionKey = value; }
        }

        public string ProductName
        {
            get { return this.m_strProductName; }
            set { this.m_strProductName = value; }
        }

        public string ProductGUID
        {
            get { return this.m_strProductGUID; }
            set { this.m_strProductGUID = value; }
        }

        public string ProductEncryptionKey
        {
            get { return this.m_strProductEncryptionKey; }
            set { this.m_strProductEncryptionKey = value; }
        }

        public string ProductPublicKey
        {
            get { return this.m_strProductPublicKey; }
            set { this.m_strProductPublicKey = value; }
        }

        public int ProductID
        {
            get { return this.m_iProductID; }
            set { this.m_iProductID = value; }
        }

        public int ProductMajorVer
        {
            get { return this.m_iProductMajorVer; }
            set { this.m_iProductMajorVer = value; }
        }

        public int ProductMinorVer
        {
            get { return this.m_iProductMinorVer; }
            set { this.m_iProductMinorVer = value; }
        }

        public string ActivationKey
        {
            get { return this.m_strActivationKey; }
            set { this.m_strActivationKey = value; }
        }

        public string ComputerKey
        {
            get { return this.m_strComputerKey; }
            set { this.m_strComputerKey = value; }
        }

        /// <summary>
        /// Read-only because only ValidateLicense's renewal path decides it.
        /// </summary>
        public bool LicenseExpired
        {
            get { return this.m_bLicenseExpired; }
        }

        public bool LicenseIsPermanent
        {
            get { return this.m_bLicenseIsPermanent; }
            set { this.m_bLicenseIsPermanent = value; }
        }

        public DateTime ExpirationDate
        {
            get { return this.m_expirationDate; }
            set { this.m_expirationDate = value; }
        }

        public int LicenseDaysRemaining
        {
            get { return this.m_iLicenseDaysRemaining; }
            set { this.m_iLicenseDaysRemaining = value; }
        }

        #endregion

        #region : License Settings :

        /// <summary>
        /// Has no default value, and Initialize reads its Host, so callers must assign it before
        /// configuring an instance.
        /// </summary>
        public COCProxySettings ProxySettings { get; set; }

        public string OblaRoPurchaseUrl
        {
            get { return m_strOblaRoPurchaseUrl; }
            set { m_strOblaRoPurchaseUrl = value; }
        }

        public string OblaRoPurchasePhone
        {
            get { return m_strOblaRoPurchasePhone; }
            set { m_strOblaRoPurchasePhone = value; }
        }

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }

        public string LastResponse { get; set; }

        /// <summary>
        /// Set only by CheckServer, and empty after any check that did not reach the user-data
        /// call.
        /// </summary>
        public string UserData { get; private set; }

        #endregion

        #endregion
    }

}
