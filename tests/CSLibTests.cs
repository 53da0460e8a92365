// Tests of RENLAREL.OblaRo.CSLib: the application settings file, the command line hand-off between
// instances, command parameters, message formatting on an error path, and sorted collections.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using Xunit;

namespace OblaRo.Tests
{
    public class CSLibTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder under the temp path, because xUnit builds a new instance
        /// of the class for every test, so tests never read one another's files.
        /// </summary>
        private readonly string m_strFolder;

        public CSLibTests()
        {
            // The "N" format gives the GUID as 32 hex digits with no hyphens, so the folder name
            // is unique and plain.
            m_strFolder = Path.Combine(Path.GetTempPath(), "cslibtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strFolder);
        }

        public void Dispose()
        {
            // The delete is recursive and any exception is swallowed, so a cleanup failure cannot
            // turn a passed test into a failed one.
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        [Fact]
        public void AppSettings_SavedToFile_LoadBackIntoNewObjects()
        {
            string strFile = Path.Combine(m_strFolder, "oblaro.xml");
            COCXmlSettings xmlSettings = new COCXmlSettings();
            COCAppSettings appSettings = new COCAppSettings();

            Assert.True(xmlSettings.Open(strFile));          // created when missing
            // The second path ends in a backslash. The assertion below expects it stored without
            // one, and with the most recently added entry first.
            appSettings.AddMRU(@"C:\Cases\Smith");
            appSettings.AddMRU(@"C:\Cases\Jones\");
            // Toggling the default guarantees a changed value whatever the default is, so the
            // comparison below would notice if the value were lost.
            appSettings.LoadLastCase = !appSettings.LoadLastCase;
            appSettings.DrawColor = Color.FromArgb(12, 34, 56);
            appSettings.ScrubberSettings.PageRotation = 45;
            appSettings.VideoStudioSettings.CodecFilterMode = EOCCodecFilterMode.Custom;
            appSettings.VideoStudioSettings.FilterCodecs.Add("MPEG Video Decoder");
            // The values reach the file through the second call, which is given the settings
            // version. The file is read back only after that call returns true.
            appSettings.Save(xmlSettings);
            Assert.True(xmlSettings.Save(COCAppSettings.OBLARO_APP_SETTINGS_VERSION));

            // New objects are used so that only what the file holds can reach the second set of
            // settings; nothing is carried over in memory.
            COCXmlSettings xmlSettings2 = new COCXmlSettings();
            COCAppSettings appSettings2 = new COCAppSettings();
            Assert.True(xmlSettings2.Open(strFile));
            appSettings2.Load(xmlSettings2);

            // MRU holds objects, so the expected paths are given as an object array.
            Assert.Equal(new object[] { @"C:\Cases\Jones", @"C:\Cases\Smith" }, appSettings2.MRU.ToArray());
            Assert.Equal(appSettings.LoadLastCase, appSettings2.LoadLastCase);
            // The colors are compared through ToArgb because Color.Equals also compares the
            // color's name and state, which a color read back from a file need not share.
            Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), appSettings2.DrawColor.ToArgb());
            Assert.Equal(45.0, appSettings2.ScrubberSettings.PageRotation);
            Assert.Equal(EOCCodecFilterMode.Custom, appSettings2.VideoStudioSettings.CodecFilterMode);
            Assert.Equal(new[] { "MPEG Video Decoder" }, appSettings2.VideoStudioSettings.FilterCodecs.ToArray());
        }

        [Fact]
        public void AppCmdLine_SavedByOneInstance_IsReadByTheNext()
        {
            COCAppCmdLine cmdLine = new COCAppCmdLine();
            // Folder points the hand-off file at the test folder, and the receiving object is
            // given the same folder so it finds the file.
            cmdLine.Folder = m_strFolder;
            // Only the first argument is expected to become the case folder. Its spaces and period
            // check that the path survives as a single value.
            cmdLine.SetProperties(new string[] { @"D:\Cases\Smith v. Jones", "ignored" });
            Assert.True(cmdLine.Save());

            // A separate object reads the file, just as the next instance would.
            COCAppCmdLine received = new COCAppCmdLine();
            received.Folder = m_strFolder;
            Assert.True(received.Open(false));
            Assert.Equal(@"D:\Cases\Smith v. Jones", received.CaseFolder);
        }

        [Fact]
        public void AppCmdLine_OpenOfAFileWithoutCommandLine_ReportsTheFormattedError()
        {
            string strFile = Path.Combine(m_strFolder, "oblaro_cmdline.xml");
            // The XML is well formed and has the root element, so the failure comes from the
            // missing command line content and not from parsing.
            File.WriteAllText(strFile, "<oblaRo><other/></oblaRo>");
            COCAppCmdLine cmdLine = new COCAppCmdLine();
            string strError = null;
            // Open reports the error through this event rather than throwing, so the handler keeps
            // the message for the assertion.
            cmdLine.SysEventTrigger.ErrorEvent += delegate (object O, COCSysEventArgs Args) { strError = Args.Message; };
            cmdLine.Folder = m_strFolder;

            Assert.False(cmdLine.Open(false));
            // The expected message is the full path of the file followed by fixed text, so Open
            // must have read this exact path in Folder.
            Assert.Equal(strFile + " is not a valid OblaRo command line file.", strError);
        }

        [Fact]
        public void Designation_SavedTimesReadBackAlike_WhereTheCultureHasADecimalComma()
        {
            // The thread's culture is saved so the finally block can restore it; otherwise later
            // tests on this thread would run under German formatting.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a decimal comma, so culture-sensitive formatting writes 12.5 as "12,5".
            // The values only match after the round trip if the writer and the reader agree on one
            // format.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string strFile = Path.Combine(m_strFolder, "designation.xml");
                COCXmlDesignation designation = new COCXmlDesignation();
                // Both times have fractional parts, so a lost or misread separator changes the
                // value read back.
                designation.StartTime = 12.5;
                designation.StopTime = 20.75;
                Assert.True(designation.Save(strFile));
                COCXmlDesignation loaded = new COCXmlDesignation();
                Assert.True(loaded.Open(strFile, false));
                Assert.Equal(12.5, loaded.StartTime);
                Assert.Equal(20.75, loaded.StopTime);

                COCXmlDepoLine line = new COCXmlDepoLine(), loadedLine = new COCXmlDepoLine();
                line.VideoStart = 3.25;
                // The depo line goes through an XmlNode in memory rather than a file, which covers
                // the node reader under the same culture.
                Assert.True(loadedLine.SetProperties(line.ToXmlNode(new XmlDocument(), "")));
                Assert.Equal(3.25, loadedLine.VideoStart);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Notebook_SaveWithNoNotebooksLoaded_KeepsTheFile()
        {
            string strFile = Path.Combine(m_strFolder, "notebooks.xml");
            // The file already holds a notebook element, so the test can check that it is still
            // there after a Save that has nothing to write.
            File.WriteAllText(strFile, "<oblaRo><notebook name=\"Trial\"/></oblaRo>");
            COCXmlNotebook xmlNotebook = new COCXmlNotebook();

            // Save with no notebooks loaded is expected to return false and leave the existing
            // file in place.
            Assert.False(xmlNotebook.Save(strFile));
            Assert.True(File.Exists(strFile));
        }

        [Fact]
        public void CommandParameters_AreFoundByEnumNameAndKeepTheirTypes()
        {
            COCCommandParameters cmdParameters = new COCCommandParameters();
            cmdParameters.Add(EOCCommandParameters.AllowDuplicates, true);
            // The L suffix makes the value a long, which AsLong is expected to return unchanged.
            cmdParameters.Add(EOCCommandParameters.FirstPGLN, 12005L);

            // The key is the enum member's name in lower case, so the string indexer must match
            // names regardless of case.
            Assert.True(cmdParameters["allowduplicates"].AsBoolean());
            Assert.Equal(12005L, cmdParameters[EOCCommandParameters.FirstPGLN].AsLong());
            // A parameter that was never added gives null from Find.
            Assert.Null(cmdParameters.Find(EOCCommandParameters.LastPGLN));
        }

        [Fact]
        public void SourceFiles_AreKeptInNameThenExtensionOrder()
        {
            // The four files are written out of order, and their names and extensions cover both
            // tie breaks: name first, then extension.
            foreach (string strName in new string[] { "b.txt", "a.txt", "c.pdf", "a.pdf" })
                File.WriteAllText(Path.Combine(m_strFolder, strName), "x");
            COCSourceFiles sourceFiles = new COCSourceFiles();

            // The patterns are separated by semicolons, and Fill is expected to return the number
            // of files it added: here all four.
            Assert.Equal(4, sourceFiles.Fill(m_strFolder, "*.txt;*.pdf", true));
            // 0.txt is never created on disk. The test expects it to be added anyway and placed
            // first.
            sourceFiles.Add(new COCSourceFile(Path.Combine(m_strFolder, "0.txt")));   // sorted in on add

            string[] aNames = new string[sourceFiles.Count];
            for (int i = 0; i < sourceFiles.Count; i++)
                aNames[i] = Path.GetFileName(((COCSourceFile)sourceFiles.GetAt(i)).FullPath.Replace('\\', '/'));
            // a.pdf comes before a.txt through the extension tie break, while c.pdf comes after
            // b.txt because the name is compared first.
            Assert.Equal(new string[] { "0.txt", "a.pdf", "a.txt", "b.txt", "c.pdf" }, aNames);
        }

        // Settings that are saved and read back (the case's folder profiles and their lock, the export options)

        [Fact]
        public void FolderProfiles_FirstProfileAddedAndSaved_IsLoadedBack()
        {
            COCXmlSettings xmlSettings = new COCXmlSettings();
            COCFolderProfiles folderProfiles = new COCFolderProfiles();

            Assert.True(xmlSettings.Open(Path.Combine(m_strFolder, "profiles.xml")));
            folderProfiles.Add();
            folderProfiles.Save(xmlSettings);
            // Loading into the same object that already holds the profile, the expected count of
            // one also requires Load not to append to the profiles already held.
            folderProfiles.Load(xmlSettings);
            Assert.Equal(1, folderProfiles.Count);
        }

        [Fact]
        public void CaseSettings_FolderProfilesLockedThenUnlocked_LeaveTheCaseUnlocked()
        {
            string strFile = Path.Combine(m_strFolder, "case.xml");
            COCCaseSettings caseSettings = new COCCaseSettings();
            COCCaseSettings caseSettings2 = new COCCaseSettings();

            // case.xml does not exist yet. Each object is loaded with its own first argument and
            // then reads the same file.
            Assert.True(caseSettings.Load("PC7", strFile));
            // By the test's name this call locks the folder profiles, and the next line releases
            // that lock.
            Assert.NotNull(caseSettings.GetFolderProfiles(false, true));
            Assert.True(caseSettings.UnlockFolderProfiles(false));
            Assert.True(caseSettings2.Load("PC8", strFile));
            // The second object is expected to read the lock back as empty after the first one has
            // unlocked it.
            Assert.Equal("", caseSettings2.FolderProfilesLock);
        }

        [Fact]
        public void ExportSettings_ChangedOptions_AreLoadedBack()
        {
            COCXmlSettings xmlSettings = new COCXmlSettings();
            COCExportSettings exportSettings = new COCExportSettings();
            COCExportSettings exportSettings2 = new COCExportSettings();

            Assert.True(xmlSettings.Open(Path.Combine(m_strFolder, "export.xml")));
            // Both objects get the same Name, so the second one reads back what the first wrote
            // under it.
            exportSettings.Name = exportSettings2.Name = "Notebook";
            exportSettings.AddQuotes = true;
            exportSettings.Save(xmlSettings);
            exportSettings2.Load(xmlSettings);
            Assert.True(exportSettings2.AddQuotes);
        }

        [Fact]
        public void UpdatesManager_DefaultAddressSavedByAnEarlierRun_IsLoadedBackOverHttps()
        {
            COCXmlSettings xmlSettings = new COCXmlSettings();
            COCUpdatesManager updatesManager = new COCUpdatesManager();

            Assert.True(xmlSettings.Open(Path.Combine(m_strFolder, "updates.xml")));
            // The older http address is written straight into the group, as an earlier run would
            // have left it, before the manager loads.
            Assert.True(xmlSettings.SetGroup("OblaRoUpdates"));
            xmlSettings.Write("UpdatesAddress", "http://vendor.example/files/updates/app/");
            updatesManager.Load(xmlSettings);
            // Load is expected to hand back the same address with the https scheme.
            Assert.Equal("https://vendor.example/files/updates/app/", updatesManager.GetUpdatesAddress());
        }
    }
}
