/*
 * Holds the locally written licence used for offline activation and evaluations, built on the
 * library's WritableLicense with the configured encryption key, product ID, version and identifier
 * algorithms. Activate checks a response-code pair against the request codes and hands the decoded
 * trigger number and event data to ProcessTriggerCode, which edits TriggerCode, dates or product
 * ID and saves the file. CreateEvaluation either restores the newest dated alias or writes new
 * evaluation dates, and InitializeLicense falls back to a fresh evaluation when no file loads.
 * Every save writes aliases before the licence file. Web refreshes go through WebHelper, which is
 * only assigned when ProxySettings is set.
 */
namespace RENLAREL.OblaRo.Admin
{
    using System;
    using com.softwarekey.Client.Licensing;
    using com.softwarekey.Client.Compatibility.ProtectionPLUS4;
    using RENLAREL.OblaRo.CSLib;
    using System.IO;
    using System.Collections.Generic;
    using com.softwarekey.Client.WebService.XmlLicenseFileService;
    using com.softwarekey.Client.WebService.XmlActivationService;
    using System.Runtime;
    using system = System;
    using System.Security.Cryptography;
    using System.Text;

    public class SoloWriteableLicense
        : WritableLicense
        , ISoloLicense
    {
        /// <summary>
        /// Holds the last assigned proxy settings; each assignment also replaces WebHelper.
        /// </summary>
        private COCProxySettings _proxySettings;

        public SoloWriteableLicense()
            : base(
                SoloConfiguration.EncryptionKey,
                true,
                true,
                SoloConfiguration.ThisProductID,
                SoloConfiguration.ThisProductVersion,
                SoloConfiguration.SystemIdentifierAlgorithms)
        {
            // The machine name becomes the installation name; ClearActivationDetails blanks it
            // again whenever an evaluation is created.
            this.InstallationName = System.Environment.MachineName;
        }


        #region Updating Functions

        /// <summary>
        /// userCode1 and userCode2 must be the request codes the response pair answers.
        /// ValidateTriggerCode checks actCode1 and actCode2 against them using both configured
        /// seeds, and on a match yields the trigger number and its event data.
        /// </summary>
        public bool Activate(int licenseId, string password,
            int userCode1, int userCode2,
            int actCode1, int actCode2)
        {
            int triggerCodeNumber = 0, triggerCodeEventData = 0;
            bool success = PLUS4Methods.ValidateTriggerCode(actCode1, actCode2, userCode1, userCode2,
                SoloConfiguration.TriggerCodeSeed, SoloConfiguration.RegKey2Seed,
                out triggerCodeNumber, out triggerCodeEventData);

            // A mismatched pair sets LastError and leaves the licence unchanged.
            if(success == false)
            {
                this.LastError = new LicenseError(9010); //ERR_LIC_INVALID_TRIGGER_CODE
                return false;
            }

            // The licence ID is applied only when it is positive; see ProcessTriggerCode.
            return this.ProcessTriggerCode(licenseId, password, triggerCodeNumber, triggerCodeEventData);
        }

        /// <summary>
        /// Downloads refreshed licence content and saves it through SaveLicenseFile, which reloads
        /// the content and rejects it unless the system identifiers match and every alias read was
        /// written. LastError is set when no service object can be created.
        /// </summary>
        public bool RefreshLicense()
        {
            string licenseContent = "";

            XmlLicenseFileService fileService = this.WebHelper.CreateXmlLicenseFileServiceObject();

            if (fileService == null)
            {
                this.LastError = new LicenseError(9100); //ERR_LIC_INVALID_DOWNLOAD_SERVER
                return false;
            }
            else if (!base.RefreshLicense(fileService, ref licenseContent))
            {
                // Only a failure that the library marks for revocation removes the licence; any
                // other failure keeps the current file.
                if (this.LastError.ShouldLicenseBeRevoked())
                {
                    this.RemoveLicense();
                }

                return false;
            }
            else
            {
                return this.SaveLicenseFile(licenseContent, false);
            }
        }

        /// <summary>
        /// Checks in this order: the counted-download date, then the system identifiers, then the
        /// clock and product checks, plus effective dates for time-limited or unknown licence
        /// types. The first failing validation's error is copied into LastError.
        /// </summary>
        public bool Validate()
        {
            // DateDownloadableLicenseValidated stays MinValue until trigger 18 stamps it in
            // ProcessTriggerCode.
            if (this.ProductOption.OptionType == LicenseProductOption.ProductOptionType.CountedDownload
                && DateTime.MinValue == this.DateDownloadableLicenseValidated)
            {
                this.LastError = new LicenseError(9202); //ERR_LIC_OFFLINE_LICENSE_REQUIRED
                return false;
            }
            else if (this.ProductOption.OptionType == LicenseProductOption.ProductOptionType.UncountedDownload
                || this.ProductOption.OptionType == LicenseProductOption.ProductOptionType.CountedDownload)
            {
                return false;
            }

            //Check to see if any of the identifiers have been modified.
            if (!this.ValidateSystemIdentifiers())
            {
                return false;
            }

            // The clock and product checks run for every licence type.
            var systemValidations = new List<SystemValidation>()
            {
                new SystemClockValidation(),
                new LicenseProductValidation(this, base.ThisProductID)
            };

            // Only time-limited or unknown types get the effective-date check, so other types pass
            // whatever their EffectiveEndDate is.
            if (LicenseTypes.TimeLimited == this.GetLicenseType()
                || LicenseTypes.Unknown == this.GetLicenseType())
            {
                systemValidations.Add(new LicenseEffectiveDateValidation(this));
            }

            // Stops at the first failing validation, so LastError describes that one.
            foreach (SystemValidation validation in systemValidations)
            {
                if (!validation.Validate())
                {
                    this.LastError = validation.LastError;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns today's UTC date plus duration days. When extending, the whole days still left
        /// on the current end date are added first. Example: 30 days with an end date 10 days away
        /// gives today plus 40, and with an end date already past gives today plus 30. A duration
        /// of 0 or less ignores extendExisting, so -1 gives yesterday.
        /// </summary>
        internal DateTime CalculateNewEffectiveEndDate(int duration, bool extendExisting)
        {
            if (duration > 0 && extendExisting)
            {
                // The cast drops partial days, rounding toward zero.
                int existingDuration = (int)this.EffectiveEndDate.Subtract(DateTime.UtcNow.Date).TotalDays;

                if (existingDuration > 0)
                {
                    duration += existingDuration;
                }
            }

            return DateTime.UtcNow.Date.AddDays(duration);
        }

        /// <summary>
        /// A zero ID and empty installation values leave the licence with no activation; the
        /// providers then show its key as N/A.
        /// </summary>
        internal void ClearActivationDetails()
        {
            this.LicenseID = 0;
            this.InstallationID = "";
            this.InstallationName = "";
        }

        /// <summary>
        /// A -1 day evaluation starts and ends yesterday, so it is already expired, and aliases are
        /// not consulted.
        /// </summary>
        internal bool CreateExpiredEvaluation()
        {
            return this.CreateEvaluation(-1, false, false);
        }

        /// <summary>
        /// Consults aliases first, so when an alias with a date exists its stored state is restored
        /// instead of new dates being written.
        /// </summary>
        internal bool CreateFreshEvaluation()
        {
            return this.CreateEvaluation(SoloConfiguration.FreshEvaluationDuration, true, false);
        }

        /// <summary>
        /// With shouldCheckAliases, a dated alias is written back as the licence file and loaded in
        /// place of new dates. Otherwise the licence is reset to an evaluation of
        /// evaluationDuration days. Alias writing must report at least one alias written before the
        /// licence file is saved.
        /// </summary>
        internal bool CreateEvaluation(int evaluationDuration, bool shouldCheckAliases, bool extendExisting)
        {
            if (shouldCheckAliases)
            {
                this.CheckAliases(out int aliasesRead, out int currentAliases);
                LicenseAlias mostCurrentAlias = LicenseAlias.GetMostCurrentAlias(this.Aliases);

                // Ensure that the date is set.
                if (mostCurrentAlias.LastUpdated != DateTime.MinValue)
                {
                    this.WriteAliasToLicenseFile(mostCurrentAlias,
                        SoloConfiguration.GetLicenseFilePath(true));
                    this.Load(mostCurrentAlias.Contents);

                    // The restored alias must match this machine's identifiers, or the evaluation
                    // is refused.
                    if (!this.ValidateSystemIdentifiers())
                    {
                        return false;
                    }

                    this.WriteAliases(out int aliasesAvailable, out int aliasesWritten);
                    return true;
                }
            }

            // Clears the trigger code and activation details so the licence reads as an
            // unactivated evaluation.
            this.TriggerCode = 0;
            this.Product.ProductID = this.ThisProductID;

            this.ClearActivationDetails();
            this.DateDownloadableLicenseValidated = DateTime.MinValue;

            // A positive duration starts today. Zero or a negative duration moves the start back
            // by that many days, which together with CreateExpiredEvaluation puts both start and
            // end on yesterday.
            if (evaluationDuration > 0)
            {
                this.EffectiveStartDate = DateTime.UtcNow.Date;
            }
            else
            {
                this.EffectiveStartDate = DateTime.UtcNow.Date.AddDays(evaluationDuration);
            }

            this.EffectiveEndDate = this.CalculateNewEffectiveEndDate(evaluationDuration, extendExisting);
            this.WriteAliases(out int numRead, out int numWritten);

            // The licence file is not written when no alias could be written.
            if (numWritten < 1)
            {
                return false;
            }

            return base.WriteLicenseFile(SoloConfiguration.GetLicenseFilePath(true));
        }

        /// <summary>
        /// Loads and validates the licence file. When the file cannot be loaded, creates a fresh
        /// evaluation, reloads the file and validates that instead. A file that loads but fails
        /// validation is not replaced.
        /// </summary>
        internal bool InitializeLicense()
        {
            bool success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(true));

            if (success)
            {
                success = this.Validate();
            }
            else
            {
                success = this.CreateFreshEvaluation();

                if (success)
                {
                    success = this.LoadFile(SoloConfiguration.GetLicenseFilePath(true));

                    if (success)
                    {
                        success = this.Validate();
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Resets the licence to an expired evaluation, which also writes aliases, and then deletes
        /// only the licence file. Returns true whenever no exception is thrown; any exception,
        /// including one from the delete, returns false.
        /// </summary>
        internal bool RemoveLicense()
        {
            try
            {
                this.CreateExpiredEvaluation();
                File.Delete(SoloConfiguration.GetLicenseFilePath(true));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the current in-memory state, aliases first and then the licence file; alias counts
        /// are not compared here, unlike the overload below.
        /// </summary>
        internal bool SaveLicenseFile()
        {
            this.WriteAliases(out int aliasesRead, out int aliasesWritten);
            return base.WriteLicenseFile(SoloConfiguration.GetLicenseFilePath(true));
        }

        /// <summary>
        /// Loads the given content, requires the system identifiers to match, and writes the file
        /// only when every alias read was also written. forceAliasUpdates is passed straight to
        /// WriteAliases.
        /// </summary>
        internal bool SaveLicenseFile(String licenseContent, bool forceAliasUpdates)
        {
            if (!this.Load(licenseContent))
            {
                return false;
            }

            if (!this.ValidateSystemIdentifiers())
            {
                return false;
            }

            this.WriteAliases(out int aliasesRead, out int aliasesWritten, forceAliasUpdates);

            if (aliasesWritten != aliasesRead)
            {
                return false;
            }

            return base.WriteLicenseFile(SoloConfiguration.GetLicenseFilePath(true));
        }

        /// <summary>
        /// Applies a decoded trigger number to the licence and saves it. Returns false with
        /// LastError for an unsupported number or for event data below 1. The returned value
        /// reports only whether the code was supported and valid, not whether the save inside the
        /// case succeeded.
        /// </summary>
        internal bool ProcessTriggerCode(int licenseID, string password, int triggerCodeNumber, int triggerCodeEventData)
        {
            bool supported = true;
            bool valid = true;

            // A licenseID of zero or less keeps the ID the licence already holds.
            if (licenseID > 0)
            {
                this.LicenseID = licenseID;
            }

            switch (triggerCodeNumber)
            {
                case 1: //Subscription: Enable License (standard activation)
                // Trigger number 28 is handled exactly like 1.
                case 28:
                    var activationType = this.GetLicenseType();

                    this.TriggerCode = 1;
                    this.Product.ProductID = this.ThisProductID;
                    this.SaveLicenseFile();
                    break;

                case 10: //Subscription: Extend License
                case 11:
                case 29: //Subscription: Extend license with starting date
                    // The event data is used as a number of days; zero or less is rejected.
                    if (triggerCodeEventData < 1)
                    {
                        valid = false;
                        break;
                    }

                    var extensionType = this.GetLicenseType();

                    this.TriggerCode = 10; // Not a typo. All of these become 10.
                    // Only trigger 11 counts the new end date from today; 10 and 29 add the days
                    // still remaining. Example: event data 30 with 5 days left gives today plus 35
                    // for 10 or 29, and today plus 30 for 11.
                    this.EffectiveEndDate = this.CalculateNewEffectiveEndDate(triggerCodeEventData, 11 != triggerCodeNumber);
                    this.Product.ProductID = this.ThisProductID;
                    this.SaveLicenseFile();
                    break;

                case 18: //Download Counted (discards TriggerCodeEventData)
                    this.TriggerCode = 1;
                    // Stamps the date that the first check in Validate looks for.
                    this.DateDownloadableLicenseValidated = DateTime.UtcNow;
                    this.Product.ProductID = this.ThisProductID;
                    this.SaveLicenseFile();
                    break;

                case 20: //Time Date Limited: Evaluation
                    if (triggerCodeEventData < 1)
                    {
                        valid = false;
                        break;
                    }

                    // Extends the current end date by the event data in days without consulting
                    // aliases. CreateEvaluation also resets LicenseID to 0, replacing the ID
                    // assigned at the top of this method.
                    this.CreateEvaluation(triggerCodeEventData, false, true /* extendExisting */);
                    break;

                case 19: //Subscription: Return To Perpetual By Trigger
                    supported = false;
                    break;

                default:
                    supported = false;
                    break;
            }

            // Unsupported is checked before invalid, although no single case sets both.
            if (!supported)
            {
                this.LastError = new LicenseError(9010); //ERR_LIC_INVALID_TRIGGER_CODE
                return false;
            }
            else if (!valid)
            {
                this.LastError = new LicenseError(9011); //ERR_ACT_INVALID_TRIGGER_CODE_EVENT_DATA
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes aliases and the licence file only when the system identifiers fail to validate;
        /// when they validate, nothing is written.
        /// </summary>
        internal void UnloadLicense()
        {
            if (this.ValidateSystemIdentifiers())
            {
                return;
            }

            this.WriteAliases(out int aliasesRead, out int aliasesWritten);
            this.WriteLicenseFile(SoloConfiguration.GetLicenseFilePath(true));
        }

        #endregion

        /// <summary>
        /// Returns true when the clock reads at least the threshold number of seconds earlier than
        /// the last logged UTC time. Example: with a threshold of 60, a last logged time 90 seconds
        /// ahead of now returns true, and one 30 seconds ahead returns false.
        /// </summary>
        internal static bool IsClockBackdatedAtRuntime(DateTime lastLoggedUtcTime)
        {
            return DateTime.UtcNow.Subtract(lastLoggedUtcTime).TotalSeconds
                <= -1 * SoloConfiguration.RuntimeBackdateThresholdSeconds;
        }

        /// <summary>
        /// Encrypts UTF-8 text with Rijndael using the configured base64 key and IV, and returns
        /// base64 ciphertext. Any failure, including bad key material, returns an empty string.
        /// </summary>
        private static string EncryptManualActionData(string data)
        {
            string result = "";

            try
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(data);

                using (RijndaelManaged rijndael = new RijndaelManaged())
                using (ICryptoTransform encryptor = rijndael.CreateEncryptor(
                    Convert.FromBase64String(SoloConfiguration.ManualActionKey),
                    Convert.FromBase64String(SoloConfiguration.ManualActionIV)))
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    result = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Reverses EncryptManualActionData with the same key and IV. Invalid base64 or any
        /// decryption failure returns an empty string.
        /// </summary>
        private static string DecryptManualActionData(string data)
        {
            string result = "";

            try
            {
                byte[] cipherBytes = Convert.FromBase64String(data);

                using (RijndaelManaged rijndael = new RijndaelManaged())
                using (ICryptoTransform decryptor = rijndael.CreateDecryptor(
                    Convert.FromBase64String(SoloConfiguration.ManualActionKey),
                    Convert.FromBase64String(SoloConfiguration.ManualActionIV)))
                using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // A buffer the size of the ciphertext is enough because the padded ciphertext
                    // is never shorter than the plaintext; only bytesRead bytes are decoded.
                    byte[] plainBytes = new byte[cipherBytes.Length];
                    int bytesRead = cryptoStream.Read(plainBytes, 0, plainBytes.Length);
                    result = new string(Encoding.UTF8.GetChars(plainBytes, 0, bytesRead));
                }
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Kept in the library's UserDefinedDate1 field, so any other use of that field shares this
        /// value.
        /// </summary>
        internal DateTime DateDownloadableLicenseValidated
        {
            get { return this.UserDefinedDate1; }
            set { this.UserDefinedDate1 = value; }
        }

        internal bool IsWritable { get { return true; } }

        public bool IsEvaluation { get { return false; } }

        /// <summary>
        /// Assigned only through the ProxySettings setter, so RefreshLicense needs ProxySettings
        /// set first.
        /// </summary>
        private SoloWebServiceHelper WebHelper { get; set; }

        public RENLAREL.OblaRo.CSLib.COCProxySettings ProxySettings
        {
            get
            {
                return _proxySettings;
            }
            set
            {
                _proxySettings = value;
                this.WebHelper = new SoloWebServiceHelper(value);
            }
        }
    }
}
