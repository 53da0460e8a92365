// Tests of the views (RENLAREL.OblaRo.Views): a media tree on a case made for the test, driven as the main
// window drives it (shared objects set, Initialize, then the open database), and the commands it
// sends the host; the picture view given an image, then a PDF page; the file explorer's registration
// sources for a folder picked in its tree.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Views;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// Each test makes its own folder under the temp path, named with a fresh GUID, so runs cannot
    /// collide, and deletes it at the end; nothing is in a finally block, so a failed assertion
    /// leaves the folder behind.
    /// </summary>
    public class ViewsTests
    {
        /// <summary>
        /// Creates a new case in a unique temp folder and returns it still open. The folder comes
        /// back through the out parameter so the caller can delete it after closing the database. A
        /// false result from Create fails the test at once.
        /// </summary>
        private static COCCaseDatabase NewCase(out string strFolder)
        {
            strFolder = Path.Combine(Path.GetTempPath(), "h9_case_" + Guid.NewGuid().ToString("N"));
            COCCaseDatabase db = new COCCaseDatabase();
            db.AppSettings = new COCAppSettings();
            db.AppFolder = Path.GetTempPath();
            Assert.True(db.Create(strFolder, "Views Test", "tester"));
            return db;
        }

        /// <summary>
        /// Each tree gets its own new media and source type collections and an empty clipboard, but
        /// the settings object is the one the case already holds. The database is assigned last,
        /// after Initialize has returned true.
        /// </summary>
        private static CVMediaTree NewTree(EOCMediaTypes eL1Type, EOCPresentationTypes ePresentationType, COCCaseDatabase db)
        {
            // As the host sets a view up: shared objects, Initialize, then the open case.
            CVMediaTree tree = new CVMediaTree();
            tree.L1Type = eL1Type;
            tree.PresentationType = ePresentationType;
            tree.AppSettings = db.AppSettings;
            tree.MediaTypes = new COCMediaTypes();
            tree.SourceTypes = new COCSourceTypes();
            tree.AppClipboard = new COCObjects();
            Assert.True(tree.Initialize());
            tree.Database = db;
            return tree;
        }

        /// <summary>
        /// Docks the control to fill a 400x300 client area and shows the form. It then pumps the
        /// message loop ten times, sleeping 5 ms each time, so queued messages from showing and
        /// layout are handled before any assertion runs. The caller owns the form and disposes it
        /// through its using block.
        /// </summary>
        private static Form Show(Control ctrl)
        {
            Form form = new Form();
            form.ClientSize = new System.Drawing.Size(400, 300);
            ctrl.Dock = DockStyle.Fill;
            form.Controls.Add(ctrl);
            form.Show();
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
            return form;
        }

        /// <summary>
        /// Reads only the top-level nodes, not their children, in tree order.
        /// </summary>
        private static string[] Texts(CVMediaTree tree)
        {
            return tree.TreeCtrl.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void MediaTree_ShowsTheCaseRecordsOfItsType_AndTheOnesTheHostAdds()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            // The case gets one Document, one AudioVisual, and two Presentations of different
            // presentation types, so each tree below must filter on both media type and
            // presentation type.
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.Document, "EXH-1", "First exhibit"));
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.AudioVisual, "AV-1", "A video"));
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.Presentation, "RUN-1", "", EOCPresentationTypes.DepoRun));
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.Presentation, "PRES-1", "", EOCPresentationTypes.MixedMedia));
            db.Close();

            // The case is closed and opened again through a new database object, so the trees read
            // the records back from the stored case.
            db = new COCCaseDatabase();
            db.AppSettings = new COCAppSettings();
            Assert.True(db.Open(strFolder, "tester"));

            // All three trees share one open database. Only the documents tree is placed in a
            // form, and the other two are checked without being shown.
            CVMediaTree documents = NewTree(EOCMediaTypes.Document, EOCPresentationTypes.Unknown, db);
            CVMediaTree depoRuns = NewTree(EOCMediaTypes.Presentation, EOCPresentationTypes.DepoRun, db);
            CVMediaTree presentations = NewTree(EOCMediaTypes.Presentation, EOCPresentationTypes.MixedMedia, db);
            using (Form form = Show(documents))
            {
                // Only the part of each node text before the first space is compared. The single
                // result shows that neither AV-1 nor the presentations appear in the documents
                // tree.
                Assert.Equal(new[] { "EXH-1" }, Texts(documents).Select(s => s.Split(' ')[0]).ToArray());
                // the media bar's two presentation trees split the presentations by type
                Assert.Equal(new[] { "RUN-1" }, Texts(depoRuns).Select(s => s.Split(' ')[0]).ToArray());
                Assert.Equal(new[] { "PRES-1" }, Texts(presentations).Select(s => s.Split(' ')[0]).ToArray());

                // the host adds a record and tells the view, which shows it at once
                CCxL1Record cxAdded = db.AddL1Record(EOCMediaTypes.Document, "EXH-2", "Second exhibit");
                // The new record is wrapped in an object list and passed with an empty COCObject
                // as the first argument. The node count must then go from 1 to 2.
                COCObjects added = new COCObjects();
                added.Add(new COCObject(cxAdded));
                documents.OnAdded(new COCObject(), added);
                Assert.Equal(2, documents.TreeCtrl.Nodes.Count);
                Assert.Contains(Texts(documents), s => s.StartsWith("EXH-2"));
            }
            db.Close();
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void MediaTree_DeleteOfASelectedRecord_SendsDeleteWithTheRecordAndTheDatabaseDeleteMode()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            // This record is kept so the test can later check that the exact same instance reaches
            // the command handler.
            CCxL1Record cxDocument = db.AddL1Record(EOCMediaTypes.Document, "EXH-9", "To delete");
            CVMediaTree tree = NewTree(EOCMediaTypes.Document, EOCPresentationTypes.Unknown, db);
            COCCommandArgs sent = null;
            // The handler stands in for the host: it keeps the arguments it was sent and marks the
            // command successful.
            tree.OCCommandEvent += (sender, Args) => { sent = Args; Args.Successful = true; };
            using (Form form = Show(tree))
            {
                Assert.True(tree.Select(new COCObject(cxDocument), false, true));
                // The Delete accelerator must be handled, which returns true, and must raise the
                // command event synchronously, since sent is checked right after.
                Assert.True(tree.OnPressAccelerator(EOCAccelerators.Delete));

                Assert.NotNull(sent);
                Assert.Equal(EOCCommands.Delete, sent.Command);
                Assert.Equal((int)EOCDeleteModes.DeleteFromDatabase, sent.Parameters.Find(EOCCommandParameters.DeleteMode).AsInteger());
                // The record arrives nested as the first sub-object of the first object.
                // Assert.Same requires the very instance created above, not an equal copy.
                Assert.Same(cxDocument, sent.Objects[0].SubObjects[0].GetMediaRecord());
                Assert.Equal(EOCMediaTypes.Document, sent.Objects[0].MediaType);
            }
            db.Close();
            Directory.Delete(strFolder, true);
        }

        /// <summary>
        /// Invokes a non-public instance method declared on CVCaseTree, found by its exact
        /// parameter types so overloads are told apart. If no such method exists, GetMethod returns
        /// null and the Invoke call throws, which fails the test. A void method yields null.
        /// </summary>
        private static object Call(CVMediaTree tree, string strMethod, Type[] types, params object[] args)
        {
            return typeof(CVCaseTree).GetMethod(strMethod, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, types, null).Invoke(tree, args);
        }

        [Fact]
        public void MediaTree_NewBeforeAScene_SendsAddWithTheNewPresentationsIdAndType()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            CCxL1Record cxPresentation = db.AddL1Record(EOCMediaTypes.Presentation, "PRES-1", "", EOCPresentationTypes.MixedMedia);
            CCxL1Record cxExhibit = db.AddL1Record(EOCMediaTypes.Document, "EXH-1", "Exhibit");
            // The page record is built by hand. DisplayOrder and BarcodeId are both set to 1
            // through the chained assignment.
            CCxL2Record cxPage = new CCxL2Record(cxExhibit);
            cxPage.MediaType = EOCMediaTypes.Page;
            cxPage.Filename = "page.png";
            cxPage.DisplayOrder = cxPage.BarcodeId = 1;
            Assert.True(cxExhibit.Add(cxPage));
            COCObjects sources = new COCObjects();
            sources.Add(new COCObject(cxPage));
            // Inserts the page as a scene into the presentation, with an empty second list and
            // both trailing arguments null.
            Assert.True(db.InsertScenes(cxPresentation, sources, new COCObjects(), null, null));
            CVMediaTree tree = NewTree(EOCMediaTypes.Presentation, EOCPresentationTypes.MixedMedia, db);
            COCCommandArgs sent = null;
            tree.OCCommandEvent += (sender, Args) => { sent = Args; Args.Successful = true; };
            using (Form form = Show(tree))
            {
                // Selects the presentation's first level-2 record, the scene inserted above, so
                // the new command is issued relative to a scene node.
                Assert.True(tree.Select(new COCObject(cxPresentation.CxL2Records[0]), false, true));
                object sceneNode = Call(tree, "GetSelection", Type.EmptyTypes);
                // Passes the node from GetSelection to the private OnCmdNew with true, true and
                // MixedMedia. The test then expects the Before parameter to be true.
                Call(tree, "OnCmdNew", new[] { typeof(COCCaseTreeNode), typeof(bool), typeof(bool), typeof(EOCPresentationTypes) }, sceneNode, true, true, EOCPresentationTypes.MixedMedia);

                Assert.Equal(EOCCommands.Add, sent.Command);
                Assert.True(sent.Parameters.Find(EOCCommandParameters.Before).AsBoolean());
                // Only the prefix of the generated media id is checked.
                Assert.StartsWith("New Presentation", sent.Parameters.Find(EOCCommandParameters.MediaID).AsString());
                Assert.Equal((int)EOCPresentationTypes.MixedMedia, sent.Parameters.Find(EOCCommandParameters.FixedPresentationType).AsInteger());
            }
            db.Close();
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void DocumentsTree_FilesDraggedOverAnExhibit_AreToBeAddedToTheTree()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            Assert.NotNull(db.AddL1Record(EOCMediaTypes.Document, "EXH-1", "First exhibit"));
            CVMediaTree tree = NewTree(EOCMediaTypes.Document, EOCPresentationTypes.Unknown, db);
            using (Form form = Show(tree))
            {
                // a single-type tree has no header node for its type: the drop goes to the tree itself
                tree.OnStartRegisterDrag(EOCSourceTypes.Document);
                // Picks a point 2 px inside the left edge of the first node (EXH-1), at half its
                // height. The point is converted to screen coordinates because DragEventArgs
                // carries screen coordinates.
                System.Drawing.Rectangle bounds = tree.TreeCtrl.Nodes[0].Bounds;
                System.Drawing.Point pt = tree.TreeCtrl.PointToScreen(new System.Drawing.Point(bounds.Left + 2, bounds.Top + bounds.Height / 2));
                // The data object is empty, no keys are held, all effects are allowed, and the
                // starting effect is None, so a Copy result can only have been set by the tree.
                DragEventArgs e = new DragEventArgs(new DataObject(), 0, pt.X, pt.Y, DragDropEffects.All, DragDropEffects.None);
                // OnDragOver is called directly, with the tree itself as sender, instead of
                // simulating a real drag.
                Call(tree, "OnDragOver", new[] { typeof(object), typeof(DragEventArgs) }, tree, e);
                Assert.Equal(DragDropEffects.Copy, e.Effect);
            }
            db.Close();
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void Multimedia_ScrubberOnADocument_ReportsSuccess()
        {
            string strFolder;
            COCCaseDatabase db = NewCase(out strFolder);
            CVMultimedia view = new CVMultimedia();
            view.AppSettings = db.AppSettings;
            COCObjects objects = new COCObjects();
            objects.Add(new COCObject(db.AddL1Record(EOCMediaTypes.Document, "EXH-1", "No pages yet")));
            COCCommandParameters cmdParms = new COCCommandParameters();
            // The Actions value is passed as a long (1L).
            cmdParms.Add(EOCCommandParameters.Actions, 1L);

            // The view is never shown. The document record has no pages, yet the scrubber must
            // still return true.
            Assert.True(view.ExecuteScrubber(new COCCommandArgs(EOCCommands.Scrubber, -1, -1, objects, cmdParms)));
            // The object passed in must be marked Processed afterwards.
            Assert.Equal(EOCObjectStates.Processed, objects[0].State);
            db.Close();
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void PictureBox_ShowsAnImage_AndNothingForAPdfPage()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "h9_picture_" + Guid.NewGuid().ToString("N"));
            string strImage = Path.Combine(strFolder, "01.png"), strPdf = Path.Combine(strFolder, "02.pdf");
            CVPictureBox view = new CVPictureBox();

            Directory.CreateDirectory(strFolder);
            // A 64x48 blank bitmap is written as PNG, so the width check below can tell this image
            // from any other.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(64, 48))
                bitmap.Save(strImage, System.Drawing.Imaging.ImageFormat.Png);
            // A page as the PDF splitter writes it when it does not rasterize
            using (FileStream stream = new FileStream(strPdf, FileMode.Create))
            {
                // A one-page PDF with a single paragraph is written with iTextSharp into the same
                // folder.
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new iTextSharp.text.Paragraph("Page 2"));
                document.Close();
            }
            using (Form form = Show(view))
            {
                // Assumes the view's first child control is its PictureBox; the cast throws
                // otherwise.
                PictureBox picture = (PictureBox)view.Controls[0];
                view.FileSpec = strImage;
                // A width of 64 confirms that the image shown is the file just written.
                Assert.True(picture.Visible && picture.Image.Width == 64);
                view.FileSpec = strPdf;
                // Switching to the PDF page must clear the previously shown image, not keep it.
                Assert.Null(picture.Image);
            }
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void FileExplorer_FolderPickedInTheTree_RegistersItsFilesAndSubfolders()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "h9_pick_" + Guid.NewGuid().ToString("N"));
            CVFileExplorer explorer = new CVFileExplorer();
            COCSourceFolder userSelections = new COCSourceFolder();

            // Creating the subfolder also creates the case folder.
            Directory.CreateDirectory(Path.Combine(strFolder, "sub"));
            // One image goes in the folder itself and one in its subfolder.
            foreach (string strImage in new[] { "a.png", Path.Combine("sub", "b.png") })
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(8, 8))
                    bitmap.Save(Path.Combine(strFolder, strImage), System.Drawing.Imaging.ImageFormat.Png);
            using (Form form = Show(explorer))
            {
                // What Register Files reads when nothing is selected in the list
                Assert.True(explorer.SelectFolder(strFolder));
                // The private LoadTreeSelection is found by name alone and must return true after
                // filling userSelections with the folder picked above.
                Assert.True((bool)typeof(CVFileExplorer).GetMethod("LoadTreeSelection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(explorer, new object[] { userSelections }));
                // The folder holding one image and one subfolder with one image must give two
                // registration sources.
                Assert.Equal(2, userSelections.FillRegistrationSources(new COCSourceTypes()));
            }
            // The delete is recursive, so it also removes the subfolder and both images.
            Directory.Delete(strFolder, true);
        }
    }
}
