// Tests of the OCX viewers (RENLAREL.OblaRo.OCX) over the ActiveX stand-ins, and of PDF rasterizing (ceTe.BelleTor.Rasterizer) as registration splits a PDF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.OCX;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// Each test gets a fresh instance under xUnit, so the constructor and Dispose bracket every
    /// test with its own scratch folder.
    /// </summary>
    public class OcxTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the folders of separate tests apart; the "N" format gives
        /// a name of hex digits only.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "ocxtests_" + Guid.NewGuid().ToString("N"));

        public OcxTests() { Directory.CreateDirectory(m_strFolder); }

        /// <summary>
        /// A failed delete is swallowed so cleanup never fails a test whose asserts passed.
        /// </summary>
        public void Dispose() { try { Directory.Delete(m_strFolder, true); } catch { } }

        /// <summary>
        /// Reads the whole file into memory before decoding, so no handle stays open on a file that
        /// a viewer later rewrites; only the pixel size is returned.
        /// </summary>
        private static Size ImageSize(string strFile)
        {
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(strFile))))
                return image.Size;
        }

        [Fact]
        public void LinkArgs_ParamsRoundTrip()
        {
            COcxLinkEventArgs args = new COcxLinkEventArgs(EOcxLinkCommands.AddTreatment);
            args.CaseFolder = "C1";
            args.L1Id = 5;
            args.FirstPGLN = 3000000001;
            args.LastPGLN = 3000000002;

            COcxLinkEventArgs back = new COcxLinkEventArgs(EOcxLinkCommands.AddTreatment, args.GetParams());

            // The params string joins key:value pairs with '~' in the order CF, L1, FP, LP; the
            // PGLN values are larger than the int range and pass through unchanged.
            Assert.Equal("CF:C1~L1:5~FP:3000000001~LP:3000000002", args.GetParams());
            // Boxed values compare by type as well as value, so this also requires L1Id and both
            // PGLNs to come back as long: a boxed int 5 would not equal 5L.
            Assert.Equal(new object[] { "C1", 5L, 3000000001L, 3000000002L }, new object[] { back.CaseFolder, back.L1Id, back.FirstPGLN, back.LastPGLN });
            // A non-numeric value under the L2 key makes SetProperties report failure.
            Assert.False(back.SetProperties("L2:abc"));
        }

        [Fact]
        public void ViewerSettings_SaveAndLoadThroughXmlSettings()
        {
            string strFile = Path.Combine(m_strFolder, "viewer.xml");
            COCXmlSettings xml = new COCXmlSettings();
            Assert.True(xml.Open(strFile, "OcxViewer"));
            COcxViewerSettings settings = new COcxViewerSettings();
            settings.ScreenMode = EOcxViewerScreenModes.Standard;
            settings.WideScreenRatio = 2.0;
            settings.CroppedZoom = true;
            // Terminate writes the settings into the open XML document; nothing reaches disk until
            // Save.
            settings.Terminate(xml);
            Assert.True(xml.Save());

            COCXmlSettings xmlRead = new COCXmlSettings();
            Assert.True(xmlRead.Open(strFile, "OcxViewer"));
            COcxViewerSettings loaded = new COcxViewerSettings();
            Assert.True(loaded.Initialize(xmlRead));
            Assert.Equal(EOcxViewerScreenModes.Standard, loaded.ScreenMode);
            Assert.Equal(2.0, loaded.WideScreenRatio);
            // StandardScreenRatio was never set, so the loaded value is its 4:3 default, compared
            // to six decimal places.
            Assert.Equal(4.0 / 3.0, loaded.StandardScreenRatio, 6);
            Assert.True(loaded.CroppedZoom);
        }

        [Fact]
        public void Splitter_RasterizesThreePagePdfToPngAndTiff()
        {
            string strPdf = Path.Combine(m_strFolder, "three.pdf");
            using (FileStream stream = File.Create(strPdf))
            {
                iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter);
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int i = 1; i <= 3; i++)
                {
                    // NewPage is skipped before the first paragraph so the document doesn't begin
                    // with a blank page.
                    if (i > 1) document.NewPage();
                    document.Add(new iTextSharp.text.Paragraph("Page " + i));
                }
                document.Close();
            }

            // Each format gets its own splitter and an output folder named after the format, so
            // the two runs' page files can't collide.
            foreach (EPdfSplitterFormats eFormat in new[] { EPdfSplitterFormats.PNG, EPdfSplitterFormats.TIF })
            {
                COCSourceSplitter splitter = new COCSourceSplitter();
                splitter.RegisterSettings = new COCRegisterSettings();
                splitter.RegisterSettings.PdfSplitterRasterize = true;
                splitter.RegisterSettings.PdfSplitterFormat = eFormat;
                splitter.RegisterSettings.PdfSplitterColors = EPdfSplitterColors.RGB;
                splitter.RegisterSettings.PdfSplitterResolution = EPdfSplitterResolutions.Low;

                Assert.True(splitter.Split(strPdf, Path.Combine(m_strFolder, eFormat.ToString())));

                Assert.Equal(3, splitter.PageFileSpecs.Count);
                // At 96 dpi a Letter page of 8.5 by 11 inches gives 8.5 × 96 = 816 by 11 × 96 =
                // 1056 pixels.
                foreach (string strPage in splitter.PageFileSpecs)
                {
                    // Letter at 96 dpi
                    Assert.Equal(new Size(816, 1056), ImageSize(strPage));
                    Assert.Equal(COCSourceSplitter.GetPageExtension(eFormat), Path.GetExtension(strPage));
                }
            }
        }

        [Fact]
        public void Image_RotateSavesTheFileOnlyWhenTheHostAllows()
        {
            string strFile = Path.Combine(m_strFolder, "page.png");
            using (Bitmap bitmap = new Bitmap(40, 20))
                bitmap.Save(strFile, System.Drawing.Imaging.ImageFormat.Png);
            bool bAllow = false;
            COcxImage viewer = new COcxImage();
            // The handler reads bAllow when the event fires, so changing it later changes the
            // host's answer for the next command.
            viewer.OcxViewerEvent += delegate(object sender, COcxViewerEventArgs Args) { if (Args.Event == EOcxViewerEvents.QueryActionEnabled) Args.QueryResult = bAllow; };
            Assert.True(viewer.AxInitialize());
            Assert.True(viewer.View(strFile, 0));

            // With the action refused, the rotate leaves the file at 40 by 20.
            viewer.ProcessCommand(EOcxViewerCommands.RotateCW);
            Assert.Equal(new Size(40, 20), ImageSize(strFile));

            bAllow = true;
            viewer.ProcessCommand(EOcxViewerCommands.RotateCW);
            // Once allowed, a clockwise quarter turn swaps width and height on disk, and no .bak
            // copy is left beside the file.
            Assert.Equal(new Size(20, 40), ImageSize(strFile));
            Assert.False(File.Exists(Path.ChangeExtension(strFile, ".bak")));
        }

        [Fact]
        public void Video_PlaysBetweenStartAndStop()
        {
            // 3 s of silence: 8 kHz, 8 bit, mono
            string strFile = Path.Combine(m_strFolder, "clip.wav");
            using (BinaryWriter writer = new BinaryWriter(File.Create(strFile)))
            {
                // The RIFF size is the 36 header bytes after it plus the data; 8000 samples a
                // second of one 8-bit channel is 8000 bytes a second, so three seconds is 24000
                // bytes.
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + 24000); writer.Write("WAVEfmt ".ToCharArray());
                // The fmt chunk: 16 bytes long, format 1 (PCM), one channel, 8000 Hz, 8000 bytes a
                // second, block align 1, 8 bits a sample.
                writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
                writer.Write("data".ToCharArray()); writer.Write(24000); writer.Write(new byte[24000]);
            }
            List<EOcxViewerStates> states = new List<EOcxViewerStates>();
            COcxVideo video = new COcxVideo();
            video.AppSettings = new COCAppSettings();
            video.OcxViewerEvent += delegate(object sender, COcxViewerEventArgs Args) { if (Args.Event == EOcxViewerEvents.StateChange) states.Add(Args.State); };
            Assert.True(video.AxInitialize());

            Assert.True(video.Play(strFile, 1.0, 1.5, true));
            Assert.Equal(3.0, video.OcxDuration, 1);
            Assert.Equal(EOcxViewerStates.Playing, video.OcxState);
            // DoEvents lets queued messages run so the player can advance and raise its state
            // events; the three-second deadline ends the wait if it never leaves Playing.
            DateTime tEnd = DateTime.Now.AddSeconds(3);
            while (video.OcxState == EOcxViewerStates.Playing && DateTime.Now < tEnd)
                Application.DoEvents();

            // The handler is attached before AxInitialize, so the recorded changes start from
            // Unloaded and must end at Stopped.
            Assert.Equal(new[] { EOcxViewerStates.Unloaded, EOcxViewerStates.Loaded, EOcxViewerStates.Playing, EOcxViewerStates.Stopped }, states.ToArray());
            // Playback of the 1.0 to 1.5 s span must end with the position at its stop time.
            Assert.Equal(1.5, video.OcxPosition, 2);
        }
    }
}
