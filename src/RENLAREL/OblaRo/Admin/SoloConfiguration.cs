/*
 * The settings of the SOLO licences: the product they are for, the identifiers that bind them to
 * this computer, where their files live and the periods of their warnings. The keys and seeds that
 * the licensing service issues to its customer are not part of OblaRo's source; they are left
 * blank here, so no licence content or activation code can be made or read with them.
 */
using System.Collections.Generic;
using System.IO;
using com.softwarekey.Client.Licensing;
using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Admin
{
    internal static class SoloConfiguration
    {
        private const string ONLINE_LICENSE_FILENAME = "oblaro_license.xml";
        private const string OFFLINE_LICENSE_FILENAME = "oblaro_license_offline.xml";

        // Issued by the licensing service; not part of the source.
        internal const string EncryptionKey = "";
        internal const int TriggerCodeSeed = 0;
        internal const int RegKey2Seed = 0;
        internal const string ManualActionKey = "";
        internal const string ManualActionIV = "";

        internal const int ThisProductID = 0;
        internal const string ThisProductVersion = "3.0";

        /// <summary>
        /// Days of a fresh evaluation: none is granted.
        /// </summary>
        internal const int FreshEvaluationDuration = 0;

        /// <summary>
        /// A clock this many seconds behind the last logged time counts as set back.
        /// </summary>
        internal const int RuntimeBackdateThresholdSeconds = 60;

        /// <summary>
        /// Days before a time-limited licence ends from which it warns.
        /// </summary>
        internal const int ExpirationWarningDays = 30;

        /// <summary>
        /// Days before a required online refresh from which it warns.
        /// </summary>
        internal const int RefreshLicenseWarningDays = 7;

        internal static List<SystemIdentifierAlgorithm> SystemIdentifierAlgorithms
        {
            get { return new List<SystemIdentifierAlgorithm> { new ComputerNameIdentifierAlgorithm() }; }
        }

        /// <summary>
        /// The offline (writable) licence and the online one each have their own file in the OblaRo
        /// data folder.
        /// </summary>
        internal static string GetLicenseFilePath(bool isWritable)
        {
            return Path.Combine(COCHelper.GetOblaRoDataFolder(), isWritable ? OFFLINE_LICENSE_FILENAME : ONLINE_LICENSE_FILENAME);
        }
    }
}
