// Tests of RENLAREL.OblaRo.Studio (video export): a job of clips cut from a short test video is joined into one file by
// CRallaLiaTranscoder with its progress dialog, using the system's ffmpeg; a job whose clip file is missing
// ends with the error instead of leaving the dialog open.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Studio;
using Xunit;

namespace OblaRo.Tests
{
    /// <summary>
    /// Tests export jobs made by Job through the CRallaLiaTranscoder from Studio, with MPEG-1 at
    /// 768 kbps. Source videos are generated with ffmpeg through H7Ui, and outputs are measured
    /// with ffprobe. Tests that involve the progress dialog use WinForms timers, which tick only
    /// while a message loop runs, such as the dialog's. They also use H7Ui.DismissMessageBoxes to
    /// close message boxes. Temp-folder .mpg names are listed before an export and compared
    /// afterwards through NewTemps to show that the worker removed its temporary clips.
    /// </summary>
    public class StudioTests
    {
        private static double Duration(string strFile)
        {
            // csv=p=0 makes ffprobe print only the bare duration number, such as 3.500000, so the
            // whole output can be parsed as a double.
            ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + strFile + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process p = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps ffprobe from blocking on a full
                // pipe. Empty output, as for a missing file, makes double.Parse throw.
                string strOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // The invariant culture keeps the decimal point parsing the same under any system
                // locale.
                return double.Parse(strOut.Trim(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// startEnd is read as start/end pairs and must have an even length. For example, 1.0, 2.5,
        /// 4.0, 6.0 gives clips 1.0–2.5 and 4.0–6.0, both cut from strSource into the one video
        /// written to strOutput.
        /// </summary>
        private static CRallaLiaJob Job(string strSource, string strOutput, params double[] startEnd)
        {
            CRallaLiaJob job = new CRallaLiaJob();
            CRallaLiaVideo video = new CRallaLiaVideo();
            video.FileSpec = strOutput;
            video.Format = EFenbeRixFormats.MPEG1;
            for (int i = 0; i < startEnd.Length; i += 2)
            {
                CRallaLiaClip clip = new CRallaLiaClip();
                clip.FileSpec = strSource;
                clip.Start = startEnd[i];
                clip.End = startEnd[i + 1];
                video.StudioClips.Add(clip);
            }
            job.StudioVideos.Add(video);
            return job;
        }

        private static CRallaLiaTranscoder Studio()
        {
            COCExportSettings settings = new COCExportSettings();
            // This matches the MPEG-1 format that Job sets on every video.
            settings.VideoFormat = EFenbeRixFormats.MPEG1;
            settings.MpegBitrateKbps = 768;
            CRallaLiaTranscoder studio = new CRallaLiaTranscoder();
            studio.AppSettings = new COCAppSettings();
            studio.ExportSettings = settings;
            return studio;
        }

        // Temporary clips are written as <guid>.mpg in the temp folder; waits for the worker to remove them.
        private static string[] NewTemps(string[] before)
        {
            string[] now = null;
            // This polls up to 50 times at 100 ms, about five seconds. It returns an empty array
            // once no new .mpg remains, or otherwise the last list found.
            for (int i = 0; i < 50; i++)
            {
                now = Directory.GetFiles(Path.GetTempPath(), "*.mpg").Except(before).ToArray();
                if (now.Length == 0) break;
                Thread.Sleep(100);
            }
            return now;
        }

        [Fact]
        public void VideoExport_JoinsTwoCutClipsIntoOneMpeg1File_AndRemovesTheTemporaryFiles()
        {
            string strDir = H7Ui.TempDir();
            string strSource = Path.Combine(strDir, "source.avi");
            string strOutput = Path.Combine(strDir, "exported.mpg");
            // This builds an 8-second test pattern with a sine tone. -shortest ends the file with
            // the shorter of the two streams.
            H7Ui.Ffmpeg("-f lavfi -i testsrc=duration=8:size=160x120:rate=25 -f lavfi -i sine=duration=8 -shortest \"" + strSource + "\"");
            string[] before = Directory.GetFiles(Path.GetTempPath(), "*.mpg");

            CRallaLiaTranscoder studio = Studio();
            bool bOk = studio.Execute(Job(strSource, strOutput, 1.0, 2.5, 4.0, 6.0));

            Assert.True(bOk, studio.ErrorMessage);
            Assert.False(studio.UserCancelled);
            // The expected length is 1.5 s + 2.0 s = 3.5 s. Precision 1 compares both values
            // rounded to one decimal place.
            Assert.Equal(3.5, Duration(strOutput), 1);
            Assert.Empty(NewTemps(before));
        }

        [Fact]
        public void VideoJob_SaveThatCannotWriteTheVideos_KeepsTheFileSavedBefore()
        {
            // Only the job file is written here, so the source path is never opened.
            CRallaLiaJob job = Job("source.avi", "exported.mpg", 0.0, 1.0);
            job.SetFileSpec(Path.Combine(H7Ui.TempDir(), "job.xml"));
            Assert.True(job.Save());
            string strSaved = File.ReadAllText(job.GetFileSpec());

            // A null video list makes Save fail. The next assert requires that the failed save
            // left the earlier file text unchanged rather than truncated.
            job.StudioVideos = null;
            Assert.False(job.Save());
            Assert.Equal(strSaved, File.ReadAllText(job.GetFileSpec()));
        }

        [Fact]
        public void VideoExport_ClipFileMissing_EndsWithTheErrorMessage()
        {
            string strDir = H7Ui.TempDir();
            CRallaLiaTranscoder studio = Studio();
            bool bOk = true;
            System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer();

            // A dialog left open fails the test instead of holding it
            guard.Interval = 30000;
            // ToList copies the open status forms first, since closing a form removes it from
            // Application.OpenForms during the loop.
            guard.Tick += delegate { guard.Stop(); foreach (CFStudioStatus status in Application.OpenForms.OfType<CFStudioStatus>().ToList()) status.Close(); };
            guard.Start();
            // Exactly one message box, the error for the missing clip file, must appear and be
            // dismissed while Execute runs.
            Assert.Equal(1, H7Ui.DismissMessageBoxes(() => bOk = studio.Execute(Job(Path.Combine(strDir, "missing.avi"), Path.Combine(strDir, "exported.mpg"), 0.0, 1.0))));
            Assert.False(bOk);
            Assert.NotEqual("", studio.ErrorMessage);
            Assert.False(File.Exists(Path.Combine(strDir, "exported.mpg")));
            guard.Dispose();
        }

        [Fact]
        public void VideoExport_SecondVideoOfTheJobFailsAfterTheDialogClosed_LeavesTheProgramRunning()
        {
            string strDir = H7Ui.TempDir();
            string strSource = Path.Combine(strDir, "source.avi");
            // This is a 2-second source, long enough for the 0–1 s clip of the first video.
            H7Ui.Ffmpeg("-f lavfi -i testsrc=duration=2:size=160x120:rate=25 \"" + strSource + "\"");
            CRallaLiaJob job = Job(strSource, Path.Combine(strDir, "first.mpg"), 0.0, 1.0);
            // This takes the video from a second job so that the same job's second video points at
            // a file that does not exist.
            job.StudioVideos.Add(Job(Path.Combine(strDir, "missing.avi"), Path.Combine(strDir, "second.mpg"), 0.0, 1.0).StudioVideos[0]);

            // The dialog closes when the first video is complete; the worker then fails on the second,
            // while the dialog is going or after Execute has released it
            CRallaLiaTranscoder studio = Studio();
            H7Ui.DismissMessageBoxes(() =>
            {
                studio.Execute(job);
                // Pumping messages for about three seconds after Execute returns lets the worker's
                // failure on the second video, and any message box it raises, happen inside
                // DismissMessageBoxes.
                for (int i = 0; i < 60; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });
            Assert.True(File.Exists(Path.Combine(strDir, "first.mpg")));
        }

        [Fact]
        public void VideoExport_CancelStopsTheJob_AndRemovesTheTemporaryFiles()
        {
            string strDir = H7Ui.TempDir();
            string strSource = Path.Combine(strDir, "source.avi");
            string strOutput = Path.Combine(strDir, "exported.mpg");
            // A 120-second 640x480 source makes the export long enough for Cancel to arrive while
            // clips are still being made.
            H7Ui.Ffmpeg("-f lavfi -i testsrc=duration=120:size=640x480:rate=25 -c:v mpeg4 -q:v 20 \"" + strSource + "\"");
            string[] before = Directory.GetFiles(Path.GetTempPath(), "*.mpg");

            System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer();
            cancel.Interval = 1000;
            // The timer checks every second until the status dialog exists, then stops and clicks
            // its Cancel button once.
            cancel.Tick += delegate
            {
                CFStudioStatus status = Application.OpenForms.OfType<CFStudioStatus>().FirstOrDefault();
                if (status != null) { cancel.Stop(); H7Ui.Ctl<Button>(status, "m_ctrlCancel").PerformClick(); }
            };
            cancel.Start();
            CRallaLiaTranscoder studio = Studio();
            bool bOk = studio.Execute(Job(strSource, strOutput, 0.0, 60.0, 60.0, 120.0));
            cancel.Dispose();

            Assert.False(bOk);
            Assert.True(studio.UserCancelled);
            Assert.Empty(NewTemps(before));
            // A cancelled job must leave neither the joined file nor any temporary clip behind.
            Assert.False(File.Exists(strOutput));
        }
    }
}
