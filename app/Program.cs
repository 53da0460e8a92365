/*
 * The start of OblaRo. Main loads the application settings from their file in the OblaRo data
 * folder (COCXmlSettings creates the file when it is missing), reads the case folder from the
 * command line, and runs the licence check. Only an active licence opens the main window; when the
 * check fails, COCLicenseService shows its activation window, and without an activation the program
 * ends. The settings, the licence service's proxy settings included, are saved back on the way out.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RENLAREL.OblaRo.Admin;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo
{
    public static class Program
    {
        /// <summary>
        /// The application settings file, beside oblaro_local.xml and oblaro_printer.xml.
        /// </summary>
        public const string OBLARO_APP_SETTINGS_FILENAME = "oblaro.xml";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Application settings
            string strDataFolder = COCHelper.GetOblaRoDataFolder();
            COCXmlSettings xmlSettings = new COCXmlSettings();
            COCAppSettings appSettings = new COCAppSettings();
            appSettings.ApplicationFolder = COCHelper.GetApplicationFolder();
            if (xmlSettings.Open(Path.Combine(strDataFolder, OBLARO_APP_SETTINGS_FILENAME)))
                appSettings.Load(xmlSettings);

            // Command line: the first argument is the case folder
            COCAppCmdLine cmdLine = new COCAppCmdLine();
            cmdLine.SetProperties(args);

            // Licence check, then the main window
            using (COCLicenseService licenseService = new COCLicenseService())
            {
                licenseService.Initialize(null, xmlSettings);
                LicenseStatus status = licenseService.CheckLicense(false);
                licenseService.Save(xmlSettings);

                if (status.IsActive())
                    Application.Run(new CMainWnd(appSettings, cmdLine.CaseFolder, xmlSettings));
            }

            appSettings.Save(xmlSettings);
            xmlSettings.Save(COCAppSettings.OBLARO_APP_SETTINGS_VERSION);
        }
    }
}
