// Tests of RENLAREL.OblaRo.Database: the case database on the SQLite stand-in for the Jet engine.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using Xunit;

namespace OblaRo.Tests
{
    public class DatabaseTests : IDisposable
    {
        private readonly string m_strFolder;
        private readonly COCCaseDatabase m_db = new COCCaseDatabase();
        private readonly System.Collections.Generic.List<string> m_aErrors = new System.Collections.Generic.List<string>();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty temp folder
        /// and its own unopened case database. The settings and type objects are set before any
        /// Create or Open runs. Every error the database raises is collected in m_aErrors, which
        /// the tests join into their assertion messages and most check is empty at the end.
        /// </summary>
        public DatabaseTests()
        {
            // The "N" format gives the Guid as 32 hex digits without hyphens, so the folder name
            // has no separators and tests running side by side never share a folder.
            m_strFolder = Path.Combine(Path.GetTempPath(), "dbtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strFolder);
            m_db.AppFolder = m_strFolder;
            m_db.MediaTypes = new COCMediaTypes();
            m_db.SourceTypes = new COCSourceTypes();
            m_db.AppSettings = new COCAppSettings();
            m_db.RegisterSettings = new COCRegisterSettings();
            // Each error is stored as one line: source, message and details, so a failing
            // assertion shows what the database reported.
            m_db.SysEventTrigger.ErrorEvent += (O, Args) => m_aErrors.Add(Args.Source + ": " + Args.Message + " " + Args.Details);
            // Mono's file dialogs open in the desktop folder and refuse every file while it is missing
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        }

        /// <summary>
        /// Cleanup swallows every exception, so a Close on a database that was never opened, or a
        /// file still in use, cannot hide the test's own result. Close comes first so the case
        /// files are released before the folder is deleted.
        /// </summary>
        public void Dispose()
        {
            try { m_db.Close(); } catch { }
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        /// <summary>
        /// The case folder, a subfolder of the test folder, that Create makes and Open reads back
        /// after a Close.
        /// </summary>
        private string CaseFolder
        {
            get { return Path.Combine(m_strFolder, "Smith v Jones"); }
        }

        /// <summary>
        /// The reopen proves what Create wrote to disk, not just what it kept in memory. The test
        /// expects a new case to get eight highlighters, the first named "Our Designations", and
        /// one user: the one passed to Create.
        /// </summary>
        [Fact]
        public void Create_CloseReopen_KeepsPropertiesHighlightersAndUser()
        {
            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
            // The case ID is saved before Close, because the properties object is read again from
            // disk on Open.
            string strCaseId = m_db.CxCaseProps.ID;
            m_db.Close();

            Assert.True(m_db.Open(CaseFolder, "alice"), string.Join("\n", m_aErrors));
            Assert.Equal(strCaseId, m_db.CxCaseProps.ID);
            Assert.Equal("Smith", m_db.BriefName);
            Assert.Equal(8, m_db.CxHighlighters.Count);
            Assert.Equal("Our Designations", m_db.CxHighlighters[0].Description);
            Assert.Equal(1, m_db.CxUsers.Count);
            Assert.Equal("alice", m_db.CxUser.Name);
            Assert.Empty(m_aErrors);
        }
        /// <summary>A case holding a registered folder of two images, a three-page PDF and a video.</summary>
        private void CreateWithMedia()
        {
            // The media files are made before the case so that Directory.GetFiles finds all four
            // of them when the source folder is built.
            string strMedia = Path.Combine(m_strFolder, "Media");
            COCSourceFolder sourceFolder = null;

            MakeMedia(strMedia);
            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
            sourceFolder = new COCSourceFolder(Directory.GetFiles(strMedia));
            // The registration sources are sorted with the database's own source types, so the
            // test uses the same type rules as the case.
            sourceFolder.FillRegistrationSources(m_db.SourceTypes);
            // Register can show modal status forms; if one stays open after an error, this timer
            // closes it after 60 seconds so the test fails instead of blocking. It is stopped as
            // soon as Register returns, so it never fires in a run that passes.
            System.Windows.Forms.Timer timer = CloseDialogsAfter(60);
            Assert.True(m_db.Register(sourceFolder, null), string.Join("\n", m_aErrors));
            timer.Stop();
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        /// <summary>
        /// Answers the dialogs a job shows, as the user would: a file dialog gets the file typed in and
        /// Open, any other dialog its OK button once it shows one. The lists the dialogs show are kept.
        /// </summary>
        private System.Windows.Forms.Timer AnswerDialogs(string strFileSpec, System.Collections.Generic.List<string> aShown)
        {
            // A Windows Forms timer runs its Tick on the UI thread, the same thread as the modal
            // loop of the dialog being answered. That is why it can find and click the dialog's
            // controls directly.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // The number of ticks on which each modal form has been seen. A form is only answered
            // from its third sighting, about 400 to 600 ms after it first shows, so its controls
            // have time to be created and laid out.
            System.Collections.Generic.Dictionary<Form, int> aSeen = new System.Collections.Generic.Dictionary<Form, int>();
            timer.Interval = 200;
            // Every 200 ms each visible modal form is checked. A message box has its text
            // recorded. A file dialog gets the file name typed in. Any other dialog has the rows
            // of its list views recorded. Then the OK, Open or Save button is clicked. A form with
            // no such visible, enabled button is skipped and checked again on a later tick.
            timer.Tick += (O, Args) =>
            {
                // The open forms are copied into an array first, because a click can open or close
                // forms and change Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!form.Modal || !form.Visible) continue;
                    aSeen[form] = aSeen.ContainsKey(form) ? aSeen[form] + 1 : 1;
                    if (aSeen[form] < 3) continue;
                    Control[] aControls = AllControls(form).ToArray();
                    // Mnemonic ampersands are stripped, so "&Open" and "&OK" match as well. The
                    // first matching button in the depth-first order of AllControls is used.
                    Button ok = aControls.OfType<Button>().FirstOrDefault(b => b.Visible && b.Enabled &&
                        (b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save"));
                    if (ok == null) continue;
                    // Message boxes are recognised by their form type name. Their caption and
                    // every control text go into aShown, so a test that expects aShown to be empty
                    // fails whenever the job showed a message.
                    if (form.GetType().Name == "MessageBoxForm")
                        aShown.Add(form.Text + ": " + string.Join(" ", aControls.Select(c => c.Text)));
                    else if (ok.Text.Replace("&", "") == "Open" || ok.Text.Replace("&", "") == "Save")
                        aControls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = strFileSpec;
                    else foreach (ListView list in aControls.OfType<ListView>())
                        foreach (ListViewItem item in list.Items)
                            aShown.Add(string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text)));
                    // -1000 keeps the same form from being answered again while the click is
                    // handled. If it stayed open it would take about 1003 more ticks, some 200
                    // seconds, before it is seen a third time.
                    aSeen[form] = -1000;
                    // Clicked from the message queue, not inside the tick: Mono fires no timer
                    // while a tick runs, so a message box the click shows would not be answered
                    form.BeginInvoke((MethodInvoker)ok.PerformClick);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Yields every control under the parent, depth first, each control before its own
        /// children, so nested buttons, combo boxes and list views are all reached.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                    yield return child;
            }
        }

        /// <summary>Imports the file through the case database as the import command does, answering its dialogs.</summary>
        private bool Import(EOCImportFormats eFormat, string strFileSpec, COCObject cmdObject, System.Collections.Generic.List<string> aShown)
        {
            // The answering timer starts before Import, because the import's dialogs run their own
            // modal loops inside the call. It is stopped in finally, so a thrown exception does
            // not leave it answering dialogs for the next test.
            System.Windows.Forms.Timer timer = AnswerDialogs(strFileSpec, aShown);
            try
            {
                // A null command object and a fresh result set are passed, as the tests have no
                // selection to import into.
                return m_db.Import(eFormat, cmdObject, new CGarteLixResults());
            }
            finally
            {
                timer.Stop();
            }
        }

        /// <summary>Closes the modal status forms a job leaves open (only after an error) so a failing test ends.</summary>
        private static System.Windows.Forms.Timer CloseDialogsAfter(int iSeconds)
        {
            // The timer fires once: the handler stops it first, then closes every modal form still
            // open.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = iSeconds * 1000;
            timer.Tick += (O, Args) =>
            {
                timer.Stop();
                // The open forms are copied into an array, because closing a form removes it from
                // Application.OpenForms while the loop runs.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    if (form.Modal) form.Close();
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The media folder holds two PNG images, a three-page PDF and a one-second video.
        /// </summary>
        [Fact]
        public void Register_MediaFolder_AddsRecordsWithBarcodes_AndSplitsThePdf()
        {
            CreateWithMedia();

            // Only a lower bound is checked here; the Single calls below check that exactly one
            // record of each kind exists.
            CCxL1Record[] aL1 = m_db.CxL1Records.Cast<CCxL1Record>().ToArray();
            Assert.True(aL1.Length >= 2, string.Join(", ", aL1.Select(r => r.MediaId + ":" + r.MediaType)));
            CCxL1Record cxPdf = aL1.Single(r => r.MediaId == "PAGES");
            // The second-level records are read after Fill, which loads the children of the record
            // before they are counted.
            cxPdf.Fill();
            Assert.Equal(3, cxPdf.CxL2Records.Count);
            Assert.True(File.Exists(cxPdf.CxL2Records[2].GetFileSpec()), cxPdf.CxL2Records[2].GetFileSpec());
            // The third page's barcode is the parent's media ID with ".3" after it, so pages are
            // numbered from 1.
            Assert.Equal(cxPdf.MediaId + ".3", cxPdf.CxL2Records[2].GetBarcode());
            CCxL1Record cxVideo = aL1.Single(r => r.MediaType == EOCMediaTypes.AudioVisual);
            cxVideo.Fill();
            Assert.Equal(1, cxVideo.CxL2Records.Count);
            // The images are the Document record that is not the PDF. The test expects both images
            // under it as two pages.
            CCxL1Record cxImages = aL1.Single(r => r.MediaType == EOCMediaTypes.Document && r.MediaId != "PAGES");
            cxImages.Fill();
            Assert.Equal(2, cxImages.CxL2Records.Count);
        }

        /// <summary>
        /// Single throws if no record, or more than one, has the media ID. A wrong count therefore
        /// fails the test at this point.
        /// </summary>
        private CCxL1Record FindL1(string strMediaId)
        {
            return m_db.CxL1Records.Cast<CCxL1Record>().Single(r => r.MediaId == strMediaId);
        }

        [Fact]
        public void Records_AddUpdateReorderDelete_AreKeptInTheCase()
        {
            // One parameter set and one object are reused for the first Add. Both are replaced
            // before later calls so no old value leaks into them.
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject ocObject = new COCObject();
            CCxL1Record cxImages = null;
            CCxL1Record cxPresentation = null;

            CreateWithMedia();
            cxImages = FindL1("MEDIA_DOCUMENT");

            // Add a presentation, then a scene for each page of the images
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            cmdParameters.Add(EOCCommandParameters.MediaID, "PRES1");
            cmdParameters.Add(EOCCommandParameters.MediaName, "Opening");
            // The new presentation gets its media ID and name from the command parameters.
            Assert.True(m_db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            cxPresentation = FindL1("PRES1");
            // Adding the image record as the source of the presentation gives one scene for each
            // of its two pages, so the count below is 2.
            ocObject = new COCObject(cxPresentation);
            ocObject.SourceObjects.Add(new COCObject(cxImages));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            Assert.Equal(2, cxPresentation.CxL2Records.Count);

            // Update the name, reverse the scenes, delete the one now first
            cxPresentation.Name = "Closing";
            Assert.True(m_db.Update(new COCObject(cxPresentation), null, new CGarteLixResults()));
            ocObject = new COCObject(cxPresentation);
            // The SubObjects list gives the new order of the children: here the two scenes
            // reversed.
            ocObject.SubObjects.Add(new COCObject(cxPresentation.CxL2Records[1]));
            ocObject.SubObjects.Add(new COCObject(cxPresentation.CxL2Records[0]));
            Assert.True(m_db.Reorder(ocObject));
            ocObject = new COCObject(cxPresentation);
            // After the reorder the first scene is the one made from the second image. Deleting it
            // leaves the scene of page MEDIA_DOCUMENT.1, which is what the check after the reopen
            // expects.
            ocObject.SubObjects.Add(new COCObject(cxPresentation.CxL2Records[0]));
            cmdParameters = new COCCommandParameters();
            cmdParameters.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromDatabase);
            Assert.True(m_db.Delete(ocObject, cmdParameters, new CGarteLixResults()));

            // Close and Open make the checks below read the name, the order and the deletion back
            // from the case on disk.
            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            cxPresentation = FindL1("PRES1");
            // After Open the presentation's scenes are only counted once Fill has loaded them.
            cxPresentation.Fill();
            Assert.Equal("Closing", cxPresentation.Name);
            Assert.Equal(1, cxPresentation.CxL2Records.Count);
            Assert.Equal("MEDIA_DOCUMENT.1", cxPresentation.CxL2Records[0].GetSource().GetBarcode());
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void Reorder_WithSomeChildrenLeftOutOrAnExtraRecord_KeepsEachChildOnce()
        {
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject ocObject = new COCObject();
            CCxL1Record cxPresentation = null;

            // The presentation gets one scene for each of the two image pages, read into aScenes
            // before the reorders change the list.
            CreateWithMedia();
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            cmdParameters.Add(EOCCommandParameters.MediaID, "PRES1");
            Assert.True(m_db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            cxPresentation = FindL1("PRES1");
            ocObject = new COCObject(cxPresentation);
            ocObject.SourceObjects.Add(new COCObject(FindL1("MEDIA_DOCUMENT")));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            CCxL2Record[] aScenes = cxPresentation.CxL2Records.Cast<CCxL2Record>().ToArray();

            // Only the second scene given: the first stays a child
            ocObject = new COCObject(cxPresentation);
            // Only the second scene is listed. The test expects the scene left out to stay a
            // child, not to be dropped, so the count stays 2.
            ocObject.SubObjects.Add(new COCObject(aScenes[1]));
            Assert.True(m_db.Reorder(ocObject));
            Assert.Equal(2, cxPresentation.CxL2Records.Count);
            Assert.Contains(aScenes[0], cxPresentation.CxL2Records.Cast<CCxL2Record>());

            // Both scenes and a page that is not one of them: nothing is listed twice
            ocObject = new COCObject(cxPresentation);
            ocObject.SubObjects.Add(new COCObject(aScenes[0]));
            ocObject.SubObjects.Add(new COCObject(aScenes[1]));
            // PAGES is a first-level record, not a scene of this presentation. Listing it must not
            // make any child appear twice. Only the absence of duplicates is checked, not the
            // number of children.
            ocObject.SubObjects.Add(new COCObject(FindL1("PAGES")));
            Assert.True(m_db.Reorder(ocObject));
            // Distinct on the records compares by reference, so this fails if the same record
            // object is in the list twice.
            Assert.Equal(cxPresentation.CxL2Records.Count, cxPresentation.CxL2Records.Cast<object>().Distinct().Count());
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        private CCxNotebookRecord AddNotebook(CCxNotebookRecord cxParent, string strName)
        {
            // ocObject is the target of the Add, with cxParent as its notebook. ocSource carries
            // the file path whose name, without extension, the tests read back as the notebook's
            // name.
            COCObject ocObject = new COCObject();
            COCObject ocSource = new COCObject();

            ocObject.DataType = EOCDataTypes.Notebook;
            ocObject.INotebook = cxParent;
            ocSource.SourceFile = new COCSourceFile(Path.Combine(m_strFolder, strName + ".txt"));
            ocObject.SourceObjects.Add(ocSource);
            // The tests pass a null parent, and the notebooks made that way then show in
            // m_db.CxNotebooks in the order they were added.
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()), string.Join("\n", m_aErrors));
            // The new notebook is read from the return object of the Add, at the first source
            // object, the slot the source went into.
            return (CCxNotebookRecord)ocObject.ReturnObject.SourceObjects[0].INotebook;
        }

        [Fact]
        public void Notebooks_AddFillMoveAndSetLive_AreKeptInTheCase()
        {
            CCxNotebookRecord cxExhibits = null;
            CCxNotebookRecord cxWitnesses = null;
            COCObject ocObject = new COCObject();
            COCObject ocEntry = null;

            CreateWithMedia();
            cxExhibits = AddNotebook(null, "Exhibits");
            cxWitnesses = AddNotebook(null, "Witnesses");
            ocObject.DataType = EOCDataTypes.Notebook;
            ocObject.INotebook = cxExhibits;
            ocObject.SourceObjects.Add(new COCObject(FindL1("PAGES")));
            // Adding the PAGES record as a source of a notebook gives the notebook one child entry
            // pointing at that record.
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));

            // Move the entry into the other notebook and make that one live
            ocEntry = new COCObject();
            // The entry to move is the notebook's first child; it is the only one, added just
            // above.
            ocEntry.INotebook = cxExhibits.CxChildren[0];
            ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Notebook;
            ocObject.INotebook = cxWitnesses;
            ocObject.SourceObjects.Add(ocEntry);
            // Move takes the target notebook from ocObject.INotebook and the entries to move from
            // its source objects. No parameters are passed, so no Before position is given.
            Assert.True(m_db.Move(ocObject, null));
            Assert.True(m_db.SetCxLiveNotebook(cxWitnesses));

            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            // After the reopen the notebooks are expected in the order they were added.
            Assert.Equal(new[] { "Exhibits", "Witnesses" }, m_db.CxNotebooks.Cast<CCxNotebookRecord>().Select(n => n.Name).ToArray());
            cxExhibits = m_db.CxNotebooks[0];
            cxWitnesses = m_db.CxNotebooks[1];
            // Fill loads each notebook's children from the case before they are counted.
            Assert.True(cxExhibits.Fill());
            Assert.True(cxWitnesses.Fill());
            Assert.Equal(0, cxExhibits.CxChildren.Count);
            // Same checks reference equality: the moved entry must resolve to the very record
            // object the case keeps for PAGES, not only to a record with the same ID.
            Assert.Same(FindL1("PAGES"), cxWitnesses.CxChildren[0].GetCxSource(false));
            // The notebooks are new objects after the reopen, so the live notebook is compared by
            // its AutoId.
            Assert.Equal(cxWitnesses.AutoId, m_db.GetCxLiveNotebook().AutoId);
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void Notebooks_MovedBeforeASibling_KeepTheNewOrder()
        {
            COCObject ocObject = new COCObject();
            COCCommandParameters cmdParameters = new COCCommandParameters();

            // Notebooks need no media, so a bare case is enough.
            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
            AddNotebook(null, "Exhibits");
            // The sub object is the sibling to place by, here Witnesses. The source object is the
            // notebook that moves, here Trial. With Before set, Trial goes in front of Witnesses.
            ocObject.SubObjects.Add(new COCObject());
            ocObject.SubObjects[0].INotebook = AddNotebook(null, "Witnesses");
            ocObject.SourceObjects.Add(new COCObject());
            ocObject.SourceObjects[0].INotebook = AddNotebook(null, "Trial");
            ocObject.DataType = EOCDataTypes.Notebook;
            cmdParameters.Add(EOCCommandParameters.Before, true);
            Assert.True(m_db.Move(ocObject, cmdParameters));

            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            // Before the move the order was Exhibits, Witnesses, Trial. Trial now sits before
            // Witnesses, and the reopen shows this order was saved.
            Assert.Equal(new[] { "Exhibits", "Trial", "Witnesses" }, m_db.CxNotebooks.Cast<CCxNotebookRecord>().Select(n => n.Name).ToArray());
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void RenumberBarcodes_FollowsTheOrder_AndLookupsFindTheRecords()
        {
            CCxL1Record cxImages = null;
            CCxL2Record cxSecond = null;
            COCObject ocObject = null;
            // Receives the renumbered records from RenumberBarcodes. The test does not check it.
            COCObjects aRenumbered = new COCObjects();

            CreateWithMedia();
            cxImages = FindL1("MEDIA_DOCUMENT");
            cxImages.Fill();
            cxSecond = cxImages.CxL2Records[1];
            ocObject = new COCObject(cxImages);
            ocObject.SubObjects.Add(new COCObject(cxSecond));
            ocObject.SubObjects.Add(new COCObject(cxImages.CxL2Records[0]));
            // After the reorder the former second page comes first, but it keeps the barcode
            // MEDIA_DOCUMENT.2: reordering alone does not renumber.
            Assert.True(m_db.Reorder(ocObject));
            Assert.Equal("MEDIA_DOCUMENT.2", cxSecond.GetBarcode());

            COCObjects aParents = new COCObjects();
            aParents.Add(new COCObject(cxImages));
            // Renumbering the parent gives each page a barcode from its position, so the page now
            // first becomes MEDIA_DOCUMENT.1.
            Assert.True(m_db.RenumberBarcodes(aParents, aRenumbered));
            Assert.Equal("MEDIA_DOCUMENT.1", cxSecond.GetBarcode());

            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            // The lookup is made in lower case and is expected to find MEDIA_DOCUMENT.1, now the
            // page from image2.png, so barcode lookup ignores case.
            CCxCaseRecord cxFound = m_db.GetRecordFromBarcode("media_document.1", true);
            Assert.Equal("image2.png", ((CCxL2Record)cxFound).Filename);
            // Looking the record up by its unique ID must return the same object as the barcode
            // lookup.
            Assert.Same(cxFound, m_db.GetCaseRecord(cxFound.GetUniqueId(), false));
            // A barcode with no page part finds the first-level record itself. A page number past
            // the last page, here 9 of 2, finds nothing.
            Assert.Same(FindL1("PAGES"), m_db.GetRecordFromBarcode("PAGES", true));
            Assert.Null(m_db.GetRecordFromBarcode("PAGES.9", true));
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        /// <summary>A case with a registered deposition: its transcript (pages 1-2, 25 lines each) synched to a two-second video.</summary>
        private CCxL1Record CreateWithDeposition()
        {
            string strMedia = Path.Combine(m_strFolder, "Depo");
            System.Text.StringBuilder xml = new System.Text.StringBuilder();

            Directory.CreateDirectory(strMedia);
            // The video lasts 2 seconds, which matches 50 lines at 0.04 s each.
            MakeVideo(Path.Combine(strMedia, "depo.mp4"), 2);
            // The culture-invariant format used for the lines below keeps decimal points as "." on
            // any locale, so the XML stays readable to the registration code.
            xml.Append("<?xml version=\"1.0\"?><oblaRo><deposition mediaId=\"DOE_J\" depoLastName=\"Doe\" depoFirstName=\"Jane\" date=\"2020-01-02\" linesPerPage=\"25\">");
            xml.AppendFormat("<depoVideo ID=\"1\" filename=\"depo.mp4\" startTime=\"0\" stopTime=\"2\" firstPGLN=\"{0}\" lastPGLN=\"{1}\">", COCHelper.GetPGLN(1, 1), COCHelper.GetPGLN(2, 25));
            for (int i = 0; i < 50; i++)
            {
                xml.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    "<depoLine page=\"{0}\" line=\"{1}\" pgLN=\"{2}\" text=\"Line {0}:{1}\" videoID=\"1\" videoStart=\"{3}\" videoStop=\"{4}\"/>",
                    1 + i / 25, 1 + i % 25, COCHelper.GetPGLN(1 + i / 25, 1 + i % 25), i * 0.04, (i + 1) * 0.04);
            }
            xml.Append("</depoVideo></deposition></oblaRo>");
            // The XML is written beside the video, so registering the folder sends both files
            // together.
            File.WriteAllText(Path.Combine(strMedia, "doe.xml"), xml.ToString());
            return RegisterDeposition(strMedia);
        }

        /// <summary>A new case with the files of the folder registered as the file explorer sends them; its deposition.</summary>
        private CCxL1Record RegisterDeposition(string strMedia)
        {
            // Registers every file in the folder as one source folder, the way CreateWithMedia
            // does. It then returns the single deposition record; Single fails if registration
            // made none or more than one.
            COCSourceFolder sourceFolder = null;

            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
            sourceFolder = new COCSourceFolder(Directory.GetFiles(strMedia));
            sourceFolder.FillRegistrationSources(m_db.SourceTypes);
            // Closes modal forms left open after an error, so a failing registration ends after at
            // most 60 seconds.
            System.Windows.Forms.Timer timer = CloseDialogsAfter(60);
            Assert.True(m_db.Register(sourceFolder, null), string.Join("\n", m_aErrors));
            timer.Stop();
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
            return m_db.CxL1Records.Cast<CCxL1Record>().Single(r => r.MediaType == EOCMediaTypes.Deposition);
        }

        /// <summary>
        /// A short local name for COCHelper.GetPGLN, which the tests use to build page-and-line
        /// values. The XML export test expects 1:3 and 1:10 to be written as 1003 and 1010.
        /// </summary>
        private static long PGLN(long lPage, int iLine)
        {
            return COCHelper.GetPGLN(lPage, iLine);
        }

        [Fact]
        public void Register_Deposition_CopiesItsVideoWhereTheCaseLooks_WithoutAVideoRecord()
        {
            CCxL1Record cxDepo = CreateWithDeposition();

            // The deposition is the only first-level record: its video is not registered as a
            // record of its own.
            Assert.Equal(1, m_db.CxL1Records.Count);
            cxDepo.Fill();
            // GetFileSpec of the deposition's first child must name a file that exists, so the
            // video was copied where the case looks for it.
            Assert.True(File.Exists(m_db.GetFileSpec(cxDepo.CxL2Records[0])), m_db.GetFileSpec(cxDepo.CxL2Records[0]));
        }

        [Fact]
        public void Register_SyncMdb_IsConvertedIntoADepositionWithItsLines()
        {
            string strMedia = Path.Combine(m_strFolder, "Sync");
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            CCxL1Record cxDepo = null;

            // The sync database's Info, MPEGS and Main tables: a two-second video at offset 0 and 2 pages of 25 lines
            Directory.CreateDirectory(strMedia);
            MakeVideo(Path.Combine(strMedia, "smith1.mp4"), 2);
            // Three tables are built in one batch: Info for the deposition's header, MPEGS for its
            // video, Main for its lines.
            sql.Append("CREATE TABLE Info([Index] INTEGER, MediaGroup TEXT, SourceCase TEXT, FirstName TEXT, LastName TEXT, [Date] TEXT, StartPage INTEGER, EndPage INTEGER, LinesPerPage INTEGER, Complete INTEGER);");
            sql.Append("CREATE TABLE MPEGS([Index] INTEGER, MediaGroup TEXT, ID TEXT, FullPath TEXT, Duration REAL, Offset REAL);");
            sql.Append("CREATE TABLE Main([Index] INTEGER, TimeCode REAL, TimeStamp TEXT, Temp TEXT, PageNum INTEGER, LineNum INTEGER, NoDisplay INTEGER, [Text] TEXT, Native TEXT, Redact INTEGER);");
            // MPEGS names the video by a path outside the test folder; the video itself sits
            // beside smith.mdb in the folder being registered. Info gives pages 1 to 2 with 25
            // lines each.
            sql.Append("INSERT INTO Info VALUES(1, '', '', 'John', 'Smith', '2004-03-07', 1, 2, 25, 1);INSERT INTO MPEGS VALUES(1, '', '1', 'C:\\depo\\smith1.mp4', 2, 0);");
            for (int i = 0; i < 50; i++)
                sql.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO Main VALUES({0}, {1}, '', 'LN', {2}, {3}, 0, '  {3}  Q. Line {2}:{3}', '', 0);", i + 1, 0.01 + i * 0.04, 1 + i / 25, 1 + i % 25);
            // The .mdb file is written with the SQLite provider, which creates the file on Open,
            // and the connection is disposed before registration reads the file.
            using (Mono.Data.Sqlite.SqliteConnection db = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(strMedia, "smith.mdb")))
            {
                db.Open();
                using (System.Data.Common.DbCommand cmd = db.CreateCommand())
                {
                    cmd.CommandText = sql.ToString();
                    cmd.ExecuteNonQuery();
                }
            }

            cxDepo = RegisterDeposition(strMedia);
            Assert.Equal(1, m_db.CxL1Records.Count);
            // The last line of the transcript is 2:25, the last row of Main.
            Assert.Equal(PGLN(2, 25), cxDepo.GetCxTranscript().LastPGLN);
            Assert.Equal("Line 2:25", m_db.GetXmlDeposition(cxDepo, true, true).Videos[0].Transcript[49].Text);
            Assert.True(File.Exists(m_db.GetFileSpec(cxDepo.CxL2Records[0])));
        }

        [Fact]
        public void Designations_CreateEditAndSync()
        {
            CCxL1Record cxDepo = CreateWithDeposition();
            COCXmlDesignations xmlDesignations = new COCXmlDesignations();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            CCxL2Record cxSegment = null;
            CCxL1Record cxPresentation = null;
            CCxL3Record cxDesignation = null;
            COCObject ocObject = null;
            COCObject ocSource = new COCObject();

            // Create: lines 1:3 to 1:10 of the transcript, under its video
            cxDepo.Fill();
            // The deposition's first child is the video segment that the new designation goes
            // under.
            cxSegment = cxDepo.CxL2Records[0];
            Assert.True(m_db.GetXmlDeposition(cxDepo, true, true).CreateDesignations(xmlDesignations, PGLN(1, 3), PGLN(1, 10), (int)m_db.CxHighlighters[0].AutoId));
            ocObject = new COCObject(cxSegment);
            ocSource.XmlDesignation = xmlDesignations[0];
            ocObject.SourceObjects.Add(ocSource);
            // Adding the XML designation as a source of the segment creates the designation record
            // and its file. The record is then reached through the source object.
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()), string.Join("\n", m_aErrors));
            cxDesignation = (CCxL3Record)ocSource.GetMediaRecord();
            Assert.Equal(EOCMediaTypes.Designation, cxDesignation.MediaType);
            Assert.Equal(PGLN(1, 10), cxDesignation.LastPGLN);
            Assert.True(File.Exists(cxDesignation.GetFileSpec()));

            // Edit: a presentation plays it; split it after 1:5, then narrow the first half to 1:4
            cmdParameters.Add(EOCCommandParameters.MediaID, "RUN1");
            ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            // RUN1 is added empty. Adding the designation to it next gives it one scene that plays
            // the designation.
            Assert.True(m_db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            cxPresentation = FindL1("RUN1");
            ocObject = new COCObject(cxPresentation);
            ocObject.SourceObjects.Add(new COCObject(cxDesignation));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            // Splitting 1:3 to 1:10 after 1:5 leaves scenes for 1:3 to 1:5 and 1:6 to 1:10, so the
            // presentation has two scenes.
            Assert.True(EditDesignation(cxPresentation.CxL2Records[0], EOCEditDesignationModes.SplitAfter, PGLN(1, 3), PGLN(1, 5)));
            Assert.Equal(2, cxPresentation.CxL2Records.Count);
            // Narrowing the first scene to 1:3 to 1:4 leaves the second scene at 1:6, as checked
            // below.
            Assert.True(EditDesignation(cxPresentation.CxL2Records[0], EOCEditDesignationModes.Extents, PGLN(1, 3), PGLN(1, 4)));
            // The scene's designation is read again, because the edits can change which record the
            // scene plays.
            cxDesignation = (CCxL3Record)cxPresentation.CxL2Records[0].GetSource();
            Assert.Equal(PGLN(1, 4), cxDesignation.LastPGLN);
            Assert.Equal(PGLN(1, 6), ((CCxL3Record)cxPresentation.CxL2Records[1].GetSource()).FirstPGLN);

            // Sync: the record's name goes into its designation file
            cxDesignation.Name = "Opening";
            // The name is only changed on the record. SyncXmlDesignation writes it into the
            // designation file, which is then loaded on its own to check.
            Assert.True(m_db.SyncXmlDesignation(cxDesignation));
            COCXmlDesignation xmlDesignation = new COCXmlDesignation();
            Assert.True(xmlDesignation.XPLoad(cxDesignation.GetFileSpec(), false, true));
            Assert.Equal("Opening", xmlDesignation.Name);
            Assert.Equal(PGLN(1, 4), xmlDesignation.LastPGLN);
            // The file holds 1:3 and 1:4, the two lines left after narrowing.
            Assert.Equal(2, xmlDesignation.Transcript.Count);
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void Designations_EditedTogether_KeepTheirOwnHighlighters()
        {
            CCxL1Record cxPresentation = CreateWithPresentation();
            CCxL1Record cxDepo = FindL1("DOE_J");
            COCXmlDesignations xmlDesignations = new COCXmlDesignations();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObjects aScenes = new COCObjects();
            COCObject ocObject = new COCObject(cxDepo.CxL2Records[0]);
            COCObject ocSource = new COCObject();
            // The AutoId of the second highlighter, which the new designation must keep through
            // the joint edit.
            long lSecond = m_db.CxHighlighters[1].AutoId;

            // A second designation of the same lines with the second highlighter, played after the first
            Assert.True(m_db.GetXmlDeposition(cxDepo, true, true).CreateDesignations(xmlDesignations, PGLN(1, 3), PGLN(1, 10), (int)lSecond));
            ocSource.XmlDesignation = xmlDesignations[0];
            ocObject.SourceObjects.Add(ocSource);
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            ocObject = new COCObject(cxPresentation);
            // Adding the new designation record to RUN1 makes it the second scene, after the one
            // CreateWithPresentation made.
            ocObject.SourceObjects.Add(new COCObject(ocSource.GetMediaRecord()));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));

            // Both scenes edited at once with unchanged extents and no highlighter given
            foreach (CCxL2Record cxScene in cxPresentation.CxL2Records)
                aScenes.Add(new COCObject(cxScene));
            // No highlighter parameter is given, so the edit must leave each designation's own
            // highlighter in place. The extents are the ones both designations already have.
            cmdParameters.Add(EOCCommandParameters.Mode, (int)EOCEditDesignationModes.Extents);
            cmdParameters.Add(EOCCommandParameters.FirstPGLN, PGLN(1, 3));
            cmdParameters.Add(EOCCommandParameters.LastPGLN, PGLN(1, 10));
            Assert.True(m_db.EditDesignations(aScenes, cmdParameters, new CGarteLixResults()));
            // The second scene's designation must still carry the second highlighter, not the
            // first scene's.
            Assert.Equal(lSecond, ((CCxL3Record)cxPresentation.CxL2Records[1].GetSource()).CxLimit.HighlighterId);
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void DeleteScene_KeepsADesignationAnotherSceneStillPlays()
        {
            CCxL1Record cxPresentation = CreateWithPresentation();
            CCxL3Record cxDesignation = (CCxL3Record)cxPresentation.CxL2Records[0].GetSource();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject ocObject = new COCObject(cxPresentation);

            // A second scene that plays the same designation
            ocObject.SourceObjects.Add(new COCObject(cxDesignation));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            CCxL2Record cxSecond = cxPresentation.CxL2Records[1];
            // The second scene is pointed at the designation record itself, by its unique ID and
            // its object, and saved. After this both scenes share one designation.
            cxSecond.SourceId = m_db.GetUniqueId(cxDesignation);
            cxSecond.CxSource = cxDesignation;
            Assert.True(cxPresentation.CxL2Records.Update(cxSecond));

            ocObject = new COCObject(cxPresentation);
            ocObject.SubObjects.Add(new COCObject(cxPresentation.CxL2Records[0]));
            cmdParameters.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromDatabase);
            // Deleting the first scene from the database must not delete the designation, because
            // the second scene still plays it.
            Assert.True(m_db.Delete(ocObject, cmdParameters, new CGarteLixResults()));
            // The designation must still be found by its unique ID, and its file must still be on
            // disk.
            Assert.NotNull(m_db.GetCaseRecord(m_db.GetUniqueId(cxDesignation), true));
            Assert.True(File.Exists(cxDesignation.GetFileSpec()));
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void Merge_TwoPresentations_GivesANewOneWithTheirScenes()
        {
            System.Collections.Generic.List<string> aShown = new System.Collections.Generic.List<string>();
            CCxL1Record cxPresentation = CreateWithPresentation();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject mergeObject = new COCObject();
            COCObject ocObject = new COCObject();

            // A second presentation RUN2 that plays the same designation
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            cmdParameters.Add(EOCCommandParameters.MediaID, "RUN2");
            Assert.True(m_db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            ocObject = new COCObject(FindL1("RUN2"));
            // RUN2 plays the same designation as RUN1's only scene.
            ocObject.SourceObjects.Add(new COCObject(cxPresentation.CxL2Records[0].GetSource()));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));

            mergeObject.DataType = EOCDataTypes.Media;
            mergeObject.MediaType = EOCMediaTypes.Presentation;
            // The two presentations to merge are the sub objects. The merged one comes back as the
            // return object.
            mergeObject.SubObjects.Add(new COCObject(cxPresentation));
            mergeObject.SubObjects.Add(new COCObject(FindL1("RUN2")));
            // No file dialog is expected, so an empty file name is given. Any message box or list
            // the merge shows lands in aShown, and the final check requires it to stay empty.
            System.Windows.Forms.Timer timer = AnswerDialogs("", aShown);
            try
            {
                Assert.True(m_db.Merge(mergeObject, new CGarteLixResults()), Messages(aShown));
            }
            finally
            {
                timer.Stop();
            }
            // The new presentation holds one scene from each of the two merged presentations.
            Assert.Equal(2, ((CCxL1Record)mergeObject.ReturnObject.GetMediaRecord()).CxL2Records.Count);
            Assert.True(m_aErrors.Count == 0 && aShown.Count == 0, Messages(aShown));
        }

        /// <summary>
        /// Runs EditDesignations on a single scene with the given mode and first and last
        /// page-and-line values, as the edit command would.
        /// </summary>
        private bool EditDesignation(CCxL2Record cxScene, EOCEditDesignationModes eMode, long lFirstPGLN, long lLastPGLN)
        {
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObjects aScenes = new COCObjects();

            aScenes.Add(new COCObject(cxScene));
            cmdParameters.Add(EOCCommandParameters.Mode, (int)eMode);
            cmdParameters.Add(EOCCommandParameters.FirstPGLN, lFirstPGLN);
            cmdParameters.Add(EOCCommandParameters.LastPGLN, lLastPGLN);
            return m_db.EditDesignations(aScenes, cmdParameters, new CGarteLixResults());
        }

        [Fact]
        public void LiveTreatments_ListedFromTheExchangeFolder_AreAddedToTheirPages()
        {
            // Live treatments are read from the treatments folder under _exchange in the case
            // folder.
            string strExchange = Path.Combine(CaseFolder, "_exchange", "treatments");
            CCxL1Record cxImages = null;
            CGarteLixResults dbResults = new CGarteLixResults();

            CreateWithMedia();
            cxImages = FindL1("MEDIA_DOCUMENT");
            cxImages.Fill();
            // Each treatment file is named by the unique ID of the page it belongs to.
            string strFirst = cxImages.CxL2Records[0].GetUniqueId();
            string strSecond = cxImages.CxL2Records[1].GetUniqueId();
            Directory.CreateDirectory(strExchange);
            File.WriteAllText(Path.Combine(strExchange, strFirst + ".oclive"), "first");
            // This file is named by the second page's ID, then "_1-", then the first page's ID.
            // The .brlive file below has the first page's ID and the text "right".
            File.WriteAllText(Path.Combine(strExchange, strSecond + "_1-" + strFirst + ".oclive"), "left");
            File.WriteAllText(Path.Combine(strExchange, strFirst + ".brlive"), "right");

            // Only the two .oclive files are listed; the .brlive file is not counted.
            Assert.Equal(2, m_db.GetOCLiveTreatments().Count);
            // After the add the listing is empty, so the listed files are not left in the exchange
            // folder.
            m_db.AddLiveTreatments(dbResults);
            Assert.Empty(m_db.GetOCLiveTreatments());

            CCxL3Record[] aFirst = cxImages.CxL2Records[0].CxL3Records.Cast<CCxL3Record>().ToArray();
            CCxL3Record cxLeft = cxImages.CxL2Records[1].CxL3Records.Cast<CCxL3Record>().Single();
            Assert.Equal(2, aFirst.Length);
            Assert.All(aFirst, t => Assert.Equal(EOCMediaTypes.Treatment, t.MediaType));
            // The first page gets two treatments, whose files hold "first" and "right". They are
            // sorted because the order of the records is not checked.
            Assert.Equal(new[] { "first", "right" }, aFirst.Select(t => File.ReadAllText(t.GetFileSpec())).OrderBy(t => t).ToArray());
            // The second page's single treatment is split screen, not the right half, and split
            // horizontally. Its split-screen partner holds "right" and is the right half.
            Assert.True(cxLeft.SplitScreen && !cxLeft.SplitRight && cxLeft.SplitHorizontal);
            Assert.Equal("right", File.ReadAllText(cxLeft.CxSplitScreen.GetFileSpec()));
            Assert.True(cxLeft.CxSplitScreen.SplitRight);
            // Two records are reported as added.
            Assert.Equal(2, dbResults.Added.Count);
            Assert.True(m_aErrors.Count == 0, string.Join("\n", m_aErrors));
        }

        [Fact]
        public void Import_NamesAndBates_ChangeTheRecords()
        {
            string strNames = Path.Combine(m_strFolder, "names.txt");
            string strBates = Path.Combine(m_strFolder, "bates.txt");
            System.Collections.Generic.List<string> aShown = new System.Collections.Generic.List<string>();

            CreateWithMedia();
            // Each line holds a barcode and a name, separated by a tab. One names a page, the
            // other a first-level record.
            File.WriteAllText(strNames, "MEDIA_DOCUMENT.1\tFront page\r\nPAGES\tThe pages\r\n");
            // A Bates number given for PAGES is expected to go to its three pages, counting up
            // from ABC0001.
            File.WriteAllText(strBates, "PAGES\tABC0001\r\n");
            // Each import gets its file name typed into the file dialog by the dialog-answering
            // timer.
            Assert.True(Import(EOCImportFormats.AsciiNames, strNames, null, aShown), string.Join("\n", m_aErrors.Concat(aShown)));
            Assert.True(Import(EOCImportFormats.AsciiBates, strBates, null, aShown), string.Join("\n", m_aErrors.Concat(aShown)));

            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            Assert.Equal("Front page", m_db.GetRecordFromBarcode("MEDIA_DOCUMENT.1", true).Name);
            Assert.Equal("The pages", FindL1("PAGES").Name);
            FindL1("PAGES").Fill();
            // The Bates numbers are read after a reopen and Fill, so they come from the case on
            // disk.
            Assert.Equal(new[] { "ABC0001", "ABC0002", "ABC0003" }, FindL1("PAGES").CxL2Records.Cast<CCxL2Record>().Select(r => r.BatesNumber).ToArray());
            Assert.True(m_aErrors.Count == 0 && aShown.Count == 0, string.Join("\n", m_aErrors.Concat(aShown)));
        }

        /// <summary>A deposition with a designation played by presentation RUN1, which notebook Trial holds.</summary>
        private CCxL1Record CreateWithPresentation()
        {
            // The deposition comes from CreateWithDeposition. The designation covers 1:3 to 1:10
            // with the first highlighter.
            CCxL1Record cxDepo = CreateWithDeposition();
            COCXmlDesignations xmlDesignations = new COCXmlDesignations();
            COCCommandParameters cmdParameters = new COCCommandParameters();
            COCObject ocObject = null;
            COCObject ocSource = new COCObject();

            cxDepo.Fill();
            Assert.True(m_db.GetXmlDeposition(cxDepo, true, true).CreateDesignations(xmlDesignations, PGLN(1, 3), PGLN(1, 10), (int)m_db.CxHighlighters[0].AutoId));
            ocObject = new COCObject(cxDepo.CxL2Records[0]);
            ocSource.XmlDesignation = xmlDesignations[0];
            ocObject.SourceObjects.Add(ocSource);
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            cmdParameters.Add(EOCCommandParameters.MediaID, "RUN1");
            ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Media;
            ocObject.MediaType = EOCMediaTypes.Presentation;
            Assert.True(m_db.Add(ocObject, cmdParameters, new CGarteLixResults()));
            // RUN1 gets the designation as its one scene.
            ocObject = new COCObject(FindL1("RUN1"));
            ocObject.SourceObjects.Add(new COCObject(ocSource.GetMediaRecord()));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            ocObject = new COCObject();
            ocObject.DataType = EOCDataTypes.Notebook;
            // A notebook named Trial is made and RUN1 added to it; the export tests read both
            // back.
            ocObject.INotebook = AddNotebook(null, "Trial");
            ocObject.SourceObjects.Add(new COCObject(FindL1("RUN1")));
            Assert.True(m_db.Add(ocObject, null, new CGarteLixResults()));
            // RUN1 is looked up again by its media ID.
            return FindL1("RUN1");
        }

        private string[] Export(EOCExportFormats eFormat, ICxBaseRecord cxSource, System.Collections.Generic.List<string> aShown)
        {
            // Exports are written into _exports under the case folder. The save dialog is answered
            // with exhibits.txt there.
            string strExports = Path.Combine(CaseFolder, "_exports");
            COCObjects aSource = new COCObjects();
            System.Windows.Forms.Timer timer = AnswerDialogs(Path.Combine(strExports, "exhibits.txt"), aShown);

            // The folder is emptied first, so the files returned below are only those this export
            // wrote. Callers take Single, so each format must write exactly one file.
            if (Directory.Exists(strExports)) Directory.Delete(strExports, true);
            aSource.Add(new COCObject(cxSource));
            try
            {
                // The failure message names the format and lists any errors and shown messages.
                Assert.True(m_db.Export(eFormat, aSource), eFormat + ": " + string.Join("\n", m_aErrors.Concat(aShown)));
            }
            finally
            {
                timer.Stop();
            }
            return Directory.GetFiles(strExports);
        }

        [Fact]
        public void Export_EachFormat_WritesItsFile()
        {
            System.Collections.Generic.List<string> aShown = new System.Collections.Generic.List<string>();
            CCxL1Record cxPresentation = CreateWithPresentation();
            CCxNotebookRecord cxNotebook = m_db.CxNotebooks[0];
            string[] aFiles = null;

            aFiles = Export(EOCExportFormats.AsciiPresentation, cxPresentation, aShown);
            Assert.Contains("[ID=RUN1]", File.ReadAllText(aFiles.Single()));
            // The designation's pages and lines, 1 3 1 10, are written separated by spaces.
            Assert.Contains("1 3 1 10", File.ReadAllText(aFiles.Single()));
            aFiles = Export(EOCExportFormats.AsciiNotebook, cxNotebook, aShown);
            // Carriage returns are removed and the text trimmed, so the check does not depend on
            // the line endings.
            Assert.Equal("[ID=Trial]\nRUN1", File.ReadAllText(aFiles.Single()).Replace("\r", "").Trim());
            aFiles = Export(EOCExportFormats.XMLPresentation, cxPresentation, aShown);
            Assert.Contains("firstPGLN=\"1003\" lastPGLN=\"1010\"", File.ReadAllText(aFiles.Single()));
            aFiles = Export(EOCExportFormats.XMLNotebook, cxNotebook, aShown);
            Assert.Contains("<notebook mediaID=\"RUN1\"", File.ReadAllText(aFiles.Single()));
            aFiles = Export(EOCExportFormats.TextMap, cxPresentation, aShown);
            // A CSV line with transcript, from page and line, to page and line, an empty notes
            // field and the highlighter's name.
            Assert.Contains("\"DOE_J\",1,3,1,10,,\"Our Designations\"", File.ReadAllText(aFiles.Single()));
            aFiles = Export(EOCExportFormats.EDL, cxPresentation, aShown);
            // The designation plays from 0.08 s (1:3 starts at 2 × 0.04) to 0.40 s (1:10 stops at
            // 10 × 0.04). The test expects these written as .1s and .4s.
            Assert.Contains("DOE_J.1 VA C .1s .4s", File.ReadAllText(aFiles.Single()));
            aFiles = Export(EOCExportFormats.ExhibitList, cxPresentation, aShown);
            Assert.Contains("[Transcripts]", File.ReadAllText(aFiles.Single()));
            Assert.True(m_aErrors.Count == 0 && aShown.Count == 0, string.Join("\n", m_aErrors.Concat(aShown)));
        }

        [Fact]
        public void Import_EachFormat_AddsItsRecords()
        {
            System.Collections.Generic.List<string> aShown = new System.Collections.Generic.List<string>();
            CCxL1Record cxPresentation = CreateWithPresentation();
            // The XML export of RUN1 is read in as text and fed back as two of the imports below.
            string strXml = File.ReadAllText(Export(EOCExportFormats.XMLPresentation, cxPresentation, aShown).Single());
            string strFile = null;

            // PRES2 gets two scenes: one from the barcode line and one designation from 1:12 to
            // 1:14.
            strFile = WriteFile("ascii.txt", "[ID=PRES2]\r\nDOE_J.1.1\r\n[transcript=DOE_J]\r\n[hl=1]\r\n1\t12\t1\t14\r\n");
            Assert.True(Import(EOCImportFormats.AsciiPresentation, strFile, null, aShown), Messages(aShown));
            strFile = WriteFile("run.txt", "[ID=RUN2]\r\n[transcript=DOE_J]\r\n[hl=2]\r\n1 15 1 20\r\n");
            Assert.True(Import(EOCImportFormats.AsciiDepoRun, strFile, null, aShown), Messages(aShown));
            // No ID line is given. The presentation is expected to be named RUN3 after the file
            // name, with one designation of 2:1 to 2:5.
            strFile = WriteFile("RUN3.csv", "Transcript,PgFrom,LnFrom,PgTo,LnTo,Notes,Issues\r\n\"DOE_J\",2,1,2,5,,\"Our Designations\"\r\n");
            Assert.True(Import(EOCImportFormats.TextMapDepoRun, strFile, null, aShown), Messages(aShown));
            // The XML imports are expected to create presentations named after their files, "pres"
            // and "desig", as FindL1 looks them up after the reopen.
            strFile = WriteFile("pres.xml", strXml);
            Assert.True(Import(EOCImportFormats.XMLPresentation, strFile, null, aShown), Messages(aShown));
            strFile = WriteFile("desig.xml", strXml);
            Assert.True(Import(EOCImportFormats.XMLDepoRun, strFile, null, aShown), Messages(aShown));
            strFile = WriteFile("notebook.txt", "[ID=Exhibits]\r\nDOE_J\r\n");
            Assert.True(Import(EOCImportFormats.AsciiNotebook, strFile, null, aShown), Messages(aShown));
            // Adds a notebook Runs that holds RUN2, made by an earlier import in this test.
            strFile = WriteFile("notebook.xml", "<?xml version=\"1.0\"?><oblaRo><notebook name=\"Runs\" displayOrder=\"1\" flags=\"0\"><notebook mediaID=\"RUN2\" displayOrder=\"1\" flags=\"1\" /></notebook></oblaRo>");
            Assert.True(Import(EOCImportFormats.XMLNotebook, strFile, null, aShown), Messages(aShown));

            m_db.Close();
            Assert.True(m_db.Open(CaseFolder, "alice"));
            // The expected scene counts: PRES2 has 2, and each other imported presentation has 1.
            Assert.Equal(new[] { 2, 1, 1, 1, 1 }, new[] { "PRES2", "RUN2", "RUN3", "pres", "desig" }.Select(s => { FindL1(s).Fill(); return FindL1(s).CxL2Records.Count; }).ToArray());
            Assert.Equal(PGLN(2, 5), ((CCxL3Record)FindL1("RUN3").CxL2Records[0].GetSource()).LastPGLN);
            // Trial from CreateWithPresentation comes first, then the notebooks in the order they
            // were imported.
            Assert.Equal(new[] { "Trial", "Exhibits", "Runs" }, m_db.CxNotebooks.Cast<CCxNotebookRecord>().Select(n => n.Name).ToArray());
            Assert.True(m_aErrors.Count == 0 && aShown.Count == 0, Messages(aShown));
        }

        [Fact]
        public void Import_UnknownBarcode_IsReportedInTheImportMessages()
        {
            System.Collections.Generic.List<string> aShown = new System.Collections.Generic.List<string>();

            CreateWithMedia();
            // The import's return value is not checked. The test looks only at the reported
            // messages and at the name that was applied.
            Import(EOCImportFormats.AsciiNames, WriteFile("names.txt", "MEDIA_DOCUMENT.1\tFront\r\nNOSUCH.9\tBack\r\n"), null, aShown);
            // The unknown barcode must be named in a message box or a listed row that the dialog
            // answering collected.
            Assert.Contains(aShown, m => m.Contains("NOSUCH.9"));
            // The line with a known barcode is still applied.
            Assert.Equal("Front", m_db.GetRecordFromBarcode("MEDIA_DOCUMENT.1", true).Name);
        }

        private string WriteFile(string strName, string strText)
        {
            // Files are written into the test folder, so Dispose deletes them with it.
            string strFile = Path.Combine(m_strFolder, strName);
            File.WriteAllText(strFile, strText);
            return strFile;
        }

        private string Messages(System.Collections.Generic.List<string> aShown)
        {
            // Joins the collected errors and the shown messages, one per line, for assertion
            // messages.
            return string.Join("\n", m_aErrors.Concat(aShown));
        }

        /// <summary>Two images, a three-page PDF and a one-second video.</summary>
        private static void MakeMedia(string strFolder)
        {
            Directory.CreateDirectory(strFolder);
            for (int i = 1; i <= 2; i++)
            {
                // Two blank 64 × 48 PNG images, image1.png and image2.png.
                using (Bitmap bitmap = new Bitmap(64, 48))
                    bitmap.Save(Path.Combine(strFolder, "image" + i + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            using (FileStream stream = new FileStream(Path.Combine(strFolder, "pages.pdf"), FileMode.Create))
            {
                // iTextSharp writes the PDF to the stream. NewPage before each paragraph, and
                // Close at the end, give three pages reading "Page 1" to "Page 3".
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int i = 1; i <= 3; i++)
                {
                    document.NewPage();
                    document.Add(new iTextSharp.text.Paragraph("Page " + i));
                }
                document.Close();
            }
            // The video is added last, after the PDF stream is closed.
            MakeVideo(Path.Combine(strFolder, "clip.mp4"), 1);
        }

        private static void MakeVideo(string strFileSpec, int iSeconds)
        {
            // ffmpeg must be on the PATH. Its test-pattern source makes a 160 × 120 video at 10
            // frames a second, lasting iSeconds. The path is quoted for spaces, and the call waits
            // for ffmpeg to exit without checking its exit code.
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg",
                "-loglevel error -f lavfi -i testsrc=duration=" + iSeconds + ":size=160x120:rate=10 -pix_fmt yuv420p \"" + strFileSpec + "\"")
                { UseShellExecute = false }))
                ffmpeg.WaitForExit();
        }
    }
}
