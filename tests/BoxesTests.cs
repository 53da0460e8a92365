// Tests of RENLAREL.OblaRo.Boxes (dialogs): each dialog is shown modally under Xvfb, driven through its own controls
// once shown, and checked through the settings object its caller reads back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENLAREL.OblaRo.Boxes;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Studio;
using Xunit;

namespace OblaRo.Tests
{
    // Drives a dialog: shows it modally, runs the steps once it is shown, closes it if the steps left it open.
    internal static class H7Ui
    {
        /// <summary>
        /// Walks up the base types because GetField with NonPublic does not return private fields
        /// that a base class declares. A name found on no type ends in MissingFieldException.
        /// </summary>
        public static T Ctl<T>(object form, string strName)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(form);
            }
            throw new MissingFieldException(form.GetType().Name, strName);
        }

        /// <summary>
        /// The steps run inside Shown. An exception thrown there is caught and stored, not left to
        /// the modal loop, and is rethrown wrapped once ShowDialog has returned. If the steps leave
        /// the form open, Close ends the loop; a modal form closed that way with no result set
        /// returns Cancel.
        /// </summary>
        public static DialogResult Modal(Form form, Action steps)
        {
            Exception failure = null;
            form.Shown += delegate
            {
                try { steps(); }
                catch (Exception ex) { failure = ex; }
                if (!form.IsDisposed && form.Visible) form.Close();
            };
            DialogResult result = form.ShowDialog();
            if (failure != null) throw new Exception("step failed", failure);
            return result;
        }

        // Runs the action and closes each message box it opens; returns how many there were.
        public static int DismissMessageBoxes(Action action)
        {
            int iBoxes = 0;
            // Uses the Windows Forms timer, whose Tick runs on the UI thread. It still fires while
            // a message box runs its own modal loop, so the boxes can be closed from here. Every
            // 100 ms it closes each open form whose type name contains "MessageBox". ToList copies
            // OpenForms first, so closing a form does not change the collection during the loop.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    if (open.GetType().Name.Contains("MessageBox")) { iBoxes++; open.Close(); }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return iBoxes;
        }

        public static string TempDir()
        {
            // A GUID in the name gives each call a new, empty folder.
            string strDir = Path.Combine(Path.GetTempPath(), "oblaro_h7_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        public static void Ffmpeg(string strArgs)
        {
            // Runs ffmpeg found on the path: -y overwrites the output, -nostdin keeps it from
            // waiting on input, and only errors are logged. The test fails on a non-zero exit
            // code.
            using (Process p = Process.Start(new ProcessStartInfo("ffmpeg", "-y -nostdin -loglevel error " + strArgs) { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }

    public class BoxesTests
    {
        [Fact]
        public void NewCase_OkCreatesTheCaseFolder_AndRefusesAnEmptyName()
        {
            string strParent = H7Ui.TempDir();
            CFCreateCase form = new CFCreateCase();
            form.ParentFolder = strParent;
            int iBoxes = 0;

            DialogResult result = H7Ui.Modal(form, () =>
            {
                Assert.Equal(strParent, H7Ui.Ctl<Label>(form, "m_ctrlParentFolder").Text);
                // With the name still empty, OK must raise exactly one message box and leave the
                // form open. The count is checked after the dialog ends.
                iBoxes = H7Ui.DismissMessageBoxes(() => H7Ui.Ctl<Button>(form, "m_ctrlOk").PerformClick());
                Assert.True(form.Visible);
                H7Ui.Ctl<TextBox>(form, "m_ctrlFullName").Text = "Smith v Jones";
                H7Ui.Ctl<Button>(form, "m_ctrlOk").PerformClick();
            });

            Assert.Equal(1, iBoxes);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Smith v Jones", form.FullName);
            // Accepting also creates a folder named after the full name inside ParentFolder.
            Assert.True(Directory.Exists(Path.Combine(strParent, "Smith v Jones")));
        }

        [Fact]
        public void ImportOptions_ListsComeFromTheEnums_OkWritesTheSettings_CancelLeavesThem()
        {
            COCImportSettings settings = new COCImportSettings();
            settings.UpdatePresentations = false;
            settings.MergeDesignationMode = EOCDesignationMergeModes.None;

            CFImportAscii ascii = new CFImportAscii();
            ascii.ImportSettings = settings;
            H7Ui.Modal(ascii, () =>
            {
                // The delimiter list holds the enum values themselves, not strings, in the order
                // Tab, Pipe, Comma.
                Assert.Equal(new object[] { EOCImportDelimiters.Tab, EOCImportDelimiters.Pipe, EOCImportDelimiters.Comma },
                             H7Ui.Ctl<ComboBox>(ascii, "m_ctrlDelimiters").Items.Cast<object>().ToArray());
                ComboBox merge = H7Ui.Ctl<ComboBox>(ascii, "m_ctrlMergeDesignations");
                // The merge list holds display texts in enum order. The enum's integer value is
                // then used as the list index, here and for the XML dialog below, which only
                // matches while the values run 0, 1, 2… in declaration order.
                Assert.Equal(Enum.GetValues(typeof(EOCDesignationMergeModes)).Cast<EOCDesignationMergeModes>().Select(COCImportSettings.GetDisplayText),
                             merge.Items.Cast<string>());
                merge.SelectedIndex = (int)EOCDesignationMergeModes.AdjoiningPages;
                Assert.True(H7Ui.Ctl<CheckBox>(ascii, "m_ctrlIgnoreFirstLine").Enabled);
                H7Ui.Ctl<CheckBox>(ascii, "m_ctrlUpdate").Checked = true;
                H7Ui.Ctl<Button>(ascii, "m_ctrlOk").PerformClick();
            });
            // OK writes the chosen merge mode and the update flag back into the settings object
            // passed in.
            Assert.Equal(EOCDesignationMergeModes.AdjoiningPages, settings.MergeDesignationMode);
            Assert.True(settings.UpdatePresentations);

            // The same settings object goes to all three dialogs, so each one opens on what the
            // previous one wrote. Tab is set here so the Bates dialog must preselect it.
            settings.Delimiter = EOCImportDelimiters.Tab;
            CFImportBates bates = new CFImportBates();
            bates.ImportSettings = settings;
            H7Ui.Modal(bates, () =>
            {
                ComboBox delimiters = H7Ui.Ctl<ComboBox>(bates, "m_ctrlDelimiters");
                Assert.Equal(EOCImportDelimiters.Tab, delimiters.SelectedItem);
                delimiters.SelectedItem = EOCImportDelimiters.Comma;
                H7Ui.Ctl<CheckBox>(bates, "assignSubsequentBatesCheck").Checked = true;
                H7Ui.Ctl<CheckBox>(bates, "skipExistingBatesCheck").Checked = true;
                H7Ui.Ctl<Button>(bates, "m_ctrlOk").PerformClick();
            });
            Assert.Equal(EOCImportDelimiters.Comma, settings.Delimiter);
            Assert.True(settings.AssignBatesToEnd && settings.SkipExistingBates);

            settings.MergeDesignationMode = EOCDesignationMergeModes.AdjoiningLines;
            CFImportXml xml = new CFImportXml();
            xml.ImportSettings = settings;
            H7Ui.Modal(xml, () =>
            {
                Assert.Equal((int)EOCDesignationMergeModes.AdjoiningLines, H7Ui.Ctl<ComboBox>(xml, "m_ctrlMergeDesignations").SelectedIndex);
                H7Ui.Ctl<CheckBox>(xml, "m_ctrlUpdate").Checked = false;
                // Cancel must write nothing back: UpdatePresentations stays true from the ASCII
                // dialog even though its box was cleared.
                H7Ui.Ctl<Button>(xml, "m_ctrlCancel").PerformClick();
            });
            Assert.True(settings.UpdatePresentations);
        }

        [Fact]
        public void ExportOptions_EdlAndVideo_OkWritesTheSettings()
        {
            COCExportSettings settings = new COCExportSettings();
            settings.ConfirmOverwrite = false;
            settings.OutputFolder = "/cases/out";

            CFExportEDL edl = new CFExportEDL();
            edl.ExportSettings = settings;
            H7Ui.Modal(edl, () =>
            {
                // The dialog shows the current OutputFolder, and OK writes both the edited folder
                // and the overwrite flag.
                Assert.Equal("/cases/out", H7Ui.Ctl<TextBox>(edl, "m_ctrlOutputFolder").Text);
                H7Ui.Ctl<CheckBox>(edl, "m_ctrlConfirmOverwrite").Checked = true;
                H7Ui.Ctl<TextBox>(edl, "m_ctrlOutputFolder").Text = "/cases/edl";
                H7Ui.Ctl<Button>(edl, "m_ctrlOk").PerformClick();
            });
            Assert.True(settings.ConfirmOverwrite);
            Assert.Equal("/cases/edl", settings.OutputFolder);

            COCAppSettings appSettings = new COCAppSettings();
            CRallaLiaTranscoder studio = new CRallaLiaTranscoder();
            studio.AppSettings = appSettings;
            studio.ExportSettings = settings;
            // The registered WMV profiles are filled through the transcoder, using the same app
            // and export settings later given to the video dialog. The test expects index 2 of
            // that list to be the 384 Kbps LAN profile.
            Assert.True(studio.FillRegisteredWMVProfiles());
            settings.VideoFormat = EFenbeRixFormats.MPEG1;

            CFExportVideo video = new CFExportVideo();
            video.AppSettings = appSettings;
            video.ExportSettings = settings;
            H7Ui.Modal(video, () =>
            {
                ComboBox profiles = H7Ui.Ctl<ComboBox>(video, "m_ctrlWMVProfiles");
                // MPEG1 comes preselected from the settings. The profile list stays disabled until
                // WMV is chosen.
                Assert.True(H7Ui.Ctl<RadioButton>(video, "m_ctrlMPEG1").Checked);
                Assert.False(profiles.Enabled);
                H7Ui.Ctl<RadioButton>(video, "m_ctrlWMV").PerformClick();
                Assert.True(profiles.Enabled);
                profiles.SelectedIndex = 2;
                H7Ui.Ctl<CheckBox>(video, "m_ccIncludeCheck").Checked = true;
                // The caption list index equals the enum's integer value, but the setting stores
                // the format's name as a string.
                H7Ui.Ctl<ComboBox>(video, "m_ccFormats").SelectedIndex = (int)EClosedCaptionFormats.SRT;
                H7Ui.Ctl<Button>(video, "m_ctrlOk").PerformClick();
            });
            Assert.Equal(EFenbeRixFormats.WMV, settings.VideoFormat);
            Assert.Equal("Windows Media Video 8 for Local Area Network (384 Kbps)", settings.SelectedWMVProfile);
            Assert.True(settings.IncludeClosedCaptions);
            Assert.Equal(EClosedCaptionFormats.SRT.ToString(), settings.ClosedCaptionFormat);
        }

        [Fact]
        public void AddFilesSettings_RefuseAnEmptyCustomDelimiter_OkWritesSplitPdfAndBates()
        {
            COCRegisterSettings settings = new COCRegisterSettings();
            settings.SplitMode = EOCRegisterSplitModes.Space;
            settings.PdfSplitterColors = EPdfSplitterColors.RGB;
            settings.FilenamesAreBates = false;
            CFRegisterSettings form = new CFRegisterSettings();
            form.RegisterSettings = settings;
            int iBoxes = 0;

            DialogResult result = H7Ui.Modal(form, () =>
            {
                ComboBox splitters = H7Ui.Ctl<ComboBox>(form, "m_ctrlSplitters");
                // The splitter list holds the enum names as strings, so a mode is selected by its
                // ToString text.
                Assert.Equal(Enum.GetNames(typeof(EOCRegisterSplitModes)), splitters.Items.Cast<string>());
                splitters.SelectedItem = EOCRegisterSplitModes.Custom.ToString();
                TextBox custom = H7Ui.Ctl<TextBox>(form, "m_ctrlCustomSplitter");
                Assert.True(custom.Enabled);
                custom.Text = "";
                // Custom mode with an empty splitter must be refused with one message box. The
                // form stays open and SplitMode is still Space, so settings are written only on an
                // accepted OK.
                iBoxes = H7Ui.DismissMessageBoxes(() => H7Ui.Ctl<Button>(form, "m_ctrlOk").PerformClick());
                Assert.True(form.Visible);
                Assert.Equal(EOCRegisterSplitModes.Space, settings.SplitMode);

                custom.Text = "_";
                ComboBox colours = H7Ui.Ctl<ComboBox>(form, "m_ctrlPdfPageFormats");
                // The colour entry is found by its display text, and the test expects it to be
                // stored as Monochrome.
                colours.SelectedItem = colours.Items.Cast<object>().Single(o => o.ToString() == "Black & White");
                H7Ui.Ctl<CheckBox>(form, "filenamesAreBatesCheck").Checked = true;
                CheckBox warn = H7Ui.Ctl<CheckBox>(form, "warnOnDupeBatesCheck");
                // The duplicate warning is expected to be enabled once filenames are marked as
                // Bates numbers.
                Assert.True(warn.Enabled);
                warn.Checked = true;
                H7Ui.Ctl<Button>(form, "m_ctrlOk").PerformClick();
            });

            Assert.Equal(1, iBoxes);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(EOCRegisterSplitModes.Custom, settings.SplitMode);
            Assert.Equal("_", settings.CustomSplitter);
            Assert.Equal(EPdfSplitterColors.Monochrome, settings.PdfSplitterColors);
            Assert.True(settings.FilenamesAreBates && settings.WarnOnDupeBates);
        }

        [Fact]
        public void RegistrationStatus_ShowsProgressErrorsAndConflicts_SavesTheErrorsWithoutClosing_AndClosesWithOK()
        {
            // The test expects the saved errors at this fixed path in the current directory.
            // Deleting it first keeps a file from an earlier run from meeting the assertion.
            string strSaved = Path.Combine(Environment.CurrentDirectory, "_oblaro_registration_errors.txt");
            File.Delete(strSaved);
            CFRegisterStatus form = new CFRegisterStatus("OblaRo File Registration");

            DialogResult result = H7Ui.Modal(form, () =>
            {
                form.TotalRequested = 4;
                form.TotalComplete = 1;
                // Progress is complete over requested as a percentage: 1 of 4 gives 25.
                Assert.Equal(25, H7Ui.Ctl<Infragistics.Win.UltraWinProgressBar.UltraProgressBar>(form, "m_ctrlRegisterProgress").Value);
                form.OnError(this, new COCSysEventArgs("Unable to read exhibit 12.pdf"));
                form.OnMediaIDConflict("EX12", "EX12_1");
                // Each label carries its count, in singular form when the count is one.
                Assert.Equal("1 error:", H7Ui.Ctl<Label>(form, "m_ctrlErrorsLabel").Text);
                Assert.Equal("1 Media ID Conflict:", H7Ui.Ctl<Label>(form, "m_ctrlIDConflictsLabel").Text);

                // Setting Finished must not close the form. It relabels the close button as "&OK".
                form.Finished = true;
                Assert.True(form.Visible);
                Assert.Equal("&OK", H7Ui.Ctl<Button>(form, "m_ctrlClose").Text);
                H7Ui.Ctl<Button>(form, "m_ctrlSaveErrors").PerformClick();
                // Saving the errors leaves DialogResult at None, so the dialog stays open.
                Assert.Equal(DialogResult.None, form.DialogResult);
                H7Ui.Ctl<Button>(form, "m_ctrlClose").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("Unable to read exhibit 12.pdf", File.ReadAllText(strSaved));
        }

        [Fact]
        public void StartupMessage_ShowsTheNotification_AndReportsTheReadConfirmation()
        {
            string strPage = Path.Combine(H7Ui.TempDir(), "notice.html");
            File.WriteAllText(strPage, "<html><body>Please read.</body></html>");
            COCNotification notice = new COCNotification();
            notice.Title = "Service notice";
            // The content is passed as an absolute file URI, with ContentType set to match.
            notice.Content = new Uri(strPage).AbsoluteUri;
            notice.ContentType = "uriAbsolute";
            notice.IsRequiredReading = true;
            CFStartupMessage form = new CFStartupMessage();
            form.Message = notice;

            H7Ui.Modal(form, () =>
            {
                Assert.Equal("Service notice", form.Text);
                Button ok = H7Ui.Ctl<Button>(form, "m_ctrlOK");
                CheckBox read = H7Ui.Ctl<CheckBox>(form, "m_cbIHaveReadIt");
                // With IsRequiredReading set, OK stays disabled until the confirmation box is
                // ticked.
                Assert.False(ok.Enabled);
                Assert.True(read.Visible && read.Enabled);
                read.Checked = true;
                Assert.True(ok.Enabled);
                ok.PerformClick();
            });

            // Ticking the confirmation is reported back to the caller as DoNotShowAgain.
            Assert.True(form.DoNotShowAgain);
        }

        [Fact]
        public void WaveformViewer_LoadsAWav_AndMovesItsMarkers()
        {
            string strWav = Path.Combine(H7Ui.TempDir(), "tone.wav");
            // Generates a known tone: 4 seconds, mono 16-bit PCM at 8000 samples a second. The
            // dialog should then show a rate of 8000 and a maximum time of about 4.
            H7Ui.Ffmpeg("-f lavfi -i sine=frequency=440:duration=4:sample_rate=8000 -ac 1 -c:a pcm_s16le \"" + strWav + "\"");
            CFWaveformViewer form = new CFWaveformViewer();

            H7Ui.Modal(form, () =>
            {
                H7Ui.Ctl<TextBox>(form, "m_ctrlFileSpec").Text = strWav;
                H7Ui.Ctl<Button>(form, "m_ctrlLoad").PerformClick();
                Assert.Equal("8000", H7Ui.Ctl<Label>(form, "m_ctrlSamplesPerSecond").Text);
                // The last argument is a precision in decimal places, so 4.0 is compared after
                // rounding both values to one place.
                Assert.Equal(4.0, Convert.ToDouble(H7Ui.Ctl<TextBox>(form, "m_ctrlMaxTime").Text), 1);
                H7Ui.Ctl<Button>(form, "m_ctrlSetRange").PerformClick();

                // Done after SetRange. The test expects track bar positions to map one-to-one onto
                // marker seconds: 1 gives 1.0, and 3 gives 3.0 and a stop label of "3".
                H7Ui.Ctl<TrackBar>(form, "m_ctrlStartPositionBar").Value = 1;
                H7Ui.Ctl<TrackBar>(form, "m_ctrlStopPositionBar").Value = 3;
                RENLAREL.OblaRo.Controls.COCWaveformCtrl waveform = H7Ui.Ctl<RENLAREL.OblaRo.Controls.COCWaveformCtrl>(form, "m_ctrlWaveformViewer");
                Assert.Equal(1.0, waveform.StartMarkerPosition, 3);
                Assert.Equal(3.0, waveform.StopMarkerPosition, 3);
                Assert.Equal("3", H7Ui.Ctl<Label>(form, "m_ctrlStopPosition").Text);
            });
        }
    }
}
