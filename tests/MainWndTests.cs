// Tests of the main window (app/CMainWnd), the host of the views: a case made, closed and opened
// again from the command line; a folder of images, a three-page PDF and a short video registered
// as the case tree sends a dropped folder, then a record deleted and the views told; and a folder
// without a case on the command line, reported in the errors pane rather than thrown; one file
// dropped from the file explorer on the documents tree, registered; a
// designation shown in the video editor, its extents and a new link saved through the window;
// Optimize Page(s) Now on two page PDFs, and Document Cleanup's deskew on a page scanned askew; a
// presentation renamed in place in the media bar; two pages printed through the print dialog;
// the case preferences F2 opens, saved or cancelled; and the exhibit list the File menu exports.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENLAREL.OblaRo;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Views;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// Each test builds a window on a case under its own temporary folder, drives it as its views
    /// or controls would, and checks the records, views, files or errors that result; Dispose
    /// closes whatever window is still open.
    /// </summary>
    public class MainWndTests : IDisposable
    {
        /// <summary>
        /// A fresh Guid makes each test instance's folder unique, and xUnit makes a new instance
        /// for every fact, so no two tests share cases or media.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "oblaro_main_" + Guid.NewGuid().ToString("N"));
        private CMainWnd m_wnd = null;

        public MainWndTests()
        {
            Directory.CreateDirectory(m_strFolder);
        }

        public void Dispose()
        {
            // The window is closed before its folder is deleted, since the case files live under
            // that folder.
            CloseWnd();
            // Any failure to delete the folder is ignored so that it does not fail the test.
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        private CMainWnd ShowWnd(string strCaseFolder)
        {
            // The window gets settings of its own, with the last case not loaded, so the only case
            // it opens is the one named by the argument.
            COCAppSettings appSettings = new COCAppSettings();

            appSettings.ApplicationFolder = COCHelper.GetApplicationFolder();
            appSettings.LoadLastCase = false;
            // An empty folder means no case is opened; a folder without a case is reported in
            // Errors rather than thrown, as OpenCase_FolderWithoutCase_IsReported shows.
            m_wnd = new CMainWnd(appSettings, strCaseFolder);
            m_wnd.Show();
            // DoEvents lets the messages queued by Show run before the test goes on.
            Application.DoEvents();
            return m_wnd;
        }

        private void CloseWnd()
        {
            // The field is cleared after disposal, so calling this twice, from a test and then
            // from Dispose, closes the window only once.
            if (m_wnd != null)
            {
                m_wnd.Close();
                m_wnd.Dispose();
                m_wnd = null;
            }
        }

        [Fact]
        public void NewCase_CloseAndOpen_ThenOpensFromTheCommandLine()
        {
            string strCase = Path.Combine(m_strFolder, "Case");
            CMainWnd wnd = ShowWnd("");

            // CreateCase hands the new database to the views; the media bar holds the very same
            // object.
            Assert.True(wnd.CreateCase(strCase, "Brief"));
            Assert.Same(wnd.CaseDatabase, wnd.GetView(EOCAppViews.MediaBar).Database);
            Assert.True(wnd.CloseCase());
            // Closing the case clears the database from the views again.
            Assert.Null(wnd.GetView(EOCAppViews.MediaBar).Database);
            Assert.True(wnd.OpenCase(strCase));
            // The window is closed and a new one made, so the second part only sees what was saved
            // to disk.
            CloseWnd();

            // Passing the case folder as the command-line argument opens it at start, and the
            // brief name given at creation comes back from the file.
            wnd = ShowWnd(strCase);
            Assert.NotNull(wnd.CaseDatabase.CxL1Records);
            Assert.Equal("Brief", wnd.CaseDatabase.BriefName);
            Assert.Same(wnd.CaseDatabase, wnd.GetView(EOCAppViews.Notebooks1).Database);
        }

        [Fact]
        public void OpenCase_FolderWithoutCase_IsReported()
        {
            CMainWnd wnd = ShowWnd(m_strFolder);

            // Even without a case the window has a database object, but its level 1 records stay
            // null and exactly one error is recorded.
            Assert.Null(wnd.CaseDatabase.CxL1Records);
            Assert.Equal(1, wnd.Errors.Count);
        }

        [Fact]
        public void RegisterFolder_MediaBarShowsIt_AndDeleteTellsTheViews()
        {
            string strMedia = Path.Combine(m_strFolder, "Media");
            CMainWnd wnd = ShowWnd("");
            CVMediaBar mediaBar = (CVMediaBar)wnd.GetView(EOCAppViews.MediaBar);
            COCSourceFolder sourceFolder = null;
            COCCommandArgs Args = null;
            COCObject deleteObject = null;
            CCxL1Record cxDeleted = null;
            int iNodes = 0;

            // MakeMedia writes two images, a three-page PDF and a one-second clip into Media.
            MakeMedia(strMedia);
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));

            // As the case tree sends a dropped folder
            sourceFolder = new COCSourceFolder(m_strFolder);
            sourceFolder.SubFolders.Add(new COCSourceFolder(strMedia));
            sourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            // The arguments name the command, the view sending it and its object; Successful is
            // read back after the window has handled it.
            Args = new COCCommandArgs(EOCCommands.RegisterFiles, (int)EOCAppViews.MediaBar, new COCObject(), null);
            Args.Objects[0].SourceFolder = sourceFolder;
            wnd.OnOCCommand(mediaBar, Args);

            Assert.True(Args.Successful);
            // At least three level 1 records are required from the Media folder's files.
            Assert.True(wnd.CaseDatabase.CxL1Records.Count >= 3);
            // The node count is kept so the deletion below can be checked against it.
            iNodes = mediaBar.GetSelectedGroupTree(false).TreeCtrl.Nodes.Count;
            Assert.True(iNodes > 0);

            // As the case tree sends it, for a record of the documents tree
            foreach (CCxL1Record cxL1 in wnd.CaseDatabase.CxL1Records)
            {
                // If more than one document record exists, the last one found is the one deleted.
                if (cxL1.MediaType == EOCMediaTypes.Document)
                    cxDeleted = cxL1;
            }
            deleteObject = new COCObject();
            deleteObject.MediaType = cxDeleted.MediaType;
            deleteObject.SubObjects.Add(new COCObject(cxDeleted));
            Args = new COCCommandArgs(EOCCommands.Delete, (int)EOCAppViews.MediaBar, deleteObject, new COCCommandParameters());
            // The delete mode asks for the record to be removed from the database, not just from a
            // view.
            Args.Parameters.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromDatabase);
            wnd.OnOCCommand(mediaBar, Args);

            Assert.True(Args.Successful);
            Assert.False(wnd.CaseDatabase.CxL1Records.Contains(cxDeleted));
            // Fewer nodes than before shows the media bar's tree was told of the deletion.
            Assert.True(mediaBar.GetSelectedGroupTree(false).TreeCtrl.Nodes.Count < iNodes);
        }

        [Fact]
        public void FileDroppedOnTheDocumentsTree_IsRegistered()
        {
            string strDrop = Path.Combine(m_strFolder, "Drop");
            CMainWnd wnd = ShowWnd("");
            Control tree = ((CVMediaBar)wnd.GetView(EOCAppViews.MediaBar)).GetSelectedGroupTree(false).TreeCtrl;
            DragEventArgs e = null;

            Directory.CreateDirectory(strDrop);
            using (Bitmap bitmap = new Bitmap(64, 48))
                bitmap.Save(Path.Combine(strDrop, "exhibit9.png"), System.Drawing.Imaging.ImageFormat.Png);
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            // With ShowOnDrop off the drop is expected to register at once, which the record and
            // node counts below check.
            wnd.CaseDatabase.RegisterSettings.ShowOnDrop = false;

            // What the file explorer's list hands on when one file is dragged out of it
            e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { Path.Combine(strDrop, "exhibit9.png") }),
                0, 10, 10, DragDropEffects.Copy | DragDropEffects.Link, DragDropEffects.None);
            // OnDragEnter and OnDragDrop are protected on Control, so they are called through
            // reflection, in the order a real drag sends them, with the same event arguments.
            foreach (string strEvent in new string[] { "OnDragEnter", "OnDragDrop" })
                typeof(Control).GetMethod(strEvent, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tree, new object[] { e });

            Assert.Equal(0, wnd.Errors.Count);
            // Exactly one record and one tree node show the single file was registered once.
            Assert.Equal(1, wnd.CaseDatabase.CxL1Records.Count);
            Assert.Equal(1, ((TreeView)tree).Nodes.Count);
        }

        [Fact]
        public void VideoEditor_EditsADesignationsExtentsAndLinks_AndSavesThem()
        {
            string strDepo = Path.Combine(m_strFolder, "Depo");
            string strCase = Path.Combine(m_strFolder, "Case");
            CMainWnd wnd = ShowWnd("");
            CVVideoEditor editor = (CVVideoEditor)wnd.GetView(EOCAppViews.VideoEditor);
            System.Text.StringBuilder xml = new System.Text.StringBuilder();
            COCSourceFolder sourceFolder = null;
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCXmlDesignations xmlDesignations = new COCXmlDesignations();
            COCObject ocObject = null;
            COCObject ocSource = new COCObject();
            CCxL1Record cxDepo = null, cxPresentation = null;
            CCxL3Record cxDesignation = null;
            COCXmlDesignation xmlDesignation = null;
            System.Reflection.BindingFlags eFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

            // A deposition (pages 1-2, 25 lines) synched to a two-second video, registered
            Directory.CreateDirectory(strDepo);
            // ffmpeg's lavfi test source makes a two-second 160x120 clip at 10 frames a second;
            // WaitForExit makes sure the file exists before registration.
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -f lavfi -i testsrc=duration=2:size=160x120:rate=10 -pix_fmt yuv420p \"" + Path.Combine(strDepo, "depo.mp4") + "\"") { UseShellExecute = false }))
                ffmpeg.WaitForExit();
            xml.AppendFormat("<?xml version=\"1.0\"?><oblaRo><deposition mediaId=\"DOE_J\" depoLastName=\"Doe\" depoFirstName=\"Jane\" date=\"2020-01-02\" linesPerPage=\"25\"><depoVideo ID=\"1\" filename=\"depo.mp4\" startTime=\"0\" stopTime=\"2\" firstPGLN=\"{0}\" lastPGLN=\"{1}\">", COCHelper.GetPGLN(1, 1), COCHelper.GetPGLN(2, 25));
            // Fifty lines fill two pages of 25: for i = 26, page is 1 + 26/25 = 2 and line is 1 +
            // 26%25 = 2; each line lasts 0.04 s, so i = 49 runs from 1.96 to 2.0, the end of the
            // clip.
            for (int i = 0; i < 50; i++)
                xml.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<depoLine page=\"{0}\" line=\"{1}\" pgLN=\"{2}\" text=\"Line {0}:{1}\" videoID=\"1\" videoStart=\"{3}\" videoStop=\"{4}\"/>",
                    1 + i / 25, 1 + i % 25, COCHelper.GetPGLN(1 + i / 25, 1 + i % 25), i * 0.04, (i + 1) * 0.04);
            File.WriteAllText(Path.Combine(strDepo, "doe.xml"), xml.Append("</depoVideo></deposition></oblaRo>").ToString());
            Assert.True(wnd.CreateCase(strCase, ""));
            // Both the video and the XML are registered together, and the deposition record is
            // found by its media type afterwards.
            sourceFolder = new COCSourceFolder(Directory.GetFiles(strDepo));
            sourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            ocObject = new COCObject();
            ocObject.SourceFolder = sourceFolder;
            Assert.True(Fire(wnd, EOCCommands.RegisterFiles, ocObject, null));
            foreach (CCxL1Record cxL1 in wnd.CaseDatabase.CxL1Records)
                if (cxL1.MediaType == EOCMediaTypes.Deposition)
                    cxDepo = cxL1;

            // Designation 1:3 to 1:10, played by a new presentation, added as the views add them
            cxDepo.Fill();
            Assert.True(wnd.CaseDatabase.GetXmlDeposition(cxDepo, true, true).CreateDesignations(xmlDesignations, COCHelper.GetPGLN(1, 3), COCHelper.GetPGLN(1, 10), (int)wnd.CaseDatabase.CxHighlighters[0].AutoId));
            // The designation is added under the deposition's first level 2 record; after the Add,
            // GetMediaRecord on the source object gives the new level 3 record.
            ocObject = new COCObject(cxDepo.CxL2Records[0]);
            ocSource.XmlDesignation = xmlDesignations[0];
            ocObject.SourceObjects.Add(ocSource);
            Assert.True(Fire(wnd, EOCCommands.Add, ocObject, null));
            cxDesignation = (CCxL3Record)ocSource.GetMediaRecord();
            cmdParameters.Add(EOCCommandParameters.MediaID, "RUN1");
            ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            // A presentation is added by media type with MediaID RUN1, then found again by that id
            // since the Add returns only success.
            Assert.True(Fire(wnd, EOCCommands.Add, ocObject, cmdParameters));
            foreach (CCxL1Record cxL1 in wnd.CaseDatabase.CxL1Records)
                if (cxL1.MediaId == "RUN1")
                    cxPresentation = cxL1;
            ocObject = new COCObject(cxPresentation);
            ocObject.SourceObjects.Add(new COCObject(cxDesignation));
            // Adding the designation's record as the source places it in the presentation.
            Assert.True(Fire(wnd, EOCCommands.Add, ocObject, null));

            // Activate its scene; once its pane shows, the video editor holds the designation
            Fire(wnd, EOCCommands.Activate, new COCObject(cxPresentation.CxL2Records[0]), null);
            ((TabControl)editor.Parent.Parent).SelectedTab = (TabPage)editor.Parent;
            Application.DoEvents();
            // The designation the editor holds is read from its private field, and its last
            // page-line must be the 1:10 it was made with.
            xmlDesignation = (COCXmlDesignation)typeof(CVVideoEditor).GetField("m_xmlDesignation", eFlags).GetValue(editor);
            Assert.Equal(COCHelper.GetPGLN(1, 10), xmlDesignation.LastPGLN);

            // The links bar's Add Link, then a new stop saved as the player's save sends it
            object ctrlLinks = typeof(CVVideoEditor).GetField("m_ctrlLinks", eFlags).GetValue(editor);
            // OnCmdAddLink is invoked on the links control as its Add Link button would.
            ctrlLinks.GetType().GetMethod("OnCmdAddLink", eFlags).Invoke(ctrlLinks, null);
            xmlDesignation.StopTime = 0.3;
            object ctrlTuner = typeof(CVVideoEditor).GetField("m_ctrlTuner", eFlags).GetValue(editor);
            // FireSaveChanges is given the designation with its new stop time and a null second
            // argument.
            ctrlTuner.GetType().GetMethod("FireSaveChanges", eFlags).Invoke(ctrlTuner, new object[] { xmlDesignation, null });

            // Both are in the case after it is opened again
            Assert.True(wnd.CloseCase());
            Assert.True(wnd.OpenCase(strCase));
            // After reopening, the old record objects belong to the closed database, so the
            // designation is fetched again by its unique id.
            cxDesignation = (CCxL3Record)wnd.CaseDatabase.GetCaseRecord(cxDesignation.GetUniqueId(), false);
            // The stop time is compared to three decimal places.
            Assert.Equal(0.3, cxDesignation.StopTime, 3);
            cxDesignation.Fill();
            // Filling the designation loads its level 4 records; the one there is the link added
            // above.
            Assert.Equal(1, cxDesignation.CxL4Records.Count);
            Assert.Equal(0, wnd.Errors.Count);
        }

        [Fact]
        public void OptimizePages_TwoPdfPagesBecomeImages_AfterReopeningToo()
        {
            string strMedia = Path.Combine(m_strFolder, "Media");
            string strCase = Path.Combine(m_strFolder, "Case");
            CMainWnd wnd = ShowWnd("");
            COCObject ocObject = new COCObject();
            COCObjects ocPages = new COCObjects();
            CCxL1Record cxDocument = null;
            COCCommandArgs Args = null;
            int iPage = 0;

            // The three-page PDF split into page PDFs at registration, as the register settings dialog leaves it
            MakeMedia(strMedia);
            Assert.True(wnd.CreateCase(strCase, ""));
            // With rasterizing off, the splitter keeps each page as a PDF, so the optimization
            // below has PDF pages to turn into images.
            wnd.CaseDatabase.RegisterSettings.PdfSplitterRasterize = false;
            ocObject.SourceFolder = new COCSourceFolder(new string[] { Path.Combine(strMedia, "pages.pdf") });
            ocObject.SourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            Assert.True(Fire(wnd, EOCCommands.RegisterFiles, ocObject, null));
            // Only the PDF was registered, so the first level 1 record is its document.
            cxDocument = wnd.CaseDatabase.CxL1Records[0];
            cxDocument.Fill();

            // As the case tree sends Optimize Page(s) Now for pages 1 and 2
            ocPages.Add(new COCObject(cxDocument.CxL2Records[0]));
            ocPages.Add(new COCObject(cxDocument.CxL2Records[1]));
            Args = new COCCommandArgs(EOCCommands.OptimizePageNow, (int)EOCAppViews.MediaBar, ocPages, null);
            // Pages 1 and 2 are sent; page 3 is left as it was.
            wnd.OnOCCommand(wnd.GetView(EOCAppViews.MediaBar), Args);
            Assert.True(Args.Successful);

            // The register settings' format (TIF), kept in the records and on disk, the page PDFs gone
            Assert.True(wnd.CloseCase());
            Assert.True(wnd.OpenCase(strCase));
            cxDocument = wnd.CaseDatabase.CxL1Records[0];
            cxDocument.Fill();
            foreach (CCxL2Record cxPage in cxDocument.CxL2Records)
            {
                // GetFileSpec gives a path with backslashes; they are replaced with the platform's
                // separator so File.Exists works where that is '/'.
                string strFile = wnd.CaseDatabase.GetFileSpec(cxPage).Replace('\\', Path.DirectorySeparatorChar);
                // iPage counts pages from 0: pages 0 and 1 must now be .tif, page 2 still .pdf.
                Assert.Equal(iPage++ < 2 ? ".tif" : ".pdf", Path.GetExtension(strFile));
                Assert.True(File.Exists(strFile));
                // A page's IsPDF flag must agree with whether a PDF sits beside its file, so the
                // optimized pages must have lost theirs.
                Assert.Equal(cxPage.IsPDF, File.Exists(Path.ChangeExtension(strFile, ".pdf")));
            }
            // After optimizing, the document's own file name follows its first page.
            Assert.Equal(cxDocument.CxL2Records[0].Filename, cxDocument.Filename);
            Assert.Equal(0, wnd.Errors.Count);
        }

        [Fact]
        public void DocumentCleanupDeskew_StraightensAPageScannedThreeDegreesAskew()
        {
            string strScan = Path.Combine(m_strFolder, "scan.png");
            CMainWnd wnd = ShowWnd("");
            COCObject ocObject = new COCObject();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            // The helper runs ImageMagick's convert with the given arguments and returns what it
            // writes to standard output.
            Func<string, string> convert = delegate(string strArgs)
            {
                using (Process process = Process.Start(new ProcessStartInfo("convert", strArgs) { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    string strOutput = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return strOutput;
                }
            };

            // Lines of a page turned 3 degrees clockwise, as scanned askew, registered
            convert("-size 600x400 xc:white -fill black -draw \"rectangle 50,60 550,66 rectangle 50,120 500,126 rectangle 50,180 530,186 rectangle 50,240 450,246\" -background white -rotate 3 \"" + strScan + "\"");
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            ocObject.SourceFolder = new COCSourceFolder(new string[] { strScan });
            ocObject.SourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            Assert.True(Fire(wnd, EOCCommands.RegisterFiles, ocObject, null));

            // As the case tree's Document Cleanup > Deskew sends it for the document
            cmdParameters.Add(EOCCommandParameters.Actions, (long)EOCScrubberActions.Deskew);
            // The result of the scrubber command is not asserted; the check is on the page file it
            // leaves.
            Fire(wnd, EOCCommands.Scrubber, new COCObject(wnd.CaseDatabase.CxL1Records[0]), cmdParameters);

            strScan = wnd.CaseDatabase.GetFileSpec(wnd.CaseDatabase.CxL1Records[0].CxL2Records[0]).Replace('\\', Path.DirectorySeparatorChar);
            // convert's info output prints the deskew angle it measures; a page turned 3 degrees
            // must now measure within 0.3 degrees of level.
            Assert.InRange(double.Parse(convert("\"" + strScan + "\" -deskew 40% -format %[deskew:angle] info:"), System.Globalization.CultureInfo.InvariantCulture), -0.3, 0.3);
            Assert.Equal(0, wnd.Errors.Count);
        }

        [Fact]
        public void MediaBar_PresentationRenamedInPlace_ShowsTheCaptionOfItsTree()
        {
            CMainWnd wnd = ShowWnd("");
            CVMediaBar mediaBar = (CVMediaBar)wnd.GetView(EOCAppViews.MediaBar);
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject ocObject = new COCObject();
            CCxL1Record cxPresentation = null;

            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            cmdParameters.Add(EOCCommandParameters.MediaID, "PRES1");
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            Assert.True(Fire(wnd, EOCCommands.Add, ocObject, cmdParameters));
            foreach (CCxL1Record cxL1 in wnd.CaseDatabase.CxL1Records)
                if (cxL1.MediaId == "PRES1")
                    cxPresentation = cxL1;
            // Selecting the presentation makes its node the tree's selected node, which the loop
            // below edits.
            Assert.True(mediaBar.Select(new COCObject(cxPresentation), false, true));
            RENLAREL.OblaRo.Controls.COCCaseTreeCtrl tree = mediaBar.GetSelectedGroupTree(false).TreeCtrl;

            // A name typed in place, then cleared: saved, and the node keeps the caption its L1 text mode gives
            foreach (string strName in new string[] { "Opening", "" })
            {
                // SetSelection with true puts the selected node into edit mode, which leaves
                // exactly one TextBox among the tree's controls.
                Assert.True(tree.SetSelection((RENLAREL.OblaRo.Base.Controls.COCBaseTreeNode)tree.SelectedNode, true));
                System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<TextBox>(tree.Controls)).Text = strName;
                // Leaving edit mode commits the typed text as the record's name, even when it is
                // empty.
                tree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.ExitEditMode, false, false);
                Assert.Equal(strName, cxPresentation.Name);
                // The node's caption stays the record's barcode-mode text rather than the typed
                // name.
                Assert.Equal(cxPresentation.GetText(EOCTextModes.Barcode), tree.SelectedNode.Text);
            }
        }

        [Fact]
        public void PrintDialog_TwoPagesWithEveryField_PrintsTheFieldsOfTheTemplate()
        {
            // A random suffix gives the page folder a name of its own under the case folder.
            string strMedia = Path.Combine(m_strFolder, "Prn" + Guid.NewGuid().ToString("N").Substring(0, 8));
            CMainWnd wnd = ShowWnd("");
            COCObject ocObject = new COCObject();
            // The dialog gets its own settings object, so the window's printer settings are left
            // as they were.
            COCAppSettings appSettings = new COCAppSettings();
            COCObjects selections = new COCObjects();
            CCxL1Record cxDocument = null;
            string[] astrFiles = null;

            Directory.CreateDirectory(strMedia);
            for (int i = 1; i <= 2; i++)
                using (Bitmap bitmap = new Bitmap(64, 48))
                    bitmap.Save(Path.Combine(strMedia, "page" + i + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            ocObject.SourceFolder = new COCSourceFolder(m_strFolder);
            ocObject.SourceFolder.SubFolders.Add(new COCSourceFolder(strMedia));
            ocObject.SourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            Assert.True(Fire(wnd, EOCCommands.RegisterFiles, ocObject, null));
            cxDocument = wnd.CaseDatabase.CxL1Records[0];
            cxDocument.Fill();

            // Both pages, the five field options and slip sheets on, the dialog opened as the main window opens it
            appSettings.ApplicationFolder = COCHelper.GetApplicationFolder();
            // 0x1F sets the five lowest bits, one for each field option; the printed line below
            // shows five fields.
            appSettings.PrinterSettings.Fields = 0x1F;
            appSettings.PrinterSettings.SlipSheets = true;
            foreach (CCxL2Record cxPage in cxDocument.CxL2Records)
                selections.Add(new COCObject(cxPage));
            using (CFPrinter cfPrinter = new CFPrinter())
            {
                cfPrinter.AppSettings = appSettings;
                cfPrinter.CaseDatabase = wnd.CaseDatabase;
                cfPrinter.UserSelections = selections;
                // Initialize must succeed before the dialog is shown.
                Assert.True(cfPrinter.Initialize());
                cfPrinter.Show();
                ((Button)typeof(CFPrinter).GetField("m_ctrlPrint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(cfPrinter)).PerformClick();
                Assert.Equal(DialogResult.OK, cfPrinter.DialogResult);
            }

            // One job, named after the document; each page with the fields, then its slip sheet
            astrFiles = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "OblaRo_Printer"), cxDocument.MediaId + "_*.txt");
            string[] astrLines = File.ReadAllLines(Assert.Single(astrFiles));
            // The job file is removed once read, so a later run finds only its own job.
            File.Delete(astrFiles[0]);
            Assert.StartsWith("JOB\t" + cxDocument.MediaId + "\t", astrLines[0]);
            // Five lines: the JOB header, then for each of two pages its fields line and its slip
            // sheet.
            Assert.Equal(5, astrLines.Length);
            for (int i = 0; i < 2; i++)
            {
                string strBarcode = cxDocument.CxL2Records[i].GetBarcode();
                // For the first page i is 0, so the line shows Page Number: 1 of 2 and File:
                // page1.png; the barcode graphic wraps the barcode in asterisks.
                Assert.Equal(string.Format("Name: \tBarcode: {0}\tBarcode Graphic: *{0}*\tPage Number: {1} of 2\tSource Barcode: \tFile: page{1}.png", strBarcode, i + 1), astrLines[1 + 2 * i]);
                Assert.Equal("SLIP SHEET\t" + strBarcode, astrLines[2 + 2 * i]);
            }
        }

        [Fact]
        public void F2_EditsTheCaseSettings_OkSavesAndTheViewsReload_CancelKeepsTheFile()
        {
            CMainWnd wnd = ShowWnd("");
            // The window's private keyboard hook is fetched so a key can be fed to its
            // PreFilterMessage directly.
            IMessageFilter keyboardHook = (IMessageFilter)typeof(CMainWnd).GetField("m_keyboardHook", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wnd);
            // 0x0100 is the Windows key-down message, with F2 as the key code and no window
            // handle.
            Message msg = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)Keys.F2, IntPtr.Zero);
            string strSettings = null, strSaved = null;

            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            // The settings file's path is kept to read it after each answer.
            strSettings = wnd.CaseDatabase.CaseSettings.XmlFileSpec;
            foreach (string strAnswer in new string[] { "OK", "Cancel" })
            {
                // F2 in the tabs, as the keyboard hook sees it; the editor's pause value changed, then OK or Cancel
                wnd.GetView(EOCAppViews.VideoEditor).Parent.Parent.Focus();
                using (Timer timer = AnswerDialogs((form, aControls) =>
                {
                    // In the grid, the row whose second cell names pauseIndicatorSecs has its
                    // third cell set: 7 for OK, 99 for Cancel.
                    aControls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single(r => "pauseIndicatorSecs".Equals(r.Cells[1].Value)).Cells[2].Value = strAnswer == "OK" ? "7" : "99";
                    aControls.OfType<Button>().Single(b => b.Text == strAnswer).PerformClick();
                }))
                    Assert.True(keyboardHook.PreFilterMessage(ref msg));
                if (strAnswer == "OK")
                    strSaved = File.ReadAllText(strSettings);
            }

            Assert.Contains("<pauseIndicatorSecs Value=\"7\" />", strSaved);
            // After Cancel the file must still lack the 99 typed into the grid.
            Assert.DoesNotContain("\"99\"", File.ReadAllText(strSettings));
            Assert.Equal(7, wnd.CaseDatabase.CaseSettings.PauseIndicatorSeconds);
            // The case tree's private value must hold the 7 saved, showing the views reloaded the
            // settings.
            Assert.Equal(7.0, typeof(CVCaseTree).GetField("m_dPauseIndicatorSeconds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wnd.GetView(EOCAppViews.Notebooks1)));
        }

        [Fact]
        public void ExportExhibitListMenu_WritesTheCasesDocumentsAndVideos()
        {
            string strMedia = Path.Combine(m_strFolder, "Media");
            string strList = Path.Combine(m_strFolder, "exhibits.txt");
            CMainWnd wnd = ShowWnd("");
            COCObject ocObject = new COCObject();

            MakeMedia(strMedia);
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));
            // All of MakeMedia's files are registered from the file list directly.
            ocObject.SourceFolder = new COCSourceFolder(Directory.GetFiles(strMedia));
            ocObject.SourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            Assert.True(Fire(wnd, EOCCommands.RegisterFiles, ocObject, null));

            // The File menu's item; its settings dialog OK, the file named in the save dialog
            using (Timer timer = AnswerDialogs((form, aControls) =>
            {
                // The first visible button whose text, without ampersands, is OK, or whose text is
                // Save, decides which dialog is up: the settings dialog or the save dialog.
                Button button = aControls.OfType<Button>().First(b => b.Visible && (b.Text.Replace("&", "") == "OK" || b.Text == "Save"));
                if (button.Text == "Save")
                    aControls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = strList;
                button.PerformClick();
            }))
                ((ToolStripMenuItem)wnd.MainMenuStrip.Items[0]).DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.StartsWith("Export Exhi")).PerformClick();

            // Carriage returns are removed first, so the check does not depend on line endings.
            Assert.Equal("[Documents]\nMEDIA_DOCUMENT\t\nPAGES\t\n\n[Video]\nMEDIA_AUDIOVISUAL\t\n\n", File.ReadAllText(strList).Replace("\r", ""));
            Assert.Equal(0, wnd.Errors.Count);
        }

        /// <summary>Answers each modal dialog once it shows, from the message queue.</summary>
        private static Timer AnswerDialogs(Action<Form, Control[]> answer)
        {
            // A Windows Forms timer ticks on the UI thread, and it keeps ticking while a modal
            // dialog runs its own message loop.
            Timer timer = new Timer();
            Dictionary<Form, int> aSeen = new Dictionary<Form, int>();

            timer.Interval = 200;
            timer.Tick += (O, Args) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                {
                    // Each visible modal form is counted once per tick; it is answered at its
                    // second tick, after it has been showing for at least one 200 ms interval, and
                    // never again since the count only passes 2 once.
                    aSeen[form] = aSeen.ContainsKey(form) ? aSeen[form] + 1 : 1;
                    if (aSeen[form] == 2)
                        form.BeginInvoke((MethodInvoker)delegate { answer(form, AllControls(form).ToArray()); });
                }
            };
            timer.Start();
            // The caller disposes the timer when its call returns, which stops the answering.
            return timer;
        }

        /// <summary>
        /// Controls are yielded depth first, each parent before its children, so nested controls in
        /// panels and groups are included.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                    yield return child;
            }
        }

        private bool Fire(CMainWnd wnd, EOCCommands eCommand, COCObject ocObject, COCCommandParameters cmdParameters)
        {
            // Every command is sent as if from the media bar, the same way the tests above build
            // their arguments by hand.
            COCCommandArgs Args = new COCCommandArgs(eCommand, (int)EOCAppViews.MediaBar, ocObject, cmdParameters);
            wnd.OnOCCommand(wnd.GetView(EOCAppViews.MediaBar), Args);
            // The window sets Successful while handling the command; that flag is the result.
            return Args.Successful;
        }

        /// <summary>Two images, a three-page PDF and a one-second video.</summary>
        private static void MakeMedia(string strFolder)
        {
            Directory.CreateDirectory(strFolder);
            for (int i = 1; i <= 2; i++)
            {
                using (Bitmap bitmap = new Bitmap(64, 48))
                    bitmap.Save(Path.Combine(strFolder, "image" + i + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }

            // iTextSharp writes the PDF into the stream; Close ends the document before the stream
            // is disposed.
            using (FileStream stream = new FileStream(Path.Combine(strFolder, "pages.pdf"), FileMode.Create))
            {
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int i = 1; i <= 3; i++)
                {
                    // A new page is started before each paragraph, giving three pages, each saying
                    // its number.
                    document.NewPage();
                    document.Add(new iTextSharp.text.Paragraph("Page " + i));
                }
                document.Close();
            }

            // The same ffmpeg test source as the deposition clip, here lasting one second; the
            // wait makes sure the file is complete before it is registered.
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg",
                "-loglevel error -f lavfi -i testsrc=duration=1:size=160x120:rate=10 -pix_fmt yuv420p \"" + Path.Combine(strFolder, "clip.mp4") + "\"")
                { UseShellExecute = false }))
                ffmpeg.WaitForExit();
        }
    }
}
