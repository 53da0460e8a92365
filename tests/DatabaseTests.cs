// Tests of part 018 (Database): the case database on the SQLite stand-in for the Jet engine.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using Xunit;

namespace OblaRo.Tests
{
    public class DatabaseTests : IDisposable
    {
        private readonly string m_strFolder;
        private readonly COCCaseDatabase m_db = new COCCaseDatabase();
        private readonly System.Collections.Generic.List<string> m_aErrors = new System.Collections.Generic.List<string>();

        public DatabaseTests()
        {
            m_strFolder = Path.Combine(Path.GetTempPath(), "dbtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strFolder);
            m_db.AppFolder = m_strFolder;
            m_db.MediaTypes = new COCMediaTypes();
            m_db.SourceTypes = new COCSourceTypes();
            m_db.SysEventTrigger.ErrorEvent += (O, Args) => m_aErrors.Add(Args.Source + ": " + Args.Message + " " + Args.Exception);
        }

        public void Dispose()
        {
            try { m_db.Close(); } catch { }
            try { Directory.Delete(m_strFolder, true); } catch { }
        }

        private string CaseFolder
        {
            get { return Path.Combine(m_strFolder, "Smith v Jones"); }
        }

        [Fact]
        public void Create_CloseReopen_KeepsPropertiesHighlightersAndUser()
        {
            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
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
            string strMedia = Path.Combine(m_strFolder, "Media");
            COCSourceFolder sourceFolder = null;

            MakeMedia(strMedia);
            Assert.True(m_db.Create(CaseFolder, "Smith", "alice"), string.Join("\n", m_aErrors));
            sourceFolder = new COCSourceFolder(strMedia);
            sourceFolder.FillRegistrationSources(m_db.SourceTypes);
            CloseDialogsAfter(60);
            Assert.True(m_db.Register(sourceFolder, null));
            Assert.Empty(m_aErrors);
        }

        /// <summary>Closes the modal status forms a job leaves open (only after an error) so a failing test ends.</summary>
        private static void CloseDialogsAfter(int iSeconds)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = iSeconds * 1000;
            timer.Tick += (O, Args) =>
            {
                timer.Stop();
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    if (form.Modal) form.Close();
            };
            timer.Start();
        }

        [Fact]
        public void Register_MediaFolder_AddsRecordsWithBarcodes_AndSplitsThePdf()
        {
            CreateWithMedia();

            CCxL1Record[] aL1 = m_db.CxL1Records.Cast<CCxL1Record>().ToArray();
            Assert.True(aL1.Length >= 2, string.Join(", ", aL1.Select(r => r.MediaId + ":" + r.MediaType)));
            CCxL1Record cxPdf = aL1.Single(r => r.MediaType == EOCMediaTypes.Document && r.PDFSourced);
            cxPdf.Fill();
            Assert.Equal(3, cxPdf.CxL2Records.Count);
            Assert.True(File.Exists(cxPdf.CxL2Records[2].GetFileSpec()), cxPdf.CxL2Records[2].GetFileSpec());
            Assert.Equal(cxPdf.MediaId + ".3", cxPdf.CxL2Records[2].GetBarcode());
            CCxL1Record cxVideo = aL1.Single(r => r.MediaType == EOCMediaTypes.AudioVisual);
            cxVideo.Fill();
            Assert.Equal(1, cxVideo.CxL2Records.Count);
            CCxL1Record cxImages = aL1.Single(r => r.MediaType == EOCMediaTypes.Document && !r.PDFSourced);
            cxImages.Fill();
            Assert.Equal(2, cxImages.CxL2Records.Count);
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
