// Tests of the main window (app/CMainWnd), the host of the views: a case made, closed and opened
// again from the command line; a folder of images, a three-page PDF and a short video registered
// as the case tree sends a dropped folder, then a record deleted and the views told; and a folder
// without a case on the command line, reported in the errors pane rather than thrown.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RENLAREL.OblaRo;
using RENLAREL.OblaRo.Base.Views;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Views;
using Xunit;

namespace OblaRo.Tests
{
    public class MainWndTests : IDisposable
    {
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "oblaro_main_" + Guid.NewGuid().ToString("N"));
        private CMainWnd m_wnd = null;

        public MainWndTests()
        {
            Directory.CreateDirectory(m_strFolder);
        }

        public void Dispose()
        {
            CloseWnd();
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        private CMainWnd ShowWnd(string strCaseFolder)
        {
            COCAppSettings appSettings = new COCAppSettings();

            appSettings.ApplicationFolder = COCHelper.GetApplicationFolder();
            appSettings.LoadLastCase = false;
            m_wnd = new CMainWnd(appSettings, strCaseFolder);
            m_wnd.Show();
            Application.DoEvents();
            return m_wnd;
        }

        private void CloseWnd()
        {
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

            Assert.True(wnd.CreateCase(strCase, "Brief"));
            Assert.Same(wnd.CaseDatabase, wnd.GetView(EOCAppViews.MediaBar).Database);
            Assert.True(wnd.CloseCase());
            Assert.Null(wnd.GetView(EOCAppViews.MediaBar).Database);
            Assert.True(wnd.OpenCase(strCase));
            CloseWnd();

            wnd = ShowWnd(strCase);
            Assert.NotNull(wnd.CaseDatabase.CxL1Records);
            Assert.Equal("Brief", wnd.CaseDatabase.BriefName);
            Assert.Same(wnd.CaseDatabase, wnd.GetView(EOCAppViews.Notebooks1).Database);
        }

        [Fact]
        public void OpenCase_FolderWithoutCase_IsReported()
        {
            CMainWnd wnd = ShowWnd(m_strFolder);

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

            MakeMedia(strMedia);
            Assert.True(wnd.CreateCase(Path.Combine(m_strFolder, "Case"), ""));

            // As the case tree sends a dropped folder
            sourceFolder = new COCSourceFolder(m_strFolder);
            sourceFolder.SubFolders.Add(new COCSourceFolder(strMedia));
            sourceFolder.FillRegistrationSources(wnd.CaseDatabase.SourceTypes);
            Args = new COCCommandArgs(EOCCommands.RegisterFiles, (int)EOCAppViews.MediaBar, new COCObject(), null);
            Args.Objects[0].SourceFolder = sourceFolder;
            wnd.OnOCCommand(mediaBar, Args);

            Assert.True(Args.Successful);
            Assert.True(wnd.CaseDatabase.CxL1Records.Count >= 3);
            iNodes = mediaBar.GetSelectedGroupTree(false).TreeCtrl.Nodes.Count;
            Assert.True(iNodes > 0);

            // As the case tree sends it, for a record of the documents tree
            foreach (CCxL1Record cxL1 in wnd.CaseDatabase.CxL1Records)
            {
                if (cxL1.MediaType == EOCMediaTypes.Document)
                    cxDeleted = cxL1;
            }
            deleteObject = new COCObject();
            deleteObject.MediaType = cxDeleted.MediaType;
            deleteObject.SubObjects.Add(new COCObject(cxDeleted));
            Args = new COCCommandArgs(EOCCommands.Delete, (int)EOCAppViews.MediaBar, deleteObject, new COCCommandParameters());
            Args.Parameters.Add(EOCCommandParameters.DeleteMode, (int)EOCDeleteModes.DeleteFromDatabase);
            wnd.OnOCCommand(mediaBar, Args);

            Assert.True(Args.Successful);
            Assert.False(wnd.CaseDatabase.CxL1Records.Contains(cxDeleted));
            Assert.True(mediaBar.GetSelectedGroupTree(false).TreeCtrl.Nodes.Count < iNodes);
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

            using (FileStream stream = new FileStream(Path.Combine(strFolder, "pages.pdf"), FileMode.Create))
            {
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

            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg",
                "-loglevel error -f lavfi -i testsrc=duration=1:size=160x120:rate=10 -pix_fmt yuv420p \"" + Path.Combine(strFolder, "clip.mp4") + "\"")
                { UseShellExecute = false }))
                ffmpeg.WaitForExit();
        }
    }
}
