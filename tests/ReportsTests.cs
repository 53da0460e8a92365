// Tests of the PDF reports (RENLAREL.OblaRo.Reports, drawn on the ceTe.BelleTor stand-in): the transcript report in its
// three styles, the presentation run report (standard and summary), and the options dialogs. Each report
// is checked by reading the PDF it wrote with poppler (pdftotext, pdftoppm).
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Reports;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// Each test builds its own case in a fresh temp folder and reads the PDFs back through
    /// command-line tools started by name, so pdftotext, pdftoppm and pdffonts must be on the path.
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Creates a case titled "Reports Test" in a "case" subfolder of a new temp folder, which
        /// is returned through strFolder so tests can put output beside it.
        /// </summary>
        private static COCCaseDatabase NewCase(out string strFolder)
        {
            strFolder = H7Ui.TempDir();
            COCCaseDatabase db = new COCCaseDatabase();
            db.AppSettings = new COCAppSettings();
            db.AppFolder = Path.GetTempPath();
            Assert.True(db.Create(Path.Combine(strFolder, "case"), "Reports Test", "tester"));
            return db;
        }

        private static object Call(object O, string strMethod, params object[] args)
        {
            // Reflection reaches the dialogs' non-public members such as Generate and
            // CreatePDFReport; a name that isn't found makes GetMethod return null and the call
            // throw, and an overloaded name throws AmbiguousMatchException.
            return O.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(O, args);
        }

        private static string Poppler(string strTool, string strArgs)
        {
            ProcessStartInfo info = new ProcessStartInfo(strTool, strArgs) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit, which avoids a deadlock
                // when the tool fills the pipe buffer before it can exit.
                string strOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // A nonzero exit code fails the test here, before any text is checked.
                Assert.Equal(0, p.ExitCode);
                return strOut;
            }
        }

        // The text of one page, or of the part of it given in points from the top-left corner
        private static string Text(string strPdf, int iPage, string strArea = "")
        {
            // -f and -l both take iPage so only that page is read, and the trailing "-" sends the
            // text to standard output; an empty area reads the whole page, while the quarter
            // checks pass "-x X -y Y -W 306 -H 396".
            return Poppler("pdftotext", string.Format("-f {0} -l {0} {1} \"{2}\" -", iPage, strArea, strPdf));
        }

        private static int Pages(string strPdf)
        {
            // The page count comes from iTextSharp rather than from the command-line tools.
            return new iTextSharp.text.pdf.PdfReader(strPdf).NumberOfPages;
        }

        // Whether the page shows a patch of the colour (as a reader sees it: the page drawn by pdftoppm)
        private static bool Shows(string strPdf, int iPage, Color color)
        {
            // The image is named after the PDF and the page; with -singlefile the tool adds only
            // ".png", which is the name the Bitmap then opens.
            string strPng = Path.ChangeExtension(strPdf, null) + "_" + iPage;
            // At 40 dpi a Letter page is about 340 by 440 pixels, small enough to scan pixel by
            // pixel.
            Poppler("pdftoppm", string.Format("-png -r 40 -singlefile -f {0} -l {0} \"{1}\" \"{2}\"", iPage, strPdf, strPng));
            using (Bitmap bmp = new Bitmap(strPng + ".png"))
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // A pixel matches when every channel is within 39 of the target: for a
                        // target of (255, 255, 0), a pixel of (230, 240, 30) matches and one of
                        // (200, 240, 30) does not. The scan stops at the first match.
                        if (Math.Abs(c.R - color.R) < 40 && Math.Abs(c.G - color.G) < 40 && Math.Abs(c.B - color.B) < 40)
                            return true;
                    }
            return false;
        }

        // A deposition of three pages of 25 lines
        private static COCXmlDeposition Deposition()
        {
            COCXmlDeposition xmlDeposition = new COCXmlDeposition();
            xmlDeposition.SetDeponentName("Smith, John");
            // Three pages of 25 lines give 75 lines, odd lines prefixed Q and even lines A; each
            // line's text names its page and line so the asserts can find it in the PDF.
            for (int iPage = 1; iPage <= 3; iPage++)
                for (int iLine = 1; iLine <= 25; iLine++)
                {
                    COCXmlDepoLine line = new COCXmlDepoLine();
                    line.SetPGLN(COCHelper.GetPGLN(iPage, iLine));
                    line.Prefix = iLine % 2 == 1 ? "Q" : "A";
                    line.Text = "Testimony on page " + iPage + " line " + iLine;
                    xmlDeposition.Transcript.Add(line);
                }
            return xmlDeposition;
        }

        // A presentation of three scenes: two pages of one exhibit and one page of another
        private static CCxL1Record Presentation(COCCaseDatabase db)
        {
            CCxL1Record cxPresentation = db.AddL1Record(EOCMediaTypes.Presentation, "PRES-1", "Opening", EOCPresentationTypes.MixedMedia);
            COCObjects sources = new COCObjects();
            foreach (string strExhibit in new[] { "EXH-1", "EXH-1", "EXH-2" })
            {
                // EXH-1 comes twice: the second pass finds the record made by the first through
                // its barcode and adds a second page to it, so the ?? creates a record only for a
                // barcode not yet in the case.
                CCxL1Record cxExhibit = (CCxL1Record)db.GetRecordFromBarcode(strExhibit, true) ?? db.AddL1Record(EOCMediaTypes.Document, strExhibit, "Exhibit");
                CCxL2Record cxPage = new CCxL2Record(cxExhibit);
                cxPage.MediaType = EOCMediaTypes.Page;
                cxPage.Filename = "page.png";
                // Numbering each page one past the exhibit's current page count gives EXH-1 pages
                // 1 and 2 and EXH-2 page 1, which the run report lists as EXH-1.2 and EXH-2.1.
                cxPage.DisplayOrder = cxPage.BarcodeId = cxExhibit.CxL2Records.Count + 1;
                Assert.True(cxExhibit.Add(cxPage));
                sources.Add(new COCObject(cxPage));
            }
            // The three pages are inserted into the presentation, which the run report then lists
            // as PRES-1.1, PRES-1.2 and PRES-1.3.
            Assert.True(db.InsertScenes(cxPresentation, sources, new COCObjects(), null, null));
            return cxPresentation;
        }

        private static CFRGPresentationRun RunDialog(COCCaseDatabase db, CCxL1Record cxPresentation, COCPresentationRunReportSettings options)
        {
            CFRGPresentationRun dlg = new CFRGPresentationRun();
            dlg.CaseDatabase = db;
            dlg.AppSettings = db.AppSettings;
            dlg.UserSelections = new COCObjects();
            dlg.UserSelections.Add(new COCObject(cxPresentation));
            dlg.Options = options;
            // The dialog works on the one selected presentation; Prepare has to succeed before the
            // dialog is shown or Generate is called.
            Assert.True(dlg.Prepare());
            return dlg;
        }

        [Fact]
        public void PresentationRunReport_OkWritesTheStandardReport_ASavedSummaryStyleTheSummary()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            COCPresentationRunReportSettings options = new COCPresentationRunReportSettings();
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            CFRGPresentationRun dlg = RunDialog(db, Presentation(db), options);

            Assert.Equal(DialogResult.OK, H7Ui.Modal(dlg, () =>
            {
                // The label names the selected presentation by its barcode, and OK must end the
                // dialog with DialogResult.OK.
                Assert.Equal("PRES-1", H7Ui.Ctl<Label>(dlg, "m_ctrlPresentations").Text);
                H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick();
            }));
            // The file name joins the presentation's barcode and title with " - "; the standard
            // report has a cover page and one run page.
            string strPdf = Path.Combine(options.OutputFolder, "PRES-1 - Opening.pdf");
            Assert.Equal(2, Pages(strPdf));
            Assert.Contains("Designation Run Report", Text(strPdf, 1));
            string strRun = Text(strPdf, 2);
            // The run page names the presentation, its three scenes, the exhibit pages behind them
            // and an Exhibits heading, and its footer counts two pages.
            foreach (string strText in new[] { "PRES-1-Opening", "Page/Line", "PRES-1.1", "PRES-1.2", "PRES-1.3", "EXH-1.2", "EXH-2.1", "Exhibits", "Page 2/2" })
                Assert.Contains(strText, strRun);

            // The summary style comes from saved options (the dialog's style list is hidden and its OK picks standard)
            options.Style = EOCPresentationRunReportStyles.Summary;
            // Generate is called directly with a batch of the one presentation, so the dialog's OK
            // and its style list play no part.
            CCxL1Records cxBatch = new CCxL1Records();
            cxBatch.AddList(db.GetRecordFromBarcode("PRES-1", true));
            Assert.True((bool)Call(dlg, "Generate", cxBatch));
            // The summary style writes its own file with " - summary" added to the name, beside
            // the standard report from the first run.
            string strSummary = Path.Combine(options.OutputFolder, "PRES-1 - Opening - summary.pdf");
            Assert.Contains("Designation Summary Report", Text(strSummary, 1));
            Assert.Contains("Duration", Text(strSummary, 2));
            Assert.Contains("PRES-1.3", Text(strSummary, 2));
            db.Close();
        }

        [Theory]
        [InlineData(EOCPresentationRunReportStyles.Standard, "PRES-1 - Opening.pdf")]
        [InlineData(EOCPresentationRunReportStyles.Summary, "PRES-1 - Opening - summary.pdf")]
        public void PresentationRunReport_APresentationOfManySources_ListsThemAllOnCoverPages(EOCPresentationRunReportStyles eStyle, string strFile)
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            CCxL1Record cxPresentation = db.AddL1Record(EOCMediaTypes.Presentation, "PRES-1", "Opening", EOCPresentationTypes.MixedMedia);
            COCObjects sources = new COCObjects();
            // Sixty one-page exhibits make a source list too long for a single cover page.
            for (int i = 1; i <= 60; i++)
            {
                CCxL1Record cxExhibit = db.AddL1Record(EOCMediaTypes.Document, "EXH-" + i, "Exhibit");
                CCxL2Record cxPage = new CCxL2Record(cxExhibit);
                cxPage.MediaType = EOCMediaTypes.Page;
                cxPage.Filename = "page.png";
                cxPage.DisplayOrder = cxPage.BarcodeId = 1;
                Assert.True(cxExhibit.Add(cxPage));
                sources.Add(new COCObject(cxPage));
            }
            Assert.True(db.InsertScenes(cxPresentation, sources, new COCObjects(), null, null));
            COCPresentationRunReportSettings options = new COCPresentationRunReportSettings();
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            options.Style = eStyle;
            // Generate is called directly here, so the output folder is made beforehand.
            Directory.CreateDirectory(options.OutputFolder);
            CFRGPresentationRun dlg = RunDialog(db, cxPresentation, options);
            CCxL1Records cxBatch = new CCxL1Records();
            cxBatch.AddList(cxPresentation);
            Assert.True((bool)Call(dlg, "Generate", cxBatch));

            // the cover's list of sources goes on over further cover pages, none drawn past a page's foot
            string strPdf = Path.Combine(options.OutputFolder, strFile);
            // Cover pages are the ones whose text starts with "Designation", as both styles'
            // titles do; their texts are joined in page order.
            string strCovers = string.Join("\n", Enumerable.Range(1, Pages(strPdf)).Select(i => Text(strPdf, i)).Where(t => t.StartsWith("Designation")));
            for (int i = 1; i <= 60; i++)
                Assert.Contains("EXH-" + i + ".1\n", strCovers);
            db.Close();
        }

        [Fact]
        public void RunOptions_AnEmptyOutputFolderTakesTheCaseReportsFolder_OneThatCannotBeMadeIsRefused()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            COCPresentationRunReportSettings options = new COCPresentationRunReportSettings();
            options.OpenViewer = false;
            CFRGPresentationRun dlg = RunDialog(db, Presentation(db), options);
            string strFile = Path.Combine(strFolder, "a file");
            // A plain file stands where a folder is needed, so a reports folder beneath it can
            // never be created.
            File.WriteAllText(strFile, "");
            int iBoxes = 0;

            Assert.Equal(DialogResult.OK, H7Ui.Modal(dlg, () =>
            {
                TextBox folder = H7Ui.Ctl<TextBox>(dlg, "m_ctrlOutputFolder");
                Assert.Equal(dlg.GetDefaultOutputFolder(), folder.Text);    // no folder saved: the default shows
                folder.Text = Path.Combine(strFile, "reports");
                // OK with that path must show exactly one message box and leave the dialog open.
                iBoxes = H7Ui.DismissMessageBoxes(() => H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick());
                Assert.True(dlg.Visible);
                // With the folder cleared, the case's _reports folder is used and OK then writes
                // the report there.
                folder.Text = "";
                H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick();
            }));
            Assert.Equal(1, iBoxes);
            Assert.True(File.Exists(Path.Combine(db.Folder, "_reports", "PRES-1 - Opening.pdf")));
            db.Close();
        }

        [Fact]
        public void TranscriptOptions_TheDialogShowsTheSavedOptions_AndItsChangesAreSavedBack()
        {
            string strFolder = H7Ui.TempDir();
            string strSettings = Path.Combine(strFolder, "settings.xml");
            COCXmlSettings xmlSettings = new COCXmlSettings();
            Assert.True(xmlSettings.Open(strSettings));
            COCTranscriptReportSettings saved = new COCTranscriptReportSettings();
            saved.CaseId = "CASE-1";
            saved.Style = EOCTranscriptReportStyles.Condensed;
            saved.FontSize = 9;
            saved.PrintColorKey = true;
            saved.OutputFolder = Path.Combine(strFolder, "saved");
            // Options are saved for CaseId "CASE-1"; load reopens the file each time and asks for
            // the same case to read them back.
            saved.Save(xmlSettings);
            Assert.True(xmlSettings.Save());

            Func<COCTranscriptReportSettings> load = () =>
            {
                COCXmlSettings xml = new COCXmlSettings();
                Assert.True(xml.Open(strSettings));
                COCTranscriptReportSettings options = new COCTranscriptReportSettings();
                options.CaseId = "CASE-1";
                Assert.True(options.Load(xml));
                return options;
            };
            COCTranscriptReportSettings loaded = load();
            CFRGTranscript dlg = new CFRGTranscript();
            // The dialog gets the loaded object itself, so the options it takes on OK land in
            // loaded, which the host later saves.
            dlg.Options = loaded;
            int iBoxes = 0;
            H7Ui.Modal(dlg, () =>
            {
                ComboBox styles = H7Ui.Ctl<ComboBox>(dlg, "m_ctrlStyles");
                // The saved Condensed style shows as "Condensed - Horizontal"; choosing "Condensed
                // - Vertical" below comes back as CondensedVertical.
                Assert.Equal("Condensed - Horizontal", styles.SelectedItem);
                Assert.Equal(9, H7Ui.Ctl<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(dlg, "m_ctrlStandardFontSize").Value);
                Assert.True(H7Ui.Ctl<CheckBox>(dlg, "m_ctrlPrintColorKey").Checked);
                Assert.Equal(saved.OutputFolder, H7Ui.Ctl<TextBox>(dlg, "m_ctrlOutputFolder").Text);

                styles.SelectedItem = "Condensed - Vertical";
                H7Ui.Ctl<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(dlg, "m_ctrlStandardFontSize").Value = 11;
                H7Ui.Ctl<CheckBox>(dlg, "m_ctrlPrintColorKey").Checked = false;
                H7Ui.Ctl<TextBox>(dlg, "m_ctrlOutputFolder").Text = Path.Combine(strFolder, "changed");
                // OK takes the options; with no transcript to report on it warns and stays open
                iBoxes = H7Ui.DismissMessageBoxes(() => H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick());
                Assert.True(dlg.Visible);
            });
            Assert.Equal(1, iBoxes);

            // the host saves the options the dialog changed
            COCXmlSettings xmlSave = new COCXmlSettings();
            Assert.True(xmlSave.Open(strSettings));
            loaded.Save(xmlSave);
            Assert.True(xmlSave.Save());
            // Reloading from disk checks that each change went from the dialog into loaded and
            // through Save to the file.
            COCTranscriptReportSettings reloaded = load();
            Assert.Equal(EOCTranscriptReportStyles.CondensedVertical, reloaded.Style);
            Assert.Equal(11, reloaded.FontSize);
            Assert.False(reloaded.PrintColorKey);
            Assert.Equal(Path.Combine(strFolder, "changed"), reloaded.OutputFolder);
        }

        [Fact]
        public void PresentationXml_OfOneDeponentWithATranscript_NamesTheDeponentAndTheDepositionDate()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.Deposition, "DEPO-1", "Smith"));
            db.Close();     // the deposition as the case holds it when opened, ready to take its transcript
            db = new COCCaseDatabase();
            db.AppSettings = new COCAppSettings();
            // The case is reopened from its folder before the transcript is added to the
            // deposition.
            Assert.True(db.Open(Path.Combine(strFolder, "case"), "tester"));
            CCxL1Record cxDepo = (CCxL1Record)db.GetRecordFromBarcode("DEPO-1", true);
            CCxTranscript cxTranscript = new CCxTranscript(cxDepo);
            cxTranscript.Deponent = "Smith, John";
            cxTranscript.DepositionDate = "2004-03-05";
            Assert.True(cxDepo.Add(cxTranscript));
            CREPresentation rePresentation = new CREPresentation();
            rePresentation.CxDeponents.AddList(cxDepo);

            // The node carries the deponent's name as given and the date "2004-03-05" rewritten as
            // month/day/year, "03/05/2004".
            System.Xml.XmlNode xmlNode = rePresentation.ToXmlNode(new System.Xml.XmlDocument(), "");
            Assert.Equal("Smith, John", xmlNode.Attributes["deponent"].Value);
            Assert.Equal("03/05/2004", xmlNode.Attributes["date"].Value);
            db.Close();
        }

        [Theory]
        [InlineData(EOCTranscriptReportStyles.Standard, 4, "Standard Transcript Report")]
        [InlineData(EOCTranscriptReportStyles.Condensed, 2, "Condensed Transcript Report")]
        [InlineData(EOCTranscriptReportStyles.CondensedVertical, 2, "Condensed Transcript Report")]
        public void TranscriptReport_ADepositionWithTwoDesignations_InTheChosenStyle(EOCTranscriptReportStyles eStyle, int iPages, string strTitle)
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            COCTranscriptReportSettings options = new COCTranscriptReportSettings();
            options.Style = eStyle;
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            options.PrintColorKey = true;
            options.FontName = "Times New Roman";
            options.CondensedFontName = "Courier";
            options.CondensedFontSize = 10;
            Directory.CreateDirectory(options.OutputFolder);

            // The report file as the transcript dialog assembles it (Generate / CreateTranscript): the case's
            // highlighters, the deposition's lines, two designations of it in the first two highlighters.
            CRGTranscript report = new CRGTranscript();
            report.Style = eStyle;
            report.ReportSettings = options;
            report.CoverTitle = "Opening";
            report.CoverId = "PRES-1";
            report.Highlighters.Fill(db.CxHighlighters);
            CREHighlighter ours = report.Highlighters.Find(-1, db.CxHighlighters[0].AutoId);
            CREHighlighter theirs = report.Highlighters.Find(-1, db.CxHighlighters[1].AutoId);
            CRETranscript transcript = new CRETranscript(Deposition());
            // The two ranges are given as raw PGLN values, each tagged with the number of its
            // highlighter in the report.
            transcript.Lines.SetHighlighter(1005, 1010, ours.Number);
            transcript.Lines.SetHighlighter(2003, 2008, theirs.Number);
            report.Transcripts.Add(transcript);
            string strXml = Path.Combine(options.OutputFolder, "DEPO-1 - Smith.xml");
            Assert.True(report.Save(strXml));

            // ... and turns into the PDF beside it, with the report type it gives the style
            CFRGTranscript dlg = new CFRGTranscript();
            dlg.Options = options;
            dlg.AppSettings = db.AppSettings;
            // GetPDFType turns the style into the report type that CreatePDFReport takes with the
            // XML path; the PDF is written beside the XML under the same name.
            Assert.True((bool)Call(dlg, "CreatePDFReport", strXml, Call(dlg, "GetPDFType", eStyle)));
            string strPdf = Path.ChangeExtension(strXml, "pdf");
            Assert.False(File.Exists(strXml));                     // kept only when SaveReportsXML is set

            Assert.Equal(iPages, Pages(strPdf));
            string strCover = Text(strPdf, 1);
            Assert.Contains(strTitle, strCover);
            Assert.Contains("Opening", strCover);
            Assert.Contains("Smith, John", strCover);
            // The pages after the cover, joined, must name each transcript page and contain a
            // known line.
            string strAll = string.Join("\n", Enumerable.Range(2, iPages - 1).Select(i => Text(strPdf, i)));
            foreach (string strPage in new[] { "Page 1", "Page 2", "Page 3" })
                Assert.Contains(strPage, strAll);
            Assert.Contains("Testimony on page 2 line 5", strAll);
            Assert.Contains(db.CxHighlighters[0].GetText(), strAll);   // the colour key names the two used highlighters
            Assert.Contains(db.CxHighlighters[1].GetText(), strAll);
            // designated lines marked in their highlighter's colour, on the transcript page's own page (standard)
            // or on the one sheet of the condensed styles
            int iPage2 = eStyle == EOCTranscriptReportStyles.Standard ? 3 : 2;
            Assert.True(Shows(strPdf, 2, db.CxHighlighters[0].SysColor));
            // Page 2 shows the second colour only on the condensed sheet; in standard it must be
            // absent there.
            Assert.Equal(iPage2 == 2, Shows(strPdf, 2, db.CxHighlighters[1].SysColor));
            Assert.True(Shows(strPdf, iPage2, db.CxHighlighters[1].SysColor));
            // the chosen font, and for the condensed styles every page drawn alike, all its lines in its quarter
            // of the sheet, in the chosen order: 1 2 / 3 (horizontal) or 1 3 / 2 (vertical)
            Assert.Contains(eStyle == EOCTranscriptReportStyles.Standard ? "Times" : "Courier", Poppler("pdffonts", "\"" + strPdf + "\""));
            for (int i = 0; eStyle != EOCTranscriptReportStyles.Standard && i < 3; i++)
            {
                bool bAcross = eStyle == EOCTranscriptReportStyles.Condensed;
                // A Letter sheet of 612 by 792 points splits into quarters of 306 by 396. Across
                // (Condensed), i = 0, 1, 2 gives offsets (0,0), (306,0), (0,396); down
                // (CondensedVertical) gives (0,0), (0,396), (306,0).
                string strQuarter = Text(strPdf, 2, string.Format("-x {0} -y {1} -W 306 -H 396", 306 * (bAcross ? i % 2 : i / 2), 396 * (bAcross ? i / 2 : i % 2)));
                // Each quarter must hold exactly the 25 lines of transcript page i + 1, none
                // spilling into another quarter.
                Assert.Equal(25, strQuarter.Split('\n').Count(l => l.Contains("Testimony on page " + (i + 1) + " line ")));
            }
            db.Close();
        }

        [Fact]
        public void TranscriptReport_ManyDepositions_TheCoverListGoesOnOverAPageOfItsOwn()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            COCTranscriptReportSettings options = new COCTranscriptReportSettings();
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            Directory.CreateDirectory(options.OutputFolder);
            CRGTranscript report = new CRGTranscript();
            report.ReportSettings = options;
            report.CoverTitle = "Opening";
            report.Highlighters.Fill(db.CxHighlighters);
            // Thirty transcripts with distinct deponent names give a cover list too long for the
            // cover page.
            for (int i = 1; i <= 30; i++)
            {
                COCXmlDeposition xmlDeposition = Deposition();
                xmlDeposition.SetDeponentName("Smith" + i + ", John");
                report.Transcripts.Add(new CRETranscript(xmlDeposition));
            }
            string strXml = Path.Combine(options.OutputFolder, "RUN1 - transcript.xml");
            Assert.True(report.Save(strXml));
            CFRGTranscript dlg = new CFRGTranscript();
            dlg.Options = options;
            dlg.AppSettings = db.AppSettings;
            Assert.True((bool)Call(dlg, "CreatePDFReport", strXml, Call(dlg, "GetPDFType", EOCTranscriptReportStyles.Standard)));

            // the first transcript page keeps its lines, and the rest of the cover's list is on a page with no testimony
            string strPdf = Path.ChangeExtension(strXml, "pdf");
            // Page 2 still begins the first transcript with its first line.
            Assert.Contains("Testimony on page 1 line 1", Text(strPdf, 2));
            // The page naming the last deponent is looked for from page 3 on; First throws if no
            // page names it.
            string strCover2 = Enumerable.Range(3, Pages(strPdf) - 2).Select(i => Text(strPdf, i)).First(t => t.Contains("Smith30, John"));
            Assert.DoesNotContain("Testimony", strCover2);
            db.Close();
        }

        [Fact]
        public void TranscriptDialog_OkOnAPresentationOfTwoDesignations_WritesTheirDepositionsLines()
        {
            // a case with a registered deposition (its transcript file and a video) as DatabaseTests registers one
            string strFolder = H7Ui.TempDir(), strMedia = Path.Combine(strFolder, "Depo");
            COCCaseDatabase db = new COCCaseDatabase();
            db.AppFolder = strFolder;
            db.MediaTypes = new COCMediaTypes();
            db.SourceTypes = new COCSourceTypes();
            db.AppSettings = new COCAppSettings();
            db.RegisterSettings = new COCRegisterSettings();
            Directory.CreateDirectory(strMedia);
            // Makes a two-second 160 by 120 test video at 10 frames a second for the transcript to
            // point at; the tool's exit code is not checked.
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -f lavfi -i testsrc=duration=2:size=160x120:rate=10 -pix_fmt yuv420p \"" + Path.Combine(strMedia, "depo.mp4") + "\"") { UseShellExecute = false }))
                ffmpeg.WaitForExit();
            string strXml = "<?xml version=\"1.0\"?><oblaRo><deposition mediaId=\"DOE_J\" depoLastName=\"Doe\" depoFirstName=\"Jane\" linesPerPage=\"25\">" +
                string.Format("<depoVideo ID=\"1\" filename=\"depo.mp4\" startTime=\"0\" stopTime=\"2\" firstPGLN=\"{0}\" lastPGLN=\"{1}\">", COCHelper.GetPGLN(1, 1), COCHelper.GetPGLN(2, 25));
            for (int i = 0; i < 50; i++)
                strXml += string.Format(System.Globalization.CultureInfo.InvariantCulture, "<depoLine page=\"{0}\" line=\"{1}\" pgLN=\"{2}\" text=\"Testimony {0}:{1}\" videoID=\"1\" videoStart=\"{3}\" videoStop=\"{4}\"/>",
                    1 + i / 25, 1 + i % 25, COCHelper.GetPGLN(1 + i / 25, 1 + i % 25), i * 0.04, (i + 1) * 0.04);
            File.WriteAllText(Path.Combine(strMedia, "doe.xml"), strXml + "</depoVideo></deposition></oblaRo>");
            Assert.True(db.Create(Path.Combine(strFolder, "case"), "Reports Test", "tester"));
            // Registration takes every file in the media folder, the transcript and the video
            // together.
            COCSourceFolder sourceFolder = new COCSourceFolder(Directory.GetFiles(strMedia));
            sourceFolder.FillRegistrationSources(db.SourceTypes);
            Assert.True(db.Register(sourceFolder, null));
            // Single throws unless registration made exactly one deposition.
            CCxL1Record cxDepo = db.CxL1Records.Cast<CCxL1Record>().Single(r => r.MediaType == EOCMediaTypes.Deposition);

            // two designations in the first two highlighters, played by a presentation
            cxDepo.Fill();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            cmdParameters.Add(EOCCommandParameters.MediaID, "RUN1");
            COCObject ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            // The presentation is made through the generic Add with media ID RUN1, then fetched by
            // that barcode.
            Assert.True(db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            CCxL1Record cxPresentation = (CCxL1Record)db.GetRecordFromBarcode("RUN1", true);
            for (int i = 0; i < 2; i++)
            {
                COCXmlDesignations xmlDesignations = new COCXmlDesignations();
                Assert.True(db.GetXmlDeposition(cxDepo, true, true).CreateDesignations(xmlDesignations, COCHelper.GetPGLN(i + 1, 3), COCHelper.GetPGLN(i + 1, 6), (int)db.CxHighlighters[i].AutoId));
                COCObject ocSource = new COCObject();
                ocSource.XmlDesignation = xmlDesignations[0];
                // The designation is added under the deposition's first L2 record, then the record
                // GetMediaRecord returns for it is added as a source of the presentation.
                ocObject = new COCObject(cxDepo.CxL2Records[0]);
                ocObject.SourceObjects.Add(ocSource);
                Assert.True(db.Add(ocObject, null, new CGarteLixResults()));
                ocObject = new COCObject(cxPresentation);
                ocObject.SourceObjects.Add(new COCObject(ocSource.GetMediaRecord()));
                Assert.True(db.Add(ocObject, null, new CGarteLixResults()));
            }

            COCTranscriptReportSettings options = new COCTranscriptReportSettings();
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            options.PrintColorKey = true;
            CFRGTranscript dlg = new CFRGTranscript();
            dlg.CaseDatabase = db;
            dlg.AppSettings = db.AppSettings;
            dlg.UserSelections = new COCObjects();
            dlg.UserSelections.Add(new COCObject(cxPresentation));
            dlg.Options = options;
            Assert.True(dlg.Prepare());
            Assert.Equal(DialogResult.OK, H7Ui.Modal(dlg, () => H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick()));

            // The file is named after the presentation's ID with " - transcript" added.
            string strPdf = Path.Combine(options.OutputFolder, "RUN1 - transcript.pdf");
            string strAll = string.Join("\n", Enumerable.Range(1, Pages(strPdf)).Select(i => Text(strPdf, i)));
            foreach (string strText in new[] { "Standard Transcript Report", "RUN1", "Testimony 1:3", "Testimony 2:6", db.CxHighlighters[0].GetText(), db.CxHighlighters[1].GetText() })
                Assert.Contains(strText, strAll);
            // each designation's lines marked in its highlighter's colour on its own transcript page
            Assert.True(Shows(strPdf, 2, db.CxHighlighters[0].SysColor));
            // Page 1 is the cover, so the designations on transcript pages 1 and 2 are marked on
            // PDF pages 2 and 3.
            Assert.False(Shows(strPdf, 2, db.CxHighlighters[1].SysColor));
            Assert.True(Shows(strPdf, 3, db.CxHighlighters[1].SysColor));
            db.Close();
        }

        [Fact]
        public void TranscriptDialog_APresentationOfExhibitsIsNotListed_AndADepositionWithNoTranscriptKeepsItOpen()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            COCTranscriptReportSettings options = new COCTranscriptReportSettings();
            options.OutputFolder = Path.Combine(strFolder, "out");
            options.OpenViewer = false;
            CFRGTranscript dlg = new CFRGTranscript();
            dlg.CaseDatabase = db;
            dlg.AppSettings = db.AppSettings;
            dlg.UserSelections = new COCObjects();
            // An exhibits-only presentation and a deposition with no transcript: neither gives the
            // dialog anything to report on.
            dlg.UserSelections.Add(new COCObject(Presentation(db)));
            dlg.UserSelections.Add(new COCObject(db.AddL1Record(EOCMediaTypes.Deposition, "DEPO-1", "Smith")));
            dlg.Options = options;
            Assert.True(dlg.Prepare());

            Assert.NotEqual(DialogResult.OK, H7Ui.Modal(dlg, () =>
            {
                // The exhibit presentation is left out of the list, so the label is empty.
                Assert.Equal("", H7Ui.Ctl<Label>(dlg, "m_ctrlPresentations").Text);
                H7Ui.Ctl<Button>(dlg, "m_ctrlOk").PerformClick();
                Assert.True(dlg.Visible);       // no report written: the dialog stays open
            }));
            db.Close();
        }
    }
}
